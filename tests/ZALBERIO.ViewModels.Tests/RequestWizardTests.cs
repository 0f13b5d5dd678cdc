/*
 * Walks a request loaded from a PEM file through the wizard's view models on a TestHost, over core
 * services taken from a CoreHost. The constructor copies selected singletons from the CoreHost
 * into the TestHost and registers real attachment, file and document-signer services and the view
 * models. Dialogs, navigation, web links and localization are faked. LoadFromFileAsync seeds a pay
 * parent, migrates the database, logs in, writes a fresh CSR to a temp file and runs the file
 * plugin up to validation. The tests then follow the routes recorded by the navigator fake.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using SelectExistingRequestPlugin;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.Attachments;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Database;
using ZALBERIO.Abstractions.Services.DocumentSigning;
using ZALBERIO.Abstractions.Services.Plugins;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Core;
using ZALBERIO.Core.Services.Attachments;
using ZALBERIO.Core.Services.Request.Parsers;
using ZALBERIO.Core.Tests;
using ZALBERIO.ViewModels.Request.ApplicantData;
using ZALBERIO.ViewModels.Request.CaProcessing;
using ZALBERIO.ViewModels.Request.Create;
using ZALBERIO.ViewModels.Request.PayParent;
using ZALBERIO.ViewModels.Request.Payment;
using ZALBERIO.ViewModels.Request.Recapitulation;
using ZALBERIO.ViewModels.Request.Step_1_LoadRequest;
using ZALBERIO.ViewModels.Request.Validation;

namespace ZALBERIO.ViewModels.Tests;

/// <summary>
/// A request loaded from a file walks the wizard's view models over the core services (CoreHost, CA stand-in),
/// with the program's routes (006 RequestService) and document signer; only the UI (dialogs, navigation) is faked.
/// </summary>
public sealed class RequestWizardTests : IDisposable
{
    /// <summary>
    /// RA code the operator logs in with in LoginAsync.
    /// </summary>
    private const int RA_CODE = 84083;
    /// <summary>
    /// The validators are bound as an indexed list. IRequestService is replaced by RequestService
    /// from ZALBERIO.Models, so the routes asserted below are that service's routes.
    /// </summary>
    private readonly CoreHost _core = new(new() // the validators of 006 appsettings.json
    {
        ["Validators:RequiredForAllCerts:0"] = "BasicPkcs10Validator",
        ["Validators:RequiredForAllCerts:1"] = "ValidityValueValidator",
        ["Validators:RequiredForAllCerts:2"] = "CertificatePolicyValidator_WithCaForRa",
    }, s => s.AddSingleton<IRequestService, ZALBERIO.Models.RequestService>());
    private readonly TestHost _host = new();
    private readonly Fake<ITalnevoDialogManager> _dialogs;
    /// <summary>
    /// GetTempFileName creates the empty file at once; the open-file dialog fake returns this path,
    /// and Dispose deletes it.
    /// </summary>
    private readonly string _file = Path.GetTempFileName();

    public RequestWizardTests()
    {
        // One wait dialog object is shared by every wait-dialog call.
        var waitDialog = Fake<IWaitDialog>.Create().Object;
        // ShowDocumentPreviewDialogAsync calls are told apart by argument count. Three arguments
        // get a completed task, four get true, and any other count gets a (Print false, Confirm
        // true) tuple.
        _dialogs = _host.FakeOf<ITalnevoDialogManager>()
            .On(nameof(IDialogManager.ShowDisposableWaitDialogAsync), _ => waitDialog)
            .On(nameof(IDialogManager.ShowOpenFileDialogAsync), _ => _file)
            .On(nameof(ITalnevoDialogManager.ShowSelectIssueMethodDialogAsync), _ => (bool?)true)
            .On(nameof(ITalnevoDialogManager.ShowDocumentPreviewDialogAsync), a => a.Length switch { 3 => Task.CompletedTask, 4 => true, _ => (Print: false, Confirm: true) });
        // Fakes with no setups, registered so the view models can be resolved.
        _host.FakeOf<IScreenNavigator>();
        _host.FakeOf<IWebLinkHelper>();
        // Messages are asserted below as resource keys, such as EmailAttribute_FieldIsRequired,
        // which is what this localizer gives back.
        _host.FakeOf<IStringLocalizerFactory>().On(nameof(IStringLocalizerFactory.Create), _ => new KeyLocalizer());
        var s = _host.Services;
        s.AddSingleton<IDialogManager>(_dialogs.Object);
        // The limits admit the applicant data used later: the birth number 8551010006 has 10
        // characters (9 to 10 allowed), and Secret42 has 8 (4 to 32 allowed).
        s.Configure<UserInputMaxLengthLimitOptions>(o => (o.PidNumberMax, o.SecondaryDocumentMax, o.BirthNumberMin, o.BirthNumberMax, o.ChallengePasswordMin, o.ChallengePasswordMax) = (32, 64, 9, 10, 4, 32));
        // Each type is resolved once from the CoreHost and registered as that same instance. Both
        // hosts therefore share one request service, login state and options.
        foreach (var type in new[] { typeof(IRequestService), typeof(DorteLorService), typeof(DorteLorForRaService), typeof(IPKCS10Parser),
                     typeof(IQscdDeviceProvider), typeof(IPluginService), typeof(IAuthService), typeof(IAuthenticationStateProvider),
                     typeof(IOptionsMonitor<RaOptions>), typeof(IOptionsMonitor<Features>) })
            s.AddSingleton(type, _core.Services.GetRequiredService(type));
        // Each FileProvider gets its own new memory cache.
        s.AddSingleton<IFileProvider>(x => new FileProvider(new Microsoft.Extensions.Caching.Memory.MemoryCache(new Microsoft.Extensions.Caching.Memory.MemoryCacheOptions())));
        s.AddSingleton<IAttachmentService, AttachmentService>();
        // The real signer is never initialised here, and the first test expects it to refuse with
        // IDocumentSigner is not initialized.
        s.AddSingleton<IDocumentSigner, ZALBERIO.Models.DocumentSigning.DocumentSigner>();
        // Transient, so each Get call returns a new view model that is initialised on its own.
        s.AddTransient<ExceptionHandler>().AddTransient<SelectRequestFromFilePlugin>().AddTransient<CreateRequestViewModel>()
            .AddTransient<SelectRequestTypeViewModel>().AddTransient<CertificateEmailVerificationViewModel>().AddTransient<CertificateRequestValidationViewModel>()
            .AddTransient<SelectPayParentViewModel>().AddTransient<RecapitulationViewModel>().AddTransient<SignSendRequestViewModel>();
    }

    /// <summary>The CA's paid pay parent with the issue method left to the operator (insertIntoStorage 2).</summary>
    private void SeedPayParent() => File.WriteAllText(Directory.CreateDirectory(Path.Combine(_core.Root, "ca", "bica")).FullName + "/payparents.json", """
        [{ "certTypes": [], "payParent": { "id": "1000", "name": "Applicant pays", "default": "1", "opraInstruction": "",
           "price": { "currency": "CZK", "currencySign": "Kč", "withoutVatPrice": "100.00", "withVatPrice": "121.00", "isWithoutVat": "0" },
           "billingData": { "firmName": "Applicant" }, "saleHardware": [], "publishCert": "1", "sendCert": "0", "emailRequired": "0",
           "insertIntoStorage": "2", "ePozp": { "value": "0", "canUsePaperConfirmationOfEmployment": "1" } } }]
        """);

    /// <summary>
    /// The CoreHost's instance, which is also registered in the TestHost, so the view models and
    /// the asserts see the same requests.
    /// </summary>
    private IRequestService Requests => _core.Get<IRequestService>();

    /// <summary>
    /// Route of the most recent NavigateTo call; Last throws if no navigation has happened yet.
    /// </summary>
    private string LastRoute => (string)_host.FakeOf<IViewNavigator>().CallsTo(nameof(IViewNavigator.NavigateTo)).Last()[0]!;

    /// <summary>
    /// The cast fails unless the command is an IAsyncRelayCommand; awaiting ExecuteAsync lets the
    /// whole command body finish before the next assert.
    /// </summary>
    private static Task Run(System.Windows.Input.ICommand command, object? parameter = null) => ((IAsyncRelayCommand)command).ExecuteAsync(parameter);

    /// <summary>
    /// Order matters: login and pay-parent seeding first, then the CSR file, the plugin, and
    /// request type S_PE. The method ends with the request routed to validation.
    /// </summary>
    private async Task<RequestModel> LoadFromFileAsync(string subject)
    {
        await LoginAsync();
        // The key only signs the CSR and is disposed when the method returns.
        using var key = RSA.Create(2048);
        var csr = new CertificateRequest(subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        // Key usage is marked critical, with digital signature and non-repudiation.
        csr.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.NonRepudiation, true));
        // The lines after the PEM carry the names that the applicant step later shows as FirstName
        // and LastName.
        await File.WriteAllTextAsync(_file, csr.CreateSigningRequestPem() + "\nOP_JMENO=Anna\nOP_PRIJMENI=Lee\n");
        await Run(_host.Get<CreateRequestViewModel>().ExecutePluginCommand, _host.Get<SelectRequestFromFilePlugin>());
        // Single holds because each test class instance starts from its own CoreHost, which has no
        // other request.
        var request = (await Requests.GetAllRequestsAsync()).Single();
        Assert.Equal(Routes.Request.SelectRequestType(request.Id), Requests.GetNextRoute(request));

        var type = _host.Get<SelectRequestTypeViewModel>();
        await type.InitAsync(request.Id);
        // Only one commercial type S_PE is expected to exist.
        await Run(type.SetSelectedRequestTypeCommand, type.CommercialCertTypes.Single(x => x.Type == CertificateBillingType.S_PE));
        await Run(type.GoNextCommand);
        Assert.Equal(Routes.Request.ValidateRequest(request.Id), LastRoute);
        return request;
    }

    private async Task LoginAsync()
    {
        // The pay-parent file is written before migration and login, so it is in place when any
        // pay-parent list is read.
        SeedPayParent();
        await _core.Get<IDatabaseService>().TryMigrateDatabaseAsync();
        var auth = _core.Get<IAuthService>();
        // Both certificates are fresh self-signed ones made by Certificate.
        var info = await auth.GetLoginInformationAsync(new CertificatePair(Certificate("CN=RA Operator Q"), Certificate("CN=RA Operator")));
        await auth.LoginAsync(info, new CodeRA(RA_CODE));
    }

    private static TalnevoCertificate Certificate(string subject)
    {
        using var key = RSA.Create(2048);
        // Valid from one day ago to one year ahead, so the certificate is already valid when the
        // login uses it.
        return new TalnevoCertificate(new CertificateRequest(subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
            .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1)));
    }

    [Fact]
    public async Task Request_from_file_walks_from_validation_to_sign_and_send_and_stops_at_the_refused_signer()
    {
        var request = await LoadFromFileAsync("CN=Anna Lee, C=CZ");

        var validation = _host.Get<CertificateRequestValidationViewModel>();
        await validation.InitAsync(request.Id);
        Assert.True(validation.IsValid);
        await Run(validation.GoNextCommand);
        Assert.Equal(Routes.Request.SelectPayParent(request.Id), LastRoute);

        var payParent = _host.Get<SelectPayParentViewModel>();
        await payParent.InitAsync(request.Id);
        // The single seeded pay parent, 1000, is preselected.
        Assert.Equal("1000", payParent.SelectedPayParent.Item!.PayParentId);
        await Run(payParent.GoNextCommand);
        Assert.Equal(Routes.Request.SelectPaymentType(request.Id), LastRoute);

        var payment = _host.Get<PaymentViewModel>();
        await payment.InitAsync(request.Id);
        payment.PaymentChangedCommand.Execute(PaymentType.Card);
        await Run(payment.GoNextCommand);
        Assert.Equal(Routes.Request.FillApplicantData(request.Id), LastRoute);

        var applicant = _host.Get<ApplicantDataViewModel>();
        await applicant.InitAsync(request.Id);
        Assert.Equal(("Anna", "Lee"), (applicant.FirstName, applicant.LastName));
        // The first GoNext lacks the required data: one form error dialog is shown, Email reports
        // a required-field error, and the route stays on FillApplicantData.
        await Run(applicant.GoNextCommand);
        Assert.Equal("ApplicantDataViewModel_GoNextAsync_FormHasErrors", _dialogs.CallsTo(nameof(IDialogManager.ShowErrorDialogAsync)).Single()[1]);
        Assert.Equal("EmailAttribute_FieldIsRequired", applicant.GetErrors(nameof(applicant.Email)).Cast<string>().Single());
        Assert.Equal(Routes.Request.FillApplicantData(request.Id), LastRoute);
        (applicant.SelectedPrimaryDocument, applicant.PrimaryDocumentIssuer, applicant.PrimaryDocumentNumber, applicant.SecondaryDocument) =
            (PersonalIdentificationDocumentType.IDCard, "CZ", "123456789", "Passport 987654");
        (applicant.BirthNumber, applicant.Street, applicant.HouseNumber, applicant.City, applicant.ZipCode, applicant.Country, applicant.Email) =
            ("8551010006", "Main", "1", "Praha", "11000", "CZ", "anna.lee@example.com");
        applicant.ChallengePassword = "Secret42";
        await Run(applicant.GoNextCommand);
        Assert.Equal(Routes.Request.RequestRecapitulation(request.Id), LastRoute);

        var recapitulation = _host.Get<RecapitulationViewModel>();
        await recapitulation.InitAsync(request.Id);
        await Run(recapitulation.GoNextCommand);
        Assert.Equal(Routes.Request.SignSendRequest(request.Id), LastRoute);

        var signSend = _host.Get<SignSendRequestViewModel>();
        await signSend.InitAsync(request.Id);
        // Signing fails because the signer has not been initialised; the request is stored but not
        // sent.
        await Run(signSend.SignAndSendCommand);

        // The third argument of the error dialog is a StyleableString array: title key, detail
        // key, then the exception message.
        var signError = _dialogs.CallsTo(nameof(IDialogManager.ShowErrorDialogAsync)).Last();
        Assert.Equal(["SignSendRequestViewModel_SignAndSendAsync_SignFailed", "SignSendRequestViewModel_ErrDetail", "IDocumentSigner is not initialized"],
            ((ValleTra.Abstractions.StyleableString[])signError[2]!).Select(x => x.Text));
        var stored = await Requests.GetRequestAsync(request.Id);
        Assert.Equal((RequestStep.RequestSummaryStarted, true), (stored.State, stored.IsNotSent));
        // The protocol attachment was generated and previewed (IsSeen) but not signed.
        Assert.True(stored.Attachments.Single(x => x.Type == AttachmentType.Protocol) is { IsSeen: true, IsSigned: false, File.Data.Length: > 0 });

        // The steps the signed request would take next (signed, on storage, on the CA): sign and send until the CA wait.
        stored.State = stored.ActualState = RequestStep.DocumentsSigned;
        // The first two advances stay on sign-and-send, and the third reaches WaitForCA.
        // AdvanceRequestAsync updates stored itself, as the State check afterwards shows.
        Assert.Equal(Routes.Request.SignSendRequest(request.Id), await Requests.AdvanceRequestAsync(stored));
        Assert.Equal(Routes.Request.SignSendRequest(request.Id), await Requests.AdvanceRequestAsync(stored));
        Assert.Equal(Routes.Request.WaitForCA(request.Id), await Requests.AdvanceRequestAsync(stored));
        Assert.Equal(RequestStep.WaitForCa, stored.State);
    }

    [Fact]
    public async Task Request_with_a_wrong_subject_entry_fails_validation_with_the_CA_for_RA_error()
    {
        // The DC entry in the subject is what fails validation here.
        var request = await LoadFromFileAsync("CN=Anna Lee, DC=example");

        var validation = _host.Get<CertificateRequestValidationViewModel>();
        await validation.InitAsync(request.Id);

        // Neither IsValid nor CanGoNext may be true, so the wizard cannot move on.
        Assert.False(validation.IsValid || validation.CanGoNext);
        Assert.Equal(("domainComponent:", "The entry is not allowed in the subject."), validation.Errors.Select(x => (x.ItemName, x.ErrorMessage)).Single());
        var stored = await Requests.GetRequestAsync(request.Id);
        Assert.Equal(RequestStep.Validation, stored.State);
        Assert.True(stored.MasterRequest.RequestInfo.CaRequestId.IsNullOrEmpty()); // no CA request id for an invalid request
    }

    /// <summary>
    /// Releases the CoreHost and deletes the temp request file; the CoreHost's root holds the
    /// seeded pay parents and the database.
    /// </summary>
    public void Dispose()
    {
        _core.Dispose();
        File.Delete(_file);
    }
}
