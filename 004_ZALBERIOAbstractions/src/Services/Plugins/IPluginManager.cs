using ZALBERIO.Abstractions.Models.Plugins;

namespace ZALBERIO.Abstractions.Services.Plugins;

/// <summary>
/// Loads plugin assemblies and holds the RaIn and RaOut plugins they export.
/// </summary>
public interface IPluginManager
{
    List<RaInPlugin> RaInPlugins { get; }

    List<RaOutPlugin> RaOutPlugins { get; }

    void LoadPluginAssembly(RaAssemblyPluginManifest manifest);
}
