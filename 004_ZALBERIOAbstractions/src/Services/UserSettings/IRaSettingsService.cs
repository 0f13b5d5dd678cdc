using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Models.UserSettings;

namespace ZALBERIO.Abstractions.Services.UserSettings;

public interface IRaSettingsService
{
    /// <summary>
    /// Takes no certificate; TryGetRaSettingsForCertificate is the per-certificate variant.
    /// </summary>
    RaSettings GetRaSettings();
    /// <summary>
    /// Gets the RA settings for a specific certificate.
    /// Will never return null.
    /// </summary>
    RaSettings TryGetRaSettingsForCertificate(TalnevoCertificate certificate);
    Task SaveRaSettingsAsync(RaSettings settings);
}
