/*
 * Checks the database file that the shared "Database" fixture creates and migrates: every
 * migration is applied and the model matches, the file does not carry the plain SQLite header, and
 * a wrong password fails to read it. A separate unprotected file beside it is used to migrate step
 * by step, so the fixture's database is left as it is. Only the fixture's migrated file is shared
 * between the tests.
 */
using System.Text;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ZALBERIO.Infrastructure.Tests;

[Collection("Database")]
public class DatabaseTests(DatabaseFixture db)
{
    [Fact]
    public async Task NewFileIsCreatedEncryptedAndMigratedToTheModel()
    {
        var context = db.Get<TalnevoDbContext>();

        // Assert.Equal on the two sequences also compares their order, so every migration must be
        // applied and in the declared order.
        Assert.Equal(context.Database.GetMigrations(), await context.Database.GetAppliedMigrationsAsync());
        Assert.Empty(await context.Database.GetPendingMigrationsAsync());
        // False here means the current model matches the last migration's snapshot, so no
        // migration is missing.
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

        // The context opens its connection only when it runs a query, so the password error is
        // expected on this first query.
        await Assert.ThrowsAsync<SqliteException>(() => context.Requests.CountAsync());
    }

    [Fact]
    public async Task MovingValidityToTheCertificateRequestsKeepsTheStoredValues()
    {
        var path = Path.Join(Path.GetDirectoryName(db.DatabasePath), "Validity.db");
        var options = new DbContextOptionsBuilder<TalnevoDbContext>().UseSqlite($"Data Source={path};Pooling=False").Options;
        await using var context = new TalnevoDbContext(options);
        var migrator = context.GetService<IMigrator>();
        // Stops at PayParentName, the schema in which Validity is still a column of Requests, so
        // the rows below can store 24 there.
        await migrator.MigrateAsync("PayParentName");
        await context.Database.ExecuteSqlRawAsync(
            "INSERT INTO Requests (Id, ActualRequestMpsv, CommonName, CopyEmailToCertificate, OverrideIkMpsv, RequestMpsv, State, Validity, WebCertificateTransparency) VALUES (1, 0, 'Jan', 0, 0, 0, 0, 24, 0);" +
            "INSERT INTO MasterRequests (Id, KeyLength, KeyType) VALUES (1, 2048, 0);" +
            "INSERT INTO SlaveRequests (KeyLength, KeyType, TalnevoRequestEntityId) VALUES (2048, 0, 1);");

        // Running up to this migration moves Validity onto the certificate request tables.
        await migrator.MigrateAsync("ValidityMovedToCertificateRequest");

        // One master row and one slave row each expect 24 copied from their request; UNION ALL
        // keeps both values, where UNION would merge them into one, and the alias Value is the
        // column name SqlQueryRaw<int> reads.
        Assert.Equal([24, 24], await context.Database
            .SqlQueryRaw<int>("SELECT Validity AS Value FROM MasterRequests UNION ALL SELECT Validity FROM SlaveRequests").ToListAsync());
    }
}
