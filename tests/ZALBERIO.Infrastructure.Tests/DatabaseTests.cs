using System.Text;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace ZALBERIO.Infrastructure.Tests;

[Collection("Database")]
public class DatabaseTests(DatabaseFixture db)
{
    [Fact]
    public async Task NewFileIsCreatedEncryptedAndMigratedToTheModel()
    {
        var context = db.Get<TalnevoDbContext>();

        // Creating the file applies every migration.
        Assert.Equal(context.Database.GetMigrations(), await context.Database.GetAppliedMigrationsAsync());
        Assert.Empty(await context.Database.GetPendingMigrationsAsync());
        // The model has no changes beyond the last migration.
        Assert.False(context.Database.HasPendingModelChanges());
        // A plain SQLite file starts with "SQLite format 3"; an encrypted one does not.
        var header = Encoding.ASCII.GetString(File.ReadAllBytes(db.DatabasePath), 0, 15);
        Assert.NotEqual("SQLite format 3", header);
    }

    [Fact]
    public async Task WrongPasswordFailsToOpenTheFile()
    {
        var options = new DbContextOptionsBuilder<TalnevoDbContext>()
            .UseSqlite($"Data Source={db.DatabasePath};Password=wrong;Pooling=False")
            .Options;
        await using var context = new TalnevoDbContext(options);

        // The context opens the file only when queried, so the wrong password shows up at
        // CountAsync.
        await Assert.ThrowsAsync<SqliteException>(() => context.Requests.CountAsync());
    }
}
