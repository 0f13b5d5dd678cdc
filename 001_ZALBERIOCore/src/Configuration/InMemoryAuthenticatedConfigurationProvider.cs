/*
 * Holds RA codes and RA restrictions for the current session in memory and exposes them as
 * configuration keys under a section. The source always hands out one shared provider instance,
 * which callers fill through UpdateRaCodes and UpdateRaRestrictions. Both updates turn an
 * RaOptions object into flattened keys, replace the matching old keys and call OnReload.
 * Initialize subscribes to login session changes. A change that leaves no authenticated user
 * clears the RA codes, and every change triggers a reload.
 */
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.Security;
using Microsoft.Extensions.Configuration;
using System.Text.Json;

namespace ZALBERIO.Core.Configuration;

/// <summary>
/// Configuration source which hold the RaCodes cache for the current session.
/// </summary>
public class InMemoryAuthenticatedConfigurationSource : IConfigurationSource
{
    private readonly string _raSettingsSection;

    public InMemoryAuthenticatedConfigurationSource(string raSettingsSection)
    {
        _raSettingsSection = raSettingsSection;
    }

    public IConfigurationProvider Build(IConfigurationBuilder builder)
        => InMemoryAuthenticatedConfigurationProvider.GetInstance(_raSettingsSection);
}

public class InMemoryAuthenticatedConfigurationProvider : ConfigurationProvider, IInMemoryConfigurationProvider
{

    private readonly string _raSettingsSection;
    private IAuthenticationStateProvider _authenticationStateProvider;

    // keep a single instance of the configurationprovider, because even if the provider implements the IDisposable a new instance gets recreated on ZALBERIO restarts
    private static InMemoryAuthenticatedConfigurationProvider? _instance; 

    private InMemoryAuthenticatedConfigurationProvider(string raSettingsSection)
    {
        _raSettingsSection = raSettingsSection;
    }

    /// <summary>
    /// The first call fixes the section. Later calls return that same instance, even when they pass
    /// a different section.
    /// </summary>
    public static InMemoryAuthenticatedConfigurationProvider GetInstance(string raSettingsSection)
    {
        return _instance ?? (_instance = new InMemoryAuthenticatedConfigurationProvider(raSettingsSection));
    }

    public void Initialize(IAuthenticationStateProvider authenticationStateProvider)
    {
        _authenticationStateProvider = authenticationStateProvider;
        _authenticationStateProvider.LoginSessionChanged += AuthenticationStateProvider_LoginSessionChanged;
    }

    public void UpdateRaCodes(IList<RaOptions.RaDetail> codes)
    {
        // Only CodesRa is set and null properties are not written, so each list item becomes
        // flattened keys under an index, such as "CodesRa:0:" followed by a property name. The
        // filter below keeps only keys starting with CodesRa.
        var config = new RaOptions
        {
            CodesRa = codes
        }.ToConfiguration();

        // Old codes are removed first because list items are stored by index. With three old codes
        // and one new one, the keys for items 1 and 2 would otherwise remain and bind as extra
        // codes.
        ClearRaCodes();
        var codesRaKey = "CodesRa";
        foreach (var item in config.Where(x => x.Key.StartsWith(codesRaKey)))
        {
            Data[_raSettingsSection + ":" + item.Key] = item.Value;
        }
        
        OnReload();
    }

    public void UpdateRaRestrictions(RaRestrictions data)
    {
        var config = new RaOptions
        {
            Restrictions = new RaRestrictions
            {
                SmartCardRestrictions = data.SmartCardRestrictions.ToList(),
                UsesConsignmentStock = data.UsesConsignmentStock,
                AllowedCertificateTypes = data.AllowedCertificateTypes
            }
        }.ToConfiguration();

        var smartCardRestrictionsKey = "Restrictions:SmartCardRestrictions";
        var usesConsignmentStockKey = "Restrictions:UsesConsignmentStock";
        var allowedCertKey = "Restrictions:AllowedCertificateTypes";
        var sectionPrefix = _raSettingsSection + ":";
        // Keys are copied into an array before removal, so Data is not changed while it is being
        // enumerated. The removal clears leftover indexed entries, just as for the codes.
        var oldKeys = Data.Keys
            .Where(k => k.StartsWith(sectionPrefix + smartCardRestrictionsKey) ||
                k.StartsWith(sectionPrefix + usesConsignmentStockKey) ||
                k.StartsWith(sectionPrefix + allowedCertKey))
            .ToArray();
        foreach (var oldKey in oldKeys)
        {
            Data.Remove(oldKey);
        }
        // Keys from config carry no section prefix yet. They are matched against the bare names,
        // and the prefix is added when they are written.
        foreach (var item in config.Where(x =>
        {
            var key = x.Key.AsSpan();
            return key.StartsWith(smartCardRestrictionsKey) ||
                key.StartsWith(usesConsignmentStockKey) ||
                key.StartsWith(allowedCertKey);
        }))
        {
            Data[_raSettingsSection + ":" + item.Key] = item.Value;
        }

        OnReload();
    }

    private void Clear()
    {
        ClearRaCodes();
    }

    private void ClearRaCodes()
    {
        var keyPrefix = _raSettingsSection + ":" + "CodesRa";
        var keys = Data
            .Where(x => x.Key.StartsWith(keyPrefix))
            .ToArray();

        foreach (var item in keys)
        {
            Data.Remove(item);
        }
    }

    private void AuthenticationStateProvider_LoginSessionChanged(object? sender, EventArgs e)
    {
        // Only RA codes are cleared when no user is authenticated, and restrictions stay in Data.
        // OnReload runs on every session change, including a new login.
        if (!_authenticationStateProvider.GetAuthenticationState().IsAuthenticated)
        {
            Clear();
        }

        OnReload();
    }
}
