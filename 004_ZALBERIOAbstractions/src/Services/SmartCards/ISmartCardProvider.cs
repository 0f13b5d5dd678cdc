using ZALBERIO.Abstractions.Models.SmartCards;

namespace ZALBERIO.Abstractions.Services.SmartCards;

/// <summary>
/// Values are set explicitly and jump from 2 to 6, so keep them fixed instead of relying on
/// declaration order.
/// </summary>
public enum KeySpec
{
    /// <summary>
    ///     No Key Spec
    /// </summary>
    NONE = 0,

    /// <summary>
    ///     Exchange
    /// </summary>
    AT_KEYEXCHANGE = 1,

    /// <summary>
    ///     Signature
    /// </summary>
    AT_SIGNATURE = 2,

    /// <summary>
    ///     The physical certification key used by DORTELOR.
    /// </summary>
    DORTELOR_ESIGN = 6
}

/// <summary>
///     Provides access to smart cards
/// </summary>
public interface ISmartCardProvider
{
    /// <summary>
    ///     The name of the reader that is reserved for the operator card
    /// </summary>
    string OperatorReaderName { get; }

    /// <summary>
    ///     The forbidden reader names as present when we connect the reader to the computer
    /// </summary>
    string[] ForbiddenCardReaders { get; }

    /// <summary>
    ///     Gets the names of all available smart card readers
    /// </summary>
    /// <returns>Collection of readers</returns>
    Task<string[]> GetSmartCardReadersAsync();

    /// <summary>
    ///     Gets all present smart cards in all readers
    /// </summary>
    /// <returns>Smart card info</returns>
    Task<IReadOnlyList<SmartCardInfo>> GetPresentSmartCardsAsync();

    /// <summary>
    ///     Gets smart card info from card reader
    /// </summary>
    /// <param name="readerName">Reader name</param>
    /// <returns>Smart card info</returns>
    Task<SmartCardInfo> GetSmartCardInfoAsync(string readerName);

    /// <summary>
    ///     Gets smart card from card reader
    /// </summary>
    /// <param name="readerName">Reader name</param>
    /// <returns>Smart card</returns>
    Task<SmartCard> GetSmartCardAsync(string readerName);

    /// <summary>
    ///     Gets smart card from card reader, given a <paramref name="smartCardInfo" />
    /// </summary>
    /// <param name="smartCardInfo">Contains the reader name to connect to</param>
    /// <returns>The smart card</returns>
    Task<SmartCard> GetSmartCardAsync(SmartCardInfo smartCardInfo);

    /// <summary>
    ///     Gets the first instance of SmartCardInfo which has a card with <paramref name="cardNumber"/> inserted.
    ///     May be null if the card is not inserted.
    /// </summary>
    Task<SmartCardInfo> GetSmartCardInfoByCardNumberAsync(string cardNumber);

    /// <summary>
    ///     Imports a certificate and its issuing certifying authority certificate to the specified smart card.
    /// </summary>
    /// <param name="card">Smart card</param>
    /// <param name="certificate">Certificate to import</param>
    /// <param name="issuerIcf">Certificate's issuing CA</param>
    /// <returns>
    ///     <value>True</value> if operation was successful
    /// </returns>
    Task<bool> TryImportCertificateAsync(SmartCard card, byte[] certificate, byte[] issuerIcf);

    /// <summary>
    /// Gets the operator QSCD.
    /// </summary>
    /// <returns>The DER representation of the QSCD certificate.</returns>
    Task<byte[]> GetQscdAsync(SmartCardInfo smartCardInfo, X509Container container, KeySpec keySpec,
        bool encoded = true);

    /// <summary>
    /// Sets the extended pin in cache
    /// </summary>
    Task<bool> SetExtendedPinCache(string readerName);

    /// <summary>
    /// Retrieves the hashed value of the public key of the key pair for which a certificate is missing.
    /// </summary>
    /// <param name="cardNumber">The smart card number.</param>
    /// <param name="containerName">The name of the containr for which we must determine missing certificates.</param>
    Task<IEnumerable<string>> GetContainerPublicKeyHashForMissingCertificatesAsync(string cardNumber, string containerName);

    /// <summary>
    ///     Gets all present smart cards in all readers
    /// </summary>
    /// <returns>Smart cards</returns>
    Task<IReadOnlyList<NamedSmartCard>> GetPresentSmartCardsAsync(bool mustHaveContainer, bool filterOperatorCard = true);

    /// <summary>
    ///     Imports a certificate and its issuing certifying authority certificate to the specified smart card.
    /// </summary>
    /// <param name="card">Smart card</param>
    /// <param name="certificate">Certificate to import</param>
    /// <param name="issuerIcf">Certificate's issuing CA</param>
    /// <returns>Did the import work.</returns>
    Task<bool> ImportCertificateAsync(SmartCard card, byte[] certificate, byte[] issuerIcf);

    /// <summary>
    ///     Imports a certificate and its issuing certifying authority certificate to the specified smart card.
    /// </summary>
    /// <param name="cardInfo">Smart card information, including unique identifying info like the card number.</param>
    /// <param name="certificate">Certificate to import</param>
    /// <param name="issuerIcf">Certificate's issuing CA</param>
    /// <returns>Did the import work.</returns>
    Task<bool> ImportCertificateAsync(SmartCardInfo cardInfo, byte[] certificate, byte[] issuerIcf);

    /// <summary>
    ///     Extracts all the certificate requests off a card.
    /// </summary>
    /// <param name="card">The card from which to extract the certificate requests.</param>
    /// <returns>The requests.</returns>
    Task<IReadOnlyList<byte[]>> TryExportRequestsAsync(SmartCard card);

    /// <summary>
    /// Connects by reader name and returns the named form; GetPresentSmartCardsAsync returns the
    /// same type for all readers at once.
    /// </summary>
    Task<NamedSmartCard> GetNamedCardAsync(string readerName);
}
