/*
 * Picks a certificate Profile for a request and converts profiles to and from their text names.
 * FromRequest returns an explicitly set profile when there is one. Otherwise it reads the
 * request's PKCS#10 data as ASN.1 and maps the master billing type to a profile. For the
 * natural-person billing types, the common name and the subject's OrganizationIdentifier decide
 * between three profiles. Parse and ToString are paired. Every name ToString produces is accepted
 * by Parse and maps back to the same profile.
 */
using fASN1.NET;
using fASN1.NET.Tags;

namespace ZALBERIO.Abstractions.Models.Request;

public static class ProfileParser
{
    public static Profile? FromRequest(RequestModel request)
    {
        // The billing-type check runs first, so a request with an explicit CertificateProfile is
        // still rejected when BillingType is null.
        _ = request.MasterRequest.BillingType ?? throw new ArgumentException("BillingType is required");
        // An explicitly chosen profile takes precedence over anything derived from the CSR or the
        // billing type.
        if (request.CertificateProfile.HasValue)
            return request.CertificateProfile;

        // The PEM header, footer and line breaks are stripped, and the rest goes through
        // FromBase64 before ASN.1 parsing. This happens before the billing-type switch, so it runs
        // for every billing type, including those whose branch ignores the CSR.
        var asn1Tag = Asn1Serializer.Deserialize(
            request.MasterRequest.Pkcs10.Replace("-----BEGIN CERTIFICATE REQUEST-----", "")
                .Replace("-----END CERTIFICATE REQUEST-----", "").ReplaceLineEndings("").FromBase64());
        // This is an ordinal, case-sensitive substring test on the model's CommonName, not on the
        // CSR. A null CommonName counts as no pseudonym.
        bool isPseudonym = request.CommonName?.Contains("PSEUDONYM") ?? false;
        // Only the found or not-found result is used below. The collected values are not
        // consulted.
        bool containsOrganizationIdentifier =
            asn1Tag.TryGetCertificateRequestSubjectItem(SubjectItemKind.OrganizationIdentifier,
                out List<string>? orgIdentifierValues);
        // Pseudonym is checked before organization identifier. For example, Q_PE_CZ with
        // "PSEUDONYM" in the common name gives PSEUDONYM even if the CSR has an
        // OrganizationIdentifier. Without that marker it gives SELF_EMPLOYED, and with neither it
        // gives NATURAL_PERSON. Billing types not listed also fall back to NATURAL_PERSON.
        return request.MasterRequest.BillingType switch
        {
            CertificateBillingType.Q_ES_CZ or CertificateBillingType.Q_ES_SK or CertificateBillingType.Q_ES__PSD2_CZ or
                CertificateBillingType.Q_ES__RS_CZ or
                CertificateBillingType.Q_MA_SK or CertificateBillingType.Q_SS_CZ or CertificateBillingType.QS_SE_CZ or
                CertificateBillingType.S_ES or CertificateBillingType.S_SE or CertificateBillingType.U_OCSP or CertificateBillingType.U_TSA
                => Profile.LEGAL_ENTITY,
            CertificateBillingType.Q_WEBL_CZ or CertificateBillingType.Q_WEBL__PSD2_CZ or CertificateBillingType.S_SS or
                CertificateBillingType.S_SSL_DV or CertificateBillingType.S_SSL_SV => Profile.SERVER,
            CertificateBillingType.Q_MA__RS_SK or CertificateBillingType.Q_PE_CZ or CertificateBillingType.Q_PE_SK or
                CertificateBillingType.Q_PE__RS_CZ or
                CertificateBillingType.Q_PE__RS_SK or CertificateBillingType.Q_TW_CZ or CertificateBillingType.Q_TW_SK or CertificateBillingType.S_EID or
                CertificateBillingType.S_PE or CertificateBillingType.S_TW
                => isPseudonym
                    ? Profile.PSEUDONYM
                    : containsOrganizationIdentifier
                        ? Profile.SELF_EMPLOYED
                        : Profile.NATURAL_PERSON,
            CertificateBillingType.S_AN or CertificateBillingType.S_HH => Profile.NATURAL_PERSON,
            _ => Profile.NATURAL_PERSON
        };
    }

