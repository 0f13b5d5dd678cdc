namespace ZALBERIO.Abstractions.Services.UserSettings;

public interface IConfigurationChangedNotifier<T>
{
    /// <summary>
    ///     Event is fired when the configuration is updated
    /// </summary>
    event EventHandler ConfigurationChanged;

    /// <summary>
    ///     Performs all notifier operations required after configuration is updated
    /// </summary>
    void NotifyChanges();
}
