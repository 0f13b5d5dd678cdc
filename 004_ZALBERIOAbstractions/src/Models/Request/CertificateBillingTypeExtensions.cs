/*
 * Converts a billing-type string to the CertificateBillingType enum. The parse ignores case, and
 * null or unmatched text returns null.
 */
namespace ZALBERIO.Abstractions.Models.Request;

public static class CertificateBillingTypeExtensions
{
    public static CertificateBillingType? ParseBillingType(this string? raw)
    {
        if (raw == null)
        {
            return null;
        }

        // Separators are rewritten before parsing, so "Q-ES:PSD2-CZ" becomes "Q_ES__PSD2_CZ" and
        // matches Q_ES__PSD2_CZ.
        return Enum.TryParse(raw.Replace(":", "__").Replace("-", "_"), true, out CertificateBillingType result)
            ? result
            : null;
    }
}
