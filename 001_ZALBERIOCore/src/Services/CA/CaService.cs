/*
 * Handles certificate requests for an RA across two certificate authorities and their supporting
 * services. Each request goes to the _qica or _sica connector according to its billing type
 * (IsQc/IsKc). _bica supplies issuers' pay parents, protocols, document lists, operator data and
 * QSCD lookups, and _storage receives request files and agreements. A RequestModel holds one
 * master CertificateRequestModel and a list of slaves; methods update these with with-expressions
 * and write the copies back into the model. Later steps depend on earlier ones: pay-parent lookup
 * and sending read the CaRequestId that ObtainRequestIdAsync assigns, and progress is gated by
 * comparisons on RequestStep and persisted through IRequestService.
 */
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.InteropServices;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Core.Mappers.CertHolder;
using ZALBERIO.Core.Mappers.PayParents;
using ZALBERIO.Core.Services.Attachments;
using ZALBERIO.Guard;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using RAConnection.Abstraction;
using RAConnection.BICA;
using RAConnection.BICA.Builders;
using RAConnection.BICA.GetCertHolderData;
using RAConnection.BICA.GetMandateConfiguration;
using RAConnection.BICA.GetPayParents;
using RAConnection.BICA.GetProtocol;
using RAConnection.BICA.GetRaOperatorInfo;
using RAConnection.CA.Builders;
using RAConnection.CA.GetCert;
using RAConnection.CA.GetCert4Card;
using RAConnection.CA.GetProvCert;
using RAConnection.CA.GetReqId;
using RAConnection.CA.PutReq;
using RAConnection.CA.PutRenReq;
using RAConnection.CA.RevokeCert;
using RAConnection.Common;
using RAConnection.Exceptions;
using RAConnection.IdP.Identification;
using RAConnection.Storage.Builders;
using RAConnection.Storage.PutCertificateRequest;
using ZALBERIO.Abstractions.Models.Ca;
using ZALBERIO.Abstractions.Models.EmailVerification;
using ZALBERIO.Abstractions.Models.Idp;
using ZALBERIO.Abstractions.Models.Invoices;
using ZALBERIO.Abstractions.Models.Mandates;
using ZALBERIO.Abstractions.Models.PayParent;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Abstractions.Models.UserSettings;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Services.SmartCards;
using RAConnection.BICA.GetDataForRa;
using RAConnection.Storage;
using IBicaConnector = ZALBERIO.Abstractions.Services.CA.IBicaConnector;
using IStorageConnector = ZALBERIO.Abstractions.Services.CA.IStorageConnector;

namespace ZALBERIO.Core.Services.CA;

public class CaService : DorteLorService
{
    /// <summary>
    /// Object identifier of SHA-1, sent as the digest algorithm in GetCert4CardAsync, so the key
    /// hashes supplied by the card provider are declared to the CA as SHA-1 digests.
    /// </summary>
    private const string SHA1_OID = "1.3.14.3.2.26";
    
    private readonly ILogger<CaService> _logger;
    /// <summary>
    /// _sica and _qica are the two CA connectors; methods choose between them from a request's
    /// billing type or from a CertificateType value, and use the shared DorteLorConnector type
    /// where only common operations are needed.
    /// </summary>
    private readonly ISicaConnector _sica;
    private readonly IQicaConnector _qica;
    /// <summary>
    /// The OperatorSigner and RaCode of this connector are replaced for the length of a call in
    /// VerifyOperatorCertAsync and GetOperatorDataAsync, and put back in finally blocks, so other
    /// methods see the injected values once those calls finish.
    /// </summary>
    private readonly IBicaConnector _bica;
    private readonly IStorageConnector _storage;
    private readonly ISmartCardProvider _cardProvider;
    /// <summary>
    /// Used both to look up CA request IDs already stored locally, so newly assigned IDs skip them,
    /// and to persist and advance a RequestModel after each send step.
    /// </summary>
    private readonly IRequestService _requestService;
    private readonly IProtocolService _protocolService;
    /// <summary>
    /// Holds pay-parent collections under keys made of CachedDataType, master CaRequestId and
    /// billing type; ClearCache removes entries built with the same key format.
    /// </summary>
    private readonly IMemoryCache _cache;
    private readonly IAuthenticationStateProvider _authStateProvider;
    private readonly IIdpConnector _idpConnector;
    /// <summary>
    /// Used here only to validate a PKCS#10 request against a candidate policy OID when several
    /// policies match.
    /// </summary>
    private readonly DorteLorForRaService _caForRaService;

    public CaService(
        ILogger<CaService> logger,
        ISicaConnector sica,
        IQicaConnector qica,
        IBicaConnector bica,
        ISmartCardProvider cardProvider,
        IRequestService requestService,
        IProtocolService protocolService,
        IStorageConnector storage,
        IMemoryCache cache,
        IAuthenticationStateProvider authStateProvider,
        IIdpConnector idpConnector,
        DorteLorForRaService caForRaService)
    {
        _logger = logger;
        _sica = sica;
        _qica = qica;
        _bica = bica;
        _storage = storage;
        _cardProvider = cardProvider;
        _requestService = requestService;
        _protocolService = protocolService;
        _cache = cache;
        _authStateProvider = authStateProvider;
        _idpConnector = idpConnector;
        _caForRaService = caForRaService;
    }

    #region CA certificates

    /// <summary>
    /// Asks QICA for certificates matching those public keys of a card container that lack
    /// certificates, and returns the CA certificates together with the certificates to import.
    /// </summary>
    public async Task<CertForCardReadOnlyCollection> GetCert4CardAsync(SmartCard card, X509Container container)
    {
        // The returned hashes are joined one per line into the request's Hashes field.
        var hash = await _cardProvider.GetContainerPublicKeyHashForMissingCertificatesAsync(card.CardNumber, container.Name);
        
        _logger.LogInformation("Downloading missing certificates based on key hash");
        
        var rsp = await _qica.GetCert4CardAsync(new GetCert4CardReq{
            CertificateValidity = GetCert4CardValidity.UntilExpired,
            Digests = new DigestsObject
            {
                Algorithm = SHA1_OID, 
                Hashes = string.Join('\n', hash)
            }
        });

        // A null or empty certificate list yields the shared Empty collection instead of an
        // exception, and any CA certificates in that response are discarded.
        if (rsp.Certificates == null || rsp.Certificates.Count == 0)
        {
            _logger.LogWarning("No certificates found for card {CardNumber} and container {ContainerName}", card.CardNumber, container.Name);
            return CertForCardReadOnlyCollection.Empty;
        }

        // Only entries whose Action equals "insert", ignoring case, are kept; entries with any
        // other action never reach the result.
        CertForCardReadOnlyCollection result = new CertForCardReadOnlyCollection(
            rsp.CACertificates,
            rsp.Certificates
                .Where(x => x.Action.Equals("insert", StringComparison.InvariantCultureIgnoreCase))
                .Select(x => new CertForCard(x.CertPem,
                    x.Action == "insert"
                        ? CertForCard.Action.Import
                        : CertForCard.Action.Delete)));
        
        _logger.LogInformation("Downloaded {CertificatesCount} missing certificates", result.Count);
        return result;
    }

    /// <summary>
    /// Downloads QICA's provisioning certificates and converts each root that carries CMF data into
    /// a DortelorIssuer with its grouped certificate policies.
    /// </summary>
    public async Task<IReadOnlyList<DortelorIssuer>> GetQicaIssuersAsync()
    {
        // Fails before any network call when the QICA server URL is not configured.
        ThrowHelper.ThrowIfNullOrEmpty(_qica.ServerUrl);
        
        _logger.LogInformation("Downloading QICA certificate issuers list.");

        var rsp = await _qica.GetProvCertAsync();
        
        _logger.LogInformation("Certificate QICA issuers list downloaded");

        // Sized for every root certificate, but ProcessCerts skips roots without CMF, so the list
        // can end up shorter than its capacity.
        var result = new List<DortelorIssuer>(rsp.DortelorCertificates.RootCerts.Count);
        ProcessCerts(_logger, rsp.DortelorCertificates.RootCerts, result);
        return result;
    }

    /// <summary>
    /// Works like GetQicaIssuersAsync, but against the SICA connector and its server URL.
    /// </summary>
    public async Task<IReadOnlyList<DortelorIssuer>> GetSicaIssuersAsync()
    {
        ThrowHelper.ThrowIfNullOrEmpty(_sica.ServerUrl);
        
        _logger.LogInformation("Downloading SICA certificate issuers list.");

        var rsp = await _sica.GetProvCertAsync();

        _logger.LogInformation("Certificate SICA issuers list downloaded");

        var result = new List<DortelorIssuer>(rsp.DortelorCertificates.RootCerts.Count);
        ProcessCerts(_logger, rsp.DortelorCertificates.RootCerts, result);
        return result;
    }

    /// <summary>
    /// Checks an operator certificate by running BICA's ControlOperatorAsync under that certificate
    /// and RA code; the outcome is reported through the return value, not through exceptions.
    /// </summary>
    public async Task<bool> VerifyOperatorCertAsync(TalnevoCertificate cert, CodeRA raCode)
    {
        _logger.LogInformation("Verifying operator certificate for certificate {OperatorCertificate}", cert.SerialNumber);
        
        // The current signer and RA code are saved so the finally block can put them back whether
        // the check succeeds or throws.
        var currentSigner = _bica.OperatorSigner;
        var currentRaCode = _bica.RaCode;
        
        _bica.OperatorSigner = new DefaultOperatorSigner(cert);
        // The connector takes the RA code as an int, so the CodeRA value is converted explicitly.
        _bica.RaCode = (int)raCode;
        try
        {
            // Success means the call completed; any exception, whatever its type, is logged and
            // turned into false.
            await _bica.ControlOperatorAsync();
            _logger.LogInformation("Operator certificate verification succeeded");
            return true;
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Operator certificate verification failed");
            return false;
        }
        finally
        {
            _bica.OperatorSigner = currentSigner;
            _bica.RaCode = currentRaCode;
        }
    }

