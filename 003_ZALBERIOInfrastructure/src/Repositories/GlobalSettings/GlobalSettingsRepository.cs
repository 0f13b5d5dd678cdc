/*
 * Reads and writes global settings stored as rows keyed by a string. Each method creates its own
 * database context from the injected factory and disposes it before returning, so no tracked
 * entity outlives a call. UpdateSettingsAsync is an upsert: it inserts a new entity when the key
 * is missing, otherwise overwrites the value, and then saves.
 */
using ZALBERIO.Infrastructure.Entities.GlobalSettings;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace ZALBERIO.Infrastructure.Repositories.GlobalSettings;

/// <summary>
///     Repository to query global Settings
/// </summary>
public class GlobalSettingsRepository : IGlobalSettingsRepository
{
    private readonly IDbContextFactory<TalnevoDbContext> _dbContextFactory;

    private readonly ILogger<GlobalSettingsRepository> _logger;

    public GlobalSettingsRepository(ILogger<GlobalSettingsRepository> logger, IDbContextFactory<TalnevoDbContext> dbContextFactory)
    {
        _logger = logger;
        _dbContextFactory = dbContextFactory;
    }

    /// <inheritdoc />
    public List<GlobalSettingsEntity> GetAll()
    {
        using TalnevoDbContext dbContext = _dbContextFactory.CreateDbContext();
        return dbContext.GlobalSettings.ToList();
    }

    /// <inheritdoc />
    public string? GetSettings(string key)
    {
        using TalnevoDbContext dbContext = _dbContextFactory.CreateDbContext();

        // Find looks up by primary key, so a missing key and a stored null value both return null
        // and callers cannot tell them apart.
        var globalSetting = dbContext.GlobalSettings.Find(key);

        return globalSetting?.Value;
    }

    /// <inheritdoc />
    public async Task UpdateSettingsAsync(string key, string? value)
    {
        using var dbContext = _dbContextFactory.CreateDbContext();

        var globalSetting = dbContext.GlobalSettings.Find(key);

        // A missing key is logged at information level and then inserted rather than treated as an
        // error.
        if (globalSetting == null)
        {
            _logger.LogInformation("GlobalSetting with {Key} does not exist.", key);
            globalSetting = new(key, value);
            dbContext.GlobalSettings.Add(globalSetting);
        }
        else
        {
            globalSetting.Value = value;
            dbContext.GlobalSettings.Update(globalSetting);
        }

        await dbContext.SaveChangesAsync();
    }
}
