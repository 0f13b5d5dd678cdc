using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using RAConnection.Common;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Database;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Core.Services.Security;

namespace ZALBERIO.Core.Tests;

/// <summary>
/// The operator logs in with a certificate on a card in the operator reader (software card store), the
/// certificate issued by the CA stand-in to the card's key; then the rules the login rests on.
/// </summary>
public class CardLoginTests
{
    private const int RA_CODE = 84083; // an RA of the seeded operator "*" (stubs/RAConnection/data/operators.json)
    private const string CARD = "1000200030004000";

    /// <summary>
    /// With CARD_SETUP_DIR set, the CA folders (DIR/ca/...) and the card store (DIR/devices/cards) are kept there, as
    /// the program's appsettings.json names them relative to its working folder (see the README).
    /// </summary>
    [Fact]
    public async Task Operator_logs_in_with_the_card_certificate_gets_the_RA_settings_and_logs_out()
    {
        string? setupDir = Environment.GetEnvironmentVariable("CARD_SETUP_DIR");
        using var issuer = await IssuerAsync(setupDir);
        using var host = CardHost(issuer, setupDir);
        var (qualified, operatorCert) = await SoftCards.IssueTwinsOntoCardAsync(issuer, host, SoftCards.OPERATOR_READER, CARD,
            "CN=Jan Operator, OID.1.3.6.1.4.1.32473.1.1=RAOP-1, C=CZ");

        // As the login screen and Settings > certificate management do: the CA's issuers, then the card's certificates, paired.
        var certificates = host.Get<ICertificateService>();
        await host.Get<IDatabaseService>().TryMigrateDatabaseAsync();
        await certificates.DownloadCertificateProvidersListAsync();
        var pair = Assert.Single(await certificates.GetCertificatesForAuthAsync());
        Assert.Equal((operatorCert.Thumbprint, qualified.Thumbprint), (pair.CommercialCertificate.Thumbprint, pair.QualifiedCertificate?.Thumbprint));
        var auth = host.Get<IAuthService>();
        await auth.LoginAsync(await auth.GetLoginInformationAsync(pair), new CodeRA(RA_CODE));

        var security = host.Get<SecurityManager>();
        var ra = host.Get<IOptionsMonitor<RaOptions>>();
        var bica = host.Get<IBicaConnector>();
        Assert.Equal((SoftCards.OPERATOR_READER, CARD), (security.OperatorCard?.ReaderName, security.OperatorCard?.CardNumber));
        Assert.Equal((new CodeRA(RA_CODE).Code, "Praha"), (ra.CurrentValue.CodeRa, ra.CurrentValue.Location));
        Assert.Equal(operatorCert.Thumbprint, Assert.IsType<DefaultOperatorSigner>(bica.OperatorSigner).Certificate.Thumbprint);
        Assert.Equal(RA_CODE, bica.RaCode);

        auth.Logout();

        Assert.False(security.LoggedIn);
        Assert.Null(ra.CurrentValue.CodeRa);
        Assert.Null(bica.OperatorSigner);
    }

    [Fact]
    public async Task An_expired_or_revoked_operator_certificate_is_refused_as_not_an_operator_certificate()
    {
        using var issuer = await IssuerAsync(null);
        using var host = CardHost(issuer, null);
        var (_, pkcs10) = SoftCards.InsertCard(SoftCards.OPERATOR_READER, CARD, "CN=Jan Operator, OID.1.3.6.1.4.1.32473.1.1=RAOP-1, C=CZ");
        var revoked = await SoftCards.IssueOntoCardAsync(issuer, host, SoftCards.OPERATOR_READER, CARD, pkcs10);
        await issuer.Get<DorteLorService>().RevokeCertificateAsync(new TalnevoCertificate(revoked).SerialNumberDec, CertificateType.Sica,
            CertificateRevocationReason.KeyCompromised, "revocation-secret");
        // The CA stand-in issues for the days in its ca.json: none gives a certificate that has already expired.
        File.WriteAllText(Path.Combine(issuer.Root, "ca", "sica", "ca.json"), """{ "validityDays": 0 }""");
        var expired = await SoftCards.IssueOntoCardAsync(issuer, host, SoftCards.OPERATOR_READER, CARD, pkcs10);
        await host.Get<IDatabaseService>().TryMigrateDatabaseAsync();
        var certificates = host.Get<ICertificateService>();
        await certificates.DownloadCertificateProvidersListAsync();
        var auth = host.Get<IAuthService>();

        // The card's expired certificate is not offered for login.
        Assert.DoesNotContain(expired.Thumbprint, (await certificates.GetCertificatesForAuthAsync()).Select(x => x.CommercialCertificate.Thumbprint));
        foreach (var cert in new[] { revoked, expired })
        {
            var pair = new CertificatePair(new TalnevoCertificate(cert));
            var error = await Assert.ThrowsAsync<SecurityViolationException>(async () => await auth.LoginAsync(await auth.GetLoginInformationAsync(pair), new CodeRA(RA_CODE)));
            Assert.Equal(SecurityViolationCode.NotOperatorCertificate, error.Code);
            Assert.False(host.Get<SecurityManager>().LoggedIn);
        }
    }

