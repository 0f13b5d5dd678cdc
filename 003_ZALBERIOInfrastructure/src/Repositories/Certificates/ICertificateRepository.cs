using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using ZALBERIO.Infrastructure.Entities.Certificates;
using ZALBERIO.Infrastructure.Filters;

namespace ZALBERIO.Infrastructure.Repositories.Certificates;

/// <summary>
/// Certificate history. By its contract, the history query returns a list that may be empty, and a
/// null filter means no filtering. GetLastUsedCertificateAsync may return null when no certificate
/// has been chosen, so callers must handle that case.
/// </summary>
public interface ICertificateRepository
{
    /// <summary>
    /// Iterates asynchronously certificates in history,
    /// optionally filters them and returns them.
    /// </summary>
    /// <param name="filter">Optional filter of certificates.</param>
    /// <returns>Awaitable task that returns read-only list of certificates (can be empty).</returns>
    Task<IReadOnlyList<CertificateEntity>> GetCertificateHistoryAsync(CertificateFilter? filter = null);

    /// <summary>
    /// Takes asynchronously certificate and adds it into history.
    /// </summary>
    /// <param name="certificate">Certificate to be added into history.</param>
    /// <returns>An awaitable task that completes after the certificate is added into history.</returns>
    Task<CertificateEntity> AddCertificateToHistory(CertificateEntity certificate);

    /// <summary>
    /// Gets <see href="https://en.wikipedia.org/wiki/X.509">X.509</see> certificate which is currently chosen by RA.
    /// </summary>
    /// <returns>X.509 certificate that is currently chosen by RA.</returns>
    /// <remarks>This value can be <see langword="null"/>.</remarks>
    /// <seealso cref="X509Certificate"/>
    Task<CertificateEntity?> GetLastUsedCertificateAsync();
}
