/*
 * Keeps two lists of allowed certificate issuers fetched from the CA service, and filters software
 * or operator-card certificates down to pairs usable for authentication.
 * DownloadCertificateProvidersListAsync has to run first: until both issuer dictionaries hold
 * entries, GetCertificatesForAuthAsync throws, and so does GetAuthCertificateAsync, which calls
 * it. Each certificate must have a private key, an allowed provider and an allowed issuer. Its
 * ASN.1 interconnection extension then groups master and non-master certificates by master request
 * id, and only the newest pair per DortelorUserId is kept. The repository keeps a history of
 * chosen pairs. The card operations first check that the card in the reader is the one passed in.
 */
using System.Security.Cryptography.X509Certificates;

using fASN1.NET;
using fASN1.NET.Tags;

using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Services.SmartCards;
using ZALBERIO.Core.Mappers.Security;
using ZALBERIO.Guard;
using ZALBERIO.Infrastructure.Entities.Certificates;
using ZALBERIO.Infrastructure.Filters;
using ZALBERIO.Infrastructure.Repositories.Certificates;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using Timeout = System.Threading.Timeout;

namespace ZALBERIO.Core.Services.Security;

public abstract class CertificateService : ICertificateService
{
    private const string SHA1_OID = "1.3.14.3.2.26";

    #region Fields

    private readonly ILogger<CertificateService>        _logger;
    private readonly DorteLorService                         _ca;
    private readonly ICertificateRepository             _certificateRepository;
    private readonly ICertificateProvider               _certificateProvider;
    private readonly ISmartCardProvider                 _cardProvider;
    private readonly TimeProvider                       _timeProvider;
    private readonly IOptionsMonitor<SecurityAndCertificatesOptions> _securityOptions;

    /// <summary>
    /// Keyed by the issuer certificate's GetSkid() value, with duplicate keys keeping the first
    /// issuer. Both dictionaries are cleared and refilled together by
    /// DownloadCertificateProvidersListAsync, and every filter below reads them.
    /// </summary>
    protected readonly Dictionary<string, DortelorIssuer> _sicaIssuers;
    protected readonly Dictionary<string, DortelorIssuer> _qicaIssuers;

    /// <summary>
    /// Recomputed on every enumeration from both dictionaries, so it always reflects the latest
    /// download; entries may be null, which HasAllowedIssuer treats as no match.
    /// </summary>
    protected IEnumerable<string> _akids =>
        _sicaIssuers.Select(x => x.Value.Certificate.SubjectKeyIdentifier)
            .Concat(_qicaIssuers.Select(x => x.Value.Certificate.SubjectKeyIdentifier));

    #endregion

    public IReadOnlyDictionary<string, DortelorIssuer> SicaIssuers => _sicaIssuers;

    public IReadOnlyDictionary<string, DortelorIssuer> QicaIssuers => _qicaIssuers;

    /// <summary>
    /// Supplied by the subclass; the returned name is matched case-insensitively against
    /// AllowedCertificateProviders in IsAllowedProvider.
    /// </summary>
    protected abstract string GetCertificateProvider(X509Certificate2 certificate);

    protected CertificateService(ILogger<CertificateService> logger, DorteLorService ca, ICertificateRepository certificateRepository, ICertificateProvider certificateProvider, ISmartCardProvider cardProvider, TimeProvider timeProvider, IOptionsMonitor<SecurityAndCertificatesOptions> securityOptions)
    {
        _logger                = logger;
        _ca                    = ca;
        _certificateRepository = certificateRepository;
        _certificateProvider   = certificateProvider;
        _cardProvider          = cardProvider;
        _timeProvider          = timeProvider;
        _securityOptions       = securityOptions;
        
        // Both start empty, so authentication lookups throw until a download has filled them.
        _sicaIssuers           = new Dictionary<string, DortelorIssuer>();
        _qicaIssuers           = new Dictionary<string, DortelorIssuer>();
    }

