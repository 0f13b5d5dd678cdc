using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.RegularExpressions;
using ELRIVO.Cryptography;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Services.Plugins;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using NuGet.Versioning;

namespace ZALBERIO.Core.Services.Plugins;

// Manages plugins, provides plugin filtering
public sealed class PluginService : IPluginService
{
    private readonly ILogger<PluginService> _logger;
    private readonly IOptionsMonitor<PluginsOptions> _pluginsOptions;

    private readonly IPluginManager _pluginManager;
    private readonly IPluginRepository _pluginRepository;

    private readonly HttpClient _httpClient;

    public PluginService(
        ILogger<PluginService> logger,
        IOptionsMonitor<PluginsOptions> pluginsOptions,
        IPluginManager pluginManager,
        IPluginRepository pluginRepository,
        HttpClient httpClient)
    {
        _logger = logger;
        _pluginsOptions = pluginsOptions;
        _pluginManager = pluginManager;
        _pluginRepository = pluginRepository;
        _httpClient = httpClient;
    }

    public IReadOnlyList<RaInPlugin> RaInPlugins => _pluginManager.RaInPlugins;
    public IReadOnlyList<RaOutPlugin> RaOutPlugins => _pluginManager.RaOutPlugins;

    public Dictionary<string, List<RaInPlugin>> GroupPlugins(IReadOnlyList<RaInPlugin> plugins)
    {
        _logger.LogInformation("Grouping plugins by GroupId");

        // Dict<GroupId, List<Plugin>>
        var grouped = new Dictionary<string, List<RaInPlugin>>(4);
        foreach (var plugin in plugins)
        {
            _logger.LogDebug("Grouping plugin '{PluginName}' by GroupId '{GroupId}'", plugin.Id, plugin.GroupId);

            Guard.ThrowHelper.ThrowIfNull(plugin.GroupId, "plugin.GroupId");

            // The first plugin seen for a GroupId creates that group's list.
            if (!grouped.TryGetValue(plugin.GroupId, out var list))
            {
                grouped[plugin.GroupId] = list = new List<RaInPlugin>(4);
            }

            // Each plugin is compared only with the last plugin accepted into its group. A plugin
            // with an empty GroupId is never section-checked.
            if (list.Count > 0 && !string.IsNullOrEmpty(plugin.GroupId))
            {
                var prevPlugin = list[list.Count - 1];
                if (prevPlugin.Section != plugin.Section)
                {
                    _logger.LogWarning("Plugin '{PluginName}' has different section ('{PluginSection}') than the previous plugin ('{PreviousPluginName}')" +
                                   "in the group (group section '{GroupSection}')",
                        plugin.Id, plugin.Section, list[list.Count - 1].Id, list[list.Count - 1].Section);
                    // A plugin whose section differs is dropped from the result, not put into a
                    // group of its own.
                    continue;
                }
            }

            list.Add(plugin);
        }

        _logger.LogInformation("Grouped plugins by GroupId");
        _logger.LogDebugJson("Grouped plugins: '{GroupedPlugins}'", grouped);

        return grouped;
    }

    public async Task LoadPluginsAsync()
    {
        _logger.LogInformation("Loading plugins");
        
        // Clearing first means a second call rebuilds both lists instead of appending duplicates.
        _pluginManager.RaInPlugins.Clear();
        _pluginManager.RaOutPlugins.Clear();

        var opt = _pluginsOptions.CurrentValue;
        var plugins = await _pluginRepository.GetPresentPluginsAsync();
        _logger.LogInformation("Loading {PluginCount} plugins", plugins.Count);

        foreach (var plugin in plugins)
        {
            try
            {
                // The hash is checked before the assembly is loaded, so a mismatching assembly is
                // never loaded.
                if (opt.VerifyAssemblyHash)
                {
                    await VerifyPluginAssemblyHashAsync(plugin);
                }

                _pluginManager.LoadPluginAssembly(plugin);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while loading plugin {PluginName}", plugin.Name);
                // With silent handling, a failing plugin is skipped and the remaining plugins
                // still load. Otherwise the first failure aborts loading.
                if (!opt.SilentExceptionHandlingWhenLoadingPlugins)
                {
                    throw;
                }
            }
        }

        // Filtering runs on what actually loaded. With an empty RequestedPlugins list, every
        // plugin is removed.
        if (!opt.LoadUnlistedPlugins)
        {
            _logger.LogDebug("Load unlisted plugins flag is set to false, filtering out plugins that are not listed");
            
            RemovePluginsNotInRequestedPluginsList(_pluginManager.RaInPlugins, opt.RequestedPlugins);
            RemovePluginsNotInRequestedPluginsList(_pluginManager.RaOutPlugins, opt.RequestedPlugins);
        }

        _pluginManager.RaInPlugins.Sort((l, r) => l.Priority.CompareTo(r.Priority));
        
        // This sort replaces the Priority order. Plugins named in the priority list come first, in
        // list order.
        Order(_pluginManager.RaInPlugins, p => p.Id, opt.RaInPluginPriorityList);
        Order(_pluginManager.RaOutPlugins, p => p.Id, opt.RaOutPluginPriorityList);
    }

