// Stand-in for the RAConnection CA client: the billing and information server's (BICA) work on its data folder.
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using RAConnection.BICA;
using RAConnection.BICA.GetCertHolderData;
using RAConnection.BICA.GetDataForRa;
using RAConnection.BICA.GetDocument;
using RAConnection.BICA.GetMandateConfiguration;
using RAConnection.BICA.GetPayParents;
using RAConnection.BICA.GetProofOfPayment;
using RAConnection.BICA.GetProtocol;
using RAConnection.BICA.GetQSCD;
using RAConnection.BICA.GetRaOperatorInfo;
using RAConnection.Exceptions;

namespace RAConnection.Server;

/// <summary>A pay parent (payparents.json) with the certificate types it pays for (none listed: all).</summary>
internal sealed class PayParentSeed
{
    public List<string> CertTypes { get; set; } = new();
    public PayParentObject PayParent { get; set; } = new();
}

/// <summary>A device (qscd.json) with the key identifiers of the keys it holds.</summary>
internal sealed class QscdSeed : QscdObject
{
    public List<string> KeyIds { get; set; } = new();
}

/// <summary>An operator (operators.json) by certificate serial number (decimal or hex), common name, thumbprint, or "*" for any.</summary>
internal sealed class OperatorSeed
{
    public string Certificate { get; set; } = "";
    public List<RaDetail> RaDetails { get; set; } = new();
    public List<string> CertTypes { get; set; } = new();
}

/// <summary>An RA's restrictions (dataforra.json); no RaCode: any other RA.</summary>
internal sealed class DataForRaSeed : GetDataForRaResp
{
    public int? RaCode { get; set; }
}

/// <summary>Documents (documents.json) for a certificate type, profile and pay parent; "*" matches any.</summary>
internal sealed class DocumentSeed
{
    public string CertType { get; set; } = "*";
    public string Profile { get; set; } = "*";
    public string PayParentId { get; set; } = "*";
    public List<DocumentItem> Documents { get; set; } = new();
    public long MaxDocumentSize { get; set; }
}

internal sealed partial class ServerFolder
{
    private GetQscdResp GetQscd() => new() { QscdCollection = Seeded<List<QscdSeed>>("qscd.json").Cast<QscdObject>().ToList() };

    /// <summary>The device that holds the request's key, if any.</summary>
    private QscdObject? GetQscdId(string pkcs10)
    {
        var csr = CertificateRequest.LoadSigningRequest(Der(pkcs10), HashAlgorithmName.SHA256, CertificateRequestLoadOptions.SkipSignatureValidation);
        string keyId = new X509SubjectKeyIdentifierExtension(csr.PublicKey, false).SubjectKeyIdentifier!;
        return Seeded<List<QscdSeed>>("qscd.json").FirstOrDefault(q => q.KeyIds.Contains(keyId, StringComparer.OrdinalIgnoreCase));
    }

    private OperatorSeed FindOperator(X509Certificate2 signer)
    {
        var operators = Seeded<List<OperatorSeed>>("operators.json");
        string[] names = [new System.Numerics.BigInteger(signer.GetSerialNumber(), isUnsigned: true).ToString(), signer.SerialNumber, signer.GetNameInfo(X509NameType.SimpleName, false), signer.Thumbprint];
        return operators.FirstOrDefault(o => names.Contains(o.Certificate, StringComparer.OrdinalIgnoreCase))
               ?? operators.FirstOrDefault(o => o.Certificate == "*")
               ?? throw new RAConnectionException($"{signer.Subject} is not an RA operator.", "OPERATOR");
    }

    private object? ControlOperator(X509Certificate2 signer, int raCode)
    {
        if (signer.NotAfter < DateTime.Now || IssuedCert(signer)?.Revoked == true)
            throw new RAConnectionException($"The certificate of {signer.Subject} is expired or revoked.", "OPERATOR_CERT");
        if (FindOperator(signer).RaDetails.All(r => r.RaCode != raCode))
            throw new RAConnectionException($"{signer.Subject} is not an operator of RA {raCode}.", "OPERATOR_RA");
        return null;
    }

