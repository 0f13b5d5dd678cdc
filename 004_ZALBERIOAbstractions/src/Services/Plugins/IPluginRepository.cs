/*
 * Locates plugin files on disk from a manifest or a directory, lists installed plugins as
 * manifests, and downloads the requested plugins.
 */
using ZALBERIO.Abstractions.Models.Plugins;

namespace ZALBERIO.Abstractions.Services.Plugins;

public interface IPluginRepository
{
    FileInfo GetPluginAssembly(RaAssemblyPluginManifest manifest);

    FileInfo GetPluginManifest(string pluginDirectory);

    Task<IReadOnlyList<RaAssemblyPluginManifest>> GetPresentPluginsAsync();

    Task DownloadPluginsAsync(IReadOnlyList<PluginInfo> pluginsToDownload);
}
