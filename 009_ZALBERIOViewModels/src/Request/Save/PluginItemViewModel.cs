/*
 * Wraps a RaOutPlugin together with completion and auto-run flags, raising property-change
 * notifications through SetProperty whenever any of the three values is replaced; the constructor
 * writes the fields directly, so it raises none.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using ZALBERIO.Abstractions.Models.Plugins;

namespace ZALBERIO.ViewModels.Request.Save;

public class PluginItemViewModel : ObservableObject
{
    private RaOutPlugin _plugin;
    private bool _isCompleted;
    private bool _autoRun;

    public PluginItemViewModel(RaOutPlugin plugin, bool isCompleted, bool autoRun)
    {
        _plugin = plugin;
        _isCompleted = isCompleted;
        _autoRun = autoRun;
    }

    public RaOutPlugin Plugin { get => _plugin; set => SetProperty(ref _plugin, value); }
    public bool IsCompleted { get => _isCompleted; set => SetProperty(ref _isCompleted, value); }
    public bool AutoRun { get => _autoRun; set => SetProperty(ref _autoRun, value); }
}
