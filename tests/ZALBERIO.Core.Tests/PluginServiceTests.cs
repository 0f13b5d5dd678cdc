/*
 * Checks that plug-in discovery reads manifests from sub-folders of the plug-in folder and that
 * loading then rejects an assembly whose hash differs from its manifest.
 */
using ZALBERIO.Abstractions.Services.Plugins;
using ZALBERIO.Core.Services.Plugins;

namespace ZALBERIO.Core.Tests;

public class PluginServiceTests
{
    [Fact]
    public async Task Manifests_are_read_from_the_plugin_folders_and_the_assembly_hash_is_checked()
    {
        // Silent exception handling is switched off, so the load below is expected to throw.
        using var host = new CoreHost(new() { ["Plugins:SilentExceptionHandlingWhenLoadingPlugins"] = "false" });
        string plugin = Directory.CreateDirectory(Path.Combine(host.PluginDirectory, "Sample.1.0.0")).FullName;
        File.WriteAllText(Path.Combine(plugin, "manifest.json"),
            """{ "name": "Sample", "version": "1.0.0", "assemblyHash": "00112233445566778899aabbccddeeff", "assemblyName": "Sample.dll" }""");
        File.WriteAllBytes(Path.Combine(plugin, "Sample.dll"), [1, 2, 3]);
        // A folder without manifest.json is not reported; Assert.Single below proves that only
        // Sample is found.
        Directory.CreateDirectory(Path.Combine(host.PluginDirectory, "NoManifest"));

        var manifest = Assert.Single(await host.Get<IPluginRepository>().GetPresentPluginsAsync());
        Assert.Equal(("Sample", "1.0.0", Path.Combine(plugin, "Sample.dll")), (manifest.Name, manifest.Version, manifest.AssemblyLocation));

        var error = await Assert.ThrowsAsync<PluginAssemblyHashMismatchException>(() => host.Get<IPluginService>().LoadPluginsAsync());
        // The exception names the assembly file, not the manifest's plug-in name.
        Assert.Equal("Sample.dll", error.PluginName);
    }
}
