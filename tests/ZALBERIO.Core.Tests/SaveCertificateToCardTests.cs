/*
 * Runs requests through the CA connectors to issue certificates and then saves them with the
 * SaveCertificateToCardPlugin RaOut plug-in. Cards are folders in a software card store under the
 * host's Root. PluginHostAsync copies the installed plug-in into the host's plug-in folder, logs
 * the operator in and downloads the certificate providers list. The Dialogs proxy answers each
 * question No and records its text. Because the localizers return keys unchanged, the recorded
 * questions are resource keys.
 */
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.DependencyInjection;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Database;
using ZALBERIO.Abstractions.Services.Plugins;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Services.SmartCards;
using ZALBERIO.Abstractions.UI;

namespace ZALBERIO.Core.Tests;

/// <summary>
/// A request sent to the CA stand-in, its issued certificate fetched and saved to the applicant's card (software
/// card store) by the RaOut plug-in SaveCertificateToCardPlugin, loaded from the plug-ins folder at login as the program does.
/// </summary>
public class SaveCertificateToCardTests
{
    private const string APPLICANT_READER = "Applicant Reader";
    /// <summary>
    /// An applicant card number used as a folder name in the card store and as the request's card
    /// number.
    /// </summary>
    private const string APPLICANT_CARD = "2000300040005000";

    /// <summary>
    /// The installed plug-ins folder comes from the test assembly's PluginsDir metadata attribute;
    /// Single throws if the attribute is missing or repeated.
    /// </summary>
    private static readonly string InstalledPlugins = typeof(SaveCertificateToCardTests).Assembly
        .GetCustomAttributes<AssemblyMetadataAttribute>().Single(x => x.Key == "PluginsDir").Value!;

    [Fact]
    public async Task The_issued_certificate_is_saved_on_the_applicants_card_beside_the_requests_key()
    {
        using var host = await PluginHostAsync();
        // The card's container holds the key that this PKCS#10 was made from, so the issued
        // certificate matches a key on the card.
        var (container, pkcs10) = SoftCards.InsertCard(APPLICANT_READER, APPLICANT_CARD, "CN=Anna Lee, C=CZ");
        var request = await SoftCards.SendAsync(host, pkcs10, APPLICANT_CARD);
        // CheckRequestStateAsync returns an updated request, which replaces the master request so
        // the plug-in sees the issued state.
        request.MasterRequest = await host.Get<DorteLorService>().CheckRequestStateAsync(request.MasterRequest);
        var issued = Assert.IsType<IssuedCaRequest>(request.MasterRequest.RequestInfo).IssuedCertificate;

        Assert.Equal(RaOutResult.Ok, await SaveCertificateToCard(host).ExecuteAsync(request));

        // Exactly one .crt file must appear in the key's container, holding the same certificate
        // as the one issued.
        var saved = X509CertificateLoader.LoadCertificateFromFile(Assert.Single(Directory.GetFiles(container, "*.crt")));
        Assert.Equal(issued.Thumbprint, saved.Thumbprint);
        // The issuing CA's certificate lands among the card's CA certificates.
        var caCert = X509CertificateLoader.LoadCertificateFromFile(Assert.Single(Directory.GetFiles(Path.GetDirectoryName(container)!, "*.crt")));
        // Raw name bytes are compared, so the CA certificate's subject must equal the issued
        // certificate's issuer byte for byte.
        Assert.Equal(issued.IssuerName.RawData, caCert.SubjectName.RawData);
    }

    [Fact]
    public async Task A_request_the_CA_refuses_comes_back_rejected_with_the_CAs_reason()
    {
        using var host = await CaServiceTests.LoggedInHostAsync();
        // The request is built from the CA's side with a signature altered by
        // Csr.WithBrokenSignature, so no card is involved.
        var request = await SoftCards.SendAsync(host, Csr.WithBrokenSignature(Csr.Pem()));

        var state = await host.Get<DorteLorService>().CheckRequestStateAsync(request.MasterRequest);

        var rejected = Assert.IsType<RejectedCaRequest>(state.RequestInfo);
        // The rejection carries the CA's error code REQUEST.
        Assert.Equal("REQUEST", rejected.Error.Code);
    }

