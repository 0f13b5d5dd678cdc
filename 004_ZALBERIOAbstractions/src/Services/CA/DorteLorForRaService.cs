/*
 * Inspects PKCS#10 request text: renders it, checks it against a policy OID and a billing type,
 * and extracts key info and two optional numbers; it also renders PEM.
 */
using System.Collections.Generic;
using ZALBERIO.Abstractions.Models.Request;

namespace ZALBERIO.Abstractions.Services.CA;

public interface DorteLorForRaService
{
    string Pkcs10ToString(string pkcs10);
    IReadOnlyCollection<ErrorItem> ValidatePkcs10(string pkcs10, string certificationPolicyOid, CertificateBillingType billingType);
    string? GetEopNumberFromRequest(string pkcs10);
    string? GetDortelorCardNumberFromRequest(string pkcs10);
    bool ValidateEmail(string email);
    PrivateKeyInfo GetPrivateKeyInfoFromRequest(string pkcs10);
    string PemToString(string pem);
}
