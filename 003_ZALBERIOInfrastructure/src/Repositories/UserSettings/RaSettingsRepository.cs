/*
 * Reads and writes RA settings rows keyed by certificate serial number. Each method creates its
 * own context from the factory and disposes it on return, so no tracked entities carry over
 * between calls, which suits the singleton registration.
 */
using ZALBERIO.Infrastructure.Entities.UserSettings;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace ZALBERIO.Infrastructure.Repositories.UserSettings;

public class RaSettingsRepository : IRaSettingsRepository
{
	private readonly ILogger<RaSettingsRepository> _logger;
	private readonly IDbContextFactory<TalnevoDbContext> _dbContextFactory;

	public RaSettingsRepository(
		ILogger<RaSettingsRepository> logger,
		IDbContextFactory<TalnevoDbContext> dbContextFactory)
	{
		_logger = logger;
		_dbContextFactory = dbContextFactory;
	}

	public RaSettingsEntity? GetSettings(string opraCertSn)
	{
		using var dbContext = _dbContextFactory.CreateDbContext();
		// Find looks up by primary key and returns null when no row has this serial.
		return dbContext.RaSettings.Find(opraCertSn);
	}

	public async Task AddSettingsAsync(RaSettingsEntity settings)
	{
		using var dbContext = _dbContextFactory.CreateDbContext();
		// An existing key turns the add into an update; UpdateSettingsAsync opens a separate
		// context, so the entity found here and the one being updated are never tracked by the
		// same context.
		if (await dbContext.RaSettings.FindAsync(settings.OpraCertSn) is not null)
		{
			await UpdateSettingsAsync(settings);
			return;
		}
		await dbContext.RaSettings.AddAsync(settings);
		await dbContext.SaveChangesAsync();
	}

	public async Task UpdateSettingsAsync(RaSettingsEntity settings)
	{
		using var dbContext = _dbContextFactory.CreateDbContext();
		// Update marks every property modified; if no row has this key, SaveChanges affects zero
		// rows and EF Core throws a concurrency exception.
		dbContext.RaSettings.Update(settings);
		await dbContext.SaveChangesAsync();
	}

	public async Task DeleteSettingsAsync(string opraCertSn)
	{
		using var dbContext = _dbContextFactory.CreateDbContext();
		var settings = await dbContext.RaSettings.FindAsync(opraCertSn);
		// A missing key is ignored and nothing is saved.
		if (settings != null)
		{
			dbContext.RaSettings.Remove(settings);
			await dbContext.SaveChangesAsync();
		}
	}
}