    /// <summary>
    /// Downloads and processes list of allowed certificate issuers from SICA/QICA
    /// </summary>
    public async Task DownloadCertificateProvidersListAsync()
    {
        _logger.LogInformation("Downloading certificate issuers list.");
        // Both lists are fetched before anything is cleared, so a failing fetch leaves the
        // previous issuer lists in place.
        IReadOnlyList<DortelorIssuer> sicaProvCertList = await _ca.GetSicaIssuersAsync();
        IReadOnlyList<DortelorIssuer> qicaProvCertList = await _ca.GetQicaIssuersAsync();
        _logger.LogInformation("Certificate issuers list downloaded");

        _sicaIssuers.Clear();
        _qicaIssuers.Clear();

        // Each list goes into its own dictionary; the same key may still appear in both, and
        // lookups elsewhere try SICA before QICA.
        addToDictionary(sicaProvCertList, _sicaIssuers);
        addToDictionary(qicaProvCertList, _qicaIssuers);

        // The count is taken after duplicates were dropped, so it can be lower than the number of
        // downloaded issuers.
        _logger.LogInformation("Certificate issuers list processed, successfully processed {ProcessedIssuersCount} issuers", _sicaIssuers.Count + _qicaIssuers.Count);
    }

    /// <summary>
    /// Retrieves all client certificates for DORTELOR2 authentication
    /// </summary>
    /// <exception cref="SecurityViolationException"></exception>
    public async Task<IReadOnlyList<CertificatePair>> GetCertificatesForAuthAsync()
    {
        _logger.LogInformation("Getting certificates usable for autentication");

        // Both lists must be non-empty; one populated list alone is not enough.
        if (_sicaIssuers.Count == 0 || _qicaIssuers.Count == 0)
        {
            throw new SecurityViolationException(SecurityViolationCode.CertificateProvidersListEmpty, "Allowed issuers list is empty.");
        }


        IEnumerable<X509Certificate2> certificates;
        // The option is read through CurrentValue on every call, so a changed setting applies to
        // the next lookup without a restart.
        if (_securityOptions.CurrentValue.AllowSoftwareCertificateProvider)
        {
            _logger.LogInformation("Getting certificates for authentication, including software certificates");
            certificates = _certificateProvider.GetUserCertificates();
        }
        else
        {
            _logger.LogInformation("Getting certificates for authentication from operator card");
            // The reader name comes from options; a null card from the provider ends the lookup
            // with NoCardInReader.
            SmartCard operatorCard = await _cardProvider.GetSmartCardAsync(_securityOptions.CurrentValue.OperatorReaderName) ??
                                         throw new SecurityViolationException(SecurityViolationCode.NoCardInReader, "No operator card present in reader.");
            // Only card certificates get an expiry filter here: NotAfter must be later than the
            // current local time; software certificates reach the pipeline unfiltered by date.
            certificates = new X509Certificate2Collection(operatorCard.Containers.SelectMany(x => x.Certificates).Where(x => x.NotAfter > _timeProvider.GetLocalNow()).ToArray());
        }
        
        // Order matters here. Private key and provider are checked on the raw X509Certificate2
        // before wrapping. HasAllowedIssuer must short-circuit before IsValidCertificate, which
        // logs a critical error for issuers in neither list. Standalone certificates share the
        // null key in the master-request grouping, and the final grouping keeps one pair per
        // DortelorUserId.
        List<CertificatePair> suitableCertificates = certificates
            .Where(cert => HasPrivateKey(cert))                     // must have private key
            .Where(cert => IsAllowedProvider(cert))                 // must have allowed provider
            .Select(CreateTalnevoCertificate)                         // create talnevo certificate
            .Where(cert => HasAllowedIssuer(cert) && IsValidCertificate(cert))                           // must have allowed issuer
            .Select(CreateCertInterconPair)                         // create pair of (cert, interconnection || null)
            .GroupBy(MasterRequestId)                               // group by master request id or null
            .Where(IsStandaloneOrPairableGroup)                     // leave standalone or (master and slave) certificates
            .SelectMany(CreateCertificatePairs)                     // create pair from remaining certificates
            .GroupBy(x => x.CommercialCertificate.DortelorUserId) // group them by DortelorUserId part of commercial certificate DN  
            .Select(x => NewestCertificate(x, _ => ((X509Certificate2)_.CommercialCertificate).NotAfter)) // leave only the newest certificates
            .ToList();
        
        // Guarded so the list is not formatted for logging when trace output is off.
        if (_logger.IsEnabled(LogLevel.Trace))
        {
            _logger.LogTrace("Certificates for authentication: {Certificates}", suitableCertificates);
        }

        return suitableCertificates;
    }
    

