using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;

namespace ZALBERIO.Infrastructure.Tests;

/// <summary>A clock the tests move by hand.</summary>
public sealed class ManualClock : TimeProvider
{
    public DateTimeOffset UtcNow { get; set; } = new(2025, 1, 1, 12, 0, 0, TimeSpan.Zero);

    public override DateTimeOffset GetUtcNow() => UtcNow;
}

/// <summary>
/// Wires the part as the program does (AddInfrastructure) over a new password-protected file in a
/// temporary LocalApplicationData, and migrates it once through TryMigrateDatabaseAsync.
/// </summary>
public sealed class DatabaseFixture : IAsyncLifetime
{
    private readonly string _dataHome = Path.Join(Path.GetTempPath(), "zalberio-infra-" + Guid.NewGuid().ToString("N"));

    public ManualClock Clock { get; } = new();

    public ServiceProvider Services { get; private set; } = null!;

    public string DatabasePath => Path.Join(_dataHome, "Northwind", "ZALBERIO", "Test", "AppData.db");

    public T Get<T>() where T : notnull => Services.GetRequiredService<T>();

    public async Task InitializeAsync()
    {
        // On Linux, LocalApplicationData is $XDG_DATA_HOME, and only when that folder exists.
        Directory.CreateDirectory(_dataHome);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataHome);
        Services = new ServiceCollection()
            .AddLogging()
            .AddSingleton<TimeProvider>(Clock)
            .AddInfrastructure("Test")
            .BuildServiceProvider();
        await Get<TalnevoDbContext>().TryMigrateDatabaseAsync();
    }

    public async Task DisposeAsync()
    {
        await Services.DisposeAsync();
        SqliteConnection.ClearAllPools();
        Directory.Delete(_dataHome, true);
    }
}

[CollectionDefinition("Database")]
public sealed class DatabaseCollection : ICollectionFixture<DatabaseFixture>;