    /// <summary>
    /// Appends one DortelorIssuer to target for each root certificate that has CMF data; roots
    /// without CMF are logged at debug level and skipped.
    /// </summary>
    private static void ProcessCerts(ILogger logger, List<DortelorRootCert> issuers, List<DortelorIssuer> target)
    {
        // Iterates the list through a span instead of an enumerator; the list must not be resized
        // while the span is in use.
        var issuersSpan = System.Runtime.InteropServices.CollectionsMarshal.AsSpan(issuers);
        foreach (var iss in issuersSpan)
        {
            if (iss.Cmf.IsNullOrEmpty())
            {
                logger.LogDebug("Issuer {IssuerShortName} has no CMF information from the CA", iss.ShortName);
                continue;
            }

            // The PEM is parsed and the CMF decoded with FromBase64. Policies are grouped by
            // BillingType, and each group becomes one policy with the OID of its first entry and
            // the distinct key lengths and signature algorithms of all its entries. Example:
            // entries (X, OID A, 2048, alg1) and (X, OID B, 4096, alg1) give one policy with OID
            // A, lengths [2048, 4096] and algorithms [alg1].
            var issuerData = new DortelorIssuer(
                iss.ShortName,
                TalnevoCertificate.CreateFromPem(iss.Pem),
                iss.Cmf.FromBase64(),
                iss.CertPolicies
                    .GroupBy(x => x.BillingType)
                    .Select(x => new DortelorCertificatePolicy(
                        BillingType: x.Key,
                        Oid: x.First().PolicyOid,
                        AllowedKeyLengths: x.Select(a => a.ReqKeylength).Distinct().ToArray(),
                        AllowedSignatureAlgorithms: x.Select(c => c.ReqSigAlg).Distinct().ToArray()))
                    .ToList());

            logger.LogDebug("Parsed issuer {IssuerShortName}", issuerData.ShortName);
            logger.LogTraceJson("Parsed issuer data: {Issuer}", issuerData);
            
            target.Add(issuerData);
        }
    }

    #endregion

    #region Boot mode CA Actions

    /// <summary>
    /// Fetches a stored request from SICA by its file request ID and returns only its Request text;
    /// QICA is not consulted here.
    /// </summary>
    public async Task<string> GetRequestFileFromCA(string fileReqID)
    {
        var result = await _sica.GetSaveReqAsync(fileReqID);

        return result.Request;

    }

    #endregion

    /// <summary>
    /// Fills CertificationPolicyOid on the master and on every slave, replacing each model with an
    /// updated copy; a null OID, meaning no policy matched, is stored as is.
    /// </summary>
    public async Task FindCertificationPolicy(RequestModel request)
    {
        request.MasterRequest = request.MasterRequest with
        {
            CertificationPolicyOid = await FindCertificationPolicyOid(request.MasterRequest)
        };
        // Slaves are processed one at a time, and each lookup downloads the issuer list again
        // through GetIssuers.
        for (int i = 0; i < request.SlaveRequests.Count; i++)
        {
            var slaveReq = request.SlaveRequests[i];
            request.SlaveRequests[i] = slaveReq with
            {
                CertificationPolicyOid = await FindCertificationPolicyOid(slaveReq)
            };
        }
    }

    /// <summary>
    /// Chooses the policy OID for one certificate request from the issuers of the CA that serves
    /// its billing type.
    /// </summary>
    private async Task<string?> FindCertificationPolicyOid(CertificateRequestModel certificateRequest)
    {
        // A missing billing type is an error here, because both the choice of CA and the policy
        // filter depend on it.
        if (!certificateRequest.BillingType.HasValue)
            throw new BillingTypeNotSetException("BillingData cannot be null");

        string billingType = certificateRequest.BillingType.Value.ToBillingTypeString();
        var allPolicies = await GetIssuers(certificateRequest.BillingType.Value);
        
        // A policy matches when it allows the request's key length and signature algorithm and its
        // billing-type string equals the request's; DistinctBy collapses candidates that share an
        // OID, which can come from different issuers.
        var matchingPolicies = allPolicies
            .Where(x => x.AllowedKeyLengths.Contains(certificateRequest.KeyInfo.Length)
                        && x.AllowedSignatureAlgorithms.Contains(certificateRequest.KeyInfo.RequestSignatureAlgorithm)
                        && x.BillingType == billingType)
            .DistinctBy(x => x.Oid)
            .ToList();

        // No match gives null, which FindCertificationPolicy stores unchanged.
        if (matchingPolicies.Count == 0)
        {
            return null;
        }

        if (matchingPolicies.Count == 1)
        {
            return matchingPolicies[0].Oid;
        }

        // With several candidates, the PKCS#10 is validated against each in order, and the first
        // OID with no validation errors wins. Example: for candidates A and B, A's validation
        // throws and B returns no errors, so B is chosen.
        foreach (var policy in matchingPolicies)
        {
            try
            {
                var errors = _caForRaService.ValidatePkcs10(
                    certificateRequest.Pkcs10,
                    policy.Oid,
                    certificateRequest.BillingType.OrThrow());

                if (errors.Count == 0)
                {
                    return policy.Oid;
                }
            }
            catch
            {
                // Ignore validation failures and try the next candidate.
            }
        }

        // When no candidate validates cleanly, the first candidate is returned anyway. Example: A
        // reports one error and B throws, so A is chosen.
        return matchingPolicies[0].Oid;
    }

    /// <summary>
    /// KC billing types draw policies from SICA issuers and all others from QICA issuers, flattened
    /// across every issuer.
    /// </summary>
    private async Task<IEnumerable<DortelorCertificatePolicy>> GetIssuers(CertificateBillingType billType)
    {
        if (billType.IsKc())
        {
            return (await GetSicaIssuersAsync())
                .SelectMany(x => x.CertificatePolicies);
        }

        return (await GetQicaIssuersAsync())
            .SelectMany(x => x.CertificatePolicies);
    }

    /// <summary>
    /// Assigns a CA request ID to the master and to every slave. QICA is asked for a starting ID
    /// for QC requests and SICA for the others, then a per-CA counter climbs past every ID already
    /// stored locally, so the CA's own value is never used directly. Example: for a QC master, QICA
    /// returns 100, request 101 exists and 102 does not, so the master gets 102 and a following QC
    /// slave gets 103 or higher.
    /// </summary>
    public async Task ObtainRequestIdAsync(RequestModel request)
    {
        // Zero marks a counter for which no ID has been fetched yet; only the counter of the
        // master's CA is set before the slave loop.
        BigInteger qcId = 0;
        BigInteger kcId = 0;
        if (request.MasterRequest.BillingType.OrThrow().IsQc())
        {
            var respId = await _qica.GetReqIdAsync();
            // A ReqID that is not an integer stops the whole assignment with InvalidDataException
            // before the master gets an ID.
            if (!BigInteger.TryParse(respId.ReqId, out qcId))
            {
                _logger.LogError("Request {CaRequestId} | Could not parse ReqID {ReqId} as BigInteger", request.MasterRequest.RequestInfo.CaRequestId, respId.ReqId);
                throw new InvalidDataException("Could not parse ReqID as BigInteger");
            }

            qcId = await AssignMasterCaRequestIdAsync(qcId);
        }
        else
        {
            var respId = await _sica.GetReqIdAsync();
            if (!BigInteger.TryParse(respId.ReqId, out kcId))
            {
                _logger.LogError("Request {CaRequestId} | Could not parse ReqID {ReqId} as BigInteger", request.MasterRequest.RequestInfo.CaRequestId, respId.ReqId);
                throw new InvalidDataException("Could not parse ReqID as BigInteger");
            }

            kcId = await AssignMasterCaRequestIdAsync(kcId);
        }
        
        for (int i = 0; i < request.SlaveRequests.Count; i++)
        {
            var req = request.SlaveRequests[i];
            bool qc = req.BillingType.OrThrow().IsQc();
            
            // && binds tighter than ||, so this asks whether the counter for this slave's own CA
            // is still unset. A KC slave under a QC master, for example, triggers one SICA call,
            // and later KC slaves reuse that counter.
            if(qc && qcId == 0 || !qc && kcId == 0)
            {
                var respId = await RequestCaReqIdAsync(qc);
                // A parse failure here leaves the master and the earlier slaves holding the IDs
                // already written into the model.
                if (!BigInteger.TryParse(respId.ReqId, out var id))
                {
                    _logger.LogError("Request {CaRequestId} | Could not parse ReqID {ReqId} as BigInteger", request.MasterRequest.RequestInfo.CaRequestId, respId.ReqId);
                    throw new InvalidDataException("Could not parse ReqID as BigInteger");
                }

                if (qc)
                {
                    qcId = id;
                }
                else
                {
                    kcId = id;
                }
            }

            // The counter keeps the ID just assigned, so the next slave of the same CA starts
            // searching above it and slaves never share an ID within one call.
            if (qc)
            {
                qcId = await NextFreeCaRequestIdAsync(qcId);
                request.SlaveRequests[i] = req with
                {
                    RequestInfo = req.RequestInfo with
                    {
                        CaRequestId = qcId.ToString()
                    }
                };
            }
            else
            {
                kcId = await NextFreeCaRequestIdAsync(kcId);
                request.SlaveRequests[i] = req with
                {
                    RequestInfo = req.RequestInfo with
                    {
                        CaRequestId = kcId.ToString()
                    }
                };
            }
        }

        // Picks the connector that matches the slave's CA.
        Task<GetReqIdResp> RequestCaReqIdAsync(bool qc)
        {
            return qc ? _qica.GetReqIdAsync() : _sica.GetReqIdAsync();
        }

        // Finds the next free ID above id, writes it into the master's RequestInfo through the
        // captured request, and returns it so the caller can keep counting from it.
        async Task<BigInteger> AssignMasterCaRequestIdAsync(BigInteger id)
        {
            id = await NextFreeCaRequestIdAsync(id);
            request.MasterRequest = request.MasterRequest with
            {
                RequestInfo = request.MasterRequest.RequestInfo with
                {
                    CaRequestId = id.ToString()
                }
            };

            return id;
        }

        // The do-while increments before the first lookup, so the starting value itself is never
        // returned; the loop stops at the first ID for which FindRequestByCaIdAsync returns null.
        async Task<BigInteger> NextFreeCaRequestIdAsync(BigInteger id)
        {
            do
            {
                id++;
            }
            while (await _requestService.FindRequestByCaIdAsync(id.ToString()) is not null);
            
            return id;
        }
        
    }
    
