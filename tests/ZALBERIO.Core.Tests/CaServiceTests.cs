/*
 * Integration tests of DorteLorService against a logged-in CoreHost. A request is created, given
 * an id and a pay parent, sent and checked until issued; its certificate is then revoked twice to
 * see the CA's error code. The class also covers unknown request ids, applicant lookup by identity
 * document and e-mail verification through a local HTTP server. LoggedInHostAsync and NewRequest
 * are shared with other test classes.
 */
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using RAConnection.Exceptions;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Request;

namespace ZALBERIO.Core.Tests;

public class CaServiceTests
{
    private const int RA_CODE = 84083; // an RA of the seeded operator "*" (stubs/RAConnection/data/operators.json)

    [Fact]
    public async Task Sent_request_is_issued_with_its_subject_and_key_and_revoking_marks_it_revoked()
    {
        using var host = await LoggedInHostAsync();

        using var key = RSA.Create(2048);
        var subject = new X500DistinguishedName("CN=Anna Lee, C=CZ");
        var requests = host.Get<IRequestService>();
        var ca = host.Get<DorteLorService>();
        // The CSR carries the key and subject that the issued certificate is compared against byte
        // for byte below.
        var request = await requests.CreateRequestAsync(NewRequest(
            new CertificateRequest(subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSigningRequestPem()));

        await ca.ObtainRequestIdAsync(request);
        requests.SelectPayParent(request, (await ca.GetPayParentsAsync(request)).AvailablePayParents.First());
        await ca.SendRequestOnCaAsync(request);
        // The returned master request must already hold an IssuedCaRequest right after sending.
        var issued = Assert.IsType<IssuedCaRequest>((await ca.CheckRequestStateAsync(request.MasterRequest)).RequestInfo);

        Assert.Equal(subject.RawData, issued.IssuedCertificate.SubjectName.RawData);
        Assert.Equal(key.ExportSubjectPublicKeyInfo(), issued.IssuedCertificate.PublicKey.ExportSubjectPublicKeyInfo());

        // Revocation is addressed by the decimal serial number. The second identical call fails
        // with CERT_REVOKED, which shows the first call took effect.
        string serial = issued.IssuedCertificate.SerialNumberDec;
        await ca.RevokeCertificateAsync(serial, CertificateType.Sica, CertificateRevocationReason.KeyCompromised, "revocation-secret");
        var again = await Assert.ThrowsAsync<RAConnectionException>(
            () => ca.RevokeCertificateAsync(serial, CertificateType.Sica, CertificateRevocationReason.KeyCompromised, "revocation-secret"));
        Assert.Equal("CERT_REVOKED", again.ErrorCode);
    }

    [Fact]
    public async Task Unknown_request_id_gives_the_CA_error()
    {
        using var host = await LoggedInHostAsync();

        // A "with" copy of a new master request in which only RequestInfo is replaced, by an
        // in-process id the CA does not know.
        var unknown = NewRequest("").MasterRequest with { RequestInfo = new InProcessCaRequest("840839999999", default, null) };
        var error = await Assert.ThrowsAsync<RAConnectionException>(() => host.Get<DorteLorService>().CheckRequestStateAsync(unknown));

        Assert.Equal("REQ_NOT_FOUND", error.ErrorCode);
    }

    [Fact]
    public async Task Applicant_from_the_CA_has_the_holders_house_number_and_postal_code()
    {
        using var host = await LoggedInHostAsync();

        var applicant = Assert.Single(await host.Get<DorteLorService>().GetApplicantInfoFromCaAsync(
            new PersonalIdentificationDocument { Type = PersonalIdentificationDocumentType.IdCard, Value = "123456789", IssuingCountry = "CZ" }));

        // These values come from the CA's record for this ID card, not from NewRequest, whose
        // address has house number 1.
        Assert.Equal(("12", "11000"), (applicant.Address.HouseNumber, applicant.Address.PostalCode));
    }

    [Fact]
    public async Task Email_verification_stays_pending_until_the_link_in_the_mail_is_opened()
    {
        // Binding to port 0 lets the OS pick a free loopback port. The port is then released and
        // handed to both the verification server and the host settings.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using var host = await LoggedInHostAsync(new() { ["AppOptions:Urls:Test:Otp4ev"] = $"http://127.0.0.1:{port}/" });
        string sica = Path.Combine(host.Root, "ca", "sica");
        using var otp4ev = Otp4evServer.Program.Start(port, sica);
        var ca = host.Get<DorteLorService>();

        await ca.CreateEmailVerificationRequestAsync("anna.lee@example.com", "Anna Lee");
        Assert.Equal(EmailVerificationStatus.VerificationRequired, await ca.CheckEmailVerificationStatusAsync("anna.lee@example.com", "Anna Lee"));

        // Exactly one mail file is expected under sica/mail; the first http URL in it is opened as
        // the verification link.
        string mail = File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(sica, "mail"))));
        using var browser = new HttpClient();
        (await browser.GetAsync(Regex.Match(mail, @"http://\S+").Value)).EnsureSuccessStatusCode();
        Assert.Equal(EmailVerificationStatus.Verified, await ca.CheckEmailVerificationStatusAsync("anna.lee@example.com", "Anna Lee"));
    }

    /// <summary>
    /// Logs in with a newly made self-signed operator certificate that is valid from yesterday for
    /// one year. The caller must dispose the returned host.
    /// </summary>
    internal static async Task<CoreHost> LoggedInHostAsync(Dictionary<string, string?>? settings = null)
    {
        var host = new CoreHost(settings);
        using var operatorKey = RSA.Create(2048);
        using var operatorCert = new CertificateRequest("CN=RA Operator", operatorKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
            .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
        await host.LoginAsync(operatorCert, RA_CODE);
        return host;
    }

    /// <summary>
    /// A complete S_PE request paid through a pay parent, carrying the revocation password that the
    /// revocation test reuses. pkcs10 may be empty when only the master request's shape is needed.
    /// </summary>
    internal static RequestModel NewRequest(string pkcs10) => new()
    {
        MasterRequest = new CertificateRequestModel(pkcs10, CertificateBillingType.S_PE)
        {
            KeyInfo = PrivateKeyInfo.Rsa(2048, "1.2.840.113549.1.1.11"),
            RequestInfo = new UnsentCaRequest(),
            Validity = 365
        },
        CommonName = "Anna Lee",
        Payment = PaymentType.PayParent,
        DocumentantionLanguage = CultureInfo.GetCultureInfo("cs"),
        AdditionalCertificateInfo = new AdditionalCertificateInfo { CertSendType = CertSend.Dont, RevocationPassword = "revocation-secret" },
        ApplicantInfo = new Applicant
        {
            FirstName = "Anna",
            LastName = "Lee",
            Email = "anna.lee@example.com",
            BirthNumber = "8551011234",
            Sex = Gender.F,
            Address = new Address { Street = "Main", HouseNumber = "1", City = "Praha", PostalCode = "11000", Country = "CZ" },
            PrimaryIdentificationDocument = new PersonalIdentificationDocument { Type = PersonalIdentificationDocumentType.IDCard, Value = "123456789", IssuingCountry = "CZ" }
        }
    };
}
