/*
 * Finds smart cards in attached readers and reads them into card objects, certificate lists and
 * certificate requests, using two back ends: per-reader card crypto objects made by the factory,
 * and the _icapki executor for provider, present-card and public key hash queries. Reader names
 * from the reader provider are filtered against the forbidden list. Card reads go through
 * GetCardNumberAsync, which turns any failure into null, so an empty or unreadable reader is
 * skipped. Full card objects are assembled once and stored in the cache, which holds an operator
 * card and a user card; a later call returns the cached one while card number and reader still
 * match. Options are read both as a snapshot at construction and live from the monitor.
 */
using ELRIVO.ZALLELIA;
using ELRIVO.ZALLELIA.Enums;
using ELRIVO.ZALLELIA.Operations;
using ELRIVO.SmartCards;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Abstractions.Services.SmartCards;
using ZALBERIO.Guard;
using ZALBERIO.Models.Factories;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Security.Cryptography.X509Certificates;
using DomainSmartCard = ZALBERIO.Abstractions.Models.SmartCards.SmartCard;
using SCrypto = DalneVo;
using Version = System.Version;
using X509Certificate2 = System.Security.Cryptography.X509Certificates.X509Certificate2;

namespace ZALBERIO.Models.SmartCards;

public class SmartCardProvider : ISmartCardProvider
{
    private readonly ILogger<SmartCardProvider> _logger;
    private readonly ISmartCardCache _smartCardCache;
    private readonly ISCardCryptoFactory _factory;
    private readonly ISmartCardReaderProvider _readerProvider;
    /// <summary>
    /// Executor for card provider, present card and public key hash queries; the provider listing
    /// and GetNamedCardAsync reset it before querying.
    /// </summary>
    private readonly ZalleliaExecutor _icapki;
    /// <summary>
    /// Read live through CurrentValue for the provider name and the operator reader check in
    /// GetSmartCardAsync, unlike the two properties below, which keep construction-time values.
    /// </summary>
    private readonly IOptionsMonitor<SecurityAndCertificatesOptions> _securityOptions;

    public SmartCardProvider(ILogger<SmartCardProvider> logger, ISmartCardCache smartCardCache, ISCardCryptoFactory sCardCryptoFactory, ISmartCardReaderProvider readerProvider,
        ZalleliaExecutor _icapki, IOptionsMonitor<SecurityAndCertificatesOptions> securityOptions)
    {
        _logger = logger;
        _smartCardCache = smartCardCache;
        _factory = sCardCryptoFactory;
        _readerProvider = readerProvider;
        this._icapki = _icapki;
        _securityOptions = securityOptions;

        // Snapshot taken once, so later option changes do not reach these properties, while
        // GetSmartCardAsync compares against the live OperatorReaderName; after a reload the two
        // can differ.
        OperatorReaderName = securityOptions.CurrentValue.OperatorReaderName;
        ForbiddenCardReaders = securityOptions.CurrentValue.ForbiddenCardReaders;
    }

    public string OperatorReaderName { get; }
    /// <summary>
    /// Matched by exact, case-sensitive string equality in IsForbiddenReader.
    /// </summary>
    public string[] ForbiddenCardReaders { get; }

    public async Task<IReadOnlyList<SmartCardInfo>> GetPresentSmartCardsAsync()
    {
        _logger.LogInformation("Getting present smart cards");

        // Readers come back already stripped of forbidden names; the list capacity is only an
        // upper bound, since empty readers add nothing.
        string[] readers = await GetSmartCardReadersAsync();
        List<SmartCardInfo> smartCards = new(readers.Length);
        foreach (var reader in readers)
        {
            // Null means the card number could not be read, which covers an empty reader and any
            // read failure alike.
            var card = await GetSmartCardInfoAsync(reader);
            if (card != null)
            {
                smartCards.Add(card);
            }
        }

        _logger.LogInformation("Found {PresentCardsCount} smart cards", smartCards.Count);

        return smartCards;
    }

