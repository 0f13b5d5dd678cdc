/*
 * Wraps the static ELRIVO.CAforRA.CaForRa request helpers behind DorteLorForRaService, logging
 * around each call and converting the results into the abstraction's types. Most methods pass the
 * PKCS#10 text straight through. GetPrivateKeyInfoFromRequest also parses the DER itself to find
 * the curve of an EC key, and ValidatePkcs10 turns the library's invalid items into ErrorItem
 * records.
 */
using fASN1.NET;
using fASN1.NET.Oid;
using ELRIVO.CAforRA;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.CA;
using Microsoft.Extensions.Logging;
using System.IO;

namespace ZALBERIO.Models;

/// <summary>
/// Logs around the static ELRIVO.CAforRA.CaForRa calls and maps its results to the abstraction's
/// types.
/// </summary>
public class CaForRa : DorteLorForRaService
{
    private readonly ILogger<CaForRa> _logger;

    public CaForRa(ILogger<CaForRa> logger)
    {
        _logger = logger;
    }

    public string GetEopNumberFromRequest(string pkcs10)
    {
        _logger.LogInformation("Getting EOP number from request");
        var eopNumber = ELRIVO.CAforRA.CaForRa.GetEopNumberFromRequest(pkcs10);
        // A null result is returned unchanged; only the log shows it as <null>.
        _logger.LogInformation("EOP number from request: {EopNumber}", eopNumber ?? "<null>");
        return eopNumber;
    }

    public string GetDortelorCardNumberFromRequest(string pkcs10)
    {
        _logger.LogInformation("Getting DORTELOR card number from request");
        var dortelorCardNumber = ELRIVO.CAforRA.CaForRa.GetDortelorCardNumberFromRequest(pkcs10);
        _logger.LogInformation("DORTELOR card number from request: {DortelorCardNumber}", dortelorCardNumber ?? "<null>");
        return dortelorCardNumber;
    }

    /// <summary>
    /// Algorithm OID of an EC public key (id-ecPublicKey); when a request carries it, the actual
    /// curve has to be read from the key's algorithm parameters.
    /// </summary>
    private const string EC_PUBLIC_KEY_OID = "1.2.840.10045.2.1";

    public PrivateKeyInfo GetPrivateKeyInfoFromRequest(string pkcs10)
    {
        _logger.LogInformation("Getting private key info from request");
        ELRIVO.CAforRA.CaForRa.GetRequestKeyInfo(pkcs10, out int keyLength, out byte[] rawModulusHint, out string publicKeyOid, out string signatureOid);
        if (publicKeyOid == EC_PUBLIC_KEY_OID)
        {
            // Strips the PEM armor and line breaks so only the Base64 of the DER-encoded request
            // is left to decode.
            pkcs10 = pkcs10.Replace("-----BEGIN CERTIFICATE REQUEST-----", "")
                                 .Replace("-----END CERTIFICATE REQUEST-----", "")
                                 .ReplaceLineEndings("");
            using var memoryStream = new MemoryStream(Convert.FromBase64String(pkcs10));
            var sequence = Asn1Serializer.Deserialize(memoryStream);

            // In PKCS#10 the request info is the first element, its third child is
            // SubjectPublicKeyInfo, and that starts with the AlgorithmIdentifier holding the
            // algorithm OID and, for EC keys, the curve OID.
            var elCurveOidTAg = sequence[0][2][0];

            // With two children the second is the curve OID, which replaces the generic EC OID so
            // PrivateKeyInfo.Ecc receives the curve; otherwise the generic OID is passed on.
            if (elCurveOidTAg.Children.Count == 2)
            {
                publicKeyOid = OID.GetOrCreate(elCurveOidTAg[1].Content).Value;
            }

            var retq =  PrivateKeyInfo.Ecc(keyLength, publicKeyOid, signatureOid);
            return retq;
        }

        var retVal = PrivateKeyInfo.Rsa(keyLength, signatureOid);
        _logger.LogInformation("Private key info from request: {PrivateKeyInfo}", retVal);
        return retVal;
    }

    public string Pkcs10ToString(string pkcs10)
    {
        _logger.LogInformation("Converting PKCS10 to string");
        var content = ELRIVO.CAforRA.CaForRa.Pkcs10ToString(pkcs10);
        _logger.LogInformation("Converted PKCS10 to string");
        // The converted content goes only to the Debug level, while the Information entries just
        // mark start and end.
        _logger.LogDebug("PKCS10 in string: {Pkcs10String}", content);
        return content;
    }

    public bool ValidateEmail(string email)
    {
        _logger.LogInformation("Validating email {Email}", email);
        bool result = ELRIVO.CAforRA.CaForRa.ValidateEmail(email);
        _logger.LogInformation("Email validated");
        return result;
    }

    public IReadOnlyCollection<ErrorItem> ValidatePkcs10(string pkcs10, string certificationPolicyOid, ZALBERIO.Abstractions.Models.Request.CertificateBillingType billingType)
    {
        _logger.LogInformation("Validating PKCS10");
        // The billing type goes to the library in its string form, and any trace text the library
        // emits is logged as an error.
        var invalidItems = ELRIVO.CAforRA.CaForRa.ValidatePkcs10(pkcs10, billingType.ToBillingTypeString(), certificationPolicyOid, trace => this._logger.LogError(trace));
        _logger.LogInformation("PKCS10 validated");
        // The items are copied into a list of ErrorItem; an empty list means the library reported
        // no invalid items.
        return invalidItems
            .Select(x => new ErrorItem(x.Name, x.Reason))
            .ToList();
    }

    public string PemToString(string pem)
    {
        _logger.LogInformation("Converting PEM to string");
        var content = ELRIVO.CAforRA.CaForRa.PemToString(pem);
        _logger.LogInformation("Converted PEM to string");
        _logger.LogDebug("PEM in string: {PemString}", content);
        return content;
    }
}
