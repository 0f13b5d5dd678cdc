/*
 * Runs the later request steps on a real program host with a data folder per test: protocol print,
 * waiting for the CA, and completion with agreement signing, printing, invoice saving and closing.
 * Printing goes to an output folder and cards to a file-based card store, both set in the
 * constructor before the host is built. The host's recording dialog fake answers dialogs and
 * copies every previewed document into _previewed. Helpers build a request in stages: logged in at
 * the protocol step, sent to the CA, then issued and imported onto a card. The background request
 * processor is started and stopped around each wait for the CA.
 */
using System.Drawing.Printing;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.DocumentSigning;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Services.SmartCards;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Core.Services.Request;
using ZALBERIO.ViewModels;
using ZALBERIO.ViewModels.Request.CaProcessing;
using ZALBERIO.ViewModels.Request.Completion;
using ZALBERIO.ViewModels.Tests;

namespace ZALBERIO.Settings.Tests;

/// <summary>Protocol print, CA processing and completion through the program's view models on its own host (ProgramHost): stand-ins for printer, CA, cards.</summary>
public sealed class RequestCompletionTests : IDisposable
{
    /// <summary>
    /// Reader and card name form the folder path of the software card in the card store.
    /// </summary>
    private const string READER = "Applicant Reader", CARD = "4711";
    private readonly string _root = ProgramHost.NewRoot();
    private readonly ProgramHost _host;
    /// <summary>
    /// Bytes of each document shown in the preview dialog, in call order.
    /// </summary>
    private readonly List<byte[]> _previewed = [];

    public RequestCompletionTests()
    {
        // As App does with Devices:PrintOutputFolder and Devices:SoftwareCardStore.
        PrinterSettings.OutputFolder = Path.Combine(_root, "printed");
        // These are static settings, so they are set before the host is built and point into this
        // test's folder.
        DalneVo.CardStore.Root = Path.Combine(_root, "cards");
        // A start delay of a tenth of a second lets the background processor ask the CA soon after
        // StartAsync.
        _host = new ProgramHost(_root, new() { ["AppOptions:BackgroundRequestCheckStartDelay"] = "00:00:00.1" });
        var waitDialog = Fake<IWaitDialog>.Create().Object;
        // One shared wait dialog object is returned for every wait dialog call.
        _host.Dialogs.On(nameof(IDialogManager.ShowDisposableWaitDialogAsync), _ => waitDialog)
            .On(nameof(IDialogManager.ShowSaveFileDialogAsync), _ => Path.Combine(_root, "invoice.pdf"))
            .On(nameof(ITalnevoDialogManager.ShowDocumentPreviewDialogAsync), a =>
            {
                // The last argument of the preview call is the file shown, and its bytes are
                // recorded.
                _previewed.Add(File.ReadAllBytes(((FileInfo)a[^1]!).FullName));
                // A three-argument call is the plain preview, which returns a Task; the other form
                // expects a tuple, answered here as not printing but confirming.
                return a.Length == 3 ? Task.CompletedTask : (Print: false, Confirm: true);
            });
    }

    private IRequestService Requests => _host.Get<IRequestService>();

    /// <summary>
    /// Commands are cast to IAsyncRelayCommand so the test awaits them to the end rather than
    /// firing Execute.
    /// </summary>
    private static Task Run(System.Windows.Input.ICommand command, object? parameter = null) => ((IAsyncRelayCommand)command).ExecuteAsync(parameter);

    /// <summary>
    /// Each printed copy leaves a file in the output folder, so the file count is the count of
    /// printed copies.
    /// </summary>
    private static string[] Printed() => Directory.GetFiles(PrinterSettings.OutputFolder);