    /// <summary>
    /// Retrieves last used certificate pair for DORTELOR2 authentication
    /// </summary>
    /// <returns>Last selected valid certificate</returns>
    public async Task<CertificatePair?> GetAuthCertificateAsync()
    {
        _logger.LogInformation("Getting last used certificate for authentication");
        // A null result means no history entry exists yet, and the caller gets null rather than an
        // exception.
        CertificateEntity? last = await _certificateRepository.GetLastUsedCertificateAsync();

        if (last is null)
        {
            _logger.LogInformation("No last used certificate found");
            return null;
        }
        
        // The stored entity is mapped back into a pair only to learn its commercial certificate;
        // the pair actually returned comes from the fresh filter run below.
        CertificatePair cp = last.ToCertificatePair();
        _logger.LogInformation("Last used certificate \"{KC}\" retrieved, certificate has \"{QC}\" slave certificate", ((X509Certificate2)cp.CommercialCertificate).SubjectName.ToPrettyString(), cp.QualifiedCertificate?.SubjectName.ToPrettyString());

        
        // Re-runs the full filter, so this call throws in the same cases as
        // GetCertificatesForAuthAsync: empty issuer lists or no operator card.
        IReadOnlyList<CertificatePair> allowedCertificates = await GetCertificatesForAuthAsync();
        // Matched by the commercial certificate's thumbprint only; the stored qualified
        // certificate is ignored and replaced by whatever the current pairing holds.
        CertificatePair neededCertificatePair = allowedCertificates.FirstOrDefault(x => ((X509Certificate2)x.CommercialCertificate).Thumbprint == ((X509Certificate2)cp.CommercialCertificate).Thumbprint);

        if (neededCertificatePair is null)
        {
            _logger.LogWarning("Last used certificate \"{Certificate}\" not found in the certificates usable for login", ((X509Certificate2)cp.CommercialCertificate).SubjectName.ToPrettyString());
            return null;
        }

        cp = neededCertificatePair;
        
        _logger.LogInformation("Searching for newer certificate");
        // A newer certificate is one for the same DortelorUserId with a later NotBefore. It is stored
        // as last used before being returned.
        IEnumerable<CertificatePair> sameUser = allowedCertificates.Where(x => x.CommercialCertificate.DortelorUserId == cp.CommercialCertificate.DortelorUserId && ((X509Certificate2)x.CommercialCertificate).NotBefore > ((X509Certificate2)cp.CommercialCertificate).NotBefore);
        // Among candidates with a later NotBefore, the latest NotBefore wins, and it is written to
        // history before being returned.
        CertificatePair? newer = sameUser.OrderByDescending(x => ((X509Certificate2)x.CommercialCertificate).NotBefore).FirstOrDefault();
        if (newer is not null)
        {
            _logger.LogInformation("Newer certificate found, setting as last used certificate");
            await SetLastUsedCertificateAsync(newer);
            return newer;
        }
        
        _logger.LogInformation("No newer certificate found");
        return cp;
    }

    /// <summary>
    /// Retrieves certificate pairs of all certificates used for authentication
    /// </summary>
    /// <returns>All used certificates</returns>
    public async Task<IReadOnlyList<CertificatePair>> GetUsedCertificatesHistoryAsync()
    {
        _logger.LogInformation("Getting used certificates history");
        // Newest entries come first because the filter orders by addition time descending.
        IReadOnlyList<CertificateEntity> entities = await _certificateRepository.GetCertificateHistoryAsync(
        new CertificateFilter()
        {
            OrderBy = CertificateFilter.OrderByProperty.AdditionTime,
            Order = Order.Descending
        });
        _logger.LogInformation("Used certificates history retrieved");

        // History entries are mapped as stored and are not checked again against the current
        // issuer lists.
        return entities.Select(x => x.ToCertificatePair()).ToList();
    }

    /// <summary>
    /// Sets the last used certificate for authentication
    /// </summary>
    /// <param name="certificate">Certificate to set</param>
    public Task SetLastUsedCertificateAsync(CertificatePair certificate)
    {
        _logger.LogInformation("Setting last used certificate for authentication");

        // The repository call is synchronous, so the task returned below is already complete; each
        // call adds a history entry through the repository.
        CertificateEntity toStore = certificate.ToCertificateEntity();
        _certificateRepository.AddCertificateToHistory(toStore);

        _logger.LogInformation("Last used certificate \"{Certificate}\" set", toStore.SerialNumber);

        return Task.CompletedTask;
    }

