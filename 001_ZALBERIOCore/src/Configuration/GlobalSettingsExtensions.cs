/*
 * Returns the Value of the first entity whose Key equals the given key exactly, or null when none
 * matches.
 */
using ZALBERIO.Infrastructure.Entities.GlobalSettings;

namespace ZALBERIO.Core.Configuration;

internal static class GlobalSettingsExtensions
{
    public static string? FindValue(this List<GlobalSettingsEntity> entities, string key) =>
        entities
            .FirstOrDefault(i => i.Key == key)
            ?.Value;
}
