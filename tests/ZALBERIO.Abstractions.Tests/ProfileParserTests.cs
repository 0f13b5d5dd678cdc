/*
 * Tests ProfileParser, which derives a certificate Profile from a request's billing type, CSR
 * subject and common name, and converts profiles to and from text. An explicitly set profile
 * overrides the derived one. Each case builds a real PKCS#10 PEM, so the parser reads an actual
 * subject.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using ZALBERIO.Abstractions.Models.Request;

namespace ZALBERIO.Abstractions.Tests;

public class ProfileParserTests
{
    /// <summary>
    /// Uses a new 2048-bit key on each call; only the subject matters, and the key is disposed once
    /// the PEM is written.
    /// </summary>
    private static string Csr(string subject)
    {
        using var key = RSA.Create(2048);
        var request = new CertificateRequest(subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        return request.CreateSigningRequestPem();
    }

    /// <summary>
    /// The common name is passed separately from the CSR subject, so a case can make them disagree,
    /// as the null common-name row does.
    /// </summary>
    private static RequestModel Request(CertificateBillingType? billingType, string subject = "CN=Anna Lee", string? commonName = "Anna Lee") => new()
    {
        CommonName = commonName,
        MasterRequest = new CertificateRequestModel(Csr(subject), billingType)
        {
            RequestInfo = new UnsentCaRequest(""),
            KeyInfo = PrivateKeyInfo.Rsa(2048, "1.2.840.113549.1.1.11")
        }
    };

    /// <summary>
    /// The two S_PE rows differ in subject and common name and give SELF_EMPLOYED versus
    /// NATURAL_PERSON, so the billing type alone does not decide the profile.
    /// </summary>
    [Theory]
    [InlineData(CertificateBillingType.Q_PE_CZ, "CN=Anna Lee", "Anna Lee", Profile.NATURAL_PERSON)]
    [InlineData(CertificateBillingType.S_PE, "CN=Anna Lee, OID.2.5.4.97=NTRCZ-12345678", "Anna Lee", Profile.SELF_EMPLOYED)]
    [InlineData(CertificateBillingType.Q_TW_SK, "CN=Anna Lee - PSEUDONYM, OID.2.5.4.97=NTRCZ-12345678", "Anna Lee - PSEUDONYM", Profile.PSEUDONYM)]
    [InlineData(CertificateBillingType.S_PE, "CN=Anna Lee", null, Profile.NATURAL_PERSON)]
    [InlineData(CertificateBillingType.Q_ES_CZ, "CN=Seal", "Seal", Profile.LEGAL_ENTITY)]
    [InlineData(CertificateBillingType.S_SSL_DV, "CN=example.cz", "example.cz", Profile.SERVER)]
    [InlineData(CertificateBillingType.S_HH, "CN=Anna Lee", "Anna Lee", Profile.NATURAL_PERSON)]
    public void Profile_follows_billing_type_and_request_subject(CertificateBillingType billingType, string subject, string? commonName, Profile expected)
        => Assert.Equal(expected, ProfileParser.FromRequest(Request(billingType, subject, commonName)));

    [Fact]
    public void Explicit_profile_wins_but_billing_type_is_still_required()
    {
        var request = Request(CertificateBillingType.Q_PE_CZ);
        request.CertificateProfile = Profile.EMPLOYEE;
        Assert.Equal(Profile.EMPLOYEE, ProfileParser.FromRequest(request));

        // Even with a profile set, a null billing type throws ArgumentException: the explicit
        // profile does not bypass the billing-type check.
        var noBillingType = Request(null);
        noBillingType.CertificateProfile = Profile.EMPLOYEE;
        Assert.Throws<ArgumentException>(() => ProfileParser.FromRequest(noBillingType));
    }

    [Fact]
    public void Names_and_short_codes_parse_and_every_profile_round_trips()
    {
        // Every enum value must survive ToString followed by Parse. Parse also accepts short codes
        // and lower-case names, and ToString(null) falls back to NATURAL-PERSON.
        foreach (var profile in Enum.GetValues<Profile>())
            Assert.Equal(profile, ProfileParser.Parse(ProfileParser.ToString(profile)));
        Assert.Equal(Profile.SELF_EMPLOYED, ProfileParser.Parse("fo"));
        Assert.Equal(Profile.EMPLOYEE_PROJECT, ProfileParser.Parse("zp"));
        Assert.Equal(Profile.NATURAL_PERSON, ProfileParser.Parse("natural-person"));
        Assert.Equal("NATURAL-PERSON", ProfileParser.ToString(null));
    }
}