    /// <summary>The record of a certificate issued by the CA folders beside this one (sica, qica), if any.</summary>
    private StoredCert? IssuedCert(X509Certificate2 cert)
        => new[] { "sica", "qica" }
            .Select(db => new ServerFolder(Path.Combine(Path.GetDirectoryName(Path.TrimEndingDirectorySeparator(Root))!, db)))
            .Select(ca => ca.Read<StoredCert>("certs", new System.Numerics.BigInteger(cert.GetSerialNumber(), isUnsigned: true) + ".json"))
            .FirstOrDefault(x => x is not null);

    private GetRaOperatorInfoResp GetRaOperatorInfo(X509Certificate2 signer)
    {
        var op = FindOperator(signer);
        return new GetRaOperatorInfoResp { RaDetails = op.RaDetails, CertTypes = op.CertTypes };
    }

    private GetDataForRaResp GetDataForRa(int raCode)
    {
        var all = Seeded<List<DataForRaSeed>>("dataforra.json");
        return all.FirstOrDefault(x => x.RaCode == raCode) ?? all.FirstOrDefault(x => x.RaCode is null)
               ?? throw new RAConnectionException($"No data for RA {raCode}.", "RA");
    }

    /// <summary>Every pay parent, each able to issue only when it pays for all the requested certificate types.</summary>
    private GetPayParentsResp GetPayParents(GetPayParentsReq request)
    {
        if (request.RequestData.Count == 0)
            throw new RAConnectionException("GetPayParents: no request data.");
        var certTypes = request.RequestData.Select(x => x.CertType ?? "").Distinct().ToList();
        var resp = new GetPayParentsResp();
        foreach (var seed in Seeded<List<PayParentSeed>>("payparents.json"))
        {
            var pp = seed.PayParent;
            var missing = certTypes.Where(t => seed.CertTypes.Count > 0 && !seed.CertTypes.Contains(t)).ToList();
            pp.CanIssue = missing.Count == 0;
            if (!pp.CanIssue)
            {
                pp.ErrorCode = "CERT_TYPE";
                pp.ErrorMessage = $"{pp.Name} does not pay for {string.Join(", ", missing)}.";
            }

            resp.PayParents.Add(pp);
        }

        return resp;
    }

    private GetCertHolderResp GetCertHolder(GetCertHolderReq request)
    {
        var doc = request.Document ?? throw new RAConnectionException("GetCertHolder: no document.");
        return new GetCertHolderResp
        {
            CertHolders = Seeded<List<CertHolderObject>>("certholders.json")
                .Where(h => h.Document is { } d && Same(d.Type, doc.Type) && Same(d.Number, doc.Number) && SameCountry(d.Country, doc.Country))
                .ToList()
        };
    }