    /// <summary>
    /// Accepts both hyphenated names and short codes, with exact case-sensitive matching.
    /// "NATURAL-PROFILE" is a second long alias. Any unrecognised string, including a lower-case
    /// long name, yields NATURAL_PERSON rather than an error.
    /// </summary>
    public static Profile Parse(string name)
    {
        return name switch
        {
            "SELF-EMPLOYED" or "fo" => Profile.SELF_EMPLOYED,
            "NATURAL-PROFILE" or "NATURAL-PERSON" or "f" => Profile.NATURAL_PERSON,
            "PSEUDONYM" or "d" => Profile.PSEUDONYM,
            "EMPLOYEE" or "z" => Profile.EMPLOYEE,
            "GOVERNMENT-AUTHORITY-ORG" or "p" => Profile.GOVERNMENT_AUTHORITY_ORG,
            "LEGAL-ENTITY" => Profile.LEGAL_ENTITY,
            "zp" or "EMPLOYEE-PROJECT" => Profile.EMPLOYEE_PROJECT,
            "RA-OPERATOR" or "o" => Profile.RA_OPERATOR,
            "SERVER" or "s" => Profile.SERVER,
            "DALNEVIO-ELB" or "i" => Profile.DALNEVIO_ELB,
            "fl" or "DALNEVIO-FLEXIMS" => Profile.DALNEVIO_FLEXIMS,
            "DALNEVIO-REMOTESIGN" => Profile.DALNEVIO_REMOTESIGN,
            "ELVORIA-REMOTESIGN" => Profile.ELVORIA_REMOTESIGN,
            "ft" or "NATURAL-PERSON-TITLE" => Profile.NATURAL_PERSON_TITLE,
            "REMOTESIGN-DESKTOP" => Profile.REMOTESIGN_DESKTOP,
            "REMOTESIGN-MOBILE" => Profile.REMOTESIGN_MOBILE,
            "MANDATE" => Profile.MANDATE,
            _ => Profile.NATURAL_PERSON
        };
    }

    /// <summary>
    /// Produces the hyphenated names that Parse accepts. Null or an unlisted value gives
    /// "NATURAL-PERSON".
    /// </summary>
    public static string ToString(Profile? profile)
    {
        return profile switch
        {
            Profile.SELF_EMPLOYED => "SELF-EMPLOYED",
            Profile.NATURAL_PERSON => "NATURAL-PERSON",
            Profile.PSEUDONYM => "PSEUDONYM",
            Profile.EMPLOYEE => "EMPLOYEE",
            Profile.GOVERNMENT_AUTHORITY_ORG => "GOVERNMENT-AUTHORITY-ORG",
            Profile.LEGAL_ENTITY => "LEGAL-ENTITY",
            Profile.EMPLOYEE_PROJECT => "EMPLOYEE-PROJECT",
            Profile.RA_OPERATOR => "RA-OPERATOR",
            Profile.SERVER => "SERVER",
            Profile.DALNEVIO_ELB => "DALNEVIO-ELB",
            Profile.DALNEVIO_FLEXIMS => "DALNEVIO-FLEXIMS",
            Profile.DALNEVIO_REMOTESIGN => "DALNEVIO-REMOTESIGN",
            Profile.ELVORIA_REMOTESIGN => "ELVORIA-REMOTESIGN",
            Profile.NATURAL_PERSON_TITLE => "NATURAL-PERSON-TITLE",
            Profile.REMOTESIGN_DESKTOP => "REMOTESIGN-DESKTOP",
            Profile.REMOTESIGN_MOBILE => "REMOTESIGN-MOBILE",
            Profile.MANDATE => "MANDATE",
            _ => "NATURAL-PERSON"
        };
    }
}