    [Fact]
    public async Task Protocol_made_by_the_CA_is_previewed_printed_into_the_output_folder_and_the_request_sent()
    {
        var request = await NewRequestAsync(Csr(RSA.Create(2048)));
        var print = _host.Get<PrintProtocolViewModel>();
        await print.InitAsync(request.Id);
        var protocol = print.Protocols.Single();
        Assert.Equal(0, protocol.Attachment.File.Data.Length); // made by the CA on first use

        // Previewing makes the CA produce the document, which then sits both in the attachment and
        // in the preview record.
        await Run(print.ShowProtocolPreviewCommand, protocol);
        byte[] document = protocol.Attachment.File.Data.ToArray();
        Assert.Equal(document, _previewed.Single());
        Assert.Contains("Lee", Encoding.ASCII.GetString(document));

        await Run(print.PrintProtocolCommand, protocol);
        Assert.True(protocol.IsPrinted);
        // The protocol, then its copy without sensitive data (copy count 2).
        Assert.Equal(2, Printed().Length);
        Assert.Contains(Printed(), x => File.ReadAllBytes(x).SequenceEqual(document));

        await print.InitAsync(request.Id); // the operator leaves the screen and opens it again before Send
        await Run(print.SendCommand);
        var stored = await Requests.GetRequestAsync(request.Id);
        // Send moves the request to WaitForCa, and its CA info becomes InProcessCaRequest.
        Assert.Equal((RequestStep.WaitForCa, true), (stored.State, stored.MasterRequest.RequestInfo is InProcessCaRequest));
        // Send makes the only navigation of this test, to the wait-for-CA route.
        Assert.Equal(Routes.Request.WaitForCA(request.Id), _host.Navigator.CallsTo(nameof(IViewNavigator.NavigateTo)).Single()[0]);
    }

    [Fact]
    public async Task CA_processing_waits_for_the_CA_and_goes_on_with_the_issued_certificate()
    {
        using var key = RSA.Create(2048);
        var request = await SentAsync(Csr(key));
        var processing = _host.Get<CaProcessingViewModel>();
        await processing.InitAsync(request.Id);

        // The wait ends at the first recorded navigation, which here is the move to the save step
        // once the CA has issued.
        await ProcessRequestsUntilAsync(() => _host.Navigator.Calls.Count > 0);

        Assert.True(processing.StepProgress.CertificateIssuedCompleted);
        Assert.Equal(Routes.Request.SaveCert(request.Id), _host.Navigator.CallsTo(nameof(IViewNavigator.NavigateTo)).Single()[0]);
        var stored = await Requests.GetRequestAsync(request.Id);
        var issued = Assert.IsType<IssuedCaRequest>(stored.MasterRequest.RequestInfo);
        // The issued certificate must carry the CSR's public key.
        Assert.Equal(key.ExportSubjectPublicKeyInfo(), issued.IssuedCertificate.PublicKey.ExportSubjectPublicKeyInfo());
        // Issuing also stores exactly one proforma invoice attachment.
        Assert.Single(stored.Attachments, x => x.Type == AttachmentType.ProformaInvoice);
    }

    [Fact]
    public async Task A_request_the_CA_refuses_shows_the_CA_error_and_does_not_go_on()
    {
        // Drops the PEM armor lines and decodes the base64 body to DER bytes.
        byte[] der = Convert.FromBase64String(string.Concat(Csr(RSA.Create(2048)).Split('\n').Where(x => !x.StartsWith("-----"))));
        der[^1] ^= 0xFF; // a broken signature
        var request = await SentAsync(PemEncoding.WriteString("CERTIFICATE REQUEST", der));
        var processing = _host.Get<CaProcessingViewModel>();
        await processing.InitAsync(request.Id);

        // Waits until the step progress holds an error instead of a navigation.
        await ProcessRequestsUntilAsync(() => processing.StepProgress.Error is not null);

        // The CA's error code REQUEST is shown; the operator check is marked rejected, the request
        // is Rejected, and no route is opened.
        Assert.Equal("REQUEST", processing.StepProgress.Error.Code);
        Assert.True(processing.StepProgress.OperatorCheckRejected);
        Assert.Equal(RequestStep.Rejected, (await Requests.GetRequestAsync(request.Id)).State);
        Assert.Empty(_host.Navigator.Calls);
    }

