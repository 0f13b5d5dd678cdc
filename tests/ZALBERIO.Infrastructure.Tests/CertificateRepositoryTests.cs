/*
 * Checks the certificate history repository against the shared, migrated database fixture.
 * AddLater moves the fixture's manual clock an hour forward before each addition, so addition
 * times strictly rise. That lets the tests tell which entry came last and check ordering by
 * addition time. Tests in the collection share one database, so assertions single out rows by
 * subject, thumbprint or expiry, or compare a result with its own sorted copy, rather than count
 * all rows.
 */
using ZALBERIO.Infrastructure.Entities.Certificates;
using ZALBERIO.Infrastructure.Filters;
using ZALBERIO.Infrastructure.Repositories.Certificates;

namespace ZALBERIO.Infrastructure.Tests;

[Collection("Database")]
public class CertificateRepositoryTests(DatabaseFixture db)
{
    private ICertificateRepository Repository => db.Get<ICertificateRepository>();

    /// <summary>
    /// Only subject, thumbprint, expiry year and the optional slave vary. The serial is "SN-" plus
    /// the thumbprint, and issuer and validity start are fixed.
    /// </summary>
    private static CertificateEntity Certificate(string subject, string thumbprint, int notAfterYear = 2030, CertificateEntity? slave = null)
        => new(subject, "CN=Test CA", "SN-" + thumbprint, thumbprint, [1, 2],
            new DateTime(2024, 1, 1), new DateTime(notAfterYear, 1, 1), slave);

    /// <summary>Each addition happens an hour after the one before.</summary>
    private Task<CertificateEntity> AddLater(CertificateEntity certificate)
    {
        // The clock belongs to the fixture, so times keep rising across tests as well.
        db.Clock.UtcNow += TimeSpan.FromHours(1);
        return Repository.AddCertificateToHistory(certificate);
    }

    [Fact]
    public async Task HistoryKeepsPairsAndTheLastUsedIsTheLatestAdded()
    {
        await AddLater(Certificate("CN=Pair", "pair-auth", slave: Certificate("CN=Pair", "pair-sign")));
        await AddLater(Certificate("CN=Single", "single"));
        // Adds the auth thumbprint again without a slave. The asserts below expect the stored pair
        // back, slave included, stamped with this latest time.
        await AddLater(Certificate("CN=Pair", "pair-auth"));

        var last = (await Repository.GetLastUsedCertificateAsync())!;
        Assert.Equal("pair-auth", last.Thumbprint);
        Assert.Equal("pair-sign", last.Slave!.Thumbprint);
        Assert.Equal(db.Clock.UtcNow.UtcDateTime, last.AdditionTime);
        Assert.Equal(last.AdditionTime, last.Slave.AdditionTime);

        var history = await Repository.GetCertificateHistoryAsync();
        Assert.Contains(history, x => x.Thumbprint == "single");
        // A slave certificate is expected only through its master, never as a history row of its
        // own.
        Assert.DoesNotContain(history, x => x.Thumbprint == "pair-sign");
    }

    [Fact]
    public async Task HistoryFilterMatchesExactlyAndOrders()
    {
        await AddLater(Certificate("CN=Filter", "filter-1", 2030));
        await AddLater(Certificate("CN=Filter", "filter-2", 2031));
        await AddLater(Certificate("CN=Other", "other", 2032));

        var descending = await Repository.GetCertificateHistoryAsync(new CertificateFilter
        {
            Subject = "CN=Filter",
            OrderBy = CertificateFilter.OrderByProperty.NotAfter,
            Order = Order.Descending,
        });
        Assert.Equal(["filter-2", "filter-1"], descending.Select(x => x.Thumbprint));

        var ascending = await Repository.GetCertificateHistoryAsync(new CertificateFilter
        {
            Issuer = "CN=Test CA",
            OrderBy = CertificateFilter.OrderByProperty.AdditionTime,
        });
        // Checks the order against the result's own sort, so rows from other tests with the same
        // issuer do not break it.
        Assert.Equal(ascending.OrderBy(x => x.AdditionTime).Select(x => x.Thumbprint), ascending.Select(x => x.Thumbprint));

        // An exact match on expiry. Only filter-2 has this NotAfter among all certificates added
        // in the collection.
        var byNotAfter = await Repository.GetCertificateHistoryAsync(new CertificateFilter { NotAfter = new DateTime(2031, 1, 1) });
        Assert.Equal("filter-2", Assert.Single(byNotAfter).Thumbprint);
    }
}
