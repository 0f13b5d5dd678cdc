/*
 * Runs the cache, RA settings and global settings repositories against the fixture's shared
 * database and moves the fixture's ManualClock to make cache entries expire. Since all tests share
 * one database, each test uses its own keys.
 */
using ZALBERIO.Infrastructure.Entities.UserSettings;
using ZALBERIO.Infrastructure.Repositories.Cache;
using ZALBERIO.Infrastructure.Repositories.GlobalSettings;
using ZALBERIO.Infrastructure.Repositories.UserSettings;

namespace ZALBERIO.Infrastructure.Tests;

[Collection("Database")]
public class SettingsAndCacheTests(DatabaseFixture db)
{
    [Fact]
    public async Task CacheEntriesExpireAndCanBeCleared()
    {
        var cache = db.Get<ICacheRepository>();

        await cache.SetAsync("token", "abc", TimeSpan.FromMinutes(5));
        Assert.Equal("abc", await cache.GetAsync("token"));
        // Six minutes is past the five-minute expiry, so the next read must report nothing.
        db.Clock.UtcNow += TimeSpan.FromMinutes(6);
        Assert.Null(await cache.GetAsync("token"));
        // The expired entry was deleted on that read, so turning the clock back finds nothing.
        db.Clock.UtcNow -= TimeSpan.FromMinutes(6);
        Assert.Null(await cache.GetAsync("token"));

        // An expiry already past writes nothing.
        await cache.SetAsync("late", "x", db.Clock.GetLocalNow().LocalDateTime.AddMinutes(-1));
        // The expiry comes from the same manual clock the cache reads, so it is one minute in the
        // past when it is written.
        Assert.Null(await cache.GetAsync("late"));

        // A value without expiry set over a timed one lasts.
        await cache.SetAsync("forever", "x", TimeSpan.FromMinutes(5));
        await cache.SetAsync("forever", "y");
        // A thousand days is far beyond the first five-minute expiry, so had the overwrite kept
        // it, this read would return null.
        db.Clock.UtcNow += TimeSpan.FromDays(1000);
        Assert.Equal("y", await cache.GetAsync("forever"));
        // Clearing removes an entry that has no expiry.
        await cache.ClearAsync("forever");
        Assert.Null(await cache.GetAsync("forever"));
    }

    [Fact]
    public async Task RaSettingsAreUpsertedPerCertificateAndDeleted()
    {
        var settings = db.Get<IRaSettingsRepository>();

        await settings.AddSettingsAsync(new RaSettingsEntity("SN-1") { Location = "Brno", RaCode = "RA1" });
        // The same serial number overwrites the first row rather than adding a second, so Brno is
        // replaced by Praha.
        await settings.AddSettingsAsync(new RaSettingsEntity("SN-1") { Location = "Praha", RaCode = "RA1" });
        Assert.Equal("Praha", settings.GetSettings("SN-1")!.Location);

        await settings.DeleteSettingsAsync("SN-1");
        Assert.Null(settings.GetSettings("SN-1"));
    }

    [Fact]
    public async Task GlobalSettingsAreUpsertedByKey()
    {
        var settings = db.Get<IGlobalSettingsRepository>();

        await settings.UpdateSettingsAsync("Language", "cs");
        await settings.UpdateSettingsAsync("Language", "en");

        Assert.Equal("en", settings.GetSettings("Language"));
        // The predicate form of Single also fails on two Language rows, so the second update must
        // have replaced the first.
        Assert.Equal("en", Assert.Single(settings.GetAll(), x => x.Key == "Language").Value);
    }
}