    [Fact]
    public async Task Completion_stops_signing_at_the_refused_signer_prints_the_agreement_saves_the_invoice_and_closes()
    {
        var (request, issued) = await IssuedOnCardAsync();
        var completion = _host.Get<CompletionViewModel>();
        await completion.InitAsync(request.Id);
        byte[] agreement = completion.Agreement.File.Data.ToArray();
        byte[] invoice = completion.Invoice.File.Data.ToArray();
        Assert.True(agreement.Length > 0 && invoice.Length > 0);
        // The agreement text holds the certificate's validity start and end as dd.MM.yyyy HH:mm:ss
        // GMT, so there are exactly two matches.
        Assert.Equal(2, Regex.Matches(Encoding.ASCII.GetString(agreement), @"CertDateTime(From|To): \d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d GMT").Count);

        await Run(completion.SignAgreementCommand); // finds the certificate on the card
        // Removes the issued certificate from the user's My store so it does not remain after the
        // test.
        _host.Get<ICertificateProvider>().TryRemoveCertficateFromUserMyStore(issued);
        Assert.Equal(agreement, _previewed.Single());
        var error = _host.Dialogs.CallsTo(nameof(ITalnevoDialogManager.ShowErrorDetailDialogAsync)).Single();
        // On the default host the document signer is not initialized, so signing fails with that
        // message and the localized sign-failed text.
        Assert.Equal(("IDocumentSigner is not initialized", _host.Get<IStringLocalizer>()["CompletionViewModel_SigAndSendAgreementAsync_SignFailed"]), (((Exception)error[0]!).Message, error[1]));
        Assert.False(completion.IsSigned || completion.Agreement.IsSigned);

        // Printing is the other way to finish: two copies of the unsigned agreement are printed,
        // and the request becomes Finished.
        await Run(completion.PrintAgreementCommand);
        Assert.Equal(2, Printed().Count(x => File.ReadAllBytes(x).SequenceEqual(agreement)));
        Assert.True(completion.IsSigned);
        Assert.Equal(RequestStep.Finished, (await Requests.GetRequestAsync(request.Id)).State);
        await Run(completion.ShowAgreementPreviewCommand); // the printed agreement is previewed and kept as seen
        Assert.True((await Requests.GetRequestAsync(request.Id)).Attachments.Single(x => x.Type == AttachmentType.CompletionAgreement).IsSeen);

        await Run(completion.SaveInvoiceCommand);
        Assert.Equal(invoice, File.ReadAllBytes(Path.Combine(_root, "invoice.pdf")));
        await Run(completion.ShowInvoicePreviewCommand);
        Assert.Equal(invoice, _previewed.Last());

        await Run(completion.CloseRequestCommand);
        // Closing removes the request from the database and returns to the input route.
        Assert.Empty(await Requests.GetAllRequestsAsync());
        Assert.Equal(Routes.Request.GetInputRequest(), _host.Navigator.CallsTo(nameof(IViewNavigator.NavigateTo)).Last()[0]);
    }

    [Fact]
    public async Task Completion_of_an_electronic_payer_signs_the_agreement_confirmed_in_the_preview_and_stores_it()
    {
        // Pay parent 2000 is the payer whose agreement is signed electronically here.
        var (request, issued) = await IssuedOnCardAsync("2000");
        // In place of the licensed signer (its licence can't be had here): it appends the signing certificate to what it signs.
        var signer = Fake<IDocumentSigner>.Create().On(nameof(IDocumentSigner.SignPadesBBAndAddTimestampAsync), a => ((byte[])a[0]!).Concat(((X509Certificate2)a[1]!).RawData).ToArray());
        // ActivatorUtilities takes the fake signer as an explicit argument and resolves the rest
        // from the host, so this view model signs with it.
        var completion = ActivatorUtilities.CreateInstance<CompletionViewModel>(_host.Host.Services, signer.Object);
        await completion.InitAsync(request.Id);
        byte[] agreement = completion.Agreement.File.Data.ToArray();

        await Run(completion.SignAgreementCommand); // Yes in the preview, without Print
        _host.Get<ICertificateProvider>().TryRemoveCertficateFromUserMyStore(issued);
        var operatorCertificate = _host.Get<IAuthenticationStateProvider>().GetAuthenticationState().CertificatePair!.QualifiedCertificate!;
        byte[] signed = [.. agreement, .. issued.RawData, .. operatorCertificate.RawData]; // the client's card certificate, then the operator's
        Assert.Equal(agreement, _previewed.Single());
        Assert.True(completion.IsSigned && completion.Agreement.IsSigned && completion.Agreement.SignedData.SequenceEqual(signed));
        // The CA storage keeps the signed agreement and its JSON metadata under the request's CA
        // id.
        Assert.Equal(signed, File.ReadAllBytes(Path.Combine(_root, "ca", "storage", "requests", request.MasterRequestCaId, "agreement.pdf")));
        using var stored = JsonDocument.Parse(File.ReadAllText(Path.Combine(_root, "ca", "storage", "requests", request.MasterRequestCaId, "agreement.json")));
        // The metadata names the billing type S_PE in its hyphenated form.
        Assert.Equal("S-PE", stored.RootElement.GetProperty("certType").GetString());
        Assert.Equal(RequestStep.Finished, (await Requests.GetRequestAsync(request.Id)).State);
    }