    #region Pay Parent Operations

    /// <summary>
    /// Returns the pay parents BICA offers for the master and slave requests, serving repeated
    /// calls from the memory cache for ten minutes.
    /// </summary>
    public async Task<PayParentCollection> GetPayParentsAsync(RequestModel request)
    {
        _logger.LogInformation("Request {CaRequestId} | Getting list PayParents from BICA", request.MasterRequest.RequestInfo.CaRequestId);
        _logger.LogDebugJson("Master data: {MasterRequestData}, Slave data: {SlaveRequestData}",
            request.MasterRequest, request.SlaveRequests);
        
        // The master's CaRequestId must be valid here, because it becomes part of the BICA request
        // and of the cache key.
        request.MasterRequest.ThrowIfInvalidCaRequestId();
        // Once the request is sent, BICA is not queried again. The result holds only the pay
        // parent already chosen, which is read with the null-forgiving operator and so is expected
        // to be set.
        if (request.IsSent)
        {
            _logger.LogInformation("Request {CaRequestId} | Request is already sent, cannot download pay parents again...", request.MasterRequest.RequestInfo.CaRequestId);
            return new PayParentCollection(new List<PayParent>(1){ request.SelectedPayParent! });
        }
            
        
        // The key joins the cache type, the master CaRequestId and the billing type without
        // separators. Example: ID 102 gives the cache type's text followed by 102 and the billing
        // type's text. ClearCache builds keys the same way.
        string cacheKey = $"{CachedDataType.PayParentCollection}{request.MasterRequest.RequestInfo.CaRequestId}{request.MasterRequest.BillingType}";
        if (_cache.TryGetValue(cacheKey, out PayParentCollection? cachedData) && cachedData is not null)
        {
            _logger.LogInformation("Request {CaRequestId} | PayParents list found in cache", request.MasterRequest.RequestInfo.CaRequestId);
            return cachedData;
        }
        
        _logger.LogDebug("Request {CaRequestId} | Building GetPPReqDataObject", request.MasterRequest.RequestInfo.CaRequestId);
        var builder = new GetPayParentsReqBuilder();
        // BuildPayParentRequests yields one data object for the master and then one for each
        // slave. Its enumeration is lazy, so its reads of CaRequestId and billing type run inside
        // this loop. Slaves get renewal serial numbers from a single-item list holding
        // RenewingCertificateSerialNumber2.
        foreach (GetPPRequestDataObject requestData in BuildPayParentRequests(request.MasterRequest, request.SlaveRequests,
                     request.MasterRequest.Validity.OrThrow().ToString(), request.DortelorCardNumber, request.MandateId,
                     request.CertificateRenewal?.RenewingCertificateSerialNumber,
                     new SingleItemReadOnlyList<string?>(request.CertificateRenewal?.RenewingCertificateSerialNumber2)))
        {
            builder.AddRequestData(requestData);
        }
        var req = builder.Build();
        
        _logger.LogInformation("Request {CaRequestId} | Downloading PayParents list from BICA", request.MasterRequest.RequestInfo.CaRequestId);
        var bicaRsp = await _bica.GetPayParentsAsync(req);
        
        _logger.LogDebug("Request {CaRequestId} | PayParents list downloaded", request.MasterRequest.RequestInfo.CaRequestId);
        _logger.LogDebug("Request {CaRequestId} | Converting RaConnection PayParent data to TALNEVO PayParent data", request.MasterRequest.RequestInfo.CaRequestId);
        
        var result = PayParentMapper.ToPayParentCollection(bicaRsp.PayParents);
        
        _logger.LogDebug("Request {CaRequestId} | PayParents list converted", request.MasterRequest.RequestInfo.CaRequestId);
        _logger.LogInformation("Request {CaRequestId} | Saving PayParents list to cache", request.MasterRequest.RequestInfo.CaRequestId);

        // Set stores the converted list with a ten-minute absolute expiration and returns that
        // same list.
        return _cache.Set(cacheKey, result, TimeSpan.FromMinutes(10));
    }

    #endregion
    
    #region CertHolder Interactions

    /// <summary>
    /// Looks up certificate holders by identity document through BICA and returns them as
    /// applicants, dropping value-equal duplicates.
    /// </summary>
    public async Task<IReadOnlyList<Applicant>> GetApplicantInfoFromCaAsync(PersonalIdentificationDocument document)
    {
        _logger.LogInformation("Getting applicant info from CA based on PID");
        
        ThrowHelper.EnsureNotNull(document);
        
        // Identity cards map to "IDC" and passports to "PAS"; any other document type throws. The
        // issuing country is cut to its first two characters, for example "CZE" becomes "CZ", and
        // a shorter value makes Substring throw.
        var req = new GetCertHolderReqBuilder()
            .SetDocument(
                document.Type switch
                {
                    PersonalIdentificationDocumentType.PersonalIdentityCard => "IDC",
                    PersonalIdentificationDocumentType.Passport => "PAS",
                    _ => throw new ArgumentOutOfRangeException("document.Type", document.Type, "Unknown document type")
                },
                document.IssuingCountry.OrThrow().Substring(0,2),
                document.Value.OrThrow())
            .Build();

        var rsp = await _bica.GetCertHolderAsync(req);
        
        // Duplicates are found with ValueEquals against every holder kept so far, which keeps the
        // first occurrence and the original order.
        var raCertHolders = new List<CertHolderObject>(rsp.CertHolders.Count);
        foreach (var item in rsp.CertHolders)
        {
            if (!raCertHolders.Any(x => x.ValueEquals(item)))
                raCertHolders.Add(item);
        }

        var result = raCertHolders.ToApplicants();

        _logger.LogInformation("Applicant info downloaded");
        return result;
    }

    #endregion
    

    /// <summary>
    /// Asks the CA that serves the request's billing type for the request's current state and
    /// returns a copy whose RequestInfo reflects it; the caller must store the returned model.
    /// </summary>
    public async Task<CertificateRequestModel> CheckRequestStateAsync(CertificateRequestModel request)
    {
        ThrowHelper.ThrowIfNull(request);
        
        _logger.LogDebug("Request {CaRequestId} | Checking request state", request.RequestInfo.CaRequestId);
        
        DorteLorConnector connector = request.BillingType.OrThrow().IsQc() ? _qica : _sica;
        var rsp = await connector.GetCertificateAsync(new GetCertReqBody { ReqID = request.RequestInfo.CaRequestId.OrThrow() });
        
        // StateCode must be numeric: long.Parse throws otherwise, and the number is converted to
        // CaRequestState.
        string state = rsp.ReqInfo.State;
        var scaRequestState = (CaRequestState)long.Parse(rsp.ReqInfo.StateCode.OrThrow());
        
        _logger.LogDebug("Request {CaRequestId} | Request is in {State} state", request.RequestInfo.CaRequestId, state);
        
        // Only the exact lowercase strings inprocess, rejected and certissued are recognized, and
        // any other state throws InvalidOperationException. An issued request carries the
        // certificate parsed from PEM instead of the state code.
        return state switch
        {
            "inprocess" => request with
            {
                RequestInfo = new InProcessCaRequest(rsp.ReqInfo.RequestId, scaRequestState, rsp.ReqMessage.ToCallOpicaRequest())
            },
            "rejected" => request with
            {
                RequestInfo = new RejectedCaRequest(rsp.ReqInfo.RequestId, scaRequestState, rsp.ReqRejectInfo.ToRequestError())
            },
            "certissued" => request with
            {
                RequestInfo = new IssuedCaRequest(rsp.ReqInfo.RequestId, TalnevoCertificate.CreateFromPem(rsp.Certificate.Pem))
            },
            _ => throw new InvalidOperationException("Unknown request state " + state)
        };
    }

    /// <summary>
    /// Fetches proof of payment for an issued master request from BICA, naming the QICA or SICA
    /// request database by billing type.
    /// </summary>
    public async Task<Invoice> GetInvoiceForRequestAsync(RequestModel request)
    {
        _logger.LogInformation("Request {CaRequestId} | Getting invoice for request", request.MasterRequest.RequestInfo.CaRequestId);
        
        // Only a master whose RequestInfo is IssuedCaRequest can have an invoice; the pattern also
        // supplies the issued CA request ID used below.
        if(request.MasterRequest.RequestInfo is not IssuedCaRequest issued)
            throw new InvalidOperationException("Cannot get invoice for non-issued request");
        
        var rsp = await _bica.GetProofOfPaymentAsync(
            issued.CaRequestId.OrThrow(), 
            request.MasterRequest.BillingType.OrThrow().IsQc() ? ReqDb.QICA : ReqDb.SICA);
        
        _logger.LogDebugJson("Invoice downloaded, InvoiceData: {InvoiceData}", rsp);
        _logger.LogInformation("Request {CaRequestId} | Invoice dowloaded, basic invoice information: ShouldHaveProof: {ShouldHaveProof}, Price: {Price}", 
            request.MasterRequest.RequestInfo.CaRequestId, rsp.ShouldHaveProof, rsp.GetPrice());

        // The price is "0" when WithoutVatPrice is exactly the string "0"; any other text,
        // including "0.00", goes through GetPrice. Proof data may be null.
        return new Invoice(rsp.Proof?.Data, rsp.Price.WithoutVatPrice == "0" ? "0" : rsp.GetPrice());
    }

    /// <summary>
    /// Starts e-mail verification for an address and common name through SICA, whatever billing
    /// type is involved.
    /// </summary>
    public async Task CreateEmailVerificationRequestAsync(string email, string commonName)
    {
        _logger.LogInformation("Creating OTP request for {email} with common name {commonName}", email, commonName);

        await _sica.SendEmailVerificationRequestAsync(email, commonName);
        
        _logger.LogInformation("OTP request created");
    }

    /// <summary>
    /// Maps SICA's verification status to EmailVerificationStatus: None and Canceled become Failed,
    /// Confirmed becomes Succeeded and Expired stays Expired.
    /// </summary>
    public async Task<EmailVerificationStatus> CheckEmailVerificationStatusAsync(string email, string commonName)
    {
        _logger.LogInformation("Checking OTP status for {email} with common name {commonName}", email, commonName);

        var raResponse = await _sica.CheckEmailVerificationStatusAsync(email, commonName);

        _logger.LogInformation("OTP status checked");

        return raResponse.Status switch
        {
            CheckStatus.None => EmailVerificationStatus.Failed,
            CheckStatus.Confirmed => EmailVerificationStatus.Succeeded,
            CheckStatus.Expired => EmailVerificationStatus.Expired,
            CheckStatus.Canceled => EmailVerificationStatus.Failed,
            _ => EmailVerificationStatus.Succeeded
        };
    }

