using System.Security.Cryptography.X509Certificates;

namespace ZALBERIO.Abstractions.Services.Security;

/// <summary>
///     Provides certificates from various stores
/// </summary>
public interface ICertificateProvider
{
    /// <summary>
    ///     Gets the certificates from the CurrentUser\My store.
    /// </summary>
    /// <returns>Collection of certificates</returns>
    X509Certificate2Collection GetUserCertificates();

    /// <summary>
    /// Unlike the removal method below, this returns no success flag.
    /// </summary>
    void RegisterUserCertificate(X509Certificate2 certificate);

    /// <summary>
    ///     Try to remove a certificate from the UserCerts collection
    /// </summary>
    /// <param name="certificateToRemove">Certificate to remove</param>
    /// <returns><value>True</value> when removal was successful otherwise <value>false</value></returns>
    bool TryRemoveCertficateFromUserMyStore(X509Certificate2 certificateToRemove);

    /// <summary>
    ///     Gets the trusted certificates from the LocalMachine\CertificatesAuthorities store.
    /// </summary>
    /// <returns>Collection of certificates</returns>
    X509Certificate2Collection GetRootCertificates();

    /// <summary>
    ///     Gets the intermediate certificates.
    /// </summary>
    /// <returns>Collection of certificates</returns>
    X509Certificate2Collection GetIntermediateCertificates();
}