    /// <summary>
    /// Tries to import certificate to operator card container
    /// </summary>
    /// <param name="card">Target operator smart card</param>
    /// <param name="toImport">Certificate to import (must be parsable from card store)</param>
    /// <returns>True if successfully imported, otherwise false</returns>
    public async Task<bool> TryImportCertificateOnCardAsync(SmartCard card, TalnevoCertificate toImport)
    {
        _logger.LogInformation("Trying to import certificate ({CertificateToImport}) to card {CardNumber}", toImport.SubjectName.ToPrettyString(), card.CardNumber);

        // A card mismatch returns false here, while DownloadMissingCertificatesInContainerAsync
        // throws for the same condition.
        if (!await VerifyCardAccessAsync(card))
        {
            return false;
        }
        
        string? akid = toImport.AuthorityKeyIdentifier;
        DortelorIssuer? issuer = null;
        // A certificate without AKID is not rejected: it is imported with a null issuer Icf. Only
        // a known AKID that matches neither dictionary stops the import.
        if (akid is null)
        {
            _logger.LogWarning("Could not get AKID for certificate {Certificate}", toImport.SubjectName.ToPrettyString());
        }
        else if (!_sicaIssuers.TryGetValue(akid, out issuer) && !_qicaIssuers.TryGetValue(akid, out issuer))
        {
            _logger.LogWarning("Certificate {Certificate} is not issued by allowed issuer", toImport.SubjectName.ToPrettyString());
            return false;
        }

        // issuer stays null on the missing-AKID path, so the provider receives a null Icf.
        return await _cardProvider.TryImportCertificateAsync(card, toImport.RawData, issuer?.Icf);
    }

    /// <summary>
    /// Downloads missing QC for KC in given container on given card
    /// </summary>
    /// <param name="card">Target operator smart card</param>
    /// <param name="container">Container to use</param>
    /// <returns>Downloaded missing certificate</returns>
    /// <exception cref="ArgumentException">Thrown if card has been modified since acquiring it</exception>
    public async Task<TalnevoCertificate[]> DownloadMissingCertificatesInContainerAsync(SmartCard card, X509Container container)
    {
        _logger.LogInformation("Downloading missing certificates on card {CardNumber}", card.CardNumber);
        
        if (!await VerifyCardAccessAsync(card))
        {
            throw new ArgumentException($"Card in reader {card.ReaderName} is not the same as the provided card.", nameof(card));
        }

        // The container is matched by name against the card object passed in, not against a fresh
        // read of the card.
        if (card.Containers.All(x => x.Name != container.Name))
        {
            throw new ArgumentException($"Provided card has no container with name \"{container.Name}\".", nameof(container));
        }
        
        
        // The returned hash is discarded; the CA request below receives the card and container
        // objects, not this value.
        _ = await _cardProvider.GetContainerPublicKeyHashForMissingCertificatesAsync(card.CardNumber, container.Name);

        _logger.LogInformation("Downloading missing certificates based on key hash");
        // Only entries marked Import are kept, and each PEM is parsed into a TalnevoCertificate;
        // other operations are dropped without logging.
        var certs = (await _ca.GetCert4CardAsync(card, container))
                    .Where(x => x.Operation == CertForCard.Action.Import)
                    .Select(x => new TalnevoCertificate(x.Pem)).ToArray();
        
        _logger.LogInformation("Downloaded {CertificatesCount} missing certificates", certs.Length);

        return certs;
    }

    /// <summary>
    /// Checks if provided KC certificate is recommended to renew
    /// </summary>
    /// <param name="c">KC certificate to check</param>
    /// <returns>True if certificate renewal is recommended, false if not</returns>
    public bool IsCertificateRenewalRecommended(TalnevoCertificate c)
    {
        // Timeout.Infinite (-1) as the interval turns the check off and always answers false.
        if (_securityOptions.CurrentValue.CertificateRenewalRecommendationInterval == Timeout.Infinite) return false;
        _logger.LogInformation("Checking if certificate {Certificate} renewal is recommended", c.SubjectName.ToPrettyString());
        // Remaining whole and fractional days are compared with the interval in days: with an
        // interval of 30, a certificate expiring in 20 days gives 20 <= 30, so renewal is
        // recommended; an expired certificate gives a negative value and is also recommended.
        bool recommended = ((DateTimeOffset)c.NotAfter - _timeProvider.GetLocalNow()).TotalDays <= _securityOptions.CurrentValue.CertificateRenewalRecommendationInterval;
        _logger.LogInformation("Certificate {Certificate} renewal is {Recommendation}", c.SubjectName.ToPrettyString(), recommended ? "recommended" : "not needed");
        return recommended;
    }

