using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace ZALBERIO.Abstractions.Services.DocumentSigning;

/// <summary>
/// Služba pro podepisování dokumentů
/// </summary>
public interface IDocumentSigner
{
    /// <summary>
    /// Podepíše dokument a přidá časové razítko
    /// </summary>
    /// <exception cref="DS.SigningServices.SigningException">Obsahuje kód chyby vzniklý v podpisové službě.</exception>
    Task<byte[]> SignPadesBBAndAddTimestampAsync(byte[] dataToSign, X509Certificate2 signingCertificate);

    /// <summary>
    /// Podepíše zprávu a přidá časové razítko
    /// </summary>
    /// <exception cref="DS.SigningServices.SigningException">Obsahuje kód chyby vzniklý v podpisové službě.</exception>
    Task<byte[]> SignCadesBBAndAddTimestampAsync(byte[] dataToSign, X509Certificate2 signingCertificate);

    /// <summary>
    /// Asynchronous set-up of the signer. Because it is a separate call, set-up failures surface
    /// where it is awaited rather than when the signer is created.
    /// </summary>
    Task InitDocumentSignerAsync();
}
