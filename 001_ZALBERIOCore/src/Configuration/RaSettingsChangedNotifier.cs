/*
 * Raises ConfigurationChanged when NotifyChanges is called through the
 * IConfigurationChangedNotifier<RaOptions> interface, and does nothing when nothing is subscribed.
 */
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.UserSettings;

namespace ZALBERIO.Core.Configuration;

public class RaSettingsChangedNotifier : IConfigurationChangedNotifier<RaOptions>
{
    public event EventHandler? ConfigurationChanged;
    
    void IConfigurationChangedNotifier<RaOptions>.NotifyChanges()
        => ConfigurationChanged?.Invoke(this, EventArgs.Empty);
}