    public async Task<IReadOnlyList<NamedSmartCard>> GetPresentSmartCardsAsync(bool mustHaveContainer, bool excludeOperatorCard = true)
    {
        _logger.LogInformation("Getting present smart cards, card must have at least one container: {MustHaveContainer}", mustHaveContainer);

        var cardProviders = await GetPresentCardProvidersAsync();

        // Three filters in turn: the operator reader is dropped unless excludeOperatorCard is
        // false, forbidden readers are dropped, and cards with no containers are dropped when
        // mustHaveContainer is set. Example: three providers, one in the operator reader and one
        // with zero containers, with mustHaveContainer true, leave one card.
        var namedCards = cardProviders
            .Where(x => !excludeOperatorCard || x.ReaderName != OperatorReaderName)
            .Where(x => !IsForbiddenReader(x.ReaderName))
            .Where(x => !mustHaveContainer || x.ContainerCount > 0)
            .Select(x =>
            {
                return new NamedSmartCard(x.CardName,
                    x.CardNumber,
                    x.ReaderName);
            })
            .ToList();

        _logger.LogInformation("Found {PresentCardsCount} smart cards", namedCards.Count);

        return namedCards;

        // This listing comes from the executor rather than GetSmartCardReadersAsync, which is why
        // the forbidden-reader filter above is applied again.
        async Task<List<ELRIVO.ZALLELIA.Models.CardProvider>> GetPresentCardProvidersAsync()
        {
            try
            {
                await ResetIcapkiAsync();
                return await _icapki.GetPresentCardProvidersAsync(new GetPresentCardProvidersData
                {
                    ProviderTypes = new List<ProviderType>(1) { ProviderType.SmartCard }
                });
            }
            catch (Exception x) when (x.Message == "No present card providers found! Most likely no card is inserted.")
            {
                // The executor reports an empty result by throwing; only an exception with exactly
                // this message text lands here, and every other failure propagates to the caller.
                return new List<ELRIVO.ZALLELIA.Models.CardProvider>();
            }
        }
    }

    public async Task<byte[]> GetQscdAsync(SmartCardInfo smartCardInfo, X509Container container,
        KeySpec keySpec, bool encoded = true)
    {
        // ReaderName is required because the card crypto object is created per reader; the card
        // number is not checked.
        Guard.ThrowHelper.ThrowIfNullOrEmpty(smartCardInfo.ReaderName, nameof(smartCardInfo) + "." + nameof(smartCardInfo.ReaderName));

        _logger.LogDebug("Getting QSCD for {ContainerName} at card {SmartCardInfo}",
            container.Name, smartCardInfo);

        // Enum-to-enum cast by underlying numeric value, so the two KeySpec enums must keep
        // matching values.
        var csKeySpec = (SCrypto.KeySpec)keySpec;
        var qscd = await SCard(smartCardInfo.ReaderName).GetCardInfoQSCDAsync(encoded,
            container.Name, csKeySpec);

        _logger.LogDebug("QSCD retrieved, QSCD data: {QSCD}",
            qscd);

        return qscd;
    }

    public Task<DomainSmartCard?> GetSmartCardAsync(SmartCardInfo smartCardInfo)
    {
        // Looks up by reader only; the card number in smartCardInfo is not compared, so whatever
        // card is now in that reader is returned.
        return GetSmartCardAsync(smartCardInfo.ReaderName);
    }

    public async Task<SmartCardInfo?> GetSmartCardInfoByCardNumberAsync(string cardNumber)
    {
        ThrowHelper.ThrowIfNullOrEmpty(cardNumber, nameof(cardNumber));

        _logger.LogInformation("Getting smart card by card number {CardNumber}", cardNumber);

        var readers = await GetSmartCardReadersAsync();
        // Linear scan over permitted readers in the order returned; the first reader whose number
        // equals the argument wins, so with duplicate numbers later readers are never reached.
        // Unreadable readers yield null and never match the non-empty argument.
        foreach (var reader in readers)
        {
            var sc = SCard(reader);
            string? cardNum = await GetCardNumberAsync(sc, reader);
            if (cardNum == cardNumber)
            {
                return new SmartCardInfo(cardNumber, reader);
            }
        }

        _logger.LogWarning("No smart card found with number {CardNumber}", cardNumber);

        return null;
    }