    /// <summary>
    /// Obtains a protocol document from BICA for the request and converts it into an attachment
    /// through the protocol service.
    /// </summary>
    public async Task<Attachment> GetOnlineProtocolFromBicaAsync(RequestModel request, BicaProtocolType protocolType, bool includeSensitiveData = true)
    {
        ThrowHelper.EnsureNotNull(request);
        ThrowHelper.EnsureNotNull(request.MasterRequest);
        
        _logger.LogInformation("Request {CaRequestId} | Creating request to obtain protocol {ProtocolType} from BICA for request", 
            request.MasterRequest.RequestInfo.CaRequestId, protocolType);
        // Full protocols use the AFAF template and Initial protocols use AFDF; any other value
        // throws before anything is built.
        TemplateTypes template = protocolType switch
        {
            BicaProtocolType.Full => TemplateTypes.AFAF,
            BicaProtocolType.Initial => TemplateTypes.AFDF,
            _ => throw new ArgumentException("Unknown protocol type", nameof(protocolType))
        };
        // includeSensitiveData is passed straight to the protocol service, which decides what the
        // body contains.
        GetProtocolBodyData bodyData = _protocolService.PrepareBicaGetProtocolBodyData(request, includeSensitiveData);
        _logger.LogDebugJson("Protocol {ProtocolType} body data:\r\n{ProtocolBodyData}", protocolType, bodyData);
        // A request without a selected pay parent sends an empty pay parent ID instead of failing.
        var body = new GetProtocolBodyBuilder()
            .SetPayParentId(request.SelectedPayParent?.PayParentId ?? "")
            .SetTemplate(template)
            .SetLanguage(request.DocumentantionLanguage.OrThrow().ToTwoLetterCode())
            .SetCertType(request.MasterRequest.BillingType.ToBillingTypeString())
            .SetBodyData(bodyData)
            .Build();

        var req = new GetProtocolReqBuilder().SetProtocolRequest(body).Build();

        var resp = await _bica.GetProtocolAsync(req);

        // A null response, a null protocol and an empty protocol string are all treated as BICA
        // returning nothing.
        if (resp?.Protocol is null or "") throw new InvalidDataException("BICA did not return any protocol!");

        return _protocolService.BicaProtocolDataToAttachment(resp.Protocol, protocolType, request);

    }

    /// <summary>
    /// Uploads the request, its signed protocol and its additional documents to storage, then
    /// advances the request's step.
    /// </summary>
    public async Task SendRequestOnStorageAsync(RequestModel request)
    {
        // Relies on the declaration order of RequestStep. Anything past OnStorage has already
        // been stored and is skipped.
        if(request.State > RequestStep.OnStorage)
        {
            _logger.LogInformation("Request {CaRequestId} | Request was already sent on Storage", request.MasterRequest.RequestInfo.CaRequestId);
            return;
        }
            
        _logger.LogInformation("Request {CaRequestId} | Sending request on Storage...", request.MasterRequest.RequestInfo.CaRequestId);
            
        // Storage upload applies only to electronic pay parents; calling this for any other pay
        // parent throws.
        var payParent = request.SelectedPayParent.OrThrow();
        
        if(!payParent.IsElectronicPayParent())
            throw new InvalidOperationException("Request does not require insert into storage, but method was called anyway!");

        // The operator's qualified certificate from the current authentication state identifies
        // the operator in the upload.
        var cert = _authStateProvider.GetAuthenticationState().CertificatePair.OrThrow().QualifiedCertificate.OrThrow();

        var protocol = request.OrThrow().Attachments.GetRequestProtocol().OrThrow();
        
        var builder = new PutCertificateRequestReqBuilder()
            .SetReqId(request.MasterRequest.RequestInfo.CaRequestId.OrThrow())
            .SetCertType(request.MasterRequest.BillingType.OrThrow().ToBillingTypeString())
            .SetCertProfile(request.CertificateProfile.OrThrow().ToString())
            .SetPayParent(payParent.PayParentId)
            .SetOperatorCertificate(cert.SerialNumberDec, cert.AuthorityKeyIdentifier.OrThrow())
            .SetProtocol(protocol.SignedDataToBase64String(), StorageFileFormats.Pdf);

        
        // Agreement, protocol and optional attachments are excluded here; the protocol is already
        // set above, and the agreement goes through SendAgreementOnStorageAsync.
        foreach (Attachment attachment in request.Attachments)
        {
            if(attachment.IsRequestAggrement() || attachment.IsRequestProtocol() || attachment.IsOptionaAttachment())
                continue;

            var file = attachment.File.OrThrow();
            string data, sigData;

            // PDF files carry their signature inside the signed data, so no separate signature is
            // sent; other files send the raw file data and their signed data separately.
            if (attachment.File.Extension == ".pdf")
            {
                data = attachment.SignedDataToBase64String();
                sigData = null;
            }
            else
            {
                data = AttachmentsExt.FileDataToBase64String(file.Data);
                sigData = attachment.SignedDataToBase64String();
            }

            // Only pdf, jpg, jpeg, png and zip are accepted, compared in lower case. Any other
            // extension throws before anything is uploaded, because the put happens after the
            // loop.
            StorageFileFormats fileType;
            switch (file.Extension.ToLower())
            {
                case ".pdf":
                    fileType = StorageFileFormats.Pdf;
                    break;
                case ".jpg":
                    fileType = StorageFileFormats.Jpg;
                    break;
                case ".jpeg":
                    fileType = StorageFileFormats.Jpeg;
                    break;
                case ".png":
                    fileType = StorageFileFormats.Png;
                    break;
                case ".zip":
                    fileType = StorageFileFormats.Zip;
                    break;
                default:
                    throw new InvalidDataException("Not supported extension " + attachment.File.Extension);
            }

            _logger.LogInformation("Request {CaRequestId} | Adding attachment {AttachmentName} with type {AttachmentType}", 
                request.MasterRequest.RequestInfo.CaRequestId, attachment.File.Name, attachment.File.Extension);
            builder.SetAdditionalDocument(attachment.Type.ToStorageTypeString(), data, fileType, sigData);
        }
        
        // The step is advanced only after the put succeeds, so a failed upload leaves the state
        // unchanged and a later call uploads again.
        await _storage.PutCertificateRequestAsync(builder.Build());
        await _requestService.AdvanceRequestAsync(request);
        _logger.LogInformation("Request {CaRequestId} | Request successfully sent on Storage", request.MasterRequest.RequestInfo.CaRequestId);
    }

    /// <summary>
    /// Sends the master and then each slave to its CA, saving the request after each send, and then
    /// advances the request's step.
    /// </summary>
    public async Task SendRequestOnCaAsync(RequestModel request)
    {
        var masterRequest = request.OrThrow().MasterRequest;
        // Skipped once past CaRequestSent, which relies on the declaration order of RequestStep.
        if (request.State > RequestStep.CaRequestSent)
        {
            _logger.LogInformation("Request {CaRequestId} | Request with master CaRequestId {CaRequestId} was already sent on CA. Skipping", 
                request.MasterRequest.RequestInfo.CaRequestId, request.MasterRequest.RequestInfo.CaRequestId);
            return;
        }
            
        _logger.LogInformation("Request {CaRequestId} | Sending master request with CaRequestId {CaRequestId} on CA", 
            request.MasterRequest.RequestInfo.CaRequestId, masterRequest.RequestInfo.CaRequestId);
        // SendRequestCommonAsync returns its input unchanged when the request was already sent, so
        // the inequality below detects an actual send.
        var sendMaster = await SendRequestCommonAsync(masterRequest, request);
        
        // Persisting after each successful send means a failure on a later slave keeps earlier
        // ones marked in process. A retry then skips them, because their RequestInfo is no longer
        // UnsentCaRequest.
        if (masterRequest != sendMaster)
        {
            request.MasterRequest = sendMaster;
            _logger.LogInformation("Request {CaRequestId} | Master request with id {CaRequestId} sucessfully sent on CA", 
                request.MasterRequest.RequestInfo.CaRequestId, sendMaster.RequestInfo.CaRequestId);
            await _requestService.UpdateRequestAsync(request);
        }
        
        if (request.SlaveRequests.Count > 0)
        {
            _logger.LogInformation("Request {CaRequestId} | Request contains {SlaveRequestCount} of slave request. Starting to send them", 
                request.MasterRequest.RequestInfo.CaRequestId, request.SlaveRequests.Count);
            for (int i = 0; i < request.SlaveRequests.Count; i++)
            {
                var slaveReq = request.SlaveRequests[i];
                _logger.LogInformation("Request {CaRequestId} | Sending slave request with CaRequestId {CaRequestId} on CA", 
                    request.MasterRequest.RequestInfo.CaRequestId, slaveReq.RequestInfo.CaRequestId);
                var sendSlave = await SendRequestCommonAsync(slaveReq, request);
                if (slaveReq != sendSlave)
                {
                    _logger.LogInformation("Request {CaRequestId} | Slave request with CaRequestId {CaRequestID} was sucessfully sent on CA", 
                        request.MasterRequest.RequestInfo.CaRequestId, sendSlave.RequestInfo.CaRequestId);
                    request.SlaveRequests[i] = sendSlave;
                    await _requestService.UpdateRequestAsync(request);
                }
            }
        }
        else
        {
            _logger.LogInformation("Request {CaRequestId} | No Slave request to send", request.MasterRequest.RequestInfo.CaRequestId);
        }

        // Reached only when the master and all slaves were sent or already in process; an
        // exception from any send leaves the step unchanged.
        await _requestService.AdvanceRequestAsync(request);
        
        _logger.LogInformation("Request {CaRequestId} | Send process for request with master request successfully completed", 
            masterRequest.RequestInfo.CaRequestId);
    }
    
    


