/*
 * Reads settings by key as a string, a bool or a nullable int, and updates a key asynchronously.
 */
using System.Threading.Tasks;

namespace ZALBERIO.Abstractions.Services.GlobalSettings;

public interface IGlobalSettingsService
{
    string? GetSettings(string key);
    bool GetSettingsBool(string key);
    int? GetSettingsInt(string key);
    Task UpdateSettingsAsync(string key, object value);
}
