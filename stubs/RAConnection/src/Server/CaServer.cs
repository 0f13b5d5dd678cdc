// Stand-in for the RAConnection CA client: the certification servers' (SICA, QICA) work on their data folder.
using System.Numerics;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using RAConnection.CA.GetCert;
using RAConnection.CA.GetCert4Card;
using RAConnection.CA.GetProvCert;
using RAConnection.CA.GetReqId;
using RAConnection.CA.GetSaveReq;
using RAConnection.CA.PutRenReq;
using RAConnection.CA.PutReq;
using RAConnection.CA.RevokeCert;
using RAConnection.Exceptions;

namespace RAConnection.Server;

/// <summary>A request as the CA keeps it (requests/ID.json).</summary>
internal sealed class StoredRequest
{
    public string ReqId { get; set; } = "";
    public int RaCode { get; set; }
    public string Operator { get; set; } = "";
    public DateTime Received { get; set; }
    public string State { get; set; } = "";
    public string StateCode { get; set; } = "";
    public string? CertSN { get; set; }
    public string? RejectCode { get; set; }
    public string? RejectMessage { get; set; }
    public PutReqReq? Request { get; set; }
    public PutRenReqReq? Renewal { get; set; }
}

/// <summary>A certificate as the CA keeps it (certs/SERIAL.json); KeyId is the hex key identifier of its key.</summary>
internal sealed class StoredCert
{
    public string SerialNumber { get; set; } = "";
    public string ReqId { get; set; } = "";
    public string Pem { get; set; } = "";
    public string BillingType { get; set; } = "";
    public string PayParentId { get; set; } = "";
    public string KeyId { get; set; } = "";
    public DateTime NotAfter { get; set; }
    public string? ChallengePassword { get; set; }
    public bool Revoked { get; set; }
    public string? RevocationReason { get; set; }
    public DateTime? RevokedAt { get; set; }
}

internal sealed class CaSettings
{
    public int ValidityDays { get; set; }
}

internal sealed partial class ServerFolder
{
    // The CA's state codes: being processed, issued, rejected, ended with an error.
    private const string InProcess = "40200120", Issued = "40200190", Rejected = "40200111", EndedWithError = "40200191";

    /// <summary>
    /// Request ids are the RA's numeric code followed by a seven-digit sequence per RA, one sequence for the CA's servers
    /// (SICA and QICA, sibling folders), so that a master and its slaves on the two servers get different ids.
    /// </summary>
    private GetReqIdResp GetReqId(int raCode)
    {
        BigInteger next = LastReqId(raCode) + 1;
        File.WriteAllText(ReqIdPath(raCode), next.ToString());
        return new GetReqIdResp { ReqId = next.ToString() };
    }

    private string ReqIdPath(int raCode)
        => Path.Combine(Path.GetDirectoryName(Path.TrimEndingDirectorySeparator(Root))!, $"reqid-{raCode}.txt");

    private BigInteger LastReqId(int raCode)
    {
        string path = ReqIdPath(raCode);
        return File.Exists(path) ? BigInteger.Parse(File.ReadAllText(path)) : raCode * BigInteger.Pow(10, 7);
    }

    private object? PutReq(PutReqReq request, int raCode, X509Certificate2 signer)
    {
        var data = request.KeyAndRequestData ?? throw new RAConnectionException("PutReq: no key and request data.");
        var stored = NewRequest(data.ReqID, raCode, signer);
        stored.Request = request;
        Process(stored, data.Request?.RequestData, request.CertProps?.CertType, request.BillingData?.PayParentId, request.CertProps?.CertChallengePassword, InterconnectionOf(data));
        return null;
    }

    /// <summary>A request sent with its master and slaves is issued with their interconnection: the master's id and its own role.</summary>
    private static (string? MasterReqId, string? Role) InterconnectionOf(KeyAndRequestDataObject data)
        => data.ReqIDInterconnections?.FirstOrDefault(x => x.PairReqId == data.ReqID) is { } own
            ? (data.ReqIDInterconnections.First(x => x.Role == "master").PairReqId, own.Role) : default;

