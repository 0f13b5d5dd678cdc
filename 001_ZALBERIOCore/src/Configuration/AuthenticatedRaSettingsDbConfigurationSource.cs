/*
 * Supplies the RA code and location of the logged-in certificate as configuration keys under a
 * given section. The source only builds the provider, which stays empty until Initialize hands it
 * an authentication state provider, a settings repository and a change notifier. After that, Load
 * reads the commercial certificate serial number from the authentication state, fetches the
 * settings for it and writes two keys. A settings-change notification and a login session change
 * both run Load again and then OnReload, so configuration readers pick up the new values.
 */
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Services.UserSettings;
using ZALBERIO.Infrastructure.Repositories.UserSettings;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Configuration;

namespace ZALBERIO.Core.Configuration;

/// <summary>
/// Exposes current DortelorCodeRa and CurrentLocation from the loginsession registry, based on a Certificate.
/// </summary>
public class AuthenticatedRaSettingsDbConfigurationSource : IConfigurationSource
{
    private readonly string _raSettingsSection;

    public AuthenticatedRaSettingsDbConfigurationSource(string raSettingsSection)
    {
        _raSettingsSection = raSettingsSection;
    }

    public IConfigurationProvider Build(IConfigurationBuilder builder)
        => new AuthenticatedRaSettingsDbConfigurationProvider(_raSettingsSection);
}

public class AuthenticatedRaSettingsDbConfigurationProvider : ConfigurationProvider
{
    private readonly string _raSettingsSection;

    private IAuthenticationStateProvider? _authenticationStateProvider;
    private IRaSettingsRepository? _repo;
    private IConfigurationChangedNotifier<RaOptions>? _changeNotifier;
    private bool _isInitialized;

    /// <summary>
    /// Lets the compiler treat the three service fields as non-null after a true check, which is
    /// how Load uses them without null checks of its own.
    /// </summary>
    [MemberNotNullWhen(true, nameof(_authenticationStateProvider), nameof(_repo), nameof(_changeNotifier))]
    private bool IsInitialized => _isInitialized;

    public AuthenticatedRaSettingsDbConfigurationProvider(string raSettingsSection)
    {
        _raSettingsSection = raSettingsSection;
    }

    public override void Load()
    {
        // The configuration builder can call Load before Initialize has run; it returns here and
        // Data stays empty until then.
        if (!IsInitialized)
        {
            return;
        }

        AuthenticationState authState = _authenticationStateProvider.GetAuthenticationState();
        if (!authState.IsAuthenticated)
        {
            // Replaces Data with a fresh case-insensitive dictionary, so a logout drops the code
            // and location loaded for the previous user.
            Data = new Dictionary<string, string?>(StringComparer.OrdinalIgnoreCase);
            return;
        }

        string certSerial = authState.CertificatePair.CommercialCertificate.SerialNumber;
        var raSettings = _repo.GetSettings(certSerial);
        // With no stored settings for this serial number, Data is left as it was.
        if (raSettings is null)
        {
            return;
        }

        string dortelorCodeRa = raSettings.RaCode;
        string currentLocation = raSettings.Location;

        Data[$"{_raSettingsSection}:{RaOptions.KeyCodeRa}"] = dortelorCodeRa;
        Data[$"{_raSettingsSection}:{RaOptions.KeyLocation}"] = currentLocation;
    }

    public void Initialize(
        IAuthenticationStateProvider authenticationStateProvider,
        IRaSettingsRepository raSettings,
        IConfigurationChangedNotifier<RaOptions> changedNotifier)
    {
        // Only the first call takes effect; later calls keep the first services and add no second
        // event subscription.
        if (_isInitialized)
        {
            return;
        }

        _authenticationStateProvider = authenticationStateProvider;
        _repo = raSettings;
        _isInitialized = true;
        
        _changeNotifier = changedNotifier;
        _changeNotifier.ConfigurationChanged += NotifyChanges;
        _authenticationStateProvider.LoginSessionChanged += NotifyChanges;
        
        Load();
    }

    private void NotifyChanges(object? sender, EventArgs e)
    {
        Load();
        OnReload();
    }
}
