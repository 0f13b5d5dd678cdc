using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Models.SmartCards;
using System.Security.Cryptography.X509Certificates;

namespace ZALBERIO.Abstractions.Services.Security;

/// <summary>
/// Issuer dictionaries are keyed by string; SICA and QICA issuers are held apart, so look up in the
/// set matching the certificate kind.
/// </summary>
public interface ICertificateService
{
    /// <summary>
    ///     SICA certificates issuers
    /// </summary>
    public IReadOnlyDictionary<string, DortelorIssuer> SicaIssuers { get; }

    /// <summary>
    ///     QICA (cards) certificates issuers
    /// </summary>
    public IReadOnlyDictionary<string, DortelorIssuer> QicaIssuers { get; }

    /// <summary>
    ///     Returns a list of certificates suitable for authentication.
    /// </summary>
    /// <returns>Certificates which are allowed for login</returns>
    Task<IReadOnlyList<CertificatePair>> GetCertificatesForAuthAsync();

    /// <summary>
    /// Returns no data, so whatever it downloads is kept by the service rather than handed to the
    /// caller.
    /// </summary>
    Task DownloadCertificateProvidersListAsync();

    /// <summary>
    ///     Gets the SICA certificate which is used by default to login to the application.
    /// </summary>
    /// <returns>Certificate to login</returns>
    Task<CertificatePair> GetAuthCertificateAsync();

    /// <summary>
    ///     Sets the certificate as the last one used by current RA.
    /// </summary>
    /// <param name="certificate">Certificate to set as last used</param>
    Task SetLastUsedCertificateAsync(CertificatePair certificate);

    /// <summary>
    ///     Returns a list of certificates and their issuing certificates which were used in this instance of the application.
    /// </summary>
    /// <returns>List of certificates which were used before</returns>
    Task<IReadOnlyList<CertificatePair>> GetUsedCertificatesHistoryAsync();

    /// <summary>
    ///     Downloads missing certificates in each container in the given card.
    /// </summary>
    /// <param name="card">Smart card</param>
    /// <param name="container">The container whose certificates to complete.</param>
    Task<TalnevoCertificate[]> DownloadMissingCertificatesInContainerAsync(SmartCard card, X509Container container);

    /// <summary>
    ///     Imports a certificate on the card. Returns true if import was successful, false otherwise.
    /// </summary>
    Task<bool> TryImportCertificateOnCardAsync(SmartCard card, TalnevoCertificate toImport);

    /// <summary>
    /// Synchronous yes/no decision for one certificate; whether to prompt for renewal is left to
    /// the caller.
    /// </summary>
    bool IsCertificateRenewalRecommended(TalnevoCertificate c);

    /// <summary>
    /// Filters the input and pairs each kept QC with its KC, so fewer tuples than input
    /// certificates may come back.
    /// </summary>
    IEnumerable<(TalnevoCertificate Qc, TalnevoCertificate Kc)> FilterAndPairCertificates(
        IEnumerable<X509Certificate2> certificates);
}