    [Fact]
    public async Task A_card_without_the_requests_key_gets_no_certificate_and_the_operator_is_asked_to_retry()
    {
        using var host = await PluginHostAsync();
        var (container, _) = SoftCards.InsertCard(APPLICANT_READER, APPLICANT_CARD, "CN=Anna Lee, C=CZ");
        // Csr.Pem makes a new key that is not on the card; the card's own request from InsertCard
        // is discarded, so the plug-in finds no matching key.
        var request = await SoftCards.SendAsync(host, Csr.Pem(), APPLICANT_CARD);
        request.MasterRequest = await host.Get<DorteLorService>().CheckRequestStateAsync(request.MasterRequest);

        // The operator answers No to the retry question.
        Assert.Equal(RaOutResult.Cancel, await SaveCertificateToCard(host).ExecuteAsync(request));

        // Only one question was asked, and its text is the resource key because the localizers
        // return keys.
        Assert.Equal(["SaveCertificateToCardPlugin_HadnleErrorResultAsync_CouldNotSaveCertificate"], Dialogs.Of(host).Questions);
        Assert.Empty(Directory.GetFiles(container, "*.crt"));
    }

    [Fact]
    public async Task An_empty_reader_beside_the_applicants_card_is_not_listed_as_a_card()
    {
        // No plug-ins or login are needed; only the program's card services are added, over the
        // card store root set next.
        using var host = new CoreHost(null, SoftCards.AddProgramCardServices);
        // The card store root is a static value, set on each test after the host exists so it
        // points into this host's Root.
        DalneVo.CardStore.Root = Path.Combine(host.Root, "cards");
        SoftCards.InsertCard(APPLICANT_READER, APPLICANT_CARD, "CN=Anna Lee, C=CZ");
        // A reader folder with no card folder inside must not be listed as a card.
        Directory.CreateDirectory(Path.Combine(DalneVo.CardStore.Root, "Empty Reader"));

        var card = Assert.Single(await host.Get<ISmartCardProvider>().GetPresentSmartCardsAsync());

        Assert.Equal((APPLICANT_READER, APPLICANT_CARD), (card.ReaderName, card.CardNumber));
    }

    [Fact]
    public async Task An_operator_renewal_without_a_card_change_is_saved_on_the_card_in_the_operator_reader_and_the_renewed_pair_pairs()
    {
        using var host = await PluginHostAsync();
        // The operator's card number and subject, used for both the first pair and the renewed
        // pair.
        const string card = "1000200030004000", subject = "CN=Jan Operator, OID.1.3.6.1.4.1.32473.1.1=RAOP-1, C=CZ";
        // The same host acts as issuer and card host; the first pair uses containers 1 and 2 on
        // the card.
        var (qc, kc) = await SoftCards.IssueTwinsOntoCardAsync(host, host, SoftCards.OPERATOR_READER, card, subject);
        await Task.Delay(1100); // the newest pair is chosen by NotAfter, which a certificate holds in whole seconds
        // Containers 3 and 4 are used, so the renewed keys sit beside the first pair's containers
        // 1 and 2 instead of overwriting them.
        var request = await SoftCards.SendTwinsAsync(host, SoftCards.OPERATOR_READER, card, subject, 3, x =>
        {
            // As the operator renewal plug-in gives it, "Change card?" answered No.
            (x.AdditionalData["Renewal"], x.AdditionalData["Renewal:ChangeCard"], x.DortelorCardNumber) = ("Operator", "False", card);
            // The renewal names both old certificates by decimal serial number, with the
            // commercial one (kc) as the signing certificate.
            x.CertificateRenewal = new Renewal { RenewingCertificateSerialNumber = new TalnevoCertificate(qc).SerialNumberDec,
                RenewingCertificateSerialNumber2 = new TalnevoCertificate(kc).SerialNumberDec, SigningCertificateSerialNumber = new TalnevoCertificate(kc).SerialNumberDec };
        });

        Assert.Equal(RaOutResult.Ok, await SaveCertificateToCard(host).ExecuteAsync(request));

        // A second host over the same card store reads the card as the login screen would.
        using var cardHost = CardLoginTests.CardHost(host, null);
        await cardHost.Get<IDatabaseService>().TryMigrateDatabaseAsync();
        await cardHost.Get<ICertificateService>().DownloadCertificateProvidersListAsync();
        // Two pairs are now on the card, and only one pair is expected back.
        var pair = Assert.Single(await cardHost.Get<ICertificateService>().GetCertificatesForAuthAsync());
        // The commercial certificate must be the slave's issued certificate and the qualified one
        // the master's, so the renewed certificates pair up together.
        Assert.Equal((((IssuedCaRequest)request.SlaveRequests[0].RequestInfo).IssuedCertificate.Thumbprint, ((IssuedCaRequest)request.MasterRequest.RequestInfo).IssuedCertificate.Thumbprint),
            (pair.CommercialCertificate.Thumbprint, pair.QualifiedCertificate?.Thumbprint));
    }