    private static bool Same(string? a, string? b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    private static bool SameCountry(string? a, string? b) => Same(a?[..Math.Min(2, a.Length)], b?[..Math.Min(2, b.Length)]);

    private GetDocumentResp GetDocument(string[] args)
    {
        (string certType, string profile, string payParentId) = (args[0], args[1], args[2]);
        static bool Fits(string pattern, string value) => pattern == "*" || Same(pattern, value);
        var seed = Seeded<List<DocumentSeed>>("documents.json")
                       .FirstOrDefault(d => Fits(d.CertType, certType) && Fits(d.Profile, profile) && Fits(d.PayParentId, payParentId))
                   ?? throw new RAConnectionException($"No documents are set for {certType}, {profile}, pay parent {payParentId}.", "DOCUMENTS");
        return new GetDocumentResp { Documents = seed.Documents, MaxDocumentSize = seed.MaxDocumentSize };
    }

    private GetMandateConfigurationResp GetMandateConfiguration() => new() { Mandates = Seeded<List<MandateObject>>("mandates.json") };

    /// <summary>The protocol document (PDF, Base64) made of the request's own data.</summary>
    private GetProtocolResp GetProtocol(GetProtocolReq request)
    {
        var body = request.ProtocolRequest ?? throw new RAConnectionException("GetProtocol: no protocol request.");
        var lines = new List<string>
        {
            $"Template: {body.Template}",
            $"Certificate type: {body.CertType}",
            $"Pay parent: {body.PayParentId}",
            $"Language: {body.Language}",
            ""
        };
        foreach (var (name, value) in body.BodyData?.Fields ?? new())
            lines.Add($"{name}: {Text(value)}");
        return new GetProtocolResp { Protocol = Convert.ToBase64String(Pdf.Make($"Request protocol {body.Template}", lines)) };
    }

    private static string Text(object? value) => value switch
    {
        JsonElement { ValueKind: JsonValueKind.Object } o => string.Join("; ", o.EnumerateObject().Select(p => p.Value.GetArrayLength() == 0 ? p.Name : $"{p.Name}={Text(p.Value)}")),
        JsonElement { ValueKind: JsonValueKind.Array } a => string.Join(", ", a.EnumerateArray().Select(x => Text(x))),
        JsonElement e => e.ToString(),
        _ => value?.ToString() ?? ""
    };

    /// <summary>
    /// Price and invoice of an issued request, from the request the CA keeps (the folder named after the
    /// CA's database beside this one, e.g. ../qica) and the price of its pay parent.
    /// </summary>
    private GetProofOfPaymentResp GetProofOfPayment(string[] args)
    {
        (string reqId, string reqDb) = (args[0], args[1]);
        var ca = new ServerFolder(Path.Combine(Path.GetDirectoryName(Path.TrimEndingDirectorySeparator(Root))!, reqDb.ToLowerInvariant()));
        var stored = ca.FindRequest(reqId);
        if (stored.State != "certissued")
            throw new RAConnectionException($"Request {reqId} is not issued.", "REQ_STATE");
        var cert = ca.FindCert(stored.CertSN);
        var pp = Seeded<List<PayParentSeed>>("payparents.json").Select(x => x.PayParent).FirstOrDefault(x => x.Id == cert.PayParentId)
                 ?? throw new RAConnectionException($"Unknown pay parent {cert.PayParentId}.", "PAY_PARENT");

        var price = new ProofPriceObject
        {
            WithVat = pp.Price.IsWithoutVat == DortelorBool.False,
            WithVatPrice = pp.Price.WithVatPrice ?? "0",
            WithoutVatPrice = pp.Price.WithoutVatPrice ?? "0",
            CurrencySign = pp.Price.CurrencySign ?? ""
        };
        bool paid = decimal.TryParse(price.WithoutVatPrice, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal amount) && amount != 0;
        var resp = new GetProofOfPaymentResp { ShouldHaveProof = paid, Price = price };
        if (!resp.ShouldHaveProof)
            return resp;

        var user = stored.Request?.UserData;
        resp.Proof = new ProofObject
        {
            Data = Pdf.Make($"Proof of payment for request {reqId}",
            [
                $"Request: {reqId}",
                $"Certificate type: {cert.BillingType}",
                $"Certificate serial number: {cert.SerialNumber}",
                $"Applicant: {user?.Name} {user?.Surname}",
                "Paid by: " + string.Join(", ", new[] { pp.Name, pp.BillingData.FirmName, $"{pp.BillingData.FirmAddressStreet} {pp.BillingData.FirmAddressStreetNum}".Trim(),
                    $"{pp.BillingData.FirmAddressZipCode} {pp.BillingData.FirmAddressCity}".Trim() }.Where(x => !string.IsNullOrEmpty(x)).Distinct()),
                $"Price without VAT: {price.WithoutVatPrice} {price.CurrencySign}",
                $"Price with VAT: {price.WithVatPrice} {price.CurrencySign}",
                $"Date: {DateTime.Now:dd.MM.yyyy}"
            ])
        };
        return resp;
    }
}