    /// <summary>
    /// Sends one certificate request unless its RequestInfo is already past UnsentCaRequest. The
    /// whole model decides between a renewal and a new request, so master and slaves take the same
    /// path.
    /// </summary>
    private async Task<CertificateRequestModel> SendRequestCommonAsync(CertificateRequestModel requestToSend, RequestModel request)
    {
        if (requestToSend.RequestInfo is not UnsentCaRequest)
        {
            _logger.LogInformation("Request {CaRequestId} | Request was already sent.", requestToSend.RequestInfo.CaRequestId);
            return requestToSend;
        }
        
        if (request.IsRenewal)
        {
            _logger.LogInformation("Request {CaRequestId} | Sending renewal request", request.MasterRequest.RequestInfo.CaRequestId);
            return await SendRenewalRequestCommonAsync(requestToSend, request);
        }

        return await SendNewRequestCommonAsync(requestToSend, request);
    }

    /// <summary>
    /// Uploads the signed agreement for an issued request, with an optional MPSV consent and
    /// replacement protocol, and then advances the request's step.
    /// </summary>
    public async Task SendAgreementOnStorageAsync(RequestModel request)
    {
        _logger.LogInformation("Request {CaRequestId} | Sending agreement on storage", request.OrThrow().MasterRequest.RequestInfo.CaRequestId);
        // Skipped once past SentOnStorage. This relies on the declaration order of RequestStep.
        if (request.State > RequestStep.SentOnStorage)
        {
            _logger.LogInformation("Request {CaRequestId} | Agreement was already sent on Storager. Skipping Send operation", request.MasterRequest.RequestInfo.CaRequestId);
            return;
        }
        
        var authState = _authStateProvider.GetAuthenticationState();
        // Missing authentication is only logged; the operator certificate read from the same state
        // further down is still required.
        if(!authState.IsAuthenticated)
        {
            _logger.LogWarning("Request {CaRequestId} | Operator is not authenticated, but SendAgreementOnStorageAsync was called anyway!!!", request.MasterRequest.RequestInfo.CaRequestId);
        }

        // The request must be issued and its master RequestInfo must be IssuedCaRequest, because
        // the issued certificate identifies both the applicant and the issued certificate in the
        // upload.
        if (!request.IsIssued())
        {
            throw new InvalidOperationException("Request is not issued, cannot send agreement on storage");
        }

        IssuedCaRequest certInfo = (request.MasterRequest.RequestInfo as IssuedCaRequest).OrThrow();


        var agreement = request.Attachments.FirstOrDefault(x => x.Type == AttachmentType.REQUEST_AGREEMENT).OrThrow();
        
        // && binds tighter than ||: the check fails when the agreement is missing, or when it has
        // no non-empty signed data and is not marked signed. Either non-empty SignedData or
        // IsSigned is enough to pass.
        if(agreement is null || agreement.SignedData is not { IsEmpty: false } && !agreement.IsSigned)
        {
            _logger.LogWarning("Request {CaRequestId} | Agreement cannot be send on Storage, because it is not available or is not signed", request.MasterRequest.RequestInfo.CaRequestId);
            throw new InvalidDataException("Agreement is not available or is not signed!");
        }
        
        _logger.LogInformation("Request {CaRequestId} | Creating request object with basic properties...", request.MasterRequest.RequestInfo.CaRequestId);
        TalnevoCertificate opraInfo = authState.CertificatePair.OrThrow().QualifiedCertificate.OrThrow();
        // The applicant certificate and the issued certificate are both set from the master's
        // issued certificate.
        var builder = new PutCertAgreementReqBuilder()
            .SetReqId(request.MasterRequest.RequestInfo.CaRequestId.OrThrow())
            .SetAgreement(agreement.SignedDataToBase64String(), StorageFileFormats.Pdf)
            .SetApplicantCertificate(certInfo.IssuedCertificate.SerialNumberDec, certInfo.IssuedCertificate.AuthorityKeyIdentifier.OrThrow())
            .SetIssuedCertificate(certInfo.IssuedCertificate.SerialNumberDec, certInfo.IssuedCertificate.AuthorityKeyIdentifier.OrThrow())
            .SetCertType(request.MasterRequest.BillingType.ToBillingTypeString())
            .SetOperatorCertificate(opraInfo.SerialNumberDec, opraInfo.AuthorityKeyIdentifier.OrThrow());

        // Only the first CONSENT_OF_MPSV attachment, if any, is added; further ones are ignored.
        var mpsv = request.Attachments.FirstOrDefault(x => x.Type == AttachmentType.CONSENT_OF_MPSV);
        if (mpsv is not null)
        {
            _logger.LogInformation("Request {CaRequestId} | Request has Consent of MPSV. Adding it to request object...", request.MasterRequest.RequestInfo.CaRequestId);
            builder.SetConsentOfMpsv(mpsv.SignedDataToBase64String(), StorageFileFormats.Pdf);
        }

        // Likewise, only the first REPLACEMENT_PROTOCOL attachment is sent, as the agreement's
        // protocol.
        var protocol = request.Attachments.FirstOrDefault(x => x.Type == AttachmentType.REPLACEMENT_PROTOCOL);
        if (protocol is not null)
        {
            _logger.LogInformation("Request {CaRequestId} | Request has replacement protocol. Adding it to request object...", request.MasterRequest.RequestInfo.CaRequestId);
            builder.SetProtocol(protocol.SignedDataToBase64String(), StorageFileFormats.Pdf);
        }
        
        _logger.LogInformation("Request {CaRequestId} | Request object prepared. Senging request on storage...", request.MasterRequest.RequestInfo.CaRequestId);
        await _storage.PutCertificateAgreementAsync(builder.Build());
        // Advancing follows the put, so a failed upload can be retried from the same step.
        await _requestService.AdvanceRequestAsync(request);
    }

    /// <summary>
    /// Removes the entry whose key is the type followed by cacheKey; for pay parents, cacheKey must
    /// be the master CaRequestId followed by the billing type, matching GetPayParentsAsync.
    /// </summary>
    public void ClearCache(CachedDataType type, string cacheKey)
    {
        _cache.Remove($"{type}{cacheKey}");
    }

    /// <summary>
    /// Cancels only the master request on its CA; slave requests are not passed to
    /// CancelOneReqAsync here.
    /// </summary>
    public async Task CancelRequestAsync(RequestModel request)
    {
        _logger.LogInformation("Request {CaRequestId} | Cancelling request", request.MasterRequest.RequestInfo.CaRequestId);

        await CancelOneReqAsync(request.MasterRequest);
    }

    /// <summary>
    /// A request without a CA request ID returns without calling any CA. KC twins billing types are
    /// cancelled on SICA and every other billing type on QICA.
    /// </summary>
    private async Task CancelOneReqAsync(CertificateRequestModel request)
    {
        var caId = request.RequestInfo.CaRequestId;

        if (caId is null)
            return;

        if (request.BillingType.IsKcTwins())
        {
            await _sica.CancelReqAsync(caId);
        }
        else
        {
            await _qica.CancelReqAsync(caId);
        }
    }
    
    /// <summary>
    /// Reads the RA codes and certificate types available to the given operator certificate from
    /// BICA.
    /// </summary>
    public async Task<OperatorInfo> GetOperatorDataAsync(TalnevoCertificate opraCertificate)
    {
        ThrowHelper.ThrowIfNull(opraCertificate);
        
        _logger.LogInformation("Getting operator data for certificate with serial number {SerialNumberDec}", opraCertificate.SerialNumberDec);
        
        // Only the signer is swapped, and the RA code stays as configured, unlike in
        // VerifyOperatorCertAsync. The saved signer is restored in finally even when the call or
        // the parsing throws.
        var currentSigner = _bica.OperatorSigner;
        try
        {
            _bica.OperatorSigner = new DefaultOperatorSigner(opraCertificate);
            var rsp = await _bica.GetRaOperatorInfoAsync();
            
            _logger.LogInformation("Operator data downloaded");
        
            // Missing RaDetails or CertTypes are treated as empty lists, which yields empty
            // results instead of exceptions.
            var raCodes = new List<RaSettings>(rsp.RaDetails?.Count ?? 0);
            _logger.LogInformation("Loading available RA codes...");
            foreach (var ra in rsp.RaDetails ?? new List<RaDetail>())
            {
                var raSettings = new RaSettings(new CodeRA((int)ra.RaCode), ra.RaCity);
                raCodes.Add(raSettings);
            }
            
            _logger.LogDebug("Loaded {RaCodesCount}", raCodes.Count);
            _logger.LogDebugJson("RA codes: {RaCodes}", raCodes);
            
            var availableBillingTypes = new List<CertificateBillingType>(rsp.CertTypes?.Count ?? 0);
            _logger.LogInformation("Loading allowed certificate types...");
            foreach (string certType in rsp.CertTypes ?? new List<string>())
            {
                // Certificate types that ParseBillingType does not recognize are dropped without
                // logging.
                var billingType = certType.ParseBillingType();
                if (billingType != null)
                {
                    availableBillingTypes.Add(billingType.Value);
                }
            }
            
            _logger.LogDebug("Loaded {CertTypesCount}", availableBillingTypes.Count);
            _logger.LogDebugJson("Allowed certificate types: {AllowedCertTypes}", availableBillingTypes);
            
            return new OperatorInfo(raCodes, availableBillingTypes);
        }
        finally
        {
            _bica.OperatorSigner = currentSigner;
        }
    }