    /// <summary>
    /// Filters certificates, leaves only certificates issued by allowed issuers and pairs QC with KC, but not returning orphaned certificates
    /// </summary>
    /// <param name="certificates">Collection of certificates to filter and pair</param>
    /// <returns>Collection of pairs (QC, KC) where either can be null for a standalone certificate</returns>
    public IEnumerable<(TalnevoCertificate Qc, TalnevoCertificate Kc)> FilterAndPairCertificates(IEnumerable<X509Certificate2> certificates)
    {
        
        // Unlike GetCertificatesForAuthAsync, this skips the private-key, provider and
        // IsValidCertificate checks. The query is deferred, so issuer dictionaries are read, and
        // debug logs written, each time the caller enumerates it.
        return certificates.Select(CreateTalnevoCertificate)         // create talnevo certificate
            .Where(HasAllowedIssuer)            // must have allowed issuer
            .Select(CreateCertInterconPair)                         // create pair of (cert, interconnection || null)
            .GroupBy(MasterRequestId)                               // group by master request id or null
            .Where(IsStandaloneOrPairableGroup)                     // drop orphaned certificates
            .SelectMany(MasterOrStandaloneCertificates)
            .GroupBy(x => (x.Qc ?? x.Kc).OrThrow().DortelorUserId)
            .Select(x => NewestCertificate(x, y => (y.Qc ?? y.Kc).OrThrow().NotAfter));
    }


    private async Task<bool> VerifyCardAccessAsync(SmartCard card)
    {
        // The card is read again by reader name so a card swapped since the SmartCard object was
        // obtained is detected.
        SmartCardInfo? inReader = await _cardProvider.GetSmartCardInfoAsync(card.ReaderName);
        if (inReader is null)
        {
            _logger.LogError("Could not get smart card {CardNumber}", card.CardNumber);
            return false;
        }

        // Card numbers are compared case-insensitively; a different card in the same reader fails
        // the check.
        if (!inReader.CardNumber.Equals(card.CardNumber, StringComparison.InvariantCultureIgnoreCase))
        {
            _logger.LogError("Card {CardNumber} is not the same as the card present in reader {ReaderName}", card.CardNumber, card.ReaderName);
            return false;
        }

        return true;
    }

    private bool HasAllowedIssuer(TalnevoCertificate cert)
    {
        string? akid = cert.AuthorityKeyIdentifier;
        // Certificates without an AKID can never be matched to an issuer, so they are rejected
        // before the list scan.
        if(akid is null)
        {
            _logger.LogDebug("Certificate \"{Certificate}\" has no AKID", cert.SubjectName.ToPrettyString());
            return false;
        }

        // The AKID is compared case-insensitively with each issuer's SubjectKeyIdentifier from
        // both lists; null identifiers never match.
        if (!_akids.Any(x => x?.Equals(akid, StringComparison.InvariantCultureIgnoreCase) ?? false))
        {
            _logger.LogDebug("Certificate \"{Certificate}\" is not issued by allowed issuer", cert.SubjectName.ToPrettyString());
            return false;
        }

        return true;
    }
    
    private TalnevoCertificate CreateTalnevoCertificate(X509Certificate2 cert)
    {
        return new TalnevoCertificate(cert);
    }

    
    private (TalnevoCertificate cert, (string masterRequestId, bool isMaster)? interconnection) CreateCertInterconPair(TalnevoCertificate cert)
    {
        // The raw certificate bytes are parsed with fASN1; a parse failure is logged and the
        // certificate continues as standalone instead of being dropped.
        if (!Asn1Serializer.TryDeserialize(cert.RawData, out ITag? asn1, out string? er))
        {
            _logger.LogWarning("Failed to deserialize certificate \"{Certificate}\", failure reason: {Asn1DeserializerError}", cert.SubjectName.ToPrettyString(), er);
            return (cert, null);
        }
        

        // When the interconnection extension is present, its master request id and master flag
        // travel with the certificate into the grouping steps.
        if (asn1.TryGetDORTELORCertIntercon(out DORTELORCertIntercon interconnection))
        {
            _logger.LogDebug("Certificate \"{Certificate}\" has DORTELORCertIntercon of {Interconnection}", cert.SubjectName.ToPrettyString(), interconnection);
            return (cert, (interconnection.MasterRequestId, interconnection.IsMaster));
        }

        return (cert, null);
    }

