/*
 * Drives the settings certificate-management view model on the program's host, with an operator
 * card in the software card store. CardHostAsync writes a key and a request into a card container
 * and takes the request through the CA service until a certificate is issued. It imports that
 * certificate onto the card and returns a freshly started host. The first test walks through
 * listing, sorting, login, saving RA settings with validation, logout and the secure-store launch.
 * The second runs the renewal plug-in and checks the new key and the request it produces.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Plugins;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Services.SmartCards;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Infrastructure.Repositories.Certificates;
using ZALBERIO.ViewModels;
using ZALBERIO.ViewModels.Settings.CertificateManagement;
using ZALBERIO.ViewModels.Tests;

namespace ZALBERIO.Settings.Tests;

/// <summary>Settings > certificate management on the program's host, the operator's card in the software card store.</summary>
public class CertificateManagementTests
{
    /// <summary>
    /// The card number is the card's folder name in the store and the DortelorCardNumber the
    /// renewal request must carry.
    /// </summary>
    private const string CARD = "1000200030004000";

    [Fact]
    public async Task Lists_the_card_certificate_logs_in_saves_the_RA_settings_logs_out_and_finds_no_secure_store()
    {
        // Each test gets its own root, deleted in finally even when an assert fails.
        string root = ProgramHost.NewRoot();
        try
        {
            using var host = await CardHostAsync(root);
            var vm = host.Get<CertificateManagementViewModel>();
            // As the view does when shown, then Refresh.
            vm.SetViewDefaults();
            vm.LoginSessionChanged(null, EventArgs.Empty);
            await ((IAsyncRelayCommand)vm.RefreshCommand).ExecuteAsync(null);
            // The card holds the one certificate the CA issued in CardHostAsync.
            var certificate = Assert.Single(vm.Certificates);
            Assert.False(vm.NoCertificatesAlertIsVisible || vm.IsLoading);
            // Checking another sort option unchecks the one before, and the new one stays the order.
            vm.OrderByNotAfterChecked = true;
            // Unchecking the old option after checking the new one must not reset the order.
            vm.OrderByCommonNameChecked = false;
            Assert.Equal(CertificateManagementViewModel.OrderBy.NotAfter, vm.OrderedBy);

            await ((IAsyncRelayCommand)vm.LoginCommand).ExecuteAsync(certificate);
            Assert.True(vm.IsLoggedIn && certificate.IsLoggedIn);
            // After login, the RA code and location are filled in, and the code list holds two
            // entries.
            Assert.Equal((new CodeRA(ProgramHost.RA_CODE).Code, "Praha"), (vm.SelectedCodeRa?.Code, vm.RaLocation));
            Assert.Equal(2, vm.RaCodes.Count);

            // An empty location must fail validation on save.
            vm.RaLocation = "";
            await ((IAsyncRelayCommand)vm.SaveSettingsCommand).ExecuteAsync(null);
            Assert.True(vm.HasErrors);
            vm.RaLocation = "Brno";
            await ((IAsyncRelayCommand)vm.SaveSettingsCommand).ExecuteAsync(null);
            // A valid save reaches the options monitor and navigates once to the request screen.
            Assert.Equal("Brno", host.Get<IOptionsMonitor<RaOptions>>().CurrentValue.Location);
            Assert.Equal(Routes.Screens.Request(), host.Screens.CallsTo(nameof(IScreenNavigator.NavigateTo)).Single()[0]);

            vm.LogoutCommand.Execute(null);
            // Logout clears the state of the view model, the certificate and the authentication
            // provider, and empties the RA codes.
            Assert.False(vm.IsLoggedIn || certificate.IsLoggedIn || host.Get<IAuthenticationStateProvider>().GetAuthenticationState().IsAuthenticated);
            Assert.Empty(vm.RaCodes);

            // Nothing counts as installed off Windows (ApplicationLauncher).
            await ((IAsyncRelayCommand)vm.ShowSecureStoreCommand).ExecuteAsync(null);
            // The launch failure is shown as an error dialog with the localized "app not found"
            // text.
            Assert.Equal(host.Get<IStringLocalizer>()["CertificateManagementViewModel_TryLaunchSecureStoreAsync_AppNotFound"],
                host.Dialogs.CallsTo(nameof(ITalnevoDialogManager.ShowErrorDialogAsync)).Single()[0]);
        }
        finally
        {
            ProgramHost.Delete(root);
        }
    }

    /// <summary>
    /// The renewal plug-in runs NewCert (stubs/NewCert beside the program), which makes a new key on the operator's card; the
    /// facade turns its renewal JSON into the request for the login certificate.
    /// </summary>
    [Fact]
    public async Task Operator_certificate_renewal_makes_a_new_key_on_the_card_and_a_renewal_request_for_the_login_certificate()
    {
        string root = ProgramHost.NewRoot();
        try
        {
            // The plug-in is installed before the host starts, so the host's plug-in loading finds
            // it.
            InstallPlugin(root, "NewCertCreateRequestPlugin");
            using var host = await CardHostAsync(root);
            var vm = host.Get<CertificateManagementViewModel>();
            await vm.LoadCertificatesAsync();
            var login = vm.Certificates.Single();
            await ((IAsyncRelayCommand)vm.LoginCommand).ExecuteAsync(login);
            // The logged-in certificate is the one the renewal is expected to renew.
            var renewed = login.Certificate.Certificate;

            var renewal = host.Get<IPluginService>().RaInPlugins.Single(x => x.Id == "OperatorCertificateRenewalPlugin");
            var data = await renewal.ExecuteAsync();
            // The plug-in must not have shown an error detail dialog.
            Assert.Empty(host.Dialogs.CallsTo(nameof(ITalnevoDialogManager.ShowErrorDetailDialogAsync)));
            var requests = host.Get<IRequestService>();
            var request = await requests.CreateRequestFromDataAsync(Assert.IsType<RaInData>(data));
            Assert.NotNull(requests.SplitPkcs10(request.MasterRequest).KeyUsage);

            var card = DalneVo.CardStore.GetCard("Operator Reader")!;
            // The new key sits in a container other than the original "container-1".
            string container = card.GetContainers().Single(x => x != "container-1");
            var pkcs10 = CertificateRequest.LoadSigningRequestPem(request.MasterRequest.Pkcs10, HashAlgorithmName.SHA256);
            // The request must be for the new key on the card, under the renewed certificate's
            // subject.
            Assert.Equal(card.GetKeys(container).Single().Key.ExportSubjectPublicKeyInfo(), pkcs10.PublicKey.ExportSubjectPublicKeyInfo());
            Assert.Equal(renewed.SubjectName.RawData, pkcs10.SubjectName.RawData);
            // The request carries the renewed certificate's decimal serial and the card number,
            // and the plug-in marks its data with the "Renewal" property.
            Assert.Equal((renewed.SerialNumberDec, CARD, "Operator"),
                (request.CertificateRenewal?.RenewingCertificateSerialNumber, request.DortelorCardNumber, data!.AdditionalProperties["Renewal"]));
        }
        finally
        {
            ProgramHost.Delete(root);
        }
    }

    /// <summary>Installs the built plug-in (006's output) into the host's plugins folder.</summary>
    internal static void InstallPlugin(string root, string name)
    {
        // Maps this test's output folder onto the program's build output by swapping the path
        // segment, then looks in its plugins folder.
        string installed = Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests", "ZALBERIO.Settings.Tests"), "006_ZALBERIO"), "plugins");
        string plugin = Directory.GetDirectories(installed, name + ".*").Single();
        foreach (string file in Directory.GetFiles(plugin, "*", SearchOption.AllDirectories))
        {
            // Keeps the path relative to the plugins folder, so the plug-in's versioned folder and
            // subfolders are recreated.
            string target = Path.Combine(root, "plugins", Path.GetRelativePath(installed, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target)!);
            File.Copy(file, target);
        }
    }

    /// <summary>
    /// The program with the operator's card (laid out as Core.Tests' SoftCards) holding a CA-issued certificate, after a restart
    /// (the program keeps a card it read for an hour).
    /// </summary>
    private static async Task<ProgramHost> CardHostAsync(string root)
    {
        // CardStore.Root is static, so it stays set for everything that runs after this call.
        DalneVo.CardStore.Root = Path.Combine(root, "cards");
        // Each start turns off the software certificate provider, names the operator reader, and
        // answers wait dialogs with a created object so they don't block.
        ProgramHost Start()
        {
            var started = new ProgramHost(root,
                new() { ["Security:AllowSoftwareCertificateProvider"] = "false", ["Security:OperatorReaderName"] = "Operator Reader" });
            started.Dialogs.On(nameof(ITalnevoDialogManager.ShowDisposableWaitDialogAsync), _ => Fake<IWaitDialog>.Create().Object);
            return started;
        }

        // Cards lie at reader name, then card number, then container.
        string container = Directory.CreateDirectory(Path.Combine(DalneVo.CardStore.Root, "Operator Reader", CARD, "container-1")).FullName;
        using var key = RSA.Create(2048);
        // The subject carries an extra attribute given by OID beside the common name.
        string pkcs10 = new CertificateRequest("CN=Jan Operator, OID.1.3.6.1.4.1.32473.1.1=RAOP-1", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
            .CreateSigningRequestPem();
        // The key and request files are the container layout the card store reads.
        File.WriteAllText(Path.Combine(container, "AtSignature.key"), key.ExportPkcs8PrivateKeyPem());
        File.WriteAllText(Path.Combine(container, "AtSignature.req"), pkcs10);

        // A separate operator certificate logs in to the first host to send the card's request to
        // the CA.
        using var sender = ProgramHost.OperatorCertificate();
        using var host = Start();
        await host.LoginAsync(sender);
        var requests = host.Get<IRequestService>();
        var ca = host.Get<DorteLorService>();
        var request = await requests.CreateRequestAsync(new RequestModel
        {
            MasterRequest = new CertificateRequestModel(pkcs10, CertificateBillingType.S_PE)
                { KeyInfo = PrivateKeyInfo.Rsa(2048, "1.2.840.113549.1.1.11"), RequestInfo = new UnsentCaRequest(), Validity = 365 },
            CommonName = "Jan Operator",
            Payment = PaymentType.PayParent,
            DocumentantionLanguage = CultureInfo.GetCultureInfo("cs"),
            AdditionalCertificateInfo = new AdditionalCertificateInfo { CertSendType = CertSend.Dont, RevocationPassword = "secret" },
            ApplicantInfo = new Applicant
            {
                FirstName = "Jan", LastName = "Operator", Email = "jan@example.com", BirthNumber = "8001011234", Sex = Gender.M,
                Address = new Address { Street = "Main", HouseNumber = "1", City = "Praha", PostalCode = "11000", Country = "CZ" },
                PrimaryIdentificationDocument = new PersonalIdentificationDocument { Type = PersonalIdentificationDocumentType.IDCard, Value = "123456789", IssuingCountry = "CZ" }
            }
        });
        // CA round trip in order: get a request id, choose the first pay parent, send, then check
        // the state. The cast assumes the request comes back issued.
        await ca.ObtainRequestIdAsync(request);
        requests.SelectPayParent(request, (await ca.GetPayParentsAsync(request)).AvailablePayParents.First());
        await ca.SendRequestOnCaAsync(request);
        var issued = ((IssuedCaRequest)(await ca.CheckRequestStateAsync(request.MasterRequest)).RequestInfo).IssuedCertificate;
        // The import must report success before the card can be used.
        Assert.True(await host.Get<ISmartCardProvider>().ImportCertificateAsync(new SmartCardInfo(CARD, "Operator Reader"), issued.RawData, null!));
        // The first host is disposed on return. A second host starts after the import and reads
        // the card with the certificate on it.
        return Start();
    }
}
