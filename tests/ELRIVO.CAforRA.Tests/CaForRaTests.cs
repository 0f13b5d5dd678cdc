/*
 * Exercises the CaForRa entry points with PKCS#10 requests and certificates built in memory
 * through .NET's CertificateRequest and passed in as PEM text. The tests then check the text
 * dumps, validation results, key details and request attributes that come back. Every RSA request
 * is signed with one shared 2048-bit key, so KeyLine and the hash test can rebuild expected values
 * from that key's public parameters. EC requests get their own P-384 key. Card and EOP numbers
 * travel as extra request attributes whose values StringAttribute encodes as DER PrintableStrings.
 */
using System.Formats.Asn1;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using ELRIVO.CAforRA;

namespace ELRIVO.CAforRA.Tests;

public class CaForRaTests
{
    // The request attributes that the native stand-in reads the card and EOP numbers from.
    private const string CardNumberOid = "2.25.202487928745911954302793874274301680014";
    private const string EopNumberOid = "2.25.123808820018690893680475889490651236827";

    /// <summary>
    /// Shared by every RSA request in the class, so expected modulus, exponent and key length
    /// (2048) can be derived from it in any test.
    /// </summary>
    private static readonly RSA Rsa = RSA.Create(2048);

    /// <summary>
    /// An ECDsa key gives an ECDSA request; otherwise the key is taken as RSA, and null falls back
    /// to the shared Rsa. Both kinds hash with SHA-256, and RSA uses PKCS#1 v1.5 padding.
    /// </summary>
    private static CertificateRequest Request(string subject, AsymmetricAlgorithm? key = null)
        => key is ECDsa ec
            ? new CertificateRequest(subject, ec, HashAlgorithmName.SHA256)
            : new CertificateRequest(subject, (RSA?)key ?? Rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);

    private static string Pem(CertificateRequest request) => request.CreateSigningRequestPem();

    /// <summary>
    /// Expected KEY line: the public modulus and then the exponent, each as Base64, separated by
    /// single spaces.
    /// </summary>
    private static string KeyLine()
    {
        var p = Rsa.ExportParameters(false);
        return $"KEY {Convert.ToBase64String(p.Modulus!)} {Convert.ToBase64String(p.Exponent!)}";
    }

    /// <summary>
    /// The attribute value is a DER PrintableString, the encoded form the request carries under the
    /// given OID.
    /// </summary>
    private static AsnEncodedData StringAttribute(string oid, string value)
    {
        var writer = new AsnWriter(AsnEncodingRules.DER);
        writer.WriteCharacterString(UniversalTagNumber.PrintableString, value);
        return new AsnEncodedData(oid, writer.Encode());
    }

    [Fact]
    public void Pkcs10ToString_ShowsSubjectAndKey()
    {
        // The O value contains a comma, so it is quoted in the distinguished name; the dump must
        // show it unquoted as one STRING line.
        var text = CaForRa.Pkcs10ToString(Pem(Request("CN=Jan Novák, O=\"Firma, s.r.o.\"")));

        // The trailing \n pins each value to the end of its line, so a dump with extra text after
        // the value would fail.
        Assert.Contains("ATTR TYPE 2.5.4.3\nSTRING Jan Novák\n", text);
        Assert.Contains("STRING Firma, s.r.o.\n", text);
        Assert.Contains("KEY OID 1.2.840.113549.1.1.1\n", text);
        Assert.Contains(KeyLine() + "\n", text);
    }

