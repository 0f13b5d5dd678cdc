namespace ZALBERIO.Core.Services.Plugins;

/// <summary>
/// These options are read through IOptionsMonitor.CurrentValue on each call, so a changed value
/// applies to the next operation.
/// </summary>
public class PluginsOptions
{
    /// <summary>
    /// <br />
    /// Default: "plugins" in the application executable directory<br />
    /// </summary>
    public string PluginDirectory { get; set; } = Path.Combine(ELRIVO.IO.DortelorDirectory.GetApplicationExeDirectory(), "plugins");
    /// <summary>
    /// <br />
    /// Default: true<br />
    /// Whether or not to verify the MD5 hash of the plugin assemblies
    /// </summary>
    public bool VerifyAssemblyHash { get; set; } = true;

    /// <summary>
    /// <br />
    /// Default: true<br />
    /// Whether to catch and log exceptions thrown during assembly loading.<br />
    /// If true, exceptions are silently caught (and logged); if false, exceptions are thrown.<br />
    /// </summary>
    public bool SilentExceptionHandlingWhenLoadingPlugins { get; set; } = true;

    /// <summary>
    /// <br />
    /// Default: true<br />
    /// Whether to check the plugin versions requirements (against current TALNEVO version).
    /// </summary>
    public bool VerifyPluginVersions { get; set; } = true;

    /// <summary>
    /// Defines what output plugins shall be loaded when given input plugin is used
    /// </summary>
    public Dictionary<string, RaOutputPluginsPerInputPluginItem[]> RaOutputPluginsPerInputPlugin { get; set; } = new Dictionary<string, RaOutputPluginsPerInputPluginItem[]>();

    /// <summary>
    /// Exact plugin Ids. They are used only when LoadUnlistedPlugins is false, and then an empty
    /// list unloads every plugin.
    /// </summary>
    public List<string> RequestedPlugins { get; set; } = new List<string>();
    /// <summary>
    /// The first Id has the highest priority. Ids not in the list are ordered last.
    /// </summary>
    public List<string> RaInPluginPriorityList { get; set; } = new List<string>();
    public List<string> RaOutPluginPriorityList { get; set; } = new List<string>();
    /// <summary>
    /// Used as the request URI for the list of required plugins.
    /// </summary>
    public string? RequiredPluginsUrl { get; set; } = null;
    
    /// <summary>
    /// <br />
    /// Default: false<br />
    /// If set to true, it doesn't filter out any of the loaded plugins by RequestedPlugins (i.e. always tries to load all the plugins)
    /// </summary>
    public bool LoadUnlistedPlugins { get; set; } = false;
}

/// <summary>
/// The Id must equal an output plugin's Id, otherwise the entry is ignored.
/// </summary>
public record RaOutputPluginsPerInputPluginItem(string Id, bool AutoRun)
{
    public RaOutputPluginsPerInputPluginItem(string id) : this(id, false)
    {
    }
    
    /// <summary>
    /// Deserialization starts from Id "" and AutoRun false. JSON properties then overwrite these
    /// through the init accessors, so an omitted AutoRun stays false.
    /// </summary>
    [System.Text.Json.Serialization.JsonConstructor]
    public RaOutputPluginsPerInputPluginItem() : this(string.Empty)
    {
    }
}
