/*
 * Exercises request parsing through a host's services: the PKCS#10 parser, an XML request and a
 * plain request of key=value lines after a PEM. Each test checks both an accepted input and a
 * refused one.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Core.Services.Request;
using ZALBERIO.Core.Services.Request.Parsers;

namespace ZALBERIO.Core.Tests;

public class RequestParsingTests
{
    [Fact]
    public void Pkcs10_gives_the_common_name_and_rejects_a_broken_request()
    {
        using var host = new CoreHost();
        var parser = host.Get<IPKCS10Parser>();

        // Csr.Pem defaults to the subject "CN=Anna Lee, C=CZ", so the common name is read back
        // from that subject.
        Assert.Equal("Anna Lee", parser.ParsePEM(Csr.Pem()).CommonName);
        // Only the envelope is valid here, with a few body bytes; any exception type is accepted.
        Assert.ThrowsAny<Exception>(() => parser.ParsePEM("-----BEGIN CERTIFICATE REQUEST-----\nMIIBAA==\n-----END CERTIFICATE REQUEST-----"));

        // An extended key usage marked critical still reaches the protocol.
        using var key = RSA.Create(2048);
        var request = new CertificateRequest("CN=Anna Lee, C=CZ", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature, true));
        // Both extensions are marked critical (the true argument), and the property parse must
        // still return the one extended key usage OID.
        request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension([new Oid("1.3.6.1.5.5.7.3.4")], true));
        Assert.Equal("1.3.6.1.5.5.7.3.4", Assert.Single(parser.GetPropertiesPEM(request.CreateSigningRequestPem()).ExtendedKeyUsage).Value);
    }

    [Fact]
    public void Xml_V12_request_becomes_a_request_model_and_a_foreign_document_is_refused()
    {
        using var host = new CoreHost();
        var parsing = host.Get<IRequestParsingService>();
        // The raw interpolated string embeds a fresh PEM inside the nested XML; CertType and
        // Validity are expected back as billing type S_PE and 730.
        string xml = $"""
            <DORTELOR><Request><Body><Commercial><Request>
              <Pkcs10>{Csr.Pem()}</Pkcs10><CertType>S-PE</CertType><Validity>730</Validity>
            </Request></Commercial></Body></Request></DORTELOR>
            """;

        var model = parsing.Parse(xml);

        Assert.Equal(CertificateBillingType.S_PE, model.MasterRequest.BillingType);
        Assert.Equal(730, model.MasterRequest.Validity);
        // The key length is 2048 because Csr.Pem creates a 2048-bit RSA key.
        Assert.Equal(2048, model.MasterRequest.KeyInfo.Length);
        Assert.Equal("Anna Lee", model.CommonName);
        Assert.Empty(model.SlaveRequests);
        // An XML document with a different root structure is refused with
        // InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => parsing.Parse("<Order><Item/></Order>"));
    }

    [Fact]
    public void Plain_request_becomes_a_request_model_and_a_bad_value_is_refused()
    {
        using var host = new CoreHost();
        var parsing = host.Get<IRequestParsingService>();
        // The value lines follow the PEM, one per line. Going by the assertions below, TYPE gives
        // the billing type, PLATNOST the validity, and OP_JMENO and OP_PRIJMENI the applicant's
        // first and last name.
        string plain = Csr.Pem() + "\nTYPE=S-PE\nPLATNOST=365\nOP_JMENO=Anna\nOP_PRIJMENI=Lee\n";

        var model = parsing.Parse(plain);

        Assert.Equal(CertificateBillingType.S_PE, model.MasterRequest.BillingType);
        Assert.Equal(365, model.MasterRequest.Validity);
        Assert.Equal("Anna Lee", model.CommonName);
        Assert.Equal(("Anna", "Lee"), (model.ApplicantInfo.FirstName, model.ApplicantInfo.LastName));
        // A non-numeric PLATNOST fails with FormatException instead of being skipped.
        Assert.Throws<FormatException>(() => parsing.Parse(Csr.Pem() + "\nPLATNOST=one year\n"));
    }
}
