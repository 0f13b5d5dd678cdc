/*
 * Reads and saves RA settings (an RA code and a location) for the operator identified by the
 * serial number of the authenticated commercial certificate. GetRaSettings checks authentication
 * and delegates to TryGetRaSettingsForCertificate, which loads the repository entry and rejects
 * incomplete ones. SaveRaSettingsAsync builds an entity keyed by the same serial number, stores
 * it, then notifies listeners that RaOptions changed.
 */
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Models.UserSettings;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Services.UserSettings;
using ZALBERIO.Guard;
using ZALBERIO.Infrastructure.Entities.UserSettings;
using ZALBERIO.Infrastructure.Repositories.UserSettings;

namespace ZALBERIO.Core.Services.UserSettings;

public class RaSettingsService : IRaSettingsService
{
    private readonly ILogger<RaSettingsService> _logger;
    private readonly IAuthenticationStateProvider _authenticationStateProvider;
    private readonly IRaSettingsRepository _raSettingsRepository;
    private readonly IConfigurationChangedNotifier<RaOptions> _raSettingsChangedNotifier;

    public RaSettingsService(
        ILogger<RaSettingsService> logger,
        IAuthenticationStateProvider authenticationStateProvider,
        IRaSettingsRepository raSettingsRepository,
        IConfigurationChangedNotifier<RaOptions> raSettingsChangedNotifier
    )
    {
        _logger = logger;
        _authenticationStateProvider = authenticationStateProvider;
        _raSettingsRepository = raSettingsRepository;
        _raSettingsChangedNotifier = raSettingsChangedNotifier;
    }

    /// <summary>
    /// Returns null when no operator is authenticated, whereas saving throws in that case.
    /// </summary>
    public RaSettings? GetRaSettings()
    {
        _logger.LogInformation("Retrieving RA Settings");

        AuthenticationState loggedState = _authenticationStateProvider.GetAuthenticationState();

        if (!loggedState.IsAuthenticated)
        {
            _logger.LogInformation("Operator is not authenticated, cannot retrieve RA Settings");
            return null;
        }

        return TryGetRaSettingsForCertificate(loggedState.CertificatePair.CommercialCertificate);
    }

    public RaSettings? TryGetRaSettingsForCertificate(TalnevoCertificate certificate)
    {
        ThrowHelper.ThrowIfNull(certificate);

        // The certificate's serial number is the repository key; SaveRaSettingsAsync writes under
        // the same key.
        string cardSerialNumber = certificate.SerialNumber!;
        var settings = _raSettingsRepository.GetSettings(cardSerialNumber);

        // An entry with an empty RaCode or Location counts as missing, so callers get null for
        // partial data as well as for absent data.
        if (settings is null || settings.RaCode.IsNullOrEmpty() || settings.Location.IsNullOrEmpty())
        {
            _logger.LogInformation(
                "No RA Settings found for operator with SN {SerialNumber}",
                cardSerialNumber
            );
            return null;
        }

        // Location is known to be non-empty after the check above, which is why it is
        // null-forgiven.
        var raSettings = new RaSettings(new CodeRA(settings.RaCode), settings.Location!);

        _logger.LogInformation("RA Settings retrieved: {RaSettings}", raSettings);
        return raSettings;
    }

    /// <summary>
    /// Throws SecurityViolationException when no operator is authenticated. The entry is keyed by
    /// the same serial number that reads use.
    /// </summary>
    public async Task SaveRaSettingsAsync(RaSettings settings)
    {
        _logger.LogInformation("Saving RA Settings: {RaSettings}", settings);

        AuthenticationState loggedState = _authenticationStateProvider.GetAuthenticationState();

        if (!loggedState.IsAuthenticated)
            throw new SecurityViolationException(SecurityViolationCode.AuthenticationRequired);

        // The entity takes only the code from settings.Ra, together with the location, under the
        // operator's serial number.
        var entity =
            new RaSettingsEntity(loggedState.CertificatePair.CommercialCertificate.SerialNumber!)
            {
                RaCode = settings.Ra.Code,
                Location = settings.Location
            };
        await _raSettingsRepository.AddSettingsAsync(entity);
        // Listeners are notified only after the repository call completes; if AddSettingsAsync
        // throws, no notification is sent.
        _raSettingsChangedNotifier.NotifyChanges();

        _logger.LogInformation("RA Settings saved");
    }
}