    /// <summary>
    /// Standalone certificates yield null here, so all of them fall into one shared group keyed by
    /// null.
    /// </summary>
    private static string? MasterRequestId((TalnevoCertificate cert, (string masterRequestId, bool isMaster)? interconnection) pair) =>
        pair.interconnection?.masterRequestId;

    private static bool IsStandaloneOrPairableGroup(IGrouping<string?, (TalnevoCertificate cert, (string masterRequestId, bool isMaster)? interconnection)> group)
    {
        // Null and empty keys both count as standalone, although they form two separate groups.
        if (group.Key.IsNullOrEmpty())
        {
            return true;
        }

        // A keyed group survives only with at least one master and one non-master: a group holding
        // just a master, or just non-masters, is dropped as orphaned.
        if (group.Any(x => x.interconnection?.isMaster ?? false) && group.Any(x => !x.interconnection?.isMaster ?? false))
        {
            return true;
        }
        
        return false;
    }

    private CertificatePair PairCertificates(IEnumerable<(TalnevoCertificate cert, (string masterRequestId, bool isMaster)? interconnection)> certs)
    {
        // The group filter guarantees a master and a non-master exist, so First does not throw;
        // with several of either, only the first of each is used.
        TalnevoCertificate master = certs.First(x => x.interconnection!.Value.isMaster).cert;
        IEnumerable<TalnevoCertificate> normal = certs.Where(x => !x.interconnection!.Value.isMaster).Select(x => x.cert);

        // The master is passed first and the first non-master second; any further non-masters in
        // the group produce no pair.
        var pair = new CertificatePair(master, normal.First());
        _logger.LogDebug("Pairing certificates \"{QC}\" and \"{KC}\", master request ID is {MasterRequestId}", master.SubjectName.ToPrettyString(), normal.First().SubjectName.ToPrettyString(), certs.First().interconnection!.Value.masterRequestId);
        return pair;
    }

    private IEnumerable<CertificatePair> CreateCertificatePairs(IGrouping<string?, (TalnevoCertificate cert, (string masterRequestId, bool isMaster)? interconnection)> group)
    {
        if (group.Key.IsNullOrEmpty())
        {
            // Every standalone certificate becomes its own single-certificate pair.
            foreach ((TalnevoCertificate talnevoCertificate, _) in group)
            {
                _logger.LogDebug("Certificate \"{Certificate}\" is standalone", talnevoCertificate.SubjectName.ToPrettyString());
                yield return new CertificatePair(talnevoCertificate);
            }
            
        }
        else
        {
            yield return PairCertificates(group);
        }
    }

    private IEnumerable<(TalnevoCertificate Qc, TalnevoCertificate Kc)> MasterOrStandaloneCertificates(IGrouping<string?, (TalnevoCertificate cert, (string masterRequestId, bool isMaster)? interconnection)> group)
    {
        if (group.Key.IsNullOrEmpty())
        {
            foreach ((TalnevoCertificate talnevoCertificate, _) in group)
            {
                // Standalone certificates go to the Kc slot when their AKID is a SICA key and to
                // the Qc slot otherwise; a null AKID looks up the empty string and so lands in Qc.
                if (_sicaIssuers.ContainsKey(talnevoCertificate.AuthorityKeyIdentifier ?? ""))
                {
                    yield return (null!, talnevoCertificate);
                }
                else
                {
                    yield return (talnevoCertificate, null!);
                }
            }
        }
        else
        {
            // The first master fills Qc in every tuple of the group.
            TalnevoCertificate master = group.First(x => x.interconnection!.Value.isMaster).cert;
            IEnumerable<TalnevoCertificate> nonMaster = group.Where(x => !x.interconnection!.Value.isMaster).Select(x => x.cert);
            
            // Each non-master gets its own tuple: one master with two non-masters yields two
            // tuples sharing that master.
            foreach (TalnevoCertificate qc in nonMaster)
            {
                yield return (master, qc);
            }
        }
        

    }