    /// <summary>A renewal takes type and pay parent of the certificate it renews, which must be valid, and is issued with its interconnection as PutReq is.</summary>
    private object? PutRenReq(PutRenReqReq request, int raCode, X509Certificate2 signer)
    {
        var data = request.KeyAndReqData ?? throw new RAConnectionException("PutRenReq: no key and request data.");
        var stored = NewRequest(data.ReqID, raCode, signer);
        stored.Renewal = request;
        var old = Read<StoredCert>("certs", (request.CertProps?.RenewalCertSN ?? "") + ".json");
        if (old is null || old.Revoked || old.NotAfter < DateTime.UtcNow)
        {
            Reject(stored, "RENEWAL", $"The certificate {request.CertProps?.RenewalCertSN} cannot be renewed: it is unknown, revoked or expired.");
            return null;
        }

        Process(stored, data.Request?.RequestData, old.BillingType, old.PayParentId, request.CertProps?.CertChallengePassword ?? old.ChallengePassword, InterconnectionOf(data));
        return null;
    }

    private StoredRequest NewRequest(string reqId, int raCode, X509Certificate2 signer)
    {
        if (!BigInteger.TryParse(reqId, out var id))
            throw new RAConnectionException($"Request id {reqId} is not a number.", "REQ_ID");
        if (File.Exists(PathOf("requests", reqId + ".json")))
            throw new RAConnectionException($"Request {reqId} already exists.", "REQ_EXISTS");
        if (id > LastReqId(raCode))
            File.WriteAllText(ReqIdPath(raCode), id.ToString());
        return new StoredRequest { ReqId = reqId, RaCode = raCode, Operator = signer.Subject, Received = DateTime.UtcNow };
    }

    /// <summary>The test CA issues at once; a request it cannot read or whose signature is wrong is rejected.</summary>
    private void Process(StoredRequest stored, string? pkcs10, string? certType, string? payParentId, string? challengePassword,
        (string? MasterReqId, string? Role) interconnection = default)
    {
        try
        {
            var cert = Issue(stored.ReqId, pkcs10, certType ?? "", payParentId ?? "", challengePassword, interconnection);
            stored.State = "certissued";
            stored.StateCode = Issued;
            stored.CertSN = cert.SerialNumber;
            Write(stored, "requests", stored.ReqId + ".json");
        }
        catch (Exception e) when (e is CryptographicException or FormatException or ArgumentException)
        {
            Reject(stored, "REQUEST", "The PKCS#10 request cannot be accepted: " + e.Message);
        }
    }

    private void Reject(StoredRequest stored, string code, string message)
    {
        stored.State = "rejected";
        stored.StateCode = Rejected;
        stored.RejectCode = code;
        stored.RejectMessage = message;
        Write(stored, "requests", stored.ReqId + ".json");
    }

    /// <summary>Subject, key and requested extensions come from the PKCS#10 request; the key ids tie it to the test CA.</summary>
    private StoredCert Issue(string reqId, string? pkcs10, string certType, string payParentId, string? challengePassword,
        (string? MasterReqId, string? Role) interconnection)
    {
        var csr = CertificateRequest.LoadSigningRequest(Der(pkcs10 ?? ""), HashAlgorithmName.SHA256, CertificateRequestLoadOptions.UnsafeLoadCertificateExtensions);
        foreach (var ext in csr.CertificateExtensions.Where(x => x.Oid?.Value is "2.5.29.14" or "2.5.29.35").ToList())
            csr.CertificateExtensions.Remove(ext);
        var skid = new X509SubjectKeyIdentifierExtension(csr.PublicKey, false);
        csr.CertificateExtensions.Add(skid);
        if (interconnection.Role is not null)
            csr.CertificateExtensions.Add(Interconnection(interconnection.MasterReqId ?? "", interconnection.Role));

        using var ca = TestCa();
        csr.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromCertificate(ca, true, false));
        // Positive and within 64 bits: the program reads serial numbers as ulong.
        byte[] serial = RandomNumberGenerator.GetBytes(8);
        serial[0] = (byte)((serial[0] & 0x7F) | 0x40);
        var notBefore = DateTimeOffset.UtcNow.AddMinutes(-1);
        var notAfter = notBefore.AddDays(Seeded<CaSettings>("ca.json").ValidityDays);
        if (notAfter > ca.NotAfter)
            notAfter = ca.NotAfter;