    [Fact]
    public void PemToString_ShowsSubjectKeyAndExtensions()
    {
        var request = Request("CN=Jan Novák");
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, true));
        // The self-signed certificate holds only the basic constraints extension added above,
        // marked critical by its last argument, hence N_EXTENSIONS 1 and CRITICAL TRUE.
        using var cert = request.CreateSelfSigned(DateTimeOffset.UtcNow, DateTimeOffset.UtcNow.AddDays(1));

        var text = CaForRa.PemToString(cert.ExportCertificatePem());

        Assert.Contains("STRING Jan Novák\n", text);
        Assert.Contains(KeyLine() + "\n", text);
        Assert.Contains("N_EXTENSIONS 1\nEXTENSION BEGIN\nEXT OID 2.5.29.19\nEXT CRITICAL TRUE\n", text);
    }

    [Fact]
    public void Pkcs10ToString_ThrowsWithTraceOnGarbage()
    {
        // Text that is no request must fail with CaForRaException carrying a non-empty Trace, not
        // return an empty dump.
        var ex = Assert.Throws<CaForRaException>(() => CaForRa.Pkcs10ToString("not a request"));
        Assert.False(string.IsNullOrEmpty(ex.Trace));
    }

    /// <summary>
    /// Rejected: consecutive dots, a single-label domain, a space, a domain label starting with a
    /// hyphen, and a missing @; a plus tag and hyphenated labels are accepted.
    /// </summary>
    [Theory]
    [InlineData("jan.novak@example.cz", true)]
    [InlineData("jan+x@mail.example-firma.cz", true)]
    [InlineData("jan..novak@example.cz", false)]
    [InlineData("jan.novak@localhost", false)]
    [InlineData("jan novak@example.cz", false)]
    [InlineData("jan.novak@-example.cz", false)]
    [InlineData("jan.novak.example.cz", false)]
    public void ValidateEmail_FollowsRfc822(string email, bool valid)
        => Assert.Equal(valid, CaForRa.ValidateEmail(email));

    [Fact]
    public void ValidatePkcs10_AcceptsValidRequest()
    {
        // SN, G and C next to CN, plus an email SAN, must yield no invalid items for "Q-PE-CZ" and
        // policy OID 2.5.29.32.0 (anyPolicy).
        var request = Request("CN=Jan Novák, SN=Novák, G=Jan, C=CZ");
        var san = new SubjectAlternativeNameBuilder();
        san.AddEmailAddress("jan.novak@example.cz");
        request.CertificateExtensions.Add(san.Build());

        Assert.Empty(CaForRa.ValidatePkcs10(Pem(request), "Q-PE-CZ", "2.5.29.32.0"));
    }

    /// <summary>
    /// Each case has exactly one fault: a DC attribute, a second CN, no CN, or a double-dot email
    /// in the SAN. The expected name is the attribute's long name or the extension's display name.
    /// </summary>
    [Theory]
    [InlineData("CN=Jan, DC=example", "domainComponent")]
    [InlineData("CN=Jan, CN=Novák", "commonName")]
    [InlineData("O=Firma", "commonName")]
    [InlineData("CN=Jan", "X509v3 Subject Alternative Name", "jan..novak@example.cz")]
    public void ValidatePkcs10_NamesInvalidItem(string subject, string invalidName, string? email = null)
    {
        var request = Request(subject);
        if (email is not null)
        {
            var san = new SubjectAlternativeNameBuilder();
            san.AddEmailAddress(email);
            request.CertificateExtensions.Add(san.Build());
        }
        // The callback gathers trace lines so the test can check that the rejected item was named
        // in them.
        var traces = new List<string>();

        var items = CaForRa.ValidatePkcs10(Pem(request), "Q-PE-CZ", "2.5.29.32.0", traces.Add);

        var item = Assert.Single(items);
        Assert.Equal(invalidName, item.Name);
        Assert.False(string.IsNullOrEmpty(item.Reason));
        Assert.Contains(traces, t => t.Contains(invalidName));
    }

    [Fact]
    public void GetRequestKeyInfo_RsaGivesLengthModulusHashAndOids()
    {
        CaForRa.GetRequestKeyInfo(Pem(Request("CN=Jan")), out var length, out var hash, out var keyOid, out var sigOid);

        Assert.Equal(2048, length);
        // The hash comes back as ASCII text of the upper-case hex SHA-1 of the modulus bytes, not
        // as raw digest bytes.
        Assert.Equal(Convert.ToHexString(SHA1.HashData(Rsa.ExportParameters(false).Modulus!)), Encoding.ASCII.GetString(hash));
        Assert.Equal("1.2.840.113549.1.1.1", keyOid);
        // 1.2.840.113549.1.1.11 is sha256WithRSAEncryption, matching the SHA-256 and PKCS#1 choice
        // in Request.
        Assert.Equal("1.2.840.113549.1.1.11", sigOid);
    }

    [Fact]
    public void GetRequestKeyInfo_EcGivesLengthAndOids()
    {
        using var ec = ECDsa.Create(ECCurve.NamedCurves.nistP384);

        CaForRa.GetRequestKeyInfo(Pem(Request("CN=Jan", ec)), out var length, out _, out var keyOid, out var sigOid);

        // For EC keys the length is the curve size, 384 for P-384; the signature OID is
        // ecdsa-with-SHA256 because Request always hashes with SHA-256.
        Assert.Equal(384, length);
        Assert.Equal("1.2.840.10045.2.1", keyOid);
        Assert.Equal("1.2.840.10045.4.3.2", sigOid);
    }

    [Fact]
    public void CardAndEopNumbers_AreReadFromRequestAttributes()
    {
        var request = Request("CN=Jan");
        request.OtherRequestAttributes.Add(StringAttribute(CardNumberOid, "1234567890123456"));
        request.OtherRequestAttributes.Add(StringAttribute(EopNumberOid, "123456789"));
        var pem = Pem(request);

        // The 16-digit card number and the 9-digit EOP number must come back unchanged.
        Assert.Equal("1234567890123456", CaForRa.GetDortelorCardNumberFromRequest(pem));
        Assert.Equal("123456789", CaForRa.GetEopNumberFromRequest(pem));
    }

    [Fact]
    public void CardAndEopNumbers_AreNullWhenMissingOrTooLong()
    {
        var plain = Pem(Request("CN=Jan"));
        var tooLong = Request("CN=Jan");
        // A ten-digit EOP number must give null, while the nine-digit one in the previous test is
        // read back.
        tooLong.OtherRequestAttributes.Add(StringAttribute(EopNumberOid, "1234567890"));

        // A request without either attribute gives null for both rather than throwing.
        Assert.Null(CaForRa.GetDortelorCardNumberFromRequest(plain));
        Assert.Null(CaForRa.GetEopNumberFromRequest(plain));
        Assert.Null(CaForRa.GetEopNumberFromRequest(Pem(tooLong)));
    }
}
