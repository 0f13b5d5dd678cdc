using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using ZALBERIO.Infrastructure.Repositories.Cache;
using ZALBERIO.Infrastructure.Repositories.Certificates;
using ZALBERIO.Infrastructure.Repositories.GlobalSettings;
using ZALBERIO.Infrastructure.Repositories.Request;
using ZALBERIO.Infrastructure.Repositories.UserSettings;

namespace ZALBERIO.Infrastructure;

public static class InfrastructureExtensions
{
    /// <summary>
    /// Environment selects a subfolder, giving one database per environment, for example
    /// LocalApplicationData/Northwind/ZALBERIO/Test/AppData.db. The context and its options are
    /// singletons, while the repositories use the factory for short-lived contexts.
    /// </summary>
    public static IServiceCollection AddInfrastructure(this IServiceCollection services, string Environment) => services
        .AddDbContext<TalnevoDbContext>(options =>
        {
            string applicationDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            string databasePath = Path.Join(
                applicationDataPath,
                "Northwind",
                "ZALBERIO",
                Environment,
                "AppData.db"
            );

            // Detailed errors add column and value details to query exceptions.
            options.EnableDetailedErrors();
            options.UseSqlite($"Data Source={databasePath};Password=DB_PASSWORD_PLACEHOLDER");
        }, ServiceLifetime.Singleton, ServiceLifetime.Singleton)
        
        .AddDbContextFactory<TalnevoDbContext>(options =>
        {
            // This path must match the one built for AddDbContext above; change both together or
            // the two will open different files.
            string applicationDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            string databasePath = Path.Join(
                applicationDataPath,
                "Northwind",
                "ZALBERIO",
                Environment,
                "AppData.db"
            );

            options.EnableDetailedErrors();
            options.UseSqlite($"Data Source={databasePath};Password=DB_PASSWORD_PLACEHOLDER");
        }, ServiceLifetime.Singleton)
        .AddSingleton<IRequestRepository, RequestRepository>()
        .AddSingleton<ICertificateRepository, CertificateRepository>()
        .AddSingleton<ICacheRepository, CacheRepository>()
        .AddSingleton<IRaSettingsRepository, RaSettingsRepository>()
        .AddSingleton<IGlobalSettingsRepository, GlobalSettingsRepository>();

    public static async Task TryMigrateDatabaseAsync(this TalnevoDbContext dbContext)
    {
        try
        {
            // MigrateAsync runs only when a migration is pending. A missing file reports every
            // migration as pending, so it gets created. SQLite creates no folders, so the
            // environment's folder is made first.
            Directory.CreateDirectory(Path.GetDirectoryName(dbContext.Database.GetDbConnection().DataSource)!);
            if ((await dbContext.Database.GetPendingMigrationsAsync()).Any())
            {
                await dbContext.Database.MigrateAsync();
            }
        }
        catch (Exception ex)
        {
            throw new InvalidOperationException("Database migration failed.", ex);
        }
    }
}
