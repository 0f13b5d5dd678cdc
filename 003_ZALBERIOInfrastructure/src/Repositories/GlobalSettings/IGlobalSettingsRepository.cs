using System.Collections.Generic;
using System.Threading.Tasks;
using ZALBERIO.Infrastructure.Entities.GlobalSettings;

namespace ZALBERIO.Infrastructure.Repositories.GlobalSettings;

/// <summary>
/// Reads are synchronous and the write is asynchronous. Values may be null: UpdateSettingsAsync
/// accepts one and GetSettings returns string?. GetAll returns whole GlobalSettingsEntity rows,
/// which show each key together with its value.
/// </summary>
public interface IGlobalSettingsRepository
{
    /// <summary>
    /// Gets the value of the setting with the specified unique key.
    /// </summary>
    /// <param name="key">The unique key of the setting to get, uniquely identifies the setting.</param>
    /// <returns>The value of the setting with the specified unique key.</returns>
    string? GetSettings(string key);

    /// <summary>
    /// Asynchronously sets a new setting with the specified unique key
    /// and value. This method does not return previous value of the setting.
    /// </summary>
    /// <param name="key">The unique key of the setting to set, uniquely identifies the setting.</param>
    /// <param name="value">The value of the global setting to set.</param>
    Task UpdateSettingsAsync(string key, string? value);

    List<GlobalSettingsEntity> GetAll();
}
