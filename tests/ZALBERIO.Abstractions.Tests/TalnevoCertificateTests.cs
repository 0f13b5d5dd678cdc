/*
 * Tests that TalnevoCertificate exposes subject fields and extension values read from raw
 * certificate bytes. A self-signed P-256 certificate always carries a subject key identifier. When
 * asked, it also gets an authority key identifier, an e-mail SAN, a policy and the interconnection
 * extension. The bare variant checks that those properties read as null.
 */
using System.Formats.Asn1;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using ZALBERIO.Abstractions.Models.Security;

namespace ZALBERIO.Abstractions.Tests;

public class TalnevoCertificateTests
{
    /// <summary>
    /// Wraps whatever the callback writes in one outer SEQUENCE and returns its DER encoding, which
    /// is used as a raw extension value.
    /// </summary>
    private static byte[] Der(Action<AsnWriter> write)
    {
        var writer = new AsnWriter(AsnEncodingRules.DER);
        using (writer.PushSequence())
            write(writer);
        return writer.Encode();
    }

    private static TalnevoCertificate Create(bool withExtensions)
    {
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var request = new CertificateRequest(
            "CN=Anna Lee, O=Example s.r.o., SERIALNUMBER=DORTELOR-123", key, HashAlgorithmName.SHA256);
        var skid = new X509SubjectKeyIdentifierExtension(request.PublicKey, false);
        request.CertificateExtensions.Add(skid);
        if (withExtensions)
        {
            // Built from the same subject key identifier, so in this self-signed certificate both
            // identifiers are equal, as asserted below.
            request.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromSubjectKeyIdentifier(skid));
            var san = new SubjectAlternativeNameBuilder();
            san.AddEmailAddress("anna@example.cz");
            request.CertificateExtensions.Add(san.Build());
            request.CertificateExtensions.Add(new X509Extension("2.5.29.32",
                Der(w => { using (w.PushSequence()) w.WriteObjectIdentifier("1.2.3.4"); }), false));
            // Two UTF8Strings in a SEQUENCE, an id and "master"; the read side yields
            // DORTELORCertIntercon("REQ-1", true).
            request.CertificateExtensions.Add(new X509Extension(DORTELORCertInterconExtensions.INTERCONNECTION_OID,
                Der(w => { w.WriteCharacterString(UniversalTagNumber.UTF8String, "REQ-1"); w.WriteCharacterString(UniversalTagNumber.UTF8String, "master"); }), false));
        }
        // Valid from yesterday to tomorrow, so IsTimeValid holds whenever the test runs.
        using var cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        return new TalnevoCertificate(cert.RawData);
    }

    [Fact]
    public void Fields_are_read_from_the_certificate()
    {
        var cert = Create(withExtensions: true);

        Assert.Equal("Anna Lee", cert.CommonName);
        Assert.Equal("Example s.r.o.", cert.Organization);
        Assert.Equal("DORTELOR-123", cert.SubjectDortelorSerialNumber);
        Assert.Equal(cert.Extensions.OfType<X509SubjectKeyIdentifierExtension>().Single().SubjectKeyIdentifier, cert.SubjectKeyIdentifier);
        Assert.Equal(cert.SubjectKeyIdentifier, cert.AuthorityKeyIdentifier);
        Assert.Equal("1.2.3.4", cert.CertificatePolicy);
        Assert.Equal("anna@example.cz", cert.Email);
        Assert.Equal(new DORTELORCertIntercon("REQ-1", true), cert.Interconnection);
        Assert.Contains(new ZALBERIO.Abstractions.Models.SubjectItem("2.5.4.10", "Example s.r.o."), cert.IssuerNameParsed);
        Assert.True(cert.IsTimeValid);
    }

    [Fact]
    public void Missing_extensions_read_as_null()
    {
        var cert = Create(withExtensions: false);

        Assert.Null(cert.AuthorityKeyIdentifier);
        Assert.Null(cert.CertificatePolicy);
        Assert.Null(cert.Email);
        Assert.Null(cert.Interconnection);
        Assert.Null(cert.CardNumber);
    }
}
