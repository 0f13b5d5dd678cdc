/*
 * Feeds a JSON debug file into the configuration system and reloads it when the file changes. The
 * source only carries the file and section name, and Build creates the provider. The provider
 * watches the file's directory for changes, creations, deletions and renames matching that file
 * name. Each event restarts a 300 ms one-shot timer, so a burst of events produces a single
 * Reload. Reload copies JSON values whose keys match DebugOptions property names under the section
 * prefix, and maps LogDebug to a wildcard Debug log level.
 */
using ZALBERIO.Guard;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Configuration;
using ZALBERIO.Abstractions.Models.Configuration;

namespace ZALBERIO.Models.Configuration;

internal class DebugSettingsConfigurationSource : IConfigurationSource
{
    private readonly FileInfo _debugJsonFile;
    private readonly string _logDebugKey;

    public DebugSettingsConfigurationSource(FileInfo debugJsonFile, string debugSettingsSection)
    {
        _debugJsonFile = debugJsonFile;

        _logDebugKey = debugSettingsSection;
    }

    /// <inheritdoc />
    public IConfigurationProvider Build(IConfigurationBuilder builder)
    {
        return new DebugSettingsConfigurationProvider(_debugJsonFile, _logDebugKey);
    }
}


internal class DebugSettingsConfigurationProvider : ConfigurationProvider
{
    private readonly string _prefix;
    private readonly FileSystemWatcher _fileWatcher;
    private readonly Timer _debounceTimer;
    private readonly FileInfo _debugJsonFile;

    private readonly PropertyInfo[] _debugProperties = typeof(DebugOptions).GetProperties();

    public DebugSettingsConfigurationProvider(FileInfo debugJsonFile, string debugSettingsSection)
    {
        // For section "Debug" the prefix is "Debug:", and a JSON key matching a property P becomes
        // "Debug:P".
        this._prefix = debugSettingsSection + ":";
        this._debounceTimer = new Timer(Reload);

        // OrThrow raises ArgumentNullException when the path has no directory part, for example a
        // root path.
        this._fileWatcher = new FileSystemWatcher(path: debugJsonFile.DirectoryName.OrThrow(),
                                                  filter: debugJsonFile.Name);
        this._fileWatcher.Changed += this.Watcher_Changed;
        this._fileWatcher.Renamed += this.Watcher_Changed;

        this._fileWatcher.Created += this.Watcher_Changed;
        this._fileWatcher.Deleted += this.Watcher_Changed;

        this._fileWatcher.EnableRaisingEvents = true;
        this._debugJsonFile = debugJsonFile;
    }

    public override void Load()
    {
        Reload();
    }

    private void Watcher_Changed(object sender, FileSystemEventArgs e)
    {
        // Locking on the timer serialises these restarts with a Reload that is already running.
        lock (this._debounceTimer)
            this._debounceTimer.Change(300, Timeout.Infinite);
    }

    private void Reload(object? s = null)
    {
        lock (this._debounceTimer)
        {
            s = this._debounceTimer.Change(Timeout.Infinite, Timeout.Infinite);

            // FileInfo caches its state, and Refresh makes Exists reflect the file as it is now.
            _debugJsonFile!.Refresh();

            if (!_debugJsonFile.Exists)
            {
                // file does not exist
                Data.Clear();
                // The reload token is still raised, so consumers see the debug settings disappear
                // when the file is deleted.
                OnReload();
                return;
            }

            // The snapshot lets a failed read or parse put back the previous values; in that case
            // OnReload is not raised.
            var oldData = new Dictionary<string, string?>(Data);
            Data.Clear();

            try
            {
                using var fileStream = _debugJsonFile.OpenRead();
                var jo = JsonSerializer.Deserialize<JsonObject>(fileStream);
                if (jo is { Count: > 0 })
                {
                    ApplyDebugOptions(jo);
                    ApplyLoggingOptions(jo);
                }

                OnReload();
            }
            catch
            {
                Data = oldData; // restore old data
            }
        }
    }

    private void ApplyDebugOptions(JsonObject jo)
    {
        foreach (var property in _debugProperties)
        {
            if (jo[property.Name] != null)
            {
                Data[_prefix + property.Name] = jo[property.Name]?.ToString();
            }
        }
    }

    private void ApplyLoggingOptions(JsonObject jo)
    {
        // Only a JSON true adds the wildcard Debug level, and false or a missing key adds nothing.
        // A non-boolean value throws, which Reload catches.
        if (jo["LogDebug"]?.GetValue<bool?>() ?? false)
        {
            Data["Logging:LogLevel:*"] = LogLevel.Debug.ToString();
        }
    }
}
