/*
 * Exercises the view models against TestHost's fakes: each test scripts the fakes it needs,
 * resolves a view model, drives its properties and commands, and checks both the model state and
 * the calls the fakes recorded. Serve gives the request service one fixed request and makes every
 * advance bump ActualState and return /next, which tests then expect the navigator to receive. Run
 * awaits async commands so assertions see their finished effects.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using CommunityToolkit.Mvvm.Input;
using ELRIVO;
using RAConnection.CA.TestCon;
using ValleTra.Routing;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.PayParent;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Plugins;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.ViewModels.ClientCertificate.Revocation;
using ZALBERIO.ViewModels.Request;
using ZALBERIO.ViewModels.Request.ApplicantData;
using ZALBERIO.ViewModels.Request.Payment;
using ZALBERIO.ViewModels.Request.Save;
using ZALBERIO.ViewModels.Settings.ServerConnectionTest;

namespace ZALBERIO.ViewModels.Tests;

public class ViewModelTests
{
    private readonly TestHost _host = new();

    /// <summary>
    /// State and ActualState both start at the given step, and with no info the master request
    /// carries an unsent CA request; Id is 1, matching the InitAsync(1) calls below.
    /// </summary>
    private static RequestModel NewRequest(RequestStep state, CaRequestInfo? info = null) => new()
    {
        Id = 1,
        MasterRequest = new CertificateRequestModel("", CertificateBillingType.Person)
        {
            RequestInfo = info ?? new UnsentCaRequest("1"),
            KeyInfo = PrivateKeyInfo.Rsa(2048, "1.2.840.113549.1.1.11"),
        },
        State = state,
        ActualState = state,
    };

    /// <summary>
    /// Every GetRequestAsync returns the same instance whatever id is asked for, so the view
    /// model's changes are visible to the test; each AdvanceRequestAsync moves the passed request
    /// to the next RequestStep value and answers /next.
    /// </summary>
    private Fake<IRequestService> Serve(RequestModel request) => _host.FakeOf<IRequestService>()
        .On(nameof(IRequestService.GetRequestAsync), _ => request)
        .On(nameof(IRequestService.AdvanceRequestAsync), a => { ((RequestModel)a[0]!).ActualState++; return "/next"; });

    /// <summary>
    /// ICommand.Execute would not be awaited; the cast to IAsyncRelayCommand lets the test wait for
    /// completion, and it throws InvalidCastException for a command that is not async.
    /// </summary>
    private static Task Run(System.Windows.Input.ICommand command, object? parameter = null) => ((IAsyncRelayCommand)command).ExecuteAsync(parameter);

    [Fact]
    public void Route_helpers_lead_to_their_own_templates()
    {
        string[] templates = [Routes.Request.VALIDATE_REQUEST, Routes.Request.FILL_DATA_PAY_PARENT, Routes.Request.FILL_DATA_PAYMENT_TYPE,
            Routes.Request.FILL_DATA_APPLICANT, Routes.Request.SAVE_CERT, Routes.Request.FINISH, Routes.Request.Renewal.PREVIOUS_CERTIFICATE_INFO];
        // Each helper's output for id 42 must match its own template among these seven and yield
        // 42 as its only token value.
        var collection = new RouteCollection(templates.Select(Routes.FromString));
        (string Route, string Template)[] cases = [(Routes.Request.ValidateRequest(42), Routes.Request.VALIDATE_REQUEST),
            (Routes.Request.SelectPaymentType(42), Routes.Request.FILL_DATA_PAYMENT_TYPE), (Routes.Request.SaveCert(42), Routes.Request.SAVE_CERT),
            (Routes.Request.Renewal.PreviousCertificateInfo(42), Routes.Request.Renewal.PREVIOUS_CERTIFICATE_INFO)];

        foreach (var (route, template) in cases)
        {
            var matched = new RouteMatcher().Match(collection, Routes.FromString(route), out var values);
            Assert.Equal(Routes.FromString(template), matched);
            Assert.Equal(42, values.Single().tokenValue);
        }

        Assert.True(Routes.IsScreenRoute(Routes.FromString(Routes.Screens.Settings())));
        Assert.False(Routes.IsScreenRoute(Routes.FromString(Routes.Settings.Print())));
    }

    [Fact]
    public void Process_tree_marks_done_current_and_reachable_steps()
    {
        var tree = _host.Get<RequestProcessTreeViewModel>();
        tree.CurrentRequest = NewRequest(RequestStep.RequestApplicantDataFinished);
        // The flags are checked only after SetCurrentActiveStep, and each change to the request
        // below is followed by another call.
        tree.SetCurrentActiveStep();

        Assert.True(tree.StepFillDataIsCompleted && tree.StepFillDataIsActive && tree.SubStepFillDataFillApplicantDataIsActive);
        Assert.True(tree.StepRecapitulateIsClickable);
        Assert.False(tree.StepRecapitulateIsCompleted || tree.StepProcessCaIsClickable || tree.StepSaveCertIsClickable);

        tree.CurrentRequest.AdditionalData["Renewal"] = "true";
        tree.SetCurrentActiveStep();
        Assert.False(tree.SubStepFillDataSelectPayParentIsVisible || tree.SubStepFillDataFillApplicantDataIsVisible || tree.StepFinishIsVisible);
        Assert.True(tree.StepProcessCaIsVisible);

        // A paper payer's request is finished once its agreement is sent on storage.
        tree.CurrentRequest = NewRequest(RequestStep.MoveCertMoveFinished);
        tree.CurrentRequest.SelectedPayParent = new AvailablePayParent("1000", "Paper", "", new PriceInfo("CZK", "Kč", "100", "121", true),
            null!, new PayParentOptionals(null, null, false, false, false, false), new SaleHardwareList([]));
        tree.SetCurrentActiveStep();
        Assert.True(tree.StepFinishIsCompleted);
    }

    [Fact]
    public void Applicant_form_reports_each_invalid_field_and_optional_sections()
    {
        var form = _host.Get<ApplicantDataViewModel>();
        // The first two countries come from the bytes the file provider fake returns, followed by
        // an empty entry.
        Assert.Equal(new[] { "CZ", "SK", "" }, form.Countries.Select(x => x.Value));
        Assert.Equal(new[] { PersonalIdentificationDocumentType.IdCard, PersonalIdentificationDocumentType.Passport }, form.PrimaryDocumentTypes.Select(x => x.Value));
        form.ValidationsEnabled = true;

        form.Email = "not an e-mail";
        form.FirstName = "";
        form.ChallengePassword = "";
        // Errors are resource keys because KeyLocalizer returns each key unchanged.
        Assert.Equal("EmailAttribute_InvalidValue", form.GetErrors(nameof(form.Email)).Cast<string>().Single());
        Assert.Equal("FirstNameAttribute_FieldIsRequired", form.GetErrors(nameof(form.FirstName)).Cast<string>().Single());
        Assert.Equal("ChallengePasswordAttribute_FieldIsRequired", form.GetErrors(nameof(form.ChallengePassword)).Cast<string>().Single());
        // Showing the acting-on-behalf section keeps the errors found so far.
        form.AobDataAreExpanded = true;
        Assert.Single(form.GetErrors(nameof(form.ChallengePassword)));
        form.AobDataAreExpanded = false;

        form.Email = "jan.novak@example.cz";
        form.FirstName = "Jan";
        form.ChallengePassword = "heslo123";
        // With the acting-on-behalf section collapsed again, an empty AobName is expected to leave
        // the form without errors.
        form.AobName = "";
        Assert.False(form.HasErrors);
    }

    [Fact]
    public async Task Payment_choice_and_billing_data_are_saved_before_the_next_step()
    {
        var request = NewRequest(RequestStep.RequestSelectPaymentStarted);
        // The billing data's country is SK and its VAT number CZ12345678; the test later expects
        // the name Firm and SK to end up in OrganizationInfo.
        request.SelectedPayParent = new AvailablePayParent("pp", "Pay parent", "", new PriceInfo("CZK", "Kč", "100", "121", true),
            new PayParentBillingData("Firm", null, "12345678", "CZ12345678", "Street", "1", "Praha", "SK", "11000"),
            new PayParentOptionals(null, null, false, null, false, false), new SaleHardwareList([]));
        var requests = Serve(request);
        var payment = _host.Get<PaymentViewModel>();
        await payment.InitAsync(1);

        payment.PaymentChangedCommand.Execute(PaymentType.Card);
        // At 15 characters this exceeds the VAT limit of 12 set in TestHost, and GoNext is
        // expected not to advance the request.
        payment.VatNumber = "CZ1234567890123";
        await Run(payment.GoNextCommand);
        Assert.Empty(requests.CallsTo(nameof(IRequestService.AdvanceRequestAsync)));

        // At 10 characters this is within the limit; this time GoNext saves the choice and
        // advances, and the navigator receives the /next that Serve returns.
        payment.VatNumber = "CZ12345678";
        await Run(payment.GoNextCommand);
        Assert.Equal(PaymentType.Card, request.Payment);
        Assert.Equal(("Firm", "SK"), (request.OrganizationInfo!.Name, request.OrganizationInfo.Address!.Country));
        Assert.Equal("/next", _host.FakeOf<IViewNavigator>().CallsTo(nameof(IViewNavigator.NavigateTo)).Last()[0]);
    }

    [Fact]
    public async Task Issued_certificate_is_saved_by_the_auto_run_plugin_repeated_on_request()
    {
        using var key = RSA.Create(2048);
        // Self-signed and valid from a day ago to a year ahead, so it is current while the test
        // runs.
        var certificate = new TalnevoCertificate(new CertificateRequest("CN=Jan Novak", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
            .CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1)));
        var request = NewRequest(RequestStep.DownloadCertStarted, new IssuedCaRequest("1", certificate));
        request.SetPluginOrigin("NewCert");
        // The first run answers Retry and the second Ok, so completion needs the plugin to be run
        // a second time.
        var plugin = new ScriptedPlugin(RaOutResult.Retry, RaOutResult.Ok);
        _host.FakeOf<IPluginService>().On(nameof(IPluginService.GetOutputPluginsForInputPlugin), _ => new[] { new RaOutPluginExecutionConfig(plugin, true) });
        var requests = Serve(request);
        var save = _host.Get<SaveIssuedCertificateViewModel>();

        await save.InitAsync(1);
        Assert.True(save.IsSingleRequest);
        Assert.Equal(certificate.SerialNumberDec, save.IssuedCertificates.Single().SerialNumberDec);
        // Before the plugin has completed, GoNext leaves the request where it is.
        await Run(save.GoNextCommand);
        Assert.Empty(requests.CallsTo(nameof(IRequestService.AdvanceRequestAsync)));

        // Runs reaching 2 shows that the Retry answer led to a repeat; completion is recorded on
        // the request under the plugin Id.
        await save.ExecuteAutoRunPluginsAsync();
        Assert.Equal(2, plugin.Runs);
        Assert.True(request.IsRaOutPluginCompleted(plugin.Id) && save.Plugins.Single().IsCompleted);
        Assert.Equal(RequestStep.DownloadCertFinished, request.ActualState);
        await Run(save.GoNextCommand);
        // The advance count reaches two only after the plugin run, and exactly one navigation to
        // /next follows GoNext.
        Assert.Equal(2, requests.CallsTo(nameof(IRequestService.AdvanceRequestAsync)).Count());
        Assert.Equal("/next", _host.FakeOf<IViewNavigator>().CallsTo(nameof(IViewNavigator.NavigateTo)).Single()[0]);
    }

    [Fact]
    public async Task Connection_test_marks_only_the_failing_servers_unavailable()
    {
        // The handler returns a faulted Task, which Fake passes through as the TestConAsync result
        // without wrapping it; all other connectors answer with a completed task.
        _host.FakeOf<IQicaConnector>().On(nameof(IQicaConnector.TestConAsync), _ => Task.FromException(new IOException("down")));
        var test = _host.Get<ServerConnectionTestViewModel>();

        await test.InitAsync();

        // Of the five servers, the second and fourth are expected to be unavailable, and
        // IQicaConnector is the only connector set to fail.
        Assert.Equal(new[] { ConnectionStatus.Available, ConnectionStatus.Unavailable, ConnectionStatus.Available, ConnectionStatus.Unavailable, ConnectionStatus.Available },
            test.Servers.Select(x => x.Status));
        Assert.Single(_host.FakeOf<IStorageConnector>().CallsTo(nameof(IStorageConnector.TestConAsync)));
    }

    [Fact]
    public async Task Revocation_opens_the_info_route_for_a_valid_certificate_only()
    {
        using var key = RSA.Create(2048);
        var request = new CertificateRequest("CN=Jan Novak", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        // Both certificates share the subject and key of one request; the second one expired a day
        // ago.
        var valid = new TalnevoCertificate(request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1)));
        var expired = new TalnevoCertificate(request.CreateSelfSigned(DateTimeOffset.Now.AddYears(-2), DateTimeOffset.Now.AddDays(-1)));
        // Serial number 1 yields the valid certificate, and any other serial number yields the
        // expired one.
        _host.FakeOf<DorteLorService>().On(nameof(DorteLorService.GetCertificateAsync), a => (string)a[0]! == "1" ? valid : expired);
        var navigator = _host.FakeOf<IViewNavigator>();
        var revocation = _host.Get<CertificateRevocationViewModel>();
        revocation.CertificateTypeChangedCommand.Execute(CertificateType.Qualified);
        revocation.RevocationReason = revocation.RevocationReasons.Single(x => x.Value == CertificateRevocationReason.KeyCompromised);

        // The empty and non-numeric serial numbers never reach the service, 2 finds the expired
        // certificate without navigating, and only 1 leads to the single NavigateTo checked below.
        foreach (var serialNumber in new[] { "", "12a", "2", "1" })
        {
            revocation.CertificateSerialNumber = serialNumber;
            await Run(revocation.GetCertificateCommand);
        }

        // The single navigation's route is matched against the revocation info template to pull
        // out its token.
        var route = Routes.FromString((string)navigator.CallsTo(nameof(IViewNavigator.NavigateTo)).Single()[0]!);
        new RouteMatcher().Match(new RouteCollection([Routes.FromString(Routes.ClientCertificate.CERTIFICATE_REVOCATION_INFO)]), route, out var values);
        // The token carries the valid certificate's PEM in base64url form.
        Assert.Equal(valid.ExportCertificatePem(), Base64Url.Parse((string)values.Single().tokenValue!).ToString(urlDecode: true));
        // The query parameters hold the enum names of the chosen certificate type and revocation
        // reason.
        Assert.Equal(("Qualified", "KeyCompromised"), (route.QueryParameters!["type"], route.QueryParameters["reason"]));
        Assert.Equal(new[] { "2", "1" }, _host.FakeOf<DorteLorService>().CallsTo(nameof(DorteLorService.GetCertificateAsync)).Select(x => x[0]));
    }

    /// <summary>
    /// Answers ExecuteAsync with the given results in order while counting runs; a run beyond the
    /// last result throws IndexOutOfRangeException.
    /// </summary>
    private sealed class ScriptedPlugin(params RaOutResult[] results) : RaOutPlugin
    {
        public int Runs { get; private set; }
        /// <summary>
        /// IsRaOutPluginCompleted is checked against this Id.
        /// </summary>
        public override string Id => "SaveToCard";
        public override string ResxAssemblyName => "";
        public override string ResxDictionaryName => "";
        public override string UiActionResxKey => "Save";
        public override string UiDescriptionResxKey => "";
        public override bool RequiresWaitDialog => false;
        public override Task<RaOutResult> ExecuteAsync(RequestModel mainContext) => Task.FromResult(results[Runs++]);
    }
}
