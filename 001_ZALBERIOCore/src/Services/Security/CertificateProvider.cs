/*
 * Reads certificates from the current user's intermediate CA, root and personal stores, keeping
 * only those valid at the local time given by the injected TimeProvider. It also adds certificates
 * to, or removes them from, the personal store. Each method opens and disposes its own X509Store,
 * so calls share no store handle. The read methods return a new collection holding the filtered
 * certificates.
 */
using System.Security.Cryptography.X509Certificates;
using ZALBERIO.Abstractions.Services.Security;
using Microsoft.Extensions.Logging;

namespace ZALBERIO.Core.Services.Security;

public class CertificateProvider : ICertificateProvider
{
    private readonly ILogger<CertificateProvider> _logger;
    private readonly TimeProvider _timeProvider;

    public CertificateProvider(ILogger<CertificateProvider> logger, TimeProvider timeProvider)
    {
        _logger = logger;
        _timeProvider = timeProvider;
    }

    public X509Certificate2Collection GetIntermediateCertificates()
    {
        _logger.LogInformation("Getting intermediate certificates from certificate store");

        // This X509Store constructor opens the store read-only as it is built, so no separate Open
        // call is needed; the using disposes it when the method returns.
        using var store = new X509Store(StoreName.CertificateAuthority, StoreLocation.CurrentUser, OpenFlags.ReadOnly);
        // Local wall-clock time is used because X509Certificate2 reports NotBefore and NotAfter in
        // local time, and FindByTimeValid compares the values directly.
        var now = _timeProvider.GetLocalNow().DateTime;
        var certificates = store.Certificates.FindByTimeValid(now);

        _logger.LogInformation("Intermediate certificates retrieved");

        return new X509Certificate2Collection(certificates);
    }

    public X509Certificate2Collection GetRootCertificates()
    {
        _logger.LogInformation("Getting root certificates from certificate store");

        using var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser, OpenFlags.ReadOnly);

        var now = _timeProvider.GetLocalNow().DateTime;
        var certificates = store.Certificates.FindByTimeValid(now);
        var collection = new X509Certificate2Collection();
        collection.AddRange(certificates);

        _logger.LogInformation("Root certificates retrieved");

        return collection;
    }

    public X509Certificate2Collection GetUserCertificates()
    {
        _logger.LogInformation("Getting user certificates from certificate store");

        using var store = new X509Store(StoreName.My, StoreLocation.CurrentUser, OpenFlags.ReadOnly);

        var now = _timeProvider.GetLocalNow().DateTime;
        var collection = new X509Certificate2Collection(store.Certificates.FindByTimeValid(now));

        _logger.LogInformation("User certificates retrieved");

        return collection;
    }

    public void RegisterUserCertificate(X509Certificate2 certificate)
    {
        _logger.LogInformation("Registering user certificate to the store {CertificateSn}", certificate.SerialNumber);

        // This constructor does not open the store, so Open with ReadWrite must follow before Add.
        using var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);

        store.Open(OpenFlags.ReadWrite);
        store.Add(certificate);

        _logger.LogInformation("User certificate {CertificateSn} registered", certificate.SerialNumber);
    }

    public bool TryRemoveCertficateFromUserMyStore(X509Certificate2 certificateToRemove)
    {
        using var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);

        store.Open(OpenFlags.ReadWrite);

        // Presence is decided by thumbprint, so a different X509Certificate2 instance of the same
        // certificate still matches. The method returns true only when a match was found and
        // Remove was called.
        if (store.Certificates.Any(x => x.Thumbprint == certificateToRemove.Thumbprint))
        {
            _logger.LogInformation("Removing certificate with serial number {SerialNumberHex} from user store", certificateToRemove.SerialNumber);

            store.Remove(certificateToRemove);

            _logger.LogInformation("Certificate with serial number {SerialNumberHex} removed from user store", certificateToRemove.SerialNumber);

            return true;
        }

        _logger.LogInformation("Certificate with serial number {SerialNumberHex} was not found in user store. Skipping cert deletion", certificateToRemove.SerialNumber);

        return false;
    }
}
