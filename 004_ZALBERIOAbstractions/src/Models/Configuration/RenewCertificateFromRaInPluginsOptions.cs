/*
 * Holds an on/off switch, an allow-list of card app ids and an expiry day count, defaulting to
 * off, empty and zero.
 */
namespace ZALBERIO.Abstractions.Models.Configuration;

public class RenewCertificateFromRaInPluginsOptions
{
    public bool IsEnabled { get; private set; }
    public int[] AllowedCardAppIds { get; private set; } = [];
    public int CertificateExpirationDays { get; private set; }
}
