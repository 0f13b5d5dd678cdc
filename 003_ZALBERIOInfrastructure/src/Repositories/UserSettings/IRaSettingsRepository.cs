/*
 * Declares add, update and delete of RaSettingsEntity rows and a synchronous lookup by OpraCertSn
 * that may return null.
 */
using System.Threading.Tasks;
using ZALBERIO.Infrastructure.Entities.UserSettings;

namespace ZALBERIO.Infrastructure.Repositories.UserSettings;

public interface IRaSettingsRepository
{
    Task AddSettingsAsync(RaSettingsEntity settings);

    Task DeleteSettingsAsync(string opraCertSn);

    Task UpdateSettingsAsync(RaSettingsEntity settings);

    RaSettingsEntity? GetSettings(string opraCertSn);
}