    [Fact]
    public async Task Operator_info_without_an_RA_or_without_a_certificate_type_is_refused()
    {
        using var host = new CoreHost();
        string bica = Directory.CreateDirectory(Path.Combine(host.Root, "ca", "bica")).FullName;
        using var key = RSA.Create(2048);
        using var cert = new CertificateRequest("CN=RA Operator", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
            .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
        var pair = new CertificatePair(new TalnevoCertificate(cert));

        foreach (var (operatorInfo, code) in new[]
                 {
                     ("""[{ "certificate": "*", "raDetails": [], "certTypes": ["S-PE"] }]""", SecurityViolationCode.OperatorCertWithoutRaCode),
                     ("""[{ "certificate": "*", "raDetails": [{ "raCode": 84083, "raCity": "Praha" }], "certTypes": [] }]""", SecurityViolationCode.OperatorCertWithoutIssueableCertTypes),
                 })
        {
            File.WriteAllText(Path.Combine(bica, "operators.json"), operatorInfo);
            var error = await Assert.ThrowsAsync<SecurityViolationException>(() => host.Get<IAuthService>().GetLoginInformationAsync(pair));
            Assert.Equal(code, error.Code);
        }
    }

    /// <summary>A host logged in with a software certificate that has the CA stand-in issue certificates (folders under DIR/ca if given).</summary>
    private static Task<CoreHost> IssuerAsync(string? setupDir)
        => SoftCards.LoggedInAsync(new CoreHost(setupDir is null ? null : Urls(Path.Combine(setupDir, "ca"))));

    /// <summary>The program as it runs with a card reader: no software certificates, the operator reader in the card store.</summary>
    internal static CoreHost CardHost(CoreHost issuer, string? setupDir)
    {
        var settings = Urls(Path.Combine(setupDir ?? issuer.Root, "ca"));
        settings["Security:AllowSoftwareCertificateProvider"] = "false";
        settings["Security:OperatorReaderName"] = SoftCards.OPERATOR_READER;
        string store = setupDir is null ? Path.Combine(issuer.Root, "cards") : Path.Combine(setupDir, "devices", "cards");
        if (setupDir is not null && Directory.Exists(Path.Combine(store, SoftCards.OPERATOR_READER)))
            Directory.Delete(Path.Combine(store, SoftCards.OPERATOR_READER), true);
        DalneVo.CardStore.Root = store;
        settings["Security:AllowedCertificateProviders:0"] = "Microsoft Smart Card Key Storage Provider";
        return new CoreHost(settings, SoftCards.AddProgramCardServices);
    }

    private static Dictionary<string, string?> Urls(string ca) => new()
    {
        ["AppOptions:Urls:Test:Sica"] = Path.Combine(ca, "sica"),
        ["AppOptions:Urls:Test:Qica"] = Path.Combine(ca, "qica"),
        ["AppOptions:Urls:Test:Bica"] = Path.Combine(ca, "bica"),
        ["AppOptions:Urls:Test:Storage"] = Path.Combine(ca, "storage"),
        ["AppOptions:Urls:Test:IdP"] = Path.Combine(ca, "idp"),
        ["AppOptions:Urls:Test:Otp4ev"] = Path.Combine(ca, "sica"),
    };
}