    public IEnumerable<RaOutPluginExecutionConfig> GetOutputPluginsForInputPlugin(string inPluginName)
    {
        // For every regex we have in the RaOutputPluginsPerInputPlugin dict, check if it matches the input plugin name
        // If yes, add all the output plugins to the list
        // We'll then filter duplicates afterwards and merge the values together

        var regexMatchingPlugins = new List<RaOutputPluginsPerInputPluginItem>(5);

        foreach (var (regex, outputPlugins) in _pluginsOptions.CurrentValue.RaOutputPluginsPerInputPlugin)
        {
            // Keys are regex patterns matched anywhere in the name unless they are anchored with ^
            // and $.
            if (Regex.IsMatch(inPluginName, regex))
            {
                regexMatchingPlugins.AddRange(outputPlugins);
            }
        }

        var res = new List<RaOutPluginExecutionConfig>(regexMatchingPlugins.Count);
        foreach (var pluginId in regexMatchingPlugins)
        {
            // Configured ids that match no loaded output plugin are dropped silently.
            var plugin = _pluginManager.RaOutPlugins.FirstOrDefault(x => x.Id == pluginId.Id);
            if (plugin is not null)
            {
                res.Add(new RaOutPluginExecutionConfig(plugin, pluginId.AutoRun));
            }
        }
        
        // group the plugins as there may be duplicates in our result array
        List<IGrouping<string, RaOutPluginExecutionConfig>> grouped = res.GroupBy(x => x.Plugin.Id).ToList(); 

        res.Clear(); // we don't need it anymore, it's cheaper to clear() than to allocate a new list

        foreach (IGrouping<string, RaOutPluginExecutionConfig> group in grouped)
        {
            // Duplicates merge into one entry that auto-runs if any matching entry asked for it.
            // For example, {x,false} and {x,true} become {x,true}.
            RaOutPluginExecutionConfig newVal = group.First() with {AutoRun = group.Any(x => x.AutoRun)};
            res.Add(newVal);
        }

        Order(res, p => p.Plugin.Id, _pluginsOptions.CurrentValue.RaOutPluginPriorityList);

        return res;

    }

    private async Task VerifyPluginAssemblyHashAsync(RaAssemblyPluginManifest plugin)
    {
        var assemblyBytes = await _pluginRepository.GetPluginAssembly(plugin).ReadAllBytesAsync();

        // The MD5 digest is rendered as a checksum string and compared with the manifest value
        // ignoring case.
        var actualHash = Hasher.HashData(HashAlgorithmName.MD5, assemblyBytes).ToChecksumString();

        if (!actualHash.AsSpan().Equals(plugin.AssemblyHash, StringComparison.InvariantCultureIgnoreCase))
        {
            _logger.LogError("Assembly hash for plugin {PluginName} does not match the hash in manifest. Expected {ExpectedHash}, actual {ActualHash}", 
                plugin.Name, plugin.AssemblyHash, actualHash);
            // The exception carries AssemblyName, not the manifest Name that is logged above.
            Guard.ThrowHelper.ThrowPluginHashMismatch(plugin.AssemblyName, plugin.AssemblyHash, actualHash);
        }
    }

    public async Task DownloadRequiredPluginsAsync()
    {
        // Build metadata after '+' is stripped before parsing. For example, "1.4.0+abc" becomes
        // "1.4.0".
        string talnevoVersionString = Assembly.GetEntryAssembly()
                .GetCustomAttribute<AssemblyInformationalVersionAttribute>()
                ?.InformationalVersion.Split('+').First() ?? "UNKNOWN_VERSION";

        _logger.LogDebug("talnevoVersionString: {VersionString}", talnevoVersionString);
        // We use NuGetVersion? null to signify that the VersionCheck mode is ignore
        // This is a little hacky, but it works
        NuGetVersion? currentTalnevoVersion = null;
        // When version checks are off, currentTalnevoVersion stays null and is never used to
        // reject a plugin.
        if (_pluginsOptions.CurrentValue.VerifyPluginVersions
            && !NuGetVersion.TryParse(talnevoVersionString, out currentTalnevoVersion))
        {
            _logger.LogError("Failed to parse the value {TalnevoVersionStr} as a NuGetVersion", talnevoVersionString);
            Guard.ThrowHelper.ThrowVersionParseException("Failed to parse the current TALNEVO version");
        }

        // A JSON body of "null" deserializes to null and is rejected on the next line.
        var requiredPlugins = await DownloadRequiredPluginInfos();

        Guard.ThrowHelper.ThrowIfNull(requiredPlugins, nameof(requiredPlugins));
        // This must run before filtering, because filtering reads Details.First() as the single
        // chosen version.
        ChoosePluginDetails(requiredPlugins, currentTalnevoVersion);
        requiredPlugins = await FilterOutAlreadyPresentPluginsAsync(requiredPlugins);

        await _pluginRepository.DownloadPluginsAsync(requiredPlugins);
    }

