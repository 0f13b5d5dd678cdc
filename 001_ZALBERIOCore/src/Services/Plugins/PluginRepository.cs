/*
 * Reads plugin manifests from the subdirectories of the configured plugin directory, resolves
 * plugin assembly files from those manifests, and downloads plugin zip archives into that same
 * directory. GetPresentPluginsAsync uses GetPluginManifest to check each subdirectory,
 * deserializes manifest.json and fills in AssemblyLocation, which GetPluginAssembly later
 * requires. DownloadPluginsAsync extracts each archive into a folder named from the plugin name
 * and version, where a later scan finds it. The plugin directory is read from the options monitor
 * on each call, so configuration changes apply to later calls.
 */
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Services.Plugins;
using System.IO.Compression;
using System.Net.Http;
using System.Text.Json;
using ZALBERIO.Guard;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace ZALBERIO.Core.Services.Plugins;

public sealed class PluginRepository : IPluginRepository
{
    private readonly ILogger<PluginRepository> _logger;
    private readonly IOptionsMonitor<PluginsOptions> _pluginsOptions;
    private readonly JsonSerializerOptions _jsonOptions;
    private readonly HttpClient _httpClient;

    public PluginRepository(ILogger<PluginRepository> logger, IOptionsMonitor<PluginsOptions> pluginsOptions, HttpClient httpClient)
    {
        _logger = logger;
        _pluginsOptions = pluginsOptions;
        // Web defaults read manifest.json with camelCase property names and case-insensitive
        // matching.
        _jsonOptions = new(JsonSerializerDefaults.Web);
        _httpClient = httpClient;
    }

    public async Task<IReadOnlyList<RaAssemblyPluginManifest>> GetPresentPluginsAsync()
    {
        string pluginsDirectory = _pluginsOptions.CurrentValue.PluginDirectory;
        _logger.LogInformation("Getting present plugins in directory {PluginsDirectory}", pluginsDirectory);

        // Only immediate subdirectories are scanned. A missing plugin directory throws here,
        // outside the per-plugin try block, so the whole call fails.
        string[] pluginDirectories = Directory.GetDirectories(pluginsDirectory);
        List<RaAssemblyPluginManifest> manifests = new();

        foreach (string pluginDirectory in pluginDirectories)
        {
            try
            {
                FileInfo? manifestFileInfo = GetPluginManifest(pluginDirectory);

                if (manifestFileInfo is null)
                {
                    _logger.LogWarning("Plugin directory '{PluginDirectory}' does not contain manifest file", pluginDirectory);
                    continue;
                }

                await using FileStream fileStream = manifestFileInfo.OpenRead();
                // The result is null when the file holds the JSON literal null. Malformed JSON
                // throws instead and is logged by the catch below.
                RaAssemblyPluginManifest? raAssemblyPluginManifest = await JsonSerializer.DeserializeAsync<RaAssemblyPluginManifest>(fileStream, _jsonOptions);

                if (raAssemblyPluginManifest is null)
                {
                    _logger.LogWarning("Manifest file in plugin directory '{PluginDirectory}' is not valid", pluginDirectory);
                    continue;
                }

                // AssemblyLocation is derived here, not read from the file. For example, directory
                // plugins/Foo.1.0 and AssemblyName Foo.dll give plugins/Foo.1.0/Foo.dll. The with
                // expression copies the record with only that property changed.
                manifests.Add(raAssemblyPluginManifest with { AssemblyLocation = Path.Combine(pluginDirectory, raAssemblyPluginManifest.AssemblyName) });

            }
            catch (Exception e) // if something goes wrong with one plugin, we still try to process the remaining directories
            {
                _logger.LogError(e, "Error while reading manifest file in plugin directory '{PluginDirectory}'", pluginDirectory);
            }
        }

        _logger.LogInformation("Found {PluginCount} plugins", manifests.Count);
        _logger.LogTraceJson("Loaded manifests: {Manifests}", manifests);

        return manifests;
    }