    /// <summary>
    /// Gets named smart card without container and certificates - does not call SCard
    /// </summary>
    /// <param name="readerName"></param>
    /// <returns></returns>
    public async Task<NamedSmartCard?> GetNamedCardAsync(string readerName)
    {
        _logger.LogInformation("Getting named card from reader {ReaderName}", readerName);
        try
        {
            // The reset precedes the query here just as in the provider listing.
            await ResetIcapkiAsync();
            var card = await _icapki.GetPresentCardAsync(new GetPresentCardData
            {
                ProviderName = _securityOptions.CurrentValue.Icapki2CardProviderName,
                ReaderName = readerName
            });

            var namedCard = new NamedSmartCard(card.CardName, card.CardNumber, card.ReaderName);

            _logger.LogInformation("Retrieved card: {Card}", namedCard);

            return namedCard;
        }
        catch (Exception x) when (x.Message == "No present card providers found! Most likely no card is inserted.")
        {
            // No card in the reader is reported as null rather than an exception; any other error
            // is logged and rethrown.
            return null;
        }
        catch (Exception x)
        {
            _logger.LogError(x, "Error while getting card from reader");
            throw;
        }
    }

    public async Task<DomainSmartCard?> GetSmartCardAsync(string readerName)
    {
        ThrowHelper.ThrowIfNullOrEmpty(readerName, nameof(readerName));

        _logger.LogInformation("Getting smart card from reader {ReaderName}", readerName);

        var sc = SCard(readerName);
        // A null number stops here before any cache lookup or container read.
        var cardNum = await GetCardNumberAsync(sc, readerName);
        if (cardNum == null)
        {
            _logger.LogWarning("No smart card is present in reader {ReaderName}", readerName);
            return null;
        }

        // The scope attaches card number and reader to every log entry of the assembly below; the
        // finally block disposes it on both return paths and on exceptions.
        var logScope = _logger.BeginScope(new Dictionary<string, string>
        {
            { "CardNumber", cardNum },
            { "ReaderName", readerName }
        });

        try
        {
            // Picks the operator slot when the reader equals the live operator reader name, else
            // the user slot.
            var cachedCard = CachedCard(readerName == _securityOptions.CurrentValue.OperatorReaderName);

            // A cached card is reused only when both card number and reader match, so a different
            // card in the same reader, or the same card moved to another reader, forces a full
            // read.
            if (cachedCard is not null && cachedCard.CardNumber == cardNum && cachedCard.ReaderName == readerName)
            {
                _logger.LogDebug("Card is cached, returning from object from cache");
                return cachedCard;
            }

            _logger.LogDebug("Card is NOT cached, assembling the SmartCard object");

            _logger.LogDebug("Getting containers on card");

            // A null container list is treated as empty, giving a card with no containers.
            var containers = await sc.GetKeyContainersAsync() ?? new List<string>();
            _logger.LogTrace("Card contains {ContainersCount} containers", containers.Count);

            var x509containers = new List<X509Container>(containers.Count);
            // Read once outside the loop and searched by thumbprint for each container
            // certificate.
            var certsWithPrivKey = await sc.GetCertificatesAsync();
            foreach (var container in containers)
            {
                var containerCertificates = await sc.GetKeyContainersCertificatesAsync(container)
                    ?? new List<X509Certificate2>();

                var containerCertificatesWithPriv = new List<X509Certificate2>(containerCertificates.Count);

                // Only certificates that also appear in the with-private-key list are kept; a
                // container certificate with no thumbprint match is dropped. Example: three
                // container certificates, two matched, give a collection of two.
                foreach (var cert in containerCertificates)
                {
                    //this is done because we may need certificate with private key..
                    //(GetCertificatesAsync)
                    X509Certificate2? certWithPrivateKey = certsWithPrivKey
                        .FirstOrDefault(x => x.Thumbprint == cert.Thumbprint);

                    if (certWithPrivateKey is not null)
                    {
                        containerCertificatesWithPriv.Add(certWithPrivateKey);
                    }
                }

                // This count covers every certificate the container reported, so it can exceed the
                // collection built next (three logged, two kept in the example above).
                _logger.LogTrace("Container {ContainerName} has {CertificatesCount} certificates", container, containerCertificates.Count);

                X509Certificate2Collection collection = new(containerCertificatesWithPriv.ToArray());

                x509containers.Add(new X509Container(container, collection));

            }

            _logger.LogDebug("Getting root certificates on card");

            // A null root list becomes an empty collection, so the card object always gets a
            // collection.
            var rootCertificates = await sc.GetCardRootCertificatesAsync() ?? new X509Certificate2Collection();

            _logger.LogTrace("Card has {RootCertificatesCount} root certificates", rootCertificates.Count);

            var card = new DomainSmartCard(cardNum, readerName, x509containers, rootCertificates);

            // Caching here lets the next call for the same card and reader skip all the reads
            // above; which slot SetCard fills is up to the cache.
            CacheCard(card);

            _logger.LogInformation("Smart card retrieved");

            return card;
        }
        finally
        {
            logScope?.Dispose();
        }
    }

