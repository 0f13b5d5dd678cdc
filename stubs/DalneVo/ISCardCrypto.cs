// Stand-in for DalneVo (outside smart-card crypto library): the operations on the card in one reader.
using System.Security.Cryptography.X509Certificates;

namespace DalneVo;

public interface ISCardCrypto
{
    /// <summary>The number of the card in the reader; throws when the reader holds no card.</summary>
    Task<string> GetCardNumberAsync();

    /// <summary>The names of the key containers on the card.</summary>
    Task<List<string>> GetKeyContainersAsync();

    /// <summary>The certificates stored in one container, without private keys.</summary>
    Task<List<X509Certificate2>> GetKeyContainersCertificatesAsync(string containerName);

    /// <summary>Every certificate of every container that has its key on the card, with that private key.</summary>
    Task<List<X509Certificate2>> GetCertificatesAsync();

    /// <summary>The CA certificates stored on the card outside the containers.</summary>
    Task<X509Certificate2Collection> GetCardRootCertificatesAsync();

    /// <summary>The card's QSCD certificate: DER when encoded, else PEM text.</summary>
    Task<byte[]> GetCardInfoQSCDAsync(bool encoded, string containerName, KeySpec keySpec);

    /// <summary>Writes the certificate into the container holding its key, and the issuer beside the card's CA certificates.</summary>
    Task<bool> FindContainerAndImportCertAsync(byte[] certificate, byte[]? issuerIcf);

    /// <summary>The PKCS#10 request (DER) kept on the card for this container and key; throws when there is none.</summary>
    byte[] ExportRequest(string containerName, KeySpec keySpec);
}