    /// <summary>
    /// GroupBy never yields an empty group, so First always succeeds; ties on the key keep the
    /// earliest input item, since OrderByDescending is stable.
    /// </summary>
    private static T NewestCertificate<T, TOrderKey>(IGrouping<string, T> group, Func<T, TOrderKey> keySelector)
    {
        return group.OrderByDescending(keySelector).First();
    }

    

    private void addToDictionary(IReadOnlyList<DortelorIssuer> issuers, Dictionary<string, DortelorIssuer> target)
    {
        foreach (DortelorIssuer issuer in issuers)
        {
            // TryAdd keeps the first issuer for a repeated key; the warning's thumbprint value is
            // the same GetSkid() result used as the key.
            if (!target.TryAdd(issuer.Certificate.GetSkid(), issuer))
            {
                _logger.LogWarning("Issuer {Issuer} already exists in the dictionary, parsed thumbprint: {IssuerThumbprint}",
                    issuer.ShortName, issuer.Certificate.GetSkid());
            }
        }
    }

    private bool HasPrivateKey(X509Certificate2 cert)
    {
        if(!cert.HasPrivateKey)
        {
            _logger.LogDebug("Certificate \"{Certificate}\" has no private key", cert.SubjectName.ToPrettyString());
            return false;
        }

        return true;
    }

    private bool IsAllowedProvider(X509Certificate2 cert)
    {
        string provider = GetCertificateProvider(cert);
        // Provider names are compared case-insensitively; an empty AllowedCertificateProviders
        // list rejects every certificate.
        if (!_securityOptions.CurrentValue.AllowedCertificateProviders.Any(x => x.Equals(provider, StringComparison.InvariantCultureIgnoreCase)))
        {
            _logger.LogDebug("Certificate's \"{Certificate}\" provider ({Provider}) is not allowed provider", cert.SubjectName.ToPrettyString(), provider);
            return false;
        }

        return true;
    }
    
    
    /// <summary>
    /// A SICA certificate is valid only with an DORTELOR subject item. Without one it is rejected when
    /// the issuer ShortName starts with "sca" or "rca", ignoring case. A QICA certificate is valid
    /// only with an DORTELOR subject item and when it is the master of an interconnection.
    /// </summary>
    private bool IsValidCertificate(TalnevoCertificate cert)
    {
        // The lookup uses the dictionary's own key comparison and tries SICA before QICA, so a key
        // present in both is handled by the SICA rules.
        if(_sicaIssuers.TryGetValue(cert.AuthorityKeyIdentifier ?? "", out DortelorIssuer? t))
        {
            if(HasCertificateSubjectItem(cert)) return true;
            if(t.ShortName.AsSpan().StartsWith("sca", StringComparison.InvariantCultureIgnoreCase) || t.ShortName.AsSpan().StartsWith("rca", StringComparison.InvariantCultureIgnoreCase)) return false;
        }
        else if(_qicaIssuers.TryGetValue(cert.AuthorityKeyIdentifier ?? "", out t))
        {
            // A QICA certificate with a subject item also needs a parsed interconnection marked as
            // master; a missing interconnection yields false.
            if(HasCertificateSubjectItem(cert)) return cert.Interconnection?.IsMaster == true;
            return false;
        }
        
        // Logs the raw certificate bytes and the full issuer lists at critical level before
        // rejecting the certificate.
        _logger.LogCritical("Certificate is too far in the filter chain, this should not happen! Faulting certficate: {FaultingCertificate}", cert.RawData);
        _logger.LogCriticalJson("Issuers: {Issuers}", _sicaIssuers.Values.Concat(_qicaIssuers.Values));
        return false;
    }

    /// <summary>
    /// True only when at least one DORTELOR subject item is present.
    /// </summary>
    internal static bool HasCertificateSubjectItem(TalnevoCertificate cert)
    {
        // At least one value must be returned; a successful lookup with an empty list still counts
        // as absent.
        return cert.Asn1.TryGetCertificateSubjectItem(SubjectItemKind.DORTELOR, false, out List<string> res) && res.Count > 0;
    }
}