    /// <summary>
    /// Single throws if the plug-in service holds no RaOut plug-in with this Id, or more than one.
    /// </summary>
    private static RaOutPlugin SaveCertificateToCard(CoreHost host)
        => host.Get<IPluginService>().RaOutPlugins.Single(x => x.Id == "SaveCertificateToCardPlugin");

    /// <summary>
    /// The operator logged in (software certificate) with the installed SaveCertificateCommonPlugin in the plug-ins folder,
    /// the program's card services, and the CA's issuers downloaded as the login screen does.
    /// </summary>
    private static async Task<CoreHost> PluginHostAsync()
    {
        // The caller's registrations run after the host's defaults, so the Dialogs proxy, the key
        // localizer factory, a refusing card-requesting service and then the program's card
        // services replace their defaults.
        var host = new CoreHost(new() { ["Plugins:LoadUnlistedPlugins"] = "true", ["Security:OperatorReaderName"] = SoftCards.OPERATOR_READER }, s => SoftCards.AddProgramCardServices(s
            .AddSingleton(DispatchProxy.Create<ITalnevoDialogManager, Dialogs>())
            .AddSingleton<IStringLocalizerFactory, KeyLocalizerFactory>()
            .AddSingleton(DispatchProxy.Create<ISmartCardRequestingService, NoCardReaders>())));
        // Set before login so the card services read this host's card store.
        DalneVo.CardStore.Root = Path.Combine(host.Root, "cards");
        // Exactly one installed folder may start with SaveCertificateCommonPlugin.; its name is
        // kept in the target so the folder layout matches the installed one.
        string plugin = Directory.GetDirectories(InstalledPlugins, "SaveCertificateCommonPlugin.*").Single();
        string target = Directory.CreateDirectory(Path.Combine(host.PluginDirectory, Path.GetFileName(plugin))).FullName;
        foreach (var file in Directory.GetFiles(plugin))
            File.Copy(file, Path.Combine(target, Path.GetFileName(file)));

        await SoftCards.LoggedInAsync(host);
        await host.Get<ICertificateService>().DownloadCertificateProvidersListAsync();
        return host;
    }

    /// <summary>The operator's side of the dialogs: wait dialogs open, every question is answered No and recorded.</summary>
    public class Dialogs : DispatchProxy
    {
        /// <summary>
        /// Texts of the questions shown, in the order they were asked.
        /// </summary>
        public List<string> Questions { get; } = new();

        /// <summary>
        /// DispatchProxy.Create returns a generated type derived from Dialogs, so casting through
        /// object reaches its Questions list.
        /// </summary>
        internal static Dialogs Of(CoreHost host) => (Dialogs)(object)host.Get<ITalnevoDialogManager>();

        protected override object? Invoke(MethodInfo? method, object?[]? args)
        {
            if (method!.Name == nameof(IDialogManager.ShowQuestionDialogAsync))
            {
                Questions.Add((string)args![0]!);
                // A false result is the answer No.
                return Task.FromResult(false);
            }

            if (method.Name == nameof(IDialogManager.ShowDisposableWaitDialogAsync))
                return Task.FromResult(Create<IWaitDialog, Dialogs>());
            // Any other call returns a completed Task for Task methods, true for bool methods and
            // null otherwise.
            return method.ReturnType == typeof(Task) ? Task.CompletedTask : method.ReturnType == typeof(bool) ? true : null;
        }
    }

    private sealed class KeyLocalizerFactory : IStringLocalizerFactory
    {
        /// <summary>
        /// The dictionary name and assembly are ignored; every localizer returns keys unchanged.
        /// </summary>
        public IStringLocalizer Create(string dictionaryName, Assembly assembly) => new TestLocalizer();
    }
}
