/*
 * Helper checks on pay-parent data.
 */
namespace ZALBERIO.Abstractions.Models.PayParent;

public static class Extensions
{
    public static bool IsElectronicPayParent(this AvailablePayParent pp)
    {
        // Every value other than false counts as electronic.
        return pp.Optionals.InsertIntoStorageRequired != false;
    }

    /// <summary>
    /// Compares the exact text "0.00", so "0" or "0.0" would return false.
    /// </summary>
    public static bool IsZeroPrice(this PriceInfo price) => price.Amount == "0.00";
}