    /// <summary>
    /// Downloads RA restrictions from BICA and merges three lists of denied card-number prefixes
    /// into one record per prefix.
    /// </summary>
    public async Task<RaRestrictions> GetDataForRaAsync()
    {
        _logger.LogInformation("Getting data for RA from BICA");
        var rsp = await _bica.GetDataForRaAsync();
        
        _logger.LogInformation("Data for RA downloaded");
        
        _logger.LogInformation("Converting data for RA to ZALBERIO format");
        // Keyed by prefix, so a prefix that appears in several lists ends up with several flags on
        // one SmartCardNumberPrefix.
        var smartCards = new Dictionary<string, SmartCardNumberPrefix>();
        foreach (var card in rsp.DenyCardForOperatorLoginPrefixes ?? new List<string>())
        {
            _logger.LogDebug("Processing DenyCardForOperatorLoginPrefixes: {Card}", card);
            // GetValueRefOrAddDefault returns a reference to the dictionary slot and inserts null
            // when the prefix is new, so assigning r stores the value without a second lookup. The
            // dictionary must not change between getting and writing the reference.
            ref var r = ref CollectionsMarshal.GetValueRefOrAddDefault(smartCards, card, out bool exists);
            if (exists && r != null)
            {
                _logger.LogDebug("Card {Card} already exists in collection, updating DenyLogin to true", card);
                r = r with{DenyLogin = true};
            }
            else
            {
                _logger.LogDebug("Card {Card} does not exist in collection, adding new card with DenyLogin set to true", card);
                r = new SmartCardNumberPrefix(card, true, false, false);
            }
        }
        
        foreach (var card in rsp.DenyCardForRenewalOperatorCertificatePrefixes ?? new List<string>())
        {
            _logger.LogDebug("Processing DenyCardForRenewalOperatorCertificatePrefixes: {Card}", card);
            // Example: prefix 1234, already added from the login list, is updated here with
            // DenyOperatorCertificateRenewal set and keeps its DenyLogin flag.
            ref var r = ref CollectionsMarshal.GetValueRefOrAddDefault(smartCards, card, out bool exists);
            if (exists && r != null)
            {
                _logger.LogDebug("Card {Card} already exists in collection, updating DenyOperatorCertificateRenewal to true", card);
                r = r with{DenyOperatorCertificateRenewal = true};
            }
            else
            {
                _logger.LogDebug("Card {Card} does not exist in collection, adding new card with DenyOperatorCertificateRenewal set to true", card);
                r = new SmartCardNumberPrefix(card, false, true, false);
            }
        }
        
        foreach (var card in rsp.DenyCardForRenewalPrefixes ?? new List<string>())
        {
            _logger.LogDebug("Processing DenyCardForRenewalPrefixes: {Card}", card);
            // A prefix already present from either earlier list keeps its flags and also gains
            // DenyClientCertificateRenewal.
            ref var r = ref CollectionsMarshal.GetValueRefOrAddDefault(smartCards, card, out bool exists);
            if (exists && r != null)
            {
                _logger.LogDebug("Card {Card} already exists in collection, updating DenyClientCertificateRenewal to true", card);
                r = r with{DenyClientCertificateRenewal = true};
            }
            else
            {
                _logger.LogDebug("Card {Card} does not exist in collection, adding new card with DenyClientCertificateRenewal set to true", card);
                r = new SmartCardNumberPrefix(card, false, false, true);
            }
        }

        // Certificate types that cannot be parsed are logged as warnings and skipped, so
        // AllowedCertificateTypes holds only recognized values.
        var certBillingTypes = new List<CertificateBillingType>(rsp.IssuedCertTypes?.Count ?? 0);
        foreach (var card in rsp.IssuedCertTypes ?? new List<string>())
        {
            _logger.LogDebug("Parsing certificate type of {Cert}", card);
            var ct = card.ParseBillingType();
            if (ct == null)
            {
                _logger.LogWarning("Could not parse certificate type from BICA with value {Cert} to CertificateBillingType", card);
                continue;
            }
            
            certBillingTypes.Add(ct.Value);
        }

        _logger.LogDebug("Can use consignment stock: {UseConsignmentStock}", rsp.UseConsignmentStock);
        _logger.LogInformation("Data for RA converted");

        // SmartCardRestrictions is the dictionary's value collection, with one entry per distinct
        // prefix.
        return new RaRestrictions
        {
            SmartCardRestrictions = smartCards.Values,
            UsesConsignmentStock = rsp.UseConsignmentStock,
            AllowedCertificateTypes = certBillingTypes
        };
    }

    /// <summary>
    /// Sets QSCD usage on the master and each slave, replacing every model with the result of
    /// TrySpecifyQscdForSingleRequestAsync.
    /// </summary>
    public async Task TryAutoSpecifyQscdAsync(RequestModel request)
    {
        ThrowHelper.ThrowIfNull(request);
        
        _logger.LogInformation("Request {CaRequestId} | Try to auto set QSCD settings", request.MasterRequest.RequestInfo.CaRequestId);
        request.MasterRequest = await TrySpecifyQscdForSingleRequestAsync(request.MasterRequest);
        
        for (var index = 0; index < request.SlaveRequests.Count; index++)
        {
            request.SlaveRequests[index] = await TrySpecifyQscdForSingleRequestAsync(request.SlaveRequests[index]);
        }
    }

    /// <summary>
    /// QC requests ask BICA for the QSCD behind their PKCS#10. A valid device sets usage Yes with
    /// its ID and marks it auto-specified; otherwise usage becomes No and is not auto-specified.
    /// Non-QC requests get Auto, marked auto-specified, without calling BICA.
    /// </summary>
    private async Task<CertificateRequestModel> TrySpecifyQscdForSingleRequestAsync(CertificateRequestModel certificateRequest)
    {
        if (certificateRequest.BillingType.OrThrow().IsQc())
        {
            var qscdObject = await _bica.GetQscdIdAsync(certificateRequest.Pkcs10);
            if (IsValidQscd(qscdObject, certificateRequest))
            {
                _logger.LogInformation("Request {CaRequestId} | Found valid QSCD, setting QSCD specification to Yes. Qscd device id is {QscdDeviceId}", certificateRequest.RequestInfo.CaRequestId, qscdObject.Id);
                return certificateRequest with
                {
                    QscdAutoSpecified = true,
                    QscdUsageSpecification = QscdSpecification.Yes,
                    QscdDeviceId = qscdObject.Id
                };
            }
            _logger.LogInformation("Request {CaRequestId} | BillingType is qualified, but QSCD was not found or device is not certified anymore. Setting QSCD specification to None.", certificateRequest.RequestInfo.CaRequestId);
            return certificateRequest with
            {
                QscdUsageSpecification = QscdSpecification.No,
                QscdAutoSpecified = false,
            };
        }
        _logger.LogInformation("Request {CaRequestId} | Billing type is commercial, setting QSCD specification to Auto.", certificateRequest.RequestInfo.CaRequestId);
        return certificateRequest with
        {
            QscdUsageSpecification = QscdSpecification.Auto,
            QscdAutoSpecified = true
        };
    }

    /// <summary>
    /// Aligns the request's attachments with the document list BICA gives for the billing type,
    /// certificate profile and selected pay parent, and records the size and optional-field limits
    /// in AdditionalData.
    /// </summary>
    public async Task InitMandatoryAttachmentsAsync(RequestModel request)
    {
        // SelectedPayParent is read with the null-forgiving operator, so a pay parent is expected
        // to be chosen before this runs.
        var getDocument = await _bica.GetDocumentAsync(request.MasterRequest.BillingType.ToBillingTypeString(),
            ProfileParser.ToString(request.CertificateProfile), request.SelectedPayParent!.PayParentId);
        
        ThrowHelper.EnsureNotNull(getDocument, "getDocumentResponse");

        // Existing attachments whose type BICA no longer lists are removed first; protocol and
        // agreement attachments are kept regardless.
        if (request.Attachments.Count > 0)
        {
            _logger.LogInformation("Request {CaRequestId} | Request already contains attachments, checking if they are valid", request.MasterRequest.RequestInfo.CaRequestId);
            var existingBicaTypes = getDocument.Documents
                .Select(x => x.Type.ParseToAttachmentType())
                .ToList();
            request.Attachments = RemoveObsoleteAttachments(existingBicaTypes, request);
            _logger.LogInformation("Request {CaRequestId} | Attachments checked, {AttachmentCount} attachments left",
                request.MasterRequest.RequestInfo.CaRequestId, request.Attachments.Count);
        }
        
        foreach (var document in getDocument.Documents)
        {
            var type = document.Type.ParseToAttachmentType();
            // Each listed type without an attachment gets a placeholder named after the document's
            // description with a .pdf extension. A type listed twice gets one placeholder, and
            // OPTIONAL_FIELD entries never get one.
            if(type != AttachmentType.OPTIONAL_FIELD && !request.Attachments.Any(x => x.Type == type))
            {
                var file = new AttachmentFile(document.Description, ".pdf");
                request.Attachments
                    .Add(new Attachment( file, type)
                    {
                        IsRequired = document.IsRequired
                    });
            }
            // Optional fields are counted onto the response's own OptionalFieldCount, starting
            // from the value BICA sent. Example: starting at 0 with three OPTIONAL_FIELD entries
            // stores "3".
            if(type == AttachmentType.OPTIONAL_FIELD)
                getDocument.OptionalFieldCount++;
        }
        // Both values are stored as strings, and MaxDocumentSize is copied unchanged from BICA.
        request.AdditionalData[AdditionalDataKeys.MAX_DOCUMENT_SIZE] = getDocument.MaxDocumentSize.ToString();
        request.AdditionalData[AdditionalDataKeys.OPTIONAL_FIELD_COUNT] = getDocument.OptionalFieldCount.ToString();

    }

    /// <summary>
    /// Returns a new list that keeps protocol and agreement attachments plus those whose type
    /// appears in bicaAttachmentTypes, in their original order; all others are logged and dropped.
    /// </summary>
    private List<Attachment> RemoveObsoleteAttachments(List<AttachmentType> bicaAttachmentTypes, RequestModel request)
    {
        var resultAttachments = new List<Attachment>(request.Attachments.Count);
        foreach (var attachment in request.Attachments)
        {
            switch (attachment.Type)
            {
                case AttachmentType.REQUEST_PROTOCOL:
                case AttachmentType.REQUEST_AGREEMENT:
                    resultAttachments.Add(attachment);
                    break;
                case var _ when bicaAttachmentTypes.Any(x => x == attachment.Type):
                    _logger.LogInformation("Request {CaRequestId} | Attachment {AttachmentName} with type {AttachmentType} is valid", request.MasterRequest.RequestInfo.CaRequestId, attachment.File.Name, attachment.Type);
                    resultAttachments.Add(attachment);
                    break;
                default:
                    _logger.LogInformation("Request {CaRequestId} | Attachment {AttachmentName} with type {AttachmentType} is not valid, removing it from request", request.MasterRequest.RequestInfo.CaRequestId, attachment.File.Name, attachment.Type);
                    break;
            }
        }

        return resultAttachments;
    }

