/*
 * Raises ConfigurationChanged when NotifyChanges is called through the
 * IConfigurationChangedNotifier<GlobalOptions> interface, and does nothing when nothing is
 * subscribed.
 */
using ZALBERIO.Abstractions.Models.GlobalSettings;
using ZALBERIO.Abstractions.Services.UserSettings;

namespace ZALBERIO.Core.Configuration;

public class GlobalSettingsChangedNotifier : IConfigurationChangedNotifier<GlobalOptions>
{
    public event EventHandler? ConfigurationChanged;

    void IConfigurationChangedNotifier<GlobalOptions>.NotifyChanges()
        => ConfigurationChanged?.Invoke(this, EventArgs.Empty);
}