    private async Task<List<PluginInfo>?> DownloadRequiredPluginInfos()
    {
        try
        {
            _logger.LogDebug("Downloading the list of required plugins...");
            var response = await _httpClient.GetStringAsync(_pluginsOptions.CurrentValue.RequiredPluginsUrl);

            _logger.LogDebug("Server's response: {Response}", response);

            return JsonSerializer.Deserialize<List<PluginInfo>>(response);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Exception occured while downloading the required plugins list.");
            // The error is logged here and still propagated, so a download failure stops
            // DownloadRequiredPluginsAsync.
            throw;
        }
    }

    // Partially it is a side-effect because we return void AND mutate the list
    // But I think that it's fine to do at least for now
    private void ChoosePluginDetails(List<PluginInfo> pluginsToFilter, NuGetVersion? currentTalnevoVersion)
    {
        foreach (var plugin in pluginsToFilter)
        {
            // Every plugin must list at least one detail, otherwise the whole download fails.
            Guard.ThrowHelper.ThrowIfNullOrEmpty(plugin.Details, "plugin.Details");

            // Max version plugin for the current TALNEVO version that we have discovered so far
            PluginDetail? maxSuitablePluginVer = null;
            foreach (var detail in plugin.Details)
            {
                // Verify the version of TALNEVO we need is the one that is currently running
                // but only if it's requested
                if (_pluginsOptions.CurrentValue.VerifyPluginVersions)
                {
                    if (!VersionRange.TryParse(detail.TalnevoVersion, out var talnevoVerRange))
                    {
                        _logger.LogError("Failed to parse the value {TalnevoVersionRangeStr} as a Nuget VersionRange", detail.TalnevoVersion);
                        Guard.ThrowHelper.ThrowVersionParseException("Failed to parse the plugin's supported TALNEVO versions");
                    }
                    
                    // Details whose range excludes the running version are skipped. For example,
                    // with version 1.5.0, the range [2.0,) is skipped.
                    if (!talnevoVerRange.Satisfies(currentTalnevoVersion))
                    {
                        continue;
                    }
                }

                // Among the suitable details, the highest PluginVersion wins. On equal versions
                // the earlier detail is kept, because the comparison is strict. For example, with
                // 1.0.0 and 1.2.0 both in [1.0,2.0), 1.2.0 wins.
                if (maxSuitablePluginVer is null)
                {
                    maxSuitablePluginVer = detail;
                }
                else
                {
                    // We do the compare here because we need to work with NuGetVersions
                    maxSuitablePluginVer = NuGetVersion.Parse(maxSuitablePluginVer.PluginVersion) < NuGetVersion.Parse(detail.PluginVersion)
                        ? detail
                        : maxSuitablePluginVer;
                }
            }

            if (maxSuitablePluginVer is null)
            {
                _logger.LogError("Did not find a version of the plugin {PluginName} that would be compatible with TALNEVO version {TalnevoVersion}",
                    plugin.Name, currentTalnevoVersion);
                // A single plugin with no suitable version aborts the whole download.
                Guard.ThrowHelper.ThrowNoSuitablePluginVersionException($"Plugin {plugin.Name} does not support the current TALNEVO version");
            }

            _logger.LogDebug("Chose the following version: Name = {PluginName}, Version = {PluginVersion}, Supported TALNEVO version = {TalnevoVersion}",
                plugin.Name, maxSuitablePluginVer.PluginVersion, maxSuitablePluginVer.TalnevoVersion);

            // Details is replaced with a one-item list, so later code can rely on First() being
            // the chosen version.
            plugin.Details = new List<PluginDetail>() {maxSuitablePluginVer};
        }
    }