        using var caKey = ca.GetRSAPrivateKey()!;
        using var cert = csr.Create(ca.SubjectName, X509SignatureGenerator.CreateForRSA(caKey, RSASignaturePadding.Pkcs1), notBefore, notAfter, serial);
        var stored = new StoredCert
        {
            SerialNumber = new BigInteger(serial, isUnsigned: true, isBigEndian: true).ToString(),
            ReqId = reqId,
            Pem = cert.ExportCertificatePem(),
            BillingType = certType,
            PayParentId = payParentId,
            KeyId = skid.SubjectKeyIdentifier!,
            NotAfter = cert.NotAfter.ToUniversalTime(),
            ChallengePassword = challengePassword
        };
        Write(stored, "certs", stored.SerialNumber + ".json");
        return stored;
    }

    /// <summary>The interconnection extension (OID 1.3.6.1.4.1.32473.1.4): a SEQUENCE of the master request id and the role.</summary>
    private static X509Extension Interconnection(string masterReqId, string role)
    {
        var writer = new System.Formats.Asn1.AsnWriter(System.Formats.Asn1.AsnEncodingRules.DER);
        using (writer.PushSequence())
        {
            writer.WriteCharacterString(System.Formats.Asn1.UniversalTagNumber.UTF8String, masterReqId);
            writer.WriteCharacterString(System.Formats.Asn1.UniversalTagNumber.UTF8String, role);
        }

        return new X509Extension("1.3.6.1.4.1.32473.1.4", writer.Encode(), false);
    }

    /// <summary>PEM or Base64 DER of a request.</summary>
    internal static byte[] Der(string text)
        => Convert.FromBase64String(string.Concat(text.Split('\n').Where(l => !l.StartsWith("-----")).Select(l => l.Trim())));

    /// <summary>The test CA of this folder, made on first use.</summary>
    private X509Certificate2 TestCa()
    {
        string crt = PathOf("ca", "ca.crt"), key = PathOf("ca", "ca.key");
        if (!File.Exists(crt))
        {
            Directory.CreateDirectory(PathOf("ca"));
            using var rsa = RSA.Create(3072);
            var name = new X500DistinguishedNameBuilder();
            name.AddOrganizationName("RA test");
            name.AddCommonName("Test CA " + new DirectoryInfo(Root).Name);
            var req = new CertificateRequest(name.Build(), rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            req.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            req.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
            req.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(req.PublicKey, false));
            using var ca = req.CreateSelfSigned(DateTimeOffset.UtcNow.AddMinutes(-1), DateTimeOffset.UtcNow.AddYears(10));
            File.WriteAllText(key, rsa.ExportPkcs8PrivateKeyPem());
            File.WriteAllText(crt, ca.ExportCertificatePem());
        }

        return X509Certificate2.CreateFromPemFile(crt, key);
    }

    private string TestCaPem()
    {
        using var ca = TestCa();
        return ca.ExportCertificatePem();
    }

    private StoredRequest FindRequest(string? reqId)
        => Read<StoredRequest>("requests", (reqId ?? "") + ".json") ?? throw new RAConnectionException($"Request {reqId} was not found.", "REQ_NOT_FOUND");

    private StoredCert FindCert(string? serialNumber)
        => Read<StoredCert>("certs", (serialNumber ?? "") + ".json") ?? throw new RAConnectionException($"Certificate {serialNumber} was not found.", "CERT_NOT_FOUND");

    /// <summary>By request id, or by certificate serial number (the request that certificate was issued for).</summary>
    private GetCertResp GetCert(GetCertReqBody body)
    {
        var stored = FindRequest(body.ReqID ?? FindCert(body.CertSN).ReqId);
        var resp = new GetCertResp { ReqInfo = { RequestId = stored.ReqId, State = stored.State, StateCode = stored.StateCode } };
        if (stored.State == "rejected")
            resp.ReqRejectInfo = new ReqRejectReasonObject { CaRejectInfo = { Code = stored.RejectCode ?? "", Message = stored.RejectMessage ?? "" } };
        if (stored.State == "certissued")
        {
            var cert = FindCert(stored.CertSN);
            resp.Certificate = new CertificateObject { Pem = cert.Pem, BillingType = cert.BillingType, PayParentID = cert.PayParentId };
        }

        return resp;
    }

    /// <summary>The issuers (issuers.json) are this folder's test CA (its certificate also as the CMF put on cards) with the policies it issues under.</summary>
    private GetProvCertResp GetProvCert()
    {
        var issuers = Seeded<List<DortelorRootCert>>("issuers.json");
        using var ca = TestCa();
        foreach (var issuer in issuers)
            (issuer.Pem, issuer.Cmf) = (ca.ExportCertificatePem(), Convert.ToBase64String(ca.RawData));
        return new GetProvCertResp { DortelorCertificates = { RootCerts = issuers } };
    }

    /// <summary>Valid certificates whose key hash (SHA-1 key identifier) is among the card's hashes.</summary>
    private GetCert4CardResp GetCert4Card(GetCert4CardReq request)
    {
        if (request.Digests?.Algorithm != "1.3.14.3.2.26")
            throw new RAConnectionException($"Digest algorithm {request.Digests?.Algorithm} is not supported.", "DIGEST");
        var hashes = (request.Digests.Hashes ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .ToHashSet(StringComparer.OrdinalIgnoreCase);
        var resp = new GetCert4CardResp { CACertificates = TestCaPem() };
        foreach (var cert in AllCerts())
        {
            if (!hashes.Contains(cert.KeyId) || cert.Revoked)
                continue;
            if (request.CertificateValidity == GetCert4CardValidity.UntilExpired && cert.NotAfter < DateTime.UtcNow)
                continue;
            resp.Certificates.Add(new Cert4CardObject { Action = "insert", CertPem = cert.Pem });
        }

        return resp;
    }

    private IEnumerable<StoredCert> AllCerts()
        => Directory.Exists(PathOf("certs"))
            ? Directory.EnumerateFiles(PathOf("certs"), "*.json").Select(f => Read<StoredCert>("certs", Path.GetFileName(f))!)
            : [];

    /// <summary>Revocation needs the challenge password given in the request, if one was given.</summary>
    private object? RevokeCert(RevokeCertReq request, X509Certificate2 signer)
    {
        var cert = FindCert(request.CertSN);
        if (cert.Revoked)
            throw new RAConnectionException($"Certificate {cert.SerialNumber} is already revoked.", "CERT_REVOKED");
        if (!string.IsNullOrEmpty(cert.ChallengePassword) && cert.ChallengePassword != request.CertChallengePassword)
            throw new RAConnectionException($"The challenge password of certificate {cert.SerialNumber} does not match.", "CHALLENGE_PASSWORD");
        cert.Revoked = true;
        cert.RevocationReason = request.CRLReason;
        cert.RevokedAt = DateTime.UtcNow;
        Write(cert, "certs", cert.SerialNumber + ".json");
        return null;
    }

    /// <summary>A request can be cancelled until its certificate is issued; it then ends as rejected.</summary>
    private object? CancelReq(string reqId, X509Certificate2 signer)
    {
        var stored = FindRequest(reqId);
        if (stored.State == "certissued")
            throw new RAConnectionException($"Request {reqId} is issued already; its certificate can be revoked.", "REQ_ISSUED");
        stored.State = "rejected";
        stored.StateCode = EndedWithError;
        stored.RejectCode = "CANCELLED";
        stored.RejectMessage = "Cancelled by the RA operator " + signer.Subject;
        Write(stored, "requests", reqId + ".json");
        return null;
    }

    /// <summary>Requests kept at the CA under a number: files saved/NUMBER.* of this folder.</summary>
    private GetSaveReqResp GetSaveReq(string reqId)
    {
        string? file = Directory.Exists(PathOf("saved")) ? Directory.EnumerateFiles(PathOf("saved"), reqId + ".*").FirstOrDefault() : null;
        return file is null
            ? throw new RAConnectionException($"No saved request {reqId}.", "REQ_NOT_FOUND")
            : new GetSaveReqResp { Request = File.ReadAllText(file) };
    }
}
