/*
 * Holds shared converter instances for bindings, so markup can point at one static field instead
 * of creating a converter each time. Most fields wrap the converter classes; three are inline
 * functions that build a billing resource key, format a request id and append a colon.
 */
using System;
using Avalonia.Data.Converters;
using ZALBERIO.Abstractions.Models.Helpers;
using ZALBERIO.Abstractions.Models.Request;

namespace ZALBERIO.Converters;

public static class Converters
{
    public static readonly IValueConverter IconResourceName = new IconResourceNameConverter();
    public static readonly IValueConverter EnumToBool = new EnumToBoolConverter();
    
    public static readonly IValueConverter CertificateRequestTypeSimpleTranslator = 
        new FuncValueConverter<RequestModel?, string>(r =>
        {
            // A null request gives CertificateBillingType_Simple_Unknown; a renewal inserts
            // Renewal_ before the billing type name, giving CertificateBillingType_Simple_Renewal_
            // plus that name.
            var key = $"CertificateBillingType_Simple_{(r?.IsRenewal == true ? "Renewal_" : null)}{r?.MasterRequest.BillingType.ToString() ?? "Unknown"}";
            return key;
        });

    public static readonly IValueConverter RequestIdConverter = new FuncValueConverter<string?, string>(r =>
    {
        try
        {
            // Empty input yields what SR.Get returns for the key RequestIdNotAssigned; otherwise
            // the id goes through RequestIdHelper.
            return r.IsNullOrEmpty() ? SR.Get("RequestIdNotAssigned") : RequestIdHelper.TransformFromNumericRaCode(r);
        }
        catch (Exception)
        {
            return r ?? "";
        }
    });

    public static readonly IValueConverter AddColonToEndConverter = new FuncValueConverter<string?, string>(r =>
    {
        if (r.IsNullOrEmpty())
        {
            return "";
        }
        // Trimming first means "Name " becomes "Name:", and "Name:" is left as is, so no double
        // colon appears.
        r = r.Trim();
        if (r.EndsWith(':'))
        {
            return r;
        }

        return r + ":";
    });

    public static readonly IValueConverter BoolToGridLength = new BoolToGridLengthConverter();
    public static readonly IValueConverter ObjectRefEquals = new ObjectRefEqualsConverter();
    public static readonly IValueConverter BoolToFontWeight = new BoolToFontWeightConverter();
    public static readonly IValueConverter CollectionCount = new CollectionCountConverter();
    public static readonly IValueConverter RequestProfileToStringKey = new RequestProfileToStringKeyConverter();
    public static readonly IValueConverter RequestBillingTypeToStringKey = new RequestBillingTypeToStringKeyConverter();
    public static readonly IValueConverter RequestStepToStrKey = new RequestStepToStrKeyConverter();
    public static readonly IValueConverter RaSettingsToString = new RaSettingsToStringConverter();
}