    public async Task<SmartCardInfo?> GetSmartCardInfoAsync(string readerName)
    {
        _logger.LogInformation("Getting smart card info from reader {ReaderName}", readerName);

        // Lighter than GetSmartCardAsync: only the card number is read, the cache is not touched
        // and readerName is not checked for null or empty.
        var sc = SCard(readerName); 
        var cardNum = await GetCardNumberAsync(sc, readerName);
        if (cardNum == null)
        {
            _logger.LogInformation("No smart card is present in reader {ReaderName}", readerName);
            return null;
        }

        _logger.LogInformation("Smart card {CardNumber} is present in reader {ReaderName}", cardNum, readerName);
        return new SmartCardInfo(cardNum, readerName);
    }

    public async Task<string[]> GetSmartCardReadersAsync()
    {
        var readers = await _readerProvider.GetReadersAsync();
        // Every caller that enumerates readers through this method gets the forbidden list applied
        // here.
        return readers.Where(x => !IsForbiddenReader(x)).ToArray();
    }

    public Task<bool> SetExtendedPinCache(string readerName)
    {
        _logger.LogDebug("Setting extended pin cache for reader {ReaderName}", readerName);

        // The call is synchronous; both outcomes are wrapped in completed tasks, so nothing runs
        // asynchronously.
        bool result = MinidriverUtils.SetExtendedPinCache(readerName);

        if (!result)
        {
            _logger.LogDebug("Could not set extended PIN cache for reader");
            return Task.FromResult(false);
        }
        _logger.LogDebug("Extended pin cache set for reader {ReaderName}", readerName);

        return Task.FromResult(true);
    }

    public async Task<bool> TryImportCertificateAsync(DomainSmartCard card, byte[] certificate, byte[] issuerIcf)
    {
        try
        {
            // False therefore means either that the import reported failure or that an exception
            // was thrown and logged.
            return await ImportCertificateAsync(card, certificate, issuerIcf);
        }
        catch (Exception x)
        {
            _logger.LogError(x, "Error while importing certificate to card {CardNumber}",
                card.CardNumber);
            return false;
        }
    }

    public Task<bool> ImportCertificateAsync(DomainSmartCard card, byte[] certificate,
        byte[] issuerIcf)
    {
        // Converts the card to SmartCardInfo so that both overloads share the one import path
        // below.
        return ImportCertificateAsync((SmartCardInfo)card, certificate, issuerIcf);
    }

    public async Task<bool> ImportCertificateAsync(SmartCardInfo cardInfo, byte[] certificate,
        byte[] issuerIcf)
    {
        _logger.LogInformation("Trying to import certificate to card {CardNumber}", cardInfo.CardNumber);

        var sc = SCard(cardInfo.ReaderName);

        // The crypto object picks the target container itself; the returned flag only reports
        // whether the import went through.
        var success = await sc.FindContainerAndImportCertAsync(
            certificate, issuerIcf);

        if (success)
        {
            _logger.LogInformation(
                "Certificate imported to card {CardNumber}", cardInfo.CardNumber);
        }
        else
        {
            _logger.LogError(
                "Could not import certificate to card {CardNumber}", cardInfo.CardNumber);
        }

        return success;
    }

    public async Task<IEnumerable<string>> GetContainerPublicKeyHashForMissingCertificatesAsync(string cardNumber, string containerName)
    {
        // If no permitted reader holds a card with this number, the card number itself is passed
        // on as the reader name.
        var readerName = (await GetSmartCardInfoByCardNumberAsync(cardNumber))?.ReaderName ?? cardNumber;
        _logger.LogInformation("Getting public key hash from container {Container} on card in reader {ReaderName}",
            containerName, readerName);

        List<ELRIVO.ZALLELIA.Models.PubKeyHashContainerModel> ctr = await _icapki.GetPubKeyHashContainerAsync(
            new GetPubKeyHashContainerData()
            {
                ContainerName = containerName,
                ReaderName = readerName,
                ProviderName = _securityOptions.CurrentValue.Icapki2CardProviderName
            });

        _logger.LogInformation("Got {HashesCount} public key hashes from container {Container} on card in reader {ReaderName}",
            ctr.Count, containerName, readerName);

        // Keeps only entries whose PEM text is null or empty, that is, keys without a certificate;
        // the query is deferred and runs when the caller enumerates it.
        return ctr.Where(x => x.X509Pem.IsNullOrEmpty())
            .Select(x => x.Hash);
    }

