/*
 * Passes migration requests straight through to the database context's own migration attempt and
 * adds no logic of its own.
 */
using ZALBERIO.Abstractions.Services.Database;
using ZALBERIO.Infrastructure;
using Microsoft.Extensions.Logging;

namespace ZALBERIO.Core.Services.Database;

public class DatabaseService(ILogger<DatabaseService> log, TalnevoDbContext dbContext) : IDatabaseService
{
    public async Task TryMigrateDatabaseAsync()
    {
        await dbContext.TryMigrateDatabaseAsync();
    }
}