    /// <summary>The card holds the request's key and, saved by the save step, the issued certificate; the request is at completion.</summary>
    private async Task<(RequestModel, TalnevoCertificate)> IssuedOnCardAsync(string payParent = "1000")
    {
        // The container gets the same AtSignature.key layout that the create-request plug-in
        // writes on a card.
        string container = Directory.CreateDirectory(Path.Combine(DalneVo.CardStore.Root, READER, CARD, "container-1")).FullName;
        using var key = RSA.Create(2048);
        File.WriteAllText(Path.Combine(container, "AtSignature.key"), key.ExportPkcs8PrivateKeyPem());
        var request = await SentAsync(Csr(key), CARD, payParent);
        // .Result blocks inside the condition because the wait loop takes a synchronous predicate.
        await ProcessRequestsUntilAsync(() => Requests.GetRequestAsync(request.Id).Result.State == RequestStep.CertIssued);
        request = await Requests.GetRequestAsync(request.Id);
        var issued = ((IssuedCaRequest)request.MasterRequest.RequestInfo).IssuedCertificate;
        // The issued certificate is written onto the card as the save step would, and the import
        // must report success.
        Assert.True(await _host.Get<ISmartCardProvider>().ImportCertificateAsync(new SmartCardInfo(CARD, READER), issued.RawData, null!));
        // Both state fields jump past the steps in between, so completion opens on this request.
        request.State = request.ActualState = RequestStep.EmailsSent;
        await Requests.UpdateRequestAsync(request);
        return (request, issued);
    }

    private static string Csr(RSA key)
    {
        var csr = new CertificateRequest("CN=Anna Lee, C=CZ", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        // The CSR asks for signature and non-repudiation key usage, marked critical.
        csr.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.NonRepudiation, true));
        return csr.CreateSigningRequestPem();
    }

    /// <summary>The operator logs in (qualified and commercial certificate); the request waits for its protocol.</summary>
    private async Task<RequestModel> NewRequestAsync(string pkcs10, string? card = null, string payParent = "1000")
    {
        var auth = _host.Get<IAuthService>();
        // Two fresh operator certificates form the qualified and commercial pair of the login.
        var pair = new CertificatePair(new TalnevoCertificate(ProgramHost.OperatorCertificate()), new TalnevoCertificate(ProgramHost.OperatorCertificate()));
        await auth.LoginAsync(await auth.GetLoginInformationAsync(pair), new CodeRA(ProgramHost.RA_CODE));
        var ca = _host.Get<DorteLorService>();
        var model = ProgramHost.NewRequest(pkcs10, "revocation-secret");
        model.DortelorCardNumber = card;
        var request = await Requests.CreateRequestAsync(model);
        await ca.ObtainRequestIdAsync(request);
        // Single fails unless exactly one offered pay parent has the id.
        Requests.SelectPayParent(request, (await ca.GetPayParentsAsync(request)).AvailablePayParents.Single(x => x.PayParentId == payParent)); // 1000: paper protocol
        // Both state fields are set so that the stored request opens at the protocol step.
        request.State = request.ActualState = RequestStep.PrintSignProtocol;
        await Requests.UpdateRequestAsync(request);
        return request;
    }

    /// <summary>Sent to the CA, waiting for it.</summary>
    private async Task<RequestModel> SentAsync(string pkcs10, string? card = null, string payParent = "1000")
    {
        var request = await NewRequestAsync(pkcs10, card, payParent);
        // Sends straight through the CA service, then sets WaitForCa by hand, as the print
        // screen's Send does.
        await _host.Get<DorteLorService>().SendRequestOnCaAsync(request);
        request.State = request.ActualState = RequestStep.WaitForCa;
        await Requests.UpdateRequestAsync(request);
        return request;
    }

    /// <summary>The host's background request processor asks the CA for the waiting requests.</summary>
    private async Task ProcessRequestsUntilAsync(Func<bool> done)
    {
        // The processor is the host's own hosted-service instance, started by hand because the
        // host itself is never started.
        var processor = _host.Get<IEnumerable<IHostedService>>().OfType<BackgroundRequestProcessor>().Single();
        await processor.StartAsync(CancellationToken.None);
        // Polls up to 100 times at 100 ms, about ten seconds. The processor is stopped either way,
        // and the asserts report a timeout.
        for (var i = 0; i < 100 && !done(); i++)
            await Task.Delay(100);
        await processor.StopAsync(CancellationToken.None);
    }

    public void Dispose()
    {
        // The host is disposed before the folder is deleted, so its database and log files are
        // released first.
        _host.Dispose();
        ProgramHost.Delete(_root);
    }
}