    /// <summary>
    /// Verifies the applicant against the identity provider for requests that contain an identity
    /// certificate. Identity-provider rejections become a Failure result, while other errors
    /// propagate.
    /// </summary>
    public async Task<IdentificationResult> IdentifyApplicantAgainstIdentityProviderAsync(RequestModel request)
    {
        _logger.LogInformation("Request {CaRequestId} | Identifying applicant against identity provider (IdP)", request.MasterRequest.RequestInfo.CaRequestId);

        try
        {
            // This ArgumentException is thrown inside the try, so the general catch logs it as
            // unexpected and rethrows it.
            if (!request.IsIdentityCertificateRequest())
            {
                _logger.LogError("Request {CaRequestId} | Request does not have S-EID Certificate request", request.MasterRequest.RequestInfo.CaRequestId);
                throw new ArgumentException("Request does not have S-EID Certificate request! Cannot do identity provider verification.");
            }

            // A verification that is already completed returns Success at once, without contacting
            // the identity provider.
            if (request.IdentityProviderVerificationCompleted())
            {
                _logger.LogInformation("Request {CaRequestId} | Request already has identity provider verification completed", request.MasterRequest.RequestInfo.CaRequestId);
                return new IdentificationResult.Success();
            }
            
            var apl = request.ApplicantInfo.OrThrow();

            await _idpConnector.IdentifyApplicantAsync(new IdentificationReqBuilder()
                .SetUserData(user => {
                    // The primary document, name, surname and full address are required. The
                    // primary document type maps only for identity cards and passports; any other
                    // type throws.
                    var primDoc = apl.PrimaryIdentificationDocument.OrThrow();
                    user.SetName(apl.FirstName.OrThrow())
                        .SetSurname(apl.LastName.OrThrow())
                        .SetDocument(new IdentificationDocument(
                            primDoc.Type switch
                            {
                                PersonalIdentificationDocumentType.PersonalIdentityCard => IdentificationDocumentType.IdCard,
                                PersonalIdentificationDocumentType.Passport => IdentificationDocumentType.Passport,
                                _ => throw new ArgumentOutOfRangeException("request.ApplicantInfo.PrimaryIdentificationDocument.Type")
                            }, primDoc.Value.OrThrow(), primDoc.IssuingCountry.OrThrow()))
                        .SetAddress(adr => adr.SetStreet(apl.Address.OrThrow().Street.OrThrow())
                            .SetHouseNumber(apl.Address.HouseNumber.OrThrow())
                            .SetCity(apl.Address.City.OrThrow())
                            .SetZipCode(apl.Address.PostalCode.OrThrow())
                            .SetCountry(apl.Address.Country.OrThrow()));
                    // A second document is added only when IdpDocument is present; each of its
                    // eight known types maps to an identification type, and any other type throws.
                    if (apl.IdpDocument is {} idpDoc)
                        user.SetDocument2(new IdentificationDocument(
                            idpDoc.DocumentType switch
                            {
                                NiaPersonalIdentificationDocumentType.DriverLicense => IdentificationDocumentType.DriversLicense,
                                NiaPersonalIdentificationDocumentType.IdCard => IdentificationDocumentType.IdCard,
                                NiaPersonalIdentificationDocumentType.Mdcr => IdentificationDocumentType.Mdcr,
                                NiaPersonalIdentificationDocumentType.Passport => IdentificationDocumentType.Passport,
                                NiaPersonalIdentificationDocumentType.PersonInterimResidencePermit => IdentificationDocumentType.PermitInterimResidence,
                                NiaPersonalIdentificationDocumentType.PermitForStayOfExpatriateForScientificReasons => IdentificationDocumentType.PermitStayExpatriatesForScientific,
                                NiaPersonalIdentificationDocumentType.ResidencePermit => IdentificationDocumentType.ResidencePermit,
                                NiaPersonalIdentificationDocumentType.ResidentCard => IdentificationDocumentType.ResidentCard,
                                _ => throw new ArgumentOutOfRangeException("request.ApplicantInfo.IdpDocument.DocumentType")
                            }, idpDoc.DocumentNumber, idpDoc.DocumentIssuer));

                    
                    // BirthNumber doubles as a birth date. If DateTime.TryParse accepts it under
                    // the current culture, it is sent as a date in dd.MM.yyyy form, for example
                    // 1980-05-17 becomes 17.05.1980; otherwise it is sent as a birth number.
                    if(DateTime.TryParse(apl.BirthNumber, out var bd))
                        user.SetBirthDate(bd.ToString("dd.MM.yyyy"));
                    else
                        user.SetBirthNumber(apl.BirthNumber.OrThrow());
                })
                .Build());

            
            _logger.LogInformation("Request {CaRequestId} | Applicant successfully identified against identity provider (IdP)", request.MasterRequest.RequestInfo.CaRequestId);
            return new IdentificationResult.Success();
        }
        catch (IdPIdentificationException e)
        {
            // IdPIdentificationException is returned as a Failure wrapping the exception instead
            // of propagating.
            _logger.LogError(e, "Request {CaRequestId} | Error while identifying applicant against identity provider (IdP)", request.MasterRequest.RequestInfo.CaRequestId);
            return new IdentificationResult.Failure(e);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Request {CaRequestId} | Unexpected error while identifying applicant against identity provider (IdP)", request.MasterRequest.RequestInfo.CaRequestId);
            // throw; keeps the original stack trace.
            throw;
        }
    }
    
    
    /// <summary>
    /// Returns only the certificate from GetCertificateDetailsAsync; the download is logged by both
    /// methods.
    /// </summary>
    public async Task<TalnevoCertificate> GetCertificateAsync(string serialNumber, CertificateType certificateType)
    {
        _logger.LogInformation("Getting certificate from {CA} with serial number {SerialNumberDec}", 
            certificateType == CertificateType.Sica ? "SICA" : "QICA", serialNumber);
        var cert = (await GetCertificateDetailsAsync(serialNumber, certificateType)).Certificate;
        _logger.LogInformation("Certificate with serial number {SerialNumberDec} successfully downloaded", serialNumber);
        return cert;
    }

    /// <summary>
    /// Looks up a certificate by serial number on SICA or QICA and returns it with its billing type
    /// and pay parent ID.
    /// </summary>
    public async Task<CertificateDetails> GetCertificateDetailsAsync(string serialNumber,
        CertificateType certificateType)
    {        
        _logger.LogInformation("Getting certificate from {CA} with serial number {SerialNumberDec}", 
            certificateType == CertificateType.Sica ? "SICA" : "QICA", serialNumber);

        var req = new GetCertReqBodyBuilder().SetCertSN(serialNumber).Build();
        // An unknown CertificateType throws while the switch picks the task, before any request is
        // sent.
        var rsp = await (certificateType switch
        {
            CertificateType.Sica => _sica.GetCertificateAsync(req),
            CertificateType.Qica => _qica.GetCertificateAsync(req),
            _ => throw new ArgumentOutOfRangeException(nameof(certificateType))
        });
        
        _logger.LogInformation("Certificate with serial number {SerialNumberDec} successfully downloaded", serialNumber);
        
        return new CertificateDetails(
            TalnevoCertificate.CreateFromPem(rsp.Certificate.Pem),
            rsp.Certificate.BillingType,
            rsp.Certificate.PayParentID);
    }

    #region Certificate Revocation

    /// <summary>
    /// Revokes a certificate by serial number, using the revocation challenge password and CRL
    /// reason, on the CA named by certificateType.
    /// </summary>
    public async Task RevokeCertificateAsync(string serialNumber, CertificateType certificateType,
        CertificateRevocationReason reason, string challengePassword)
    {
        _logger.LogInformation("Revoking certificate with serial number {SerialNumberDec} on CA {CA}, revocation reason: {Reason}",
            serialNumber, certificateType == CertificateType.Sica ? "SICA" : "QICA", reason);
        
        var req = new RevokeCertReqBuilder()
            .SetCertSN(serialNumber)
            .SetCertChallengePassword(challengePassword)
            .SetCRLReason(reason)
            .Build();

        // The request is built first; an unknown certificate type then throws before anything is
        // sent.
        DorteLorConnector connector = certificateType switch
        {
            CertificateType.Sica => _sica,
            CertificateType.Qica => _qica,
            _ => throw new ArgumentOutOfRangeException(nameof(certificateType))
        };

        await connector.RevokeCertAsync(req);
        
        _logger.LogInformation("Certificate with serial number {SerialNumberDec} successfully revoked", serialNumber);
    }
    #endregion

    /// <summary>
    /// Flattens BICA's mandates into one MandateConfiguration per new-certificate configuration,
    /// carrying the mandate's and pay parent's IDs and names. Example: one mandate with two pay
    /// parents holding two configurations each gives four entries. A null or empty response yields
    /// an empty list.
    /// </summary>
    public async Task<IReadOnlyList<MandateConfiguration>> GetMandateConfigurationsAsync()
    {
        var mandateConfigs = new List<MandateConfiguration>();

        _logger.LogInformation("Getting mandate configurations from BICA");
        var rsp = await _bica.GetMandateConfigurationsAsync();

        if (rsp is null || rsp.Mandates is null || rsp.Mandates.Count == 0)
        {
            _logger.LogWarning("No mandates returned from BICA");
            return mandateConfigs;
        }

        foreach (MandateObject mandateObject in rsp.Mandates)
        {
            // Pay parents and configuration lists that are null or empty are skipped silently.
            if(mandateObject.MandatePayParents is null || mandateObject.MandatePayParents.Count == 0)
                continue;
            foreach (MandatePayParentObject mandatePayParent in mandateObject.MandatePayParents)
            {
                if (mandatePayParent.NewCertConfigurations is null || mandatePayParent.NewCertConfigurations.Count == 0)
                    continue;
                foreach (MandateConfigurationObject mandateConfig in mandatePayParent.NewCertConfigurations)
                {
                    mandateConfigs.Add(new MandateConfiguration(mandateObject.Id, mandateObject.Name,
                        mandatePayParent.Id.ToString(), mandatePayParent.Name,
                        mandateConfig.ConfigurationDataInBase64String, mandateObject.MustNotBeInSubject,
                        mandateConfig.Description));
                }
            }
        }

        return mandateConfigs;
    }


    #region Private Methods

