/*
 * Keeps a history of authentication certificates in an EF Core context, and runs each operation
 * inside a global semaphore scope. Adding works as an upsert keyed by thumbprint: it stamps the
 * current UTC time on the certificate and its linked Slave. The queries skip any certificate that
 * another row names as its slave, so they return only top-level certificates, with Slave eagerly
 * loaded.
 */
using System.Linq.Expressions;
using ZALBERIO.Infrastructure.Entities.Certificates;
using ZALBERIO.Infrastructure.Filters;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace ZALBERIO.Infrastructure.Repositories.Certificates;

public class CertificateRepository : ICertificateRepository
{
    private readonly ILogger<CertificateRepository> _logger;
    private readonly TalnevoDbContext _dbContext;
    private readonly TimeProvider _timeProvider;

    public CertificateRepository(ILogger<CertificateRepository> logger, TalnevoDbContext dbContext, TimeProvider timeProvider)
    {
        _logger = logger;
        _dbContext = dbContext;
        _timeProvider = timeProvider;
    }

    public async Task<CertificateEntity> AddCertificateToHistory(CertificateEntity certificate)
    {
        _logger.LogInformation("Adding certificate {CertificateSn} to history", certificate.SerialNumber);
        // The scope is released only when the method returns, so the lookup and the save run as
        // one locked unit, and two calls here cannot both miss the lookup and insert the same
        // thumbprint.
        using var scope = await SharedSemaphore.WaitScopeGlobalAsync();

            void UpdateAdditionTime(CertificateEntity cert)
            {
                // The time is read once, so the certificate and its Slave get identical
                // timestamps.
                var now = _timeProvider.GetUtcNow().DateTime;
                cert.AdditionTime = now;
                if (cert.Slave != null)
                {
                    cert.Slave.AdditionTime = now;
                }
            }

            var existingCert = await _dbContext.AuthCertificateHistory.Include(x => x.Slave)
            .FirstOrDefaultAsync(x => x.Thumbprint == certificate.Thumbprint);

        if (existingCert != null)
        {
            _logger.LogInformation("Certificate {CertificateSn} already exists in history. Updating...", existingCert.SerialNumber);
            // For a known thumbprint only the timestamps are refreshed, and every other value in
            // the passed certificate is discarded.
            UpdateAdditionTime(existingCert);
            await _dbContext.SaveChangesAsync();
            return existingCert;
        }
        else
        {
            UpdateAdditionTime(certificate);
            var entityEntry = _dbContext.AuthCertificateHistory.Add(certificate);
            await _dbContext.SaveChangesAsync();
            _logger.LogInformation("Certificate {CertificateSn} added to history", certificate.SerialNumber);
            return entityEntry.Entity;
        }
    }

    public async Task<IReadOnlyList<CertificateEntity>> GetCertificateHistoryAsync(CertificateFilter? filter = null)
    {
        _logger.LogInformation("Getting certificate history");
        using var scope = await SharedSemaphore.WaitScopeGlobalAsync();
        var certificates = await _dbContext.AuthCertificateHistory
            .AsQueryable()
            .Filter(filter)
            .Include(x => x.Slave) // eagerly load Slave
            .Where(CertificateIsNotSlaved())
            .ToListAsync();
        _logger.LogInformation("Certificate history retrieved");
        return certificates;
    }

    private Expression<Func<CertificateEntity, bool>> CertificateIsNotSlaved() =>
        x => !_dbContext.AuthCertificateHistory.Any(e => e.SlaveThumbprint == x.Thumbprint);

    public async Task<CertificateEntity?> GetLastUsedCertificateAsync()
    {
        _logger.LogInformation("Getting last used certificate");
        using var scope = await SharedSemaphore.WaitScopeGlobalAsync();
        var cert = await _dbContext.AuthCertificateHistory
            .AsQueryable()
            .Where(CertificateIsNotSlaved())
            .OrderByDescending(x => x.AdditionTime) // get latest
            .Include(x => x.Slave)                  // eagerly load Slave
            .FirstOrDefaultAsync();
        _logger.LogInformation("Last used certificate {CertificateStatus}", cert == null ? "not found" : $"retrieved ({cert.SerialNumber})");
        return cert;
    }
}
