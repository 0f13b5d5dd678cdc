/*
 * Exposes four global settings stored in the database as configuration keys under a given section.
 * The source builds a provider that stays empty until Initialize supplies the repository and the
 * change notifier. Load reads every setting entity and maps four stored names to the GlobalOptions
 * keys; a name with no entity gives a null value. Each change notification runs Load again and
 * then OnReload, so readers see the new values.
 */
using ZALBERIO.Abstractions.Models.GlobalSettings;
using ZALBERIO.Abstractions.Services.UserSettings;
using ZALBERIO.Infrastructure.Entities.GlobalSettings;
using ZALBERIO.Infrastructure.Repositories.GlobalSettings;
using Microsoft.Extensions.Configuration;
using System.Diagnostics.CodeAnalysis;

namespace ZALBERIO.Core.Configuration;
/// <summary>
/// Maps global settings values from database to IConfiguration interface.
/// </summary>
public class GlobalSettingsDbConfigurationSource : IConfigurationSource
{
    private readonly string _settingSection;

    public GlobalSettingsDbConfigurationSource(string settingSection)
    {
        _settingSection = settingSection;
    }

    public IConfigurationProvider Build(IConfigurationBuilder builder)
        => new GlobalSettingsDbConfigurationProvider(_settingSection);
}

public class GlobalSettingsDbConfigurationProvider : ConfigurationProvider
{
    private readonly string _settingsSection;
    
    private IGlobalSettingsRepository? _repo;
    private IConfigurationChangedNotifier<GlobalOptions>? _changedNotifier;
    private bool _isInitialized;

    public GlobalSettingsDbConfigurationProvider(string settingsSection)
    {
        _settingsSection = settingsSection;
    }
    
    [MemberNotNullWhen(true, nameof(_repo), nameof(_changedNotifier))]
    private bool IsInitialized => _isInitialized;

    public override void Load()
    {
        // A Load from the configuration builder before Initialize has run does nothing.
        if (!IsInitialized)
        {
            return;
        }

        var entities = _repo.GetAll();
        // Stored names differ from the option keys; for example, the entity "PrintName" fills the
        // KeyPrinterName entry. These keys are overwritten on each load and never removed.
        Data[$"{_settingsSection}:{GlobalOptions.KeyProtocolLanguage}"] = entities.FindValue("ProtocolLanguage");
        Data[$"{_settingsSection}:{GlobalOptions.KeyPrinterName}"] = entities.FindValue("PrintName");
        Data[$"{_settingsSection}:{GlobalOptions.KeyPrintCopyCount}"] = entities.FindValue("PrintCopies");
        Data[$"{_settingsSection}:{GlobalOptions.KeyIsDirectPrintEnabled}"] = entities.FindValue("PrintDirect");
    }

    public void Initialize(IGlobalSettingsRepository globalSettigs, IConfigurationChangedNotifier<GlobalOptions> changeNotifier)
    {
        // Repeat calls are ignored, so the notifier is subscribed only once.
        if (_isInitialized)
        {
            return;
        }

        _repo = globalSettigs;
        _isInitialized = true;
        
        _changedNotifier = changeNotifier;
        _changedNotifier.ConfigurationChanged += NotifyChanges;
        
        Load();
    }
    
    private void NotifyChanges(object? sender, EventArgs e)
    {
        Load();
        OnReload();
    }
}
