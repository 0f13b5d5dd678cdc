/*
 * Checks that the plug-in service downloads required plug-ins. It reads a JSON list of required
 * plug-ins from a URL, downloads and unpacks any plug-in the plugins folder lacks, and loads it
 * afterwards. A local HTTP listener serves the list and the zips from a dictionary keyed by path.
 * One test expects a plug-in already present at the required version to be left alone. The other
 * expects a download that gets a 404 to throw PluginDownloadException and leave no folder behind.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json;
using ZALBERIO.Abstractions.Services.Plugins;

namespace ZALBERIO.Plugins.Tests;

public class PluginDownloadTests
{
    /// <summary>The built SaveCertificateCommonPlugin zip (plugins.targets), the package the plug-in server hands out.</summary>
    private static readonly string SaveCertificateZip = Directory.GetFiles(typeof(PluginDownloadTests).Assembly
        .GetCustomAttributes<AssemblyMetadataAttribute>().Single(x => x.Key == "SaveCertificateCommonPluginBin").Value!, "*.zip").Single();

    [Fact]
    public async Task DownloadsUnpacksAndLoadsARequiredPluginMissingFromThePluginsFolder()
    {
        var plugins = Directory.CreateTempSubdirectory().FullName;
        // NewCertCreateRequestPlugin is present in the required version: its zip is not served, so a download of it would fail.
        var present = Directory.GetDirectories(PluginLoadingTests.InstalledPlugins, "NewCertCreateRequestPlugin.*").Single();
        // The folder keeps its installed, versioned name, so the service finds the plug-in already
        // present.
        Directory.CreateDirectory(Path.Combine(plugins, Path.GetFileName(present)));
        foreach (var file in Directory.GetFiles(present))
        {
            File.Copy(file, Path.Combine(plugins, Path.GetFileName(present), Path.GetFileName(file)));
        }

        using var server = new TestPluginServer();
        // Only this zip is served, so any request for the other plug-in's zip gets a 404.
        server.Files["/SaveCertificateCommonPlugin.zip"] = File.ReadAllBytes(SaveCertificateZip);
        server.Files["/plugins"] = RequiredPlugins(("NewCertCreateRequestPlugin", server.Url + "NewCertCreateRequestPlugin.zip"),
            ("SaveCertificateCommonPlugin", server.Url + "SaveCertificateCommonPlugin.zip"));
        // The service reads the required list from the server's "plugins" path.
        var service = PluginLoadingTests.CreatePluginService(plugins, server.Url + "plugins");

        // Download must run before loading, so that the unpacked plug-in is there to be loaded.
        await service.DownloadRequiredPluginsAsync();
        await service.LoadPluginsAsync();

        // The zip is unpacked into a folder named by plug-in id and version, holding its manifest.
        Assert.True(File.Exists(Path.Combine(plugins, "SaveCertificateCommonPlugin.1.0.0", "manifest.json")));
        Assert.Contains("SaveCertificateToCardPlugin", service.RaOutPlugins.Select(x => x.Id));
        Assert.Contains("CreateRequestCommonPlugin", service.RaInPlugins.Select(x => x.Id));
        Directory.Delete(plugins, true);
    }

    [Fact]
    public async Task AFailedPluginDownloadGivesAPluginDownloadException()
    {
        var plugins = Directory.CreateTempSubdirectory().FullName;
        using var server = new TestPluginServer();
        // The list names a zip that is never put into Files, so its download gets a 404.
        server.Files["/plugins"] = RequiredPlugins(("SaveCertificateCommonPlugin", server.Url + "SaveCertificateCommonPlugin.zip"));
        var service = PluginLoadingTests.CreatePluginService(plugins, server.Url + "plugins");

        await Assert.ThrowsAsync<PluginDownloadException>(service.DownloadRequiredPluginsAsync);
        // A failed download leaves no plug-in folder behind.
        Assert.Empty(Directory.GetDirectories(plugins));
        Directory.Delete(plugins, true);
    }

    /// <summary>The required-plugins list as PluginService reads it (PluginInfo, PluginDetail), version 1.0.0 each.</summary>
    private static byte[] RequiredPlugins(params (string Name, string Url)[] plugins) => JsonSerializer.SerializeToUtf8Bytes(plugins.Select(p => new
    {
        id = p.Name,
        name = p.Name,
        details = new[] { new { pluginVersion = "1.0.0", talnevoVersion = "[1.0.0,)", downloadUrl = p.Url } },
    }));

    /// <summary>A plug-in server on 127.0.0.1 answering the paths in Files; any other path gets 404.</summary>
    private sealed class TestPluginServer : IDisposable
    {
        private readonly HttpListener _listener = new();

        public TestPluginServer()
        {
            // Binds port 0 so the OS picks a free port, then frees it and gives that port to
            // HttpListener, which needs a concrete port in its prefix.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            _listener.Prefixes.Add(Url);
            _listener.Start();
            // The background loop answers one request at a time until Dispose closes the listener.
            _ = Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    var context = await _listener.GetContextAsync();
                    // Matches on the absolute path only, so a query string makes no difference.
                    if (Files.TryGetValue(context.Request.Url!.AbsolutePath, out var body))
                    {
                        context.Response.OutputStream.Write(body);
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                    }
                    // Closing the response sends it. A body that was written goes out with the
                    // default status 200.
                    context.Response.Close();
                }
            });
        }

        public string Url { get; }

        /// <summary>
        /// Keys are absolute URL paths with their leading slash, such as "/plugins".
        /// </summary>
        public Dictionary<string, byte[]> Files { get; } = new();

        public void Dispose() => _listener.Close();
    }
}