    /// <summary>
    /// Lazily yields the pay-parent request data: first the master, then one object per slave
    /// pointing back to the master's request ID and database. A non-null renewalMasterCertSn marks
    /// every object as a renewal.
    /// </summary>
    internal static IEnumerable<GetPPRequestDataObject> BuildPayParentRequests(CertificateRequestModel master, IEnumerable<CertificateRequestModel> slaves,
        string validity, string cardNumber, string mandateId, string? renewalMasterCertSn, IEnumerable<string?> renewalSlavesCertSn)
    {
        string masterReqId = master.RequestInfo.CaRequestId.OrThrow();
        // The master's database is given as the ReqDb enum, while slaves pass the strings "Q" or
        // "S" to SetReqDb for their own database.
        ReqDb masterReqDb = master.BillingType.OrThrow().IsQc() ? ReqDb.QICA : ReqDb.SICA;

        bool renewal = renewalMasterCertSn != null;
        
        // Hierarchical is always the empty string, and a mandate is set only for a non-empty
        // mandateId; slaves follow the same rules.
        var mBuilder = new GetPPReqDataObjectBuilder()
            .SetCardId(cardNumber)
            .SetReqId(masterReqId)
            .SetRequest(master.Pkcs10)
            .SetCertType(master.BillingType.ToBillingTypeString())
            .SetHierarchical("")
            .SetFirstOrNext(renewal)
            .SetPreviousCertSn(renewalMasterCertSn)
            .SetValidity(validity)
            .SetReqDb(masterReqDb);
        if (!mandateId.IsNullOrEmpty()) { mBuilder.SetMandate(mandateId); }
        yield return mBuilder.Build();

        var enumerator = renewalSlavesCertSn.GetEnumerator();
        foreach (var item in slaves)
        {
            var renewalCert = enumerator.Current;
            enumerator.MoveNext();
            var sBuilder = new GetPPReqDataObjectBuilder()
                .SetCardId(cardNumber)
                .SetReqId(item.RequestInfo.CaRequestId.OrThrow())
                .SetReqIdMaster(masterReqId)
                .SetReqDbMaster(masterReqDb)
                .SetRequest(item.Pkcs10)
                .SetCertType(item.BillingType.ToBillingTypeString())
                .SetHierarchical("")
                .SetFirstOrNext(renewal)
                .SetPreviousCertSn(renewalCert)
                .SetValidity(validity)
                .SetReqDb(item.BillingType.OrThrow().IsQc() ? "Q" : "S");
            if (!mandateId.IsNullOrEmpty()) { sBuilder.SetMandate(mandateId); }
            yield return sBuilder.Build();
        }
    }
    
    /// <summary>
    /// Builds a renewal request for one certificate request, sends it to SICA or QICA by billing
    /// type, and returns a copy marked in process.
    /// </summary>
    private async Task<CertificateRequestModel> SendRenewalRequestCommonAsync(CertificateRequestModel requestToSend, RequestModel request)
    {
        var builder = new PutRenReqBuilder();
        // The key data object passes through AddReqIdInterconnections via Apply before it is set,
        // so master-slave links are included when slaves exist.
        builder.SetKeyAndReqData(new KeyAndRequestDataObject
            {
                CardNumber = request.DortelorCardNumber,
                QSCD = new QscdObject
                {
                    Value = requestToSend.QscdUsageSpecification.ToPutReqValue(),
                    Id = requestToSend.QscdDeviceId
                },
                ReqID = requestToSend.RequestInfo.CaRequestId.OrThrow(),
                Request = new PutReqRequestObject
                {
                    RequestData = requestToSend.Pkcs10
                }
            }
            .Apply(AddReqIdInterconnections));
        // An empty revocation password is sent as null, CertSend is set only when the type is
        // Unknown, and MpsvIk is "yes" or "no" for QC billing types and null otherwise. The master
        // renews RenewingCertificateSerialNumber and any slave renews
        // RenewingCertificateSerialNumber2, compared by equality with MasterRequest.
        builder.SetCertProps(new PutRenReqCertProps
        {
            CertChallengePassword = request.AdditionalCertificateInfo?.RevocationPassword.IsNullOrEmpty() == true
                ? null
                : request.AdditionalCertificateInfo?.RevocationPassword,
            CertSend = request.AdditionalCertificateInfo?.CertSendType == CertSend.Unknown
                ? PutReqCertPropsSendCert.Unknown
                : null,
            MpsvIk = requestToSend.BillingType.IsQc()
                ? (request.AdditionalCertificateInfo?.ActualRequestMpsv == true ? "yes" : "no")
                : null,
            RenewalCertSN = requestToSend == request.MasterRequest
                ? request.CertificateRenewal.OrThrow().RenewingCertificateSerialNumber
                : request.CertificateRenewal.OrThrow().RenewingCertificateSerialNumber2,
            RenewalDate = request.CertificateRenewal.OrThrow().RequestAcceptanceTime,
            SignCertSN = request.CertificateRenewal.OrThrow().SigningCertificateSerialNumber.OrThrow()
        });
        builder.SetUserData(new PutRenReqUserData
        {
            PhoneNumber = request.ApplicantInfo?.Phone
        });
        var renewRequest = builder.Build();

        // KC goes to SICA and QC to QICA; a billing type that is neither throws after the request
        // was built but before anything is sent.
        var billingType = requestToSend.BillingType.OrThrow();
        if (billingType.IsKc())
        {
            _logger.LogInformation("Request {CaRequestId} | Sending renewal request on SICA", requestToSend.RequestInfo.CaRequestId);
            await _sica.PutRenReqAsync(renewRequest);
        }
        else if (billingType.IsQc())
        {
            _logger.LogInformation("Request {CaRequestId} | Sending renewal request on QICA", requestToSend.RequestInfo.CaRequestId);
            await _qica.PutRenReqAsync(renewRequest);
        }
        else
        {
            _logger.LogWarning("Request {CaRequestId} | Request billing type is neither qualified or commercial. Cannot determine on which CA send request!", request.MasterRequest.RequestInfo.CaRequestId);
            throw new InvalidDataException("CertificateRequestModel.BillingType is neither commercial and qualified!");
        }

        _logger.LogInformation("Request {CaRequestId} | Request successffully sent", request.MasterRequest.RequestInfo.CaRequestId);
        // The returned copy has an InProcessCaRequest with state RA_FinishedFinalCheck; once it is
        // stored, SendRequestCommonAsync treats the request as sent and skips it.
        return requestToSend with
        {
            RequestInfo = new InProcessCaRequest(requestToSend.RequestInfo.CaRequestId.OrThrow(), CaRequestState.RA_FinishedFinalCheck, (CallOpicaRequest?)null)
        };

        // Without slaves, the interconnections are left unset. Otherwise the list starts with the
        // master and names every slave, and the same list is attached to each request sent.
        // Example: master 102 with slaves 103 and 104 gives [master 102, slave 103, slave 104].
        void AddReqIdInterconnections(KeyAndRequestDataObject x)
        {
            if (request.SlaveRequests.Count == 0)
            {
                return;
            }

            var req = x;
            var list = new List<ReqIdInterconnectionObject>
            {
                new()
                {
                    Role = "master",
                    PairReqId = request.MasterRequest.RequestInfo.CaRequestId.OrThrow()
                }
            };
            list.AddRange(request.SlaveRequests.Select(e => new ReqIdInterconnectionObject()
            {
                Role = "slave",
                PairReqId = e.RequestInfo.CaRequestId.OrThrow()
            }));
            req.ReqIDInterconnections = list;
        }
    }

    /// <summary>
    /// Builds a new-certificate request from the whole model and the request being sent, routes it
    /// by billing type as the renewal path does, and returns a copy marked in process.
    /// </summary>
    private async Task<CertificateRequestModel> SendNewRequestCommonAsync(CertificateRequestModel requestToSend, RequestModel request)
    {
        var putReq = new PutReqReqBuilder()
            .SetBillingData(request)
            .SetCertProps(request, requestToSend)
            .SetKeyAndRequestData(request, requestToSend)
            .SetUserData(request, request.DocumentantionLanguage.OrThrow())
            .Build();
        
        var billType = requestToSend.BillingType.OrThrow();
        if (billType.IsKc())
        {
            _logger.LogInformation("Request {CaRequestId} | Sending request on SICA", requestToSend.RequestInfo.CaRequestId);
            await _sica.PutReqAsync(putReq);
        }
        else if (billType.IsQc())
        {
            _logger.LogInformation("Request {CaRequestId} | Sending request on QICA", requestToSend.RequestInfo.CaRequestId);
            await _qica.PutReqAsync(putReq);
        }
        else
        {
            _logger.LogWarning("Request {CaRequestId} | Request billing type is neither qualified or commercial. Cannot determine on which CA send request!", request.MasterRequest.RequestInfo.CaRequestId);
            throw new InvalidDataException("CertificateRequestModel.BillingType is neither commercial and qualified!");
        }

        _logger.LogInformation("Request {CaRequestId} | Request successfully sent", request.MasterRequest.RequestInfo.CaRequestId);
        
        return requestToSend with
        {
            RequestInfo = new InProcessCaRequest(requestToSend.RequestInfo.CaRequestId.OrThrow(), CaRequestState.RA_FinishedFinalCheck, (CallOpicaRequest?)null)
        };
    }

    /// <summary>
    /// A QSCD is valid only with a non-empty ID and a certified device matching the billing type:
    /// QSigCD for signing types, QSealCD for seal types. Example: a signing request whose device
    /// has only a certified QSealCD is invalid. NotNullWhen(true) lets callers use qscdObject
    /// without null checks after a true result.
    /// </summary>
    internal static bool IsValidQscd([NotNullWhen(true)] RAConnection.BICA.GetQSCD.QscdObject? qscdObject, CertificateRequestModel certificateRequest)
    {
        if (qscdObject is null or { Id: null or "" }) return false;
        var billingType = certificateRequest.BillingType.OrThrow();
        
        if (billingType.IsQcSign() && qscdObject.QSigCD is {IsCertified: true})
        {
            return true;
        }
        
        if (billingType.IsQcSeal() && qscdObject.QSealCD is {IsCertified: true})
        {
            return true;
        }
            
        return false;
    }

    #endregion

}
