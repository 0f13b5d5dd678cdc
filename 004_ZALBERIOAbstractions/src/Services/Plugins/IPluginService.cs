/*
 * Exposes the loaded input and output plugins and groups input plugins under string keys. It also
 * finds the output plugin configurations that belong to an input plugin, by that plugin's name.
 */
using ZALBERIO.Abstractions.Models.Plugins;

namespace ZALBERIO.Abstractions.Services.Plugins;

public interface IPluginService
{
    IReadOnlyList<RaInPlugin> RaInPlugins { get; }

    IReadOnlyList<RaOutPlugin> RaOutPlugins { get; }

    Task LoadPluginsAsync();

    Dictionary<string, List<RaInPlugin>> GroupPlugins(IReadOnlyList<RaInPlugin> plugins);

    IEnumerable<RaOutPluginExecutionConfig> GetOutputPluginsForInputPlugin(string inPluginName);

    Task DownloadRequiredPluginsAsync();
}