    public async Task<IReadOnlyList<byte[]>> TryExportRequestsAsync(DomainSmartCard card)
    {
        _logger.LogInformation("Card {CardNumber} | Trying to export requests from card", card.CardNumber);
        var sc = SCard(card.ReaderName);

        // The export calls are synchronous, so the whole loop runs on a thread pool thread.
        return await Task.Run(() =>
        {
            List<byte[]> requests = new();

            foreach (var container in card.Containers)
            {
                // Containers come from the passed card object, which may be the cached one, not
                // from a fresh read of the card.
                if (container.Certificates.Count > 0)
                {
                    _logger.LogWarning("Card {CardNumber} | Container {ContainerName} already has imported certificate", card.CardNumber, container.Name);
                }
                else
                {
                    _logger.LogDebug("Card {CardNumber} | Exporting request from container {ContainerName}", card.CardNumber, container.Name);

                    // Key specs are tried in this fixed order and the first non-null request wins,
                    // so each container yields at most one request.
                    byte[]? request = ExportRequest(container.Name, SCrypto.KeySpec.AtSignature);
                    request ??= ExportRequest(container.Name, SCrypto.KeySpec.AtKeyexchange);
                    request ??= ExportRequest(container.Name, SCrypto.KeySpec.AtAuthentication);
                    request ??= ExportRequest(container.Name, SCrypto.KeySpec.XSignatureExchange);

                    if (request is null)
                    {
                        _logger.LogWarning("Card {CardNumber} | Could not export any request from container {ContainerName}, this could also mean the container does not contain a certificate request",
                            card.CardNumber, container.Name);
                    }
                    else
                    {
                        _logger.LogInformation("Card {CardNumber} | Successfuly exported request from container {ContainerName}",
                            card.CardNumber, container.Name);
                        requests.Add(request);
                    }
                }
            }

            return requests;

            // Turns every exception into null so that the next key spec is tried; the cause is not
            // logged.
            byte[]? ExportRequest(string container, SCrypto.KeySpec keySpec)
            {
                try
                {
                    return sc.ExportRequest(container, keySpec);
                }
                catch
                {
                    return null;
                }
            }
        });
    }

    private SCrypto.ISCardCrypto SCard()
    {
        return _factory.Create();
    }

    private SCrypto.ISCardCrypto SCard(string reader)
    {
        return _factory.Create(reader);
    }

    /// <summary>
    /// True selects the operator slot of the cache and false the user slot; the return type allows
    /// null for an empty slot.
    /// </summary>
    private DomainSmartCard? CachedCard(bool opra = false)
    {
        if (opra)
        {
            return _smartCardCache.OperatorCard;
        }
        else
        {
            return _smartCardCache.UserCard;
        }
    }

    private void CacheCard(DomainSmartCard card)
    {
        _smartCardCache.SetCard(card);
    }

    /// <summary>
    /// Any exception is logged at trace level and becomes null, which every caller here reads as no
    /// card present.
    /// </summary>
    private async Task<string?> GetCardNumberAsync(SCrypto.ISCardCrypto sc, string reader)
    {
        try
        {
            _logger.LogTrace("Getting card number from reader {ReaderName}", reader);
            var cardNumber = await sc.GetCardNumberAsync();
            _logger.LogTrace("Reader {ReaderName} has card with number {CardNumber}", reader, cardNumber);
            return cardNumber;
        }
        catch (Exception x)
        {
            _logger.LogTrace(x, "Could not get smart card number");
            return null;
        }
    }

    private bool IsForbiddenReader(string readerName)
    {
        return ForbiddenCardReaders.Contains(readerName);
    }

    private Task ResetIcapkiAsync()
    {
        return _icapki.ResetAsync();
    }
}