    public FileInfo GetPluginAssembly(RaAssemblyPluginManifest manifest)
    {
        ThrowHelper.ThrowIfNull(manifest);
        // Only GetPresentPluginsAsync sets AssemblyLocation in this class, so a manifest built
        // elsewhere must set it itself or this check throws.
        ThrowHelper.ThrowIfNullOrEmpty(manifest.AssemblyLocation);
        _logger.LogDebug("Getting assembly for plugin {PluginName}", manifest.Name);

        FileInfo assemblyFileInfo = new(manifest.AssemblyLocation);
        if (!assemblyFileInfo.Exists)
        {
            _logger.LogError("Assembly for plugin {PluginName} does not exist", manifest.Name);
            throw new FileNotFoundException("Assembly does not exist", assemblyFileInfo.FullName);
        }

        _logger.LogDebug("Assembly for plugin {PluginName} found at {AssemblyLocation}", manifest.Name, assemblyFileInfo.FullName);
        return assemblyFileInfo;
    }

    /// <summary>
    /// A missing manifest.json gives null rather than an exception, and GetPresentPluginsAsync logs
    /// and skips such directories.
    /// </summary>
    public FileInfo? GetPluginManifest(string pluginDirectory)
    {
        string manifestPath = Path.Combine(pluginDirectory, "manifest.json");
        return File.Exists(manifestPath) ? new FileInfo(manifestPath) : null;
    }

    public async Task DownloadPluginsAsync(IReadOnlyList<PluginInfo> pluginsToDownload)
    {
        foreach (PluginInfo plugin in pluginsToDownload)
        {
            // Each PluginInfo must carry exactly one detail, the version to install. This check
            // runs outside the try block, and plugins earlier in the list stay installed.
            if (plugin.Details.Count != 1)
            {
                ThrowHelper.ThrowPluginDownloadException("Expected exactly 1 plugin detail but found " + plugin.Details.Count);
            }

            PluginDetail pluginDetail = plugin.Details.First();

            try
            {
                // Download request
                _logger.LogDebug("Downloading {PluginName} version {PluginVersion} from {PluginDownloadUrl}", plugin.Name,
                    pluginDetail.PluginVersion, pluginDetail.DownloadUrl);
                using HttpResponseMessage httpResponse = await _httpClient.GetAsync(pluginDetail.DownloadUrl);
                _logger.LogDebug("Server's response: {Response}", httpResponse);

                if (!httpResponse.IsSuccessStatusCode)
                {
                    _logger.LogError("Downloading of plugin {PluginName} failed with status code {StatusCode}", plugin.Name, httpResponse.StatusCode);
                    ThrowHelper.ThrowPluginDownloadException("Failed to download a plugin");
                }

                Stream zip = await httpResponse.Content.ReadAsStreamAsync();
                // The folder name joins the name and version with a dot, e.g. name Foo and version
                // 1.2.0 give Foo.1.2.0 under the plugin directory.
                string installDirectory = Path.Combine(_pluginsOptions.CurrentValue.PluginDirectory, plugin.Name + "." + pluginDetail.PluginVersion);

                // clean up
                if (Directory.Exists(installDirectory))
                {

                    _logger.LogWarning("The directory {DirectoryName} already exists. It will be deleted before unpacking the plugin.", installDirectory);
                    // Extracting over existing files would throw, so an earlier install of the
                    // same name and version is deleted recursively first.
                    Directory.Delete(installDirectory, true);
                }

                // unzip
                ZipFile.ExtractToDirectory(zip, installDirectory);
                _logger.LogDebug("Extracted {PluginName} to directory {DirectoryName}", plugin.Name, installDirectory);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Exception occured while downloading and unpacking a plugin.");
                // Rethrowing stops the remaining downloads, while plugins already extracted stay
                // on disk.
                throw;
            }
        }
    }
}
