/*
 * Converts pay parent records from the RA connection into PayParent models and a collection with a
 * default entry. A record becomes an AvailablePayParent when CanIssue is true, with price, billing
 * data, optional flags and sale hardware. Otherwise it becomes an UnavailablePayParent that
 * carries the error code and message. String flags are compared against DortelorBool values, and
 * the hardware count is parsed with a fallback. ToPayParentCollection is the entry point that also
 * picks the default.
 */
using ZALBERIO.Abstractions.Models.PayParent;
using ZALBERIO.Guard;
using RAConnection.BICA;
using RAConnection.BICA.GetPayParents;

namespace ZALBERIO.Core.Mappers.PayParents;

public static class PayParentMapper
{
    public static PayParentCollection ToPayParentCollection(this List<PayParentObject> payParents)
    {
        ThrowHelper.EnsureNotNull(payParents);

        var pp = ToPayParents(payParents, out var defaultPp);
        return new PayParentCollection(pp, defaultPp);
    }

    public static List<PayParent> ToPayParents(this List<PayParentObject> payParents, out AvailablePayParent? defualtPp)
    {
        var mappedList = new List<PayParent>(payParents.Count);
        defualtPp = null;
        foreach (var payParent in payParents)
        {
            // The default is the first record with a non-null Default that maps to an available
            // pay parent. If the first such record cannot issue, the cast gives null, and the next
            // marked record can still become the default.
            if (payParent.Default is not null && defualtPp is null)
            {
                // This maps the record a second time, so the default and its list entry are
                // separate objects.
                defualtPp = ToPayParent(payParent) as AvailablePayParent;
            }
            mappedList.Add(ToPayParent(payParent));
        }

        return mappedList;
    }
    
    public static PayParent ToPayParent(this PayParentObject pp)
    {
        // CanIssue alone selects the variant. Unavailable records keep only id, name and error
        // details.
        return pp.CanIssue
            ? pp.ToAvbPp()
            : pp.ToUnavbPp();
    }

    private static AvailablePayParent ToAvbPp(this PayParentObject pp)
        => new AvailablePayParent(
            pp.Id,
            pp.Name,
            pp.OpraInstruction,
            pp.Price.ToPriceInfo(),
            pp.BillingData.ToBillingData(),
            pp.ToOptionals(),
            pp.SaleHardware.ToHwList()
        );

    #region Optionals

    private static PayParentOptionals ToOptionals(this PayParentObject pp)
    {
        var publishCert = AsDortelorBool(pp.PublishCert);
        var sendCert = AsDortelorBool(pp.SendCert);
        var emailRequired = pp.EmailRequired == DortelorBool.True;
        // The value is stored as text: "0" gives false, "1" true and "2" null. Any other value,
        // null included, throws.
        var insertIntoStorage = pp.InsertIntoStorage switch
        {
            "0" => (bool?)false,
            "1" => true,
            "2" => null,
            _ => throw new ArgumentOutOfRangeException(nameof(pp.InsertIntoStorage))
        };
        // Both flags come from EPozp and are true only when equal to DortelorBool.True.
        var allowSameCaWithFp = pp.EPozp.Value == DortelorBool.True;
        var canUsePaperConfirmation = pp.EPozp.CanUsePaperConfirmationOfEmployment == DortelorBool.True;

        return new PayParentOptionals(
            publishCert,
            sendCert,
            emailRequired,
            insertIntoStorage,
            allowSameCaWithFp,
            canUsePaperConfirmation
        );
    }

    /// <summary>
    /// A null value stays null (not sent). Any value other than DortelorBool.True reads as false.
    /// </summary>
    private static bool? AsDortelorBool(this string? s)
        => s is null
            ? default(bool?)
            : s == DortelorBool.True;
    #endregion
    
    #region Billing data
    /// <summary>
    /// Missing currency fields become empty strings and missing prices become "0". The VAT flag is
    /// true only when IsWithoutVat is exactly DortelorBool.False, so a null value gives false.
    /// </summary>
    private static PriceInfo ToPriceInfo(this PriceObject p)
        => new PriceInfo(
            p.Currency ?? "",
            p.CurrencySign ?? "",
            p.WithoutVatPrice ?? "0",
            p.WithVatPrice ?? "0",
            p.IsWithoutVat == DortelorBool.False
        );

    private static PayParentBillingData ToBillingData(this BillingDataObject pp)
        => new PayParentBillingData(
            pp.FirmName,
            pp.FirmNameComplement,
            pp.Ic,
            pp.Dic,
            pp.FirmAddressStreet,
            pp.FirmAddressStreetNum,
            pp.FirmAddressCity,
            pp.FirmAddressCountry,
            pp.FirmAddressZipCode
        );
    #endregion
    
    private static UnavailablePayParent ToUnavbPp(this PayParentObject payParent) =>
        new(payParent.Id, payParent.Name, payParent.ErrorCode, payParent.ErrorMessage);

    #region Hardware

    public static SaleHardwareList ToHwList(this List<HardwareObject> hardwareList)
    {
        // Capacity is preset to the source count, and each item maps one to one, keeping order.
        var mappedList = new List<Hardware>(hardwareList.Count);

        foreach (var hardware in hardwareList!)
        {
            mappedList.Add(ToHardware(hardware));
        }

        return new SaleHardwareList(mappedList);
    }

    public static Hardware ToHardware(this HardwareObject hardware)
    {
        // Here the VAT flag is the negation of the boolean IsWithoutVat, while ToPriceInfo
        // compares a string against DortelorBool.False.
        return new Hardware(
            hardware.Id,
            hardware.Description,
            hardware.IsIsCard,
            hardware.MandatoryItemId == DortelorBool.True,
            new PriceInfo(
                hardware.Currency,
                hardware.CurrencySign,
                hardware.PriceWithoutVat,
                hardware.PriceWithVat,
                !hardware.IsWithoutVat
            ),
            int.TryParse(hardware.Count, out var count) ? count : -1,
            hardware.ItemIds
        );
    }
    #endregion
}