    // Returns the list of plugins that need to be downloaded (those not present, and those present in a version other than the required one)
    private async Task<List<PluginInfo>> FilterOutAlreadyPresentPluginsAsync(List<PluginInfo> requiredPlugins)
    {
        var filteredRequiredPlugins = new List<PluginInfo>();

        // Get the list of present plugins
        var presentPlugins = new List<RaAssemblyPluginManifest>(await _pluginRepository.GetPresentPluginsAsync());

        foreach (var requiredPlugin in requiredPlugins)
        {
            if (presentPlugins.All(x => x.Name != requiredPlugin.Name))
            {
                _logger.LogInformation("Plugin {PluginName} is not present.", requiredPlugin.Name);
                filteredRequiredPlugins.Add(requiredPlugin);
            }

            for (var i = 0; i < presentPlugins.Count; i++)
            {
                var presentPlugin = presentPlugins[i];
                // Every present plugin's version is parsed before the name check. One unparsable
                // version on any present plugin therefore fails the run.
                if (!NuGetVersion.TryParse(presentPlugin.Version, out var presentPluginVersion))
                {
                    _logger.LogError("Failed to parse the value {PresentPluginVersionStr} of plugin {PluginName} as a NuGetVersion", presentPlugin.Version, presentPlugin.Name);
                    Guard.ThrowHelper.ThrowVersionParseException("Failed to parse the version of a present plugin");
                }

                if (!NuGetVersion.TryParse(requiredPlugin.Details.First().PluginVersion, out var requiredPluginVersion))
                {
                    _logger.LogError("Failed to parse the value {RequiredPluginVersionStr} of plugin {PluginName} as a NuGetVersion", requiredPlugin.Details.First().PluginVersion, requiredPlugin.Name);
                    Guard.ThrowHelper.ThrowVersionParseException("Failed to parse the version of a required plugin");
                }

                if (presentPlugin.Name == requiredPlugin.Name)
                {
                    presentPlugins.RemoveAt(i);
                    // NuGetVersion equality is semantic, so "1.0" equals "1.0.0". Any difference,
                    // including a newer present version, triggers a download.
                    if (presentPluginVersion == requiredPluginVersion)
                    {
                        _logger.LogInformation("Plugin {PluginName} version {PluginVersion} is already present.", requiredPlugin.Name, presentPluginVersion);
                    }
                    else
                    {
                        _logger.LogInformation("Plugin {PluginName} version {PluginVersion} is present but the required version is {RequiredVersion}.", requiredPlugin.Name, presentPluginVersion, requiredPluginVersion);
                        filteredRequiredPlugins.Add(requiredPlugin);
                    }
                    // Only the first present plugin with this name is considered.
                    break;
                }
            }
        }

        return filteredRequiredPlugins;
    }
    
    /// <summary>
    /// Orders a elements in a list based on their id and a provided priority list.<br />
    /// IMPORTANT: this method is IN PLACE. It does NOT create a copy of the original list
    /// </summary>
    /// <param name="list">The input list to order (is ordered in place)</param>
    /// <param name="idSelector">Function to get the element ID as a string</param>
    /// <param name="priority">
    /// The order.
    /// The first element is considered to have the highest priority.
    /// IDs that are not on the list are put at the end
    /// </param>
    private static void Order<T>(List<T> list, Func<T, string> idSelector, List<string> priority)
    {
        // Ties, including all IDs missing from the priority list, have no guaranteed relative
        // order, because List.Sort is not stable. For example, priority ["b","a"] turns [a,c,b]
        // into [b,a,c].
        list.Sort((x, y) =>
        {
            var indexX = priority.IndexOf(idSelector.Invoke(x));
            var indexY = priority.IndexOf(idSelector.Invoke(y));
            // IndexOf returns -1 if the element is not found
            if (indexX == -1)
            {
                // Even if it's -1 (not found), we need to still put it somewhere...
                indexX = int.MaxValue;
            }
            if (indexY == -1)
            {
                // Even if it's -1 (not found), we need to still put it somewhere...
                indexY = int.MaxValue;
            }
            return indexX.CompareTo(indexY);
        });
    }

    /// <summary>
    /// The member argument receives the caller's expression text, such as
    /// "_pluginManager.RaInPlugins", for the debug log.
    /// </summary>
    private void RemovePluginsNotInRequestedPluginsList<T>(List<T> list, List<string> filter, [CallerArgumentExpression("list")] string member = "") where T : RaPlugin
    {
        int i = 0;
        while (i < list.Count)
        {
            var plugin = list[i];
            if (filter.Contains(plugin.Id))
            {
                // The index only advances when an item is kept, because removal shifts the next
                // item into position i.
                i++;
                continue;
            }
            
            _logger.LogDebug("Removing plugin {PluginName} from {Member}", plugin.Id, member);
            // List.Remove removes the first equal element. The one at i is that element unless the
            // list holds an earlier equal element.
            list.Remove(plugin);
        }
    }
}
