/*
 * Sets of ValidationRequest and Recapitulation item names to highlight, plus a certificate
 * expiration day count.
 */
namespace ZALBERIO.Abstractions.Models.Configuration;

public class ItemHighlightingOptions
{
    public HashSet<string> ValidationRequestItems { get; set; } = [];
    public HashSet<string> RecapitulationItems { get; set; } = [];
    public int CertificateExpirationDays { get; set; }
}
