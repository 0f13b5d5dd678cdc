/*
 * Reads global settings as strings by key and offers bool and int views of them. Writes store the
 * value as a string and then tell GlobalOptions listeners that the configuration changed.
 */
using ZALBERIO.Abstractions.Models.GlobalSettings;
using ZALBERIO.Abstractions.Services.GlobalSettings;
using ZALBERIO.Abstractions.Services.UserSettings;
using ZALBERIO.Infrastructure.Repositories.GlobalSettings;
using Microsoft.Extensions.Logging;

namespace ZALBERIO.Core.Services.GlobalSettings;

public class GlobalSettingsService(
    ILogger<GlobalSettingsService> logger,
    IGlobalSettingsRepository globalSettigsRepository,
    IConfigurationChangedNotifier<GlobalOptions> configurationChangedNotifier
) : IGlobalSettingsService
{
    public string? GetSettings(string key)
    {
        return globalSettigsRepository.GetSettings(key);
    }

    public bool GetSettingsBool(string key)
    {
        var value = GetSettings(key);

        // A missing (null) or unparsable value gives false and a warning; for example "True" gives
        // true, while "yes" gives false.
        if (bool.TryParse(value, out var boolValue))
        {
            return boolValue;
        }

        logger.LogWarning("Boolean from GlobalSettings cannot be parsed: {stringBool}", value);
        return false;
    }

    public int? GetSettingsInt(string key)
    {
        var value = GetSettings(key);

        // Returns null on failure, so callers can tell an unusable value from zero; "12" gives 12,
        // while "1.5" or null gives null.
        if (int.TryParse(value, out var intValue))
        {
            return intValue;
        }

        logger.LogWarning("Integer from GlobalSettings cannot be parsed: {stringInt}", value);
        return null;
    }

    public async Task UpdateSettingsAsync(string key, object? value)
    {
        // A null value is stored as null. Other values use their own ToString, so true is stored
        // as "True", which GetSettingsBool parses back.
        await globalSettigsRepository.UpdateSettingsAsync(key, value?.ToString());
        // Listeners are notified only after the write has completed, so they reload the new value.
        configurationChangedNotifier.NotifyChanges();
    }
}
