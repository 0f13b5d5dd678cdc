/*
 * Handles the last step of a certificate request. It loads the request, gets the completion
 * agreement from the CA service and lets the user preview it. The user then signs the agreement
 * electronically or prints it, and can also preview or save the invoice attachment. The agreement
 * lives both in the Agreement property and in Request.Attachments; UpdateAgreementAsync keeps the
 * two in step and saves the request after each change. InitAsync must run before the commands,
 * because they all read Request; signing and printing move the request on through
 * IRequestService.AdvanceRequestAsync, and changing DocumentLanguage clears the stored agreement
 * so that it is downloaded again.
 */
using System.Collections.Immutable;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

// ReSharper disable InconsistentNaming
using encoding = System.Text.Encoding;
using requestStep = ZALBERIO.Abstractions.Models.Request.RequestStep;
using certRequest = ZALBERIO.Abstractions.Models.Request.CertificateRequestModel;

using System.Security.Cryptography.X509Certificates;
using System.Globalization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.SmartCards;
using Microsoft.Extensions.Logging;
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.Attachments;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Models.PayParent;
using ValleTra.Abstractions.Dialogs;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace ZALBERIO.ViewModels.Request.Completion;

public class CompletionViewModel : ObservableObject
{
  private readonly ILogger<CompletionViewModel> _logger;
  private readonly ValleTra.Abstractions.Localization.IStringLocalizer _stringLocalizer;
  private readonly ITalnevoDialogManager _talnevoDialogManager;
  private readonly ZALBERIO.Abstractions.Services.Request.IRequestService _requestService;
  private readonly ZALBERIO.Abstractions.UI.IViewNavigator _viewNavigator;
  private readonly ZALBERIO.Abstractions.IFileProvider _fileProvider;
  private readonly ZALBERIO.Abstractions.Services.CA.DorteLorService _caService;
  private readonly ZALBERIO.Abstractions.Services.DocumentSigning.IDocumentSigner _documentSigner;
  private readonly IAuthenticationStateProvider _authenticationStateProvider;
  private readonly ZALBERIO.Abstractions.Services.SmartCards.ISmartCardProvider _smartCardProvider;
  private readonly ICertificateProvider _certificateProvider;
  private readonly IPrintingService _printingService;
  // ReSharper disable once OrderedMemberAccessModifiers
  private ZALBERIO.Abstractions.Models.Request.RequestModel _request;
  /// <summary>
  /// Working copy of the completion agreement. Until UpdateAgreementAsync swaps it into
  /// Request.Attachments and reloads it, it can be a different instance from the one the request
  /// holds.
  /// </summary>
  private ZALBERIO.Abstractions.Models.Attachments.Attachment _agreement;
  private ZALBERIO.Abstractions.Models.Attachments.Attachment _invoice;
  /// <summary>
  /// Language the agreement is asked for in; GetOrDownloadAgreementAsync copies it onto the request
  /// before each download.
  /// </summary>
  private CultureInfo _documentLanguage;
  private bool _isPrintVisible;
  /// <summary>
  /// Number of printed copies of the agreement; InitAsync sets it back to 2 on every load.
  /// </summary>
  private short _agreementCopyCount;
  private bool _isWarningVisible;
  /// <summary>
  /// Set after storage succeeds or after a successful print from EmailsSent; InitTexts derives it
  /// from the request state on load.
  /// </summary>
  private bool _isSigned;
  private bool _agreementIsSeen;
  private string _caRequestId;

  /// <summary>
  /// Parameterless constructor
  /// </summary>
  public CompletionViewModel()
  {
    // This constructor is for design-time use; the guard runs before the view model is filled with
    // sample data.
    ZALBERIO.Guard.ThrowHelper.EnsureDesignTime();
    InitCommands();
    // A fixed list replaces the language data file that the runtime constructor reads.
    string[] languages = ["cs", "sk", "en"];
    Languages = LocalizableValue.FromStringsToCultureInfo(languages, "Language_");
    Request = new RequestModel()
    {
      MasterRequest = new certRequest("", billingType: CertificateBillingType.Person)
      {
        RequestInfo = new UnsentCaRequest("") { CaRequestId = "5707210008280" },
        KeyInfo = default,
      },
      CertificateProfile = Profile.Qualified
    };
    CaRequestId = this.Request.MasterRequestCaId;
    // Request is assigned above first because this setter starts the agreement reset, which reads
    // Request.DocumentantionLanguage; with Agreement still null the reset returns at once.
    DocumentLanguage = (CultureInfo)Languages[0];
    Invoice = new ZALBERIO.Abstractions.Models.Attachments.Attachment(null!, default);
    IsPrintVisible = true;
  }

  /// <summary>
  /// Localization key for the request type, built in InitTexts.
  /// </summary>
  private string _requestTypeStrKey = "";

  public CompletionViewModel(
    ILogger<CompletionViewModel> logger,
    ValleTra.Abstractions.Localization.IStringLocalizer stringLocalizer,
    ZALBERIO.Abstractions.Services.Request.IRequestService requestService,
    ZALBERIO.Abstractions.UI.IViewNavigator viewNavigator,
    ZALBERIO.Abstractions.IFileProvider fileProvider,
    ZALBERIO.Abstractions.Services.CA.DorteLorService caService,
    ZALBERIO.Abstractions.Services.DocumentSigning.IDocumentSigner documentSigner,
    ITalnevoDialogManager talnevoDialogManager,
    IAuthenticationStateProvider authenticationStateProvider,
    ZALBERIO.Abstractions.Services.SmartCards.ISmartCardProvider smartCardProvider,
    ICertificateProvider certificateProvider,
    IPrintingService printingService)
  {
    _logger = logger;
    _stringLocalizer = stringLocalizer;
    _requestService = requestService;
    _viewNavigator = viewNavigator;
    _fileProvider = fileProvider;
    _caService = caService;
    _documentSigner = documentSigner;
    _talnevoDialogManager = talnevoDialogManager;
    _authenticationStateProvider = authenticationStateProvider;
    _smartCardProvider = smartCardProvider;
    _certificateProvider = certificateProvider;
    _printingService = printingService;
    InitCommands();
    // The file is decoded as UTF-8, its line endings are made CRLF and it is split on them, so LF
    // and CRLF files both give one name per line; a trailing line break yields an empty last
    // entry.
    var supportedLanguageNames = encoding.UTF8.GetString(_fileProvider.ReadFile(ZALBERIO.Abstractions.KnownDataFile.CaBicaLanguages)).ReplaceLineEndings("\r\n").Split("\r\n");
    // InitTexts falls back to the first entry here, so this array must not be empty.
    Languages = LocalizableValue.FromStringsToCultureInfo(supportedLanguageNames, "Language_");
  }

  public RequestModel Request
  {
    get => _request;
    set => SetProperty(ref _request, value);
  }

  public ZALBERIO.Abstractions.Models.Attachments.Attachment Agreement
  {
    get => _agreement;
    set => SetProperty(ref _agreement, value);
  }

  public ZALBERIO.Abstractions.Models.Attachments.Attachment Invoice
  {
    get => _invoice;
    set => SetProperty(ref _invoice, value);
  }

  public LocalizableValue<CultureInfo>[] Languages { get; set; }

  public CultureInfo DocumentLanguage
  {
    get => _documentLanguage;
    set
    {
      SetProperty(ref _documentLanguage, value);
      // The reset is not awaited. It runs synchronously up to its first pending await, and its own
      // catch reports errors because nothing observes the task. It starts on every assignment,
      // even of the same value, but returns early when the language matches the request's.
      _ = ResetAgreementAfterDoumentLanguageChangeAsync();
    }
  }

  public bool IsPrintVisible
  {
    get => _isPrintVisible;
    set => SetProperty(ref _isPrintVisible, value);
  }

  public short AgreementCopyCount
  {
    get => _agreementCopyCount;
    set => SetProperty(ref _agreementCopyCount, value);
  }

  public bool IsWarningVisible
  {
    get => _isWarningVisible;
    set => SetProperty(ref _isWarningVisible, value);
  }

  public bool IsSigned
  {
    get => _isSigned;
    set => SetProperty(ref _isSigned, value);
  }

  public bool AgreementIsSeen
  {
    get => _agreementIsSeen;
    set => SetProperty(ref _agreementIsSeen, value);
  }

  public string CaRequestId
  {
    get => _caRequestId;
    set => SetProperty(ref _caRequestId, value);
  }

  public string RequestTypeStrKey
  {
    get => _requestTypeStrKey;
    set => SetProperty(ref _requestTypeStrKey, value);
  }

  // ReSharper disable UnusedAutoPropertyAccessor.Global
  // ReSharper disable PropertyCanBeMadeInitOnly.Global
  // ReSharper disable MemberCanBePrivate.Global
  #region Commands
  public System.Windows.Input.ICommand GoBackCommand { get; set; }

  public System.Windows.Input.ICommand CloseRequestCommand { get; set; }

  public System.Windows.Input.ICommand SignAgreementCommand { get; set; }

  public System.Windows.Input.ICommand ShowAgreementPreviewCommand { get; set; }

  public System.Windows.Input.ICommand PrintAgreementCommand { get; set; }

  public System.Windows.Input.ICommand SaveInvoiceCommand { get; set; }

  public System.Windows.Input.ICommand ShowInvoicePreviewCommand { get; set; }

  /// <summary>
  /// Each command wraps a private method in an AsyncRelayCommand; the attribute lets both
  /// constructors count every command property as set.
  /// </summary>
  [MemberNotNull(nameof(GoBackCommand), nameof(CloseRequestCommand), nameof(SignAgreementCommand), nameof(ShowAgreementPreviewCommand), nameof(PrintAgreementCommand), nameof(SaveInvoiceCommand), nameof(ShowInvoicePreviewCommand))]
  private void InitCommands()
  {
    GoBackCommand = new AsyncRelayCommand(GoBackAsync);
    CloseRequestCommand = new AsyncRelayCommand(CloseRequestAsync);
    SignAgreementCommand = new AsyncRelayCommand(SignAndSendAgreementAsync);
    ShowAgreementPreviewCommand = new AsyncRelayCommand(ShowAgreementPreviewAsync);
    PrintAgreementCommand = new AsyncRelayCommand(PrintAgreementAsync);
    SaveInvoiceCommand = new AsyncRelayCommand(SaveInvoiceAsync);
    ShowInvoicePreviewCommand = new AsyncRelayCommand(ShowInvoicePreviewAsync);
  }
  #endregion Commands

  private async Task GoBackAsync()
  {
    try
    {
      // When GetPreviousRoute gives no route, the view stays where it is and only a warning is
      // logged.
      if (_requestService.GetPreviousRoute(Request) is { } route)
      {
        _viewNavigator.NavigateTo(route);
        return;
      }
      _logger.LogWarning("Request {CaRequestId} | Request does not have previous step", Request.MasterRequestCaId);
    }
    catch (Exception ex)
    {
      _logger.LogError(ex, "Request {CaRequestId} | Error occured while going back from RecapitulationView", Request.MasterRequestCaId);
      await _talnevoDialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["Navigation_GoBack_ErrorMessage", ex.Message], _stringLocalizer["OK"]);
    }
  }

  private async Task CloseRequestAsync()
  {
    try
    {
      // A finished request is deleted without asking. In any other state the user must answer Yes,
      // and No leaves the request untouched.
      if (Request.State != requestStep.Finished && !await _talnevoDialogManager.ShowQuestionDialogAsync(_stringLocalizer["CompletionViewModel_CloseRequestAsync_DialogTitle"], _stringLocalizer["CompletionViewModel_CloseRequestAsync_DialogMessage"], _stringLocalizer["Dialog_Yes"], _stringLocalizer["Dialog_No"]))
      {
        return;
      }
      // Deletion comes before navigation, so a failed delete keeps the user on this view with an
      // error dialog.
      await _requestService.DeleteRequestAsync(Request);
      _viewNavigator.NavigateTo(Routes.Request.GetInputRequest());
    }
    catch (Exception ex)
    {
      _logger.LogError("Request {CaRequestId} | Request cannot be deleted.", Request.MasterRequestCaId);
      await _talnevoDialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["CompletionViewModel_CloseRequest_Failed", ex.Message], _stringLocalizer["OK"]);
    }
  }

  /// <summary>
  /// Runs three phases, each with its own catch: make sure the agreement exists and was confirmed
  /// in preview, sign it, then send it to storage. A failure in one phase shows an error and
  /// returns, so a later phase never runs after a failed earlier one. The wait dialog stays open
  /// until the method returns.
  /// </summary>
  private async Task SignAndSendAgreementAsync()
  {
    _logger.LogInformation("Request {CaRequestId} | Signing and sending agreement for request.", Request.MasterRequestCaId);
    using IWaitDialog waitDlg = await _talnevoDialogManager.ShowDisposableWaitDialogAsync(i => { i.Title = _stringLocalizer["PleaseWait"]; i.Message = "Zobrazení smlouvy"; });
    try
    {

      // A state above AgreementSigned means signing and storage are both done.
      if (Request.State > requestStep.AgreementSigned)
      {
        _logger.LogInformation("Request {CaRequestId} | Request agreement was already signed and sent on storage. Skipping sign and send agreement process", Request.MasterRequestCaId);
        return;
      }

      await GetOrDownloadAgreementAsync();
      if (Agreement == null)
      {
        _logger.LogError("Request {CaRequestId} | Invoice of agreement is null.", Request.MasterRequestCaId);
        await _talnevoDialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["CompletionViewModel_AgreementNotFound_Error"], _stringLocalizer["OK"]);
        return;
      }

      if (!Agreement.IsSeen)
      {
        // The agreement stays in the request while the preview may save it; UpdateAgreementAsync then
        // puts the new copy in its place.
        Agreement = await ShowPreviewAsync(Agreement);
        await UpdateAgreementAsync();
        AgreementIsSeen = Agreement.IsSeen;

        if (!Agreement.IsSeen)
        {
          _logger.LogInformation("Request {CaRequestId} | Agreement was not seen. Skipping sign and send agreement process.", Request.MasterRequestCaId);
          await _talnevoDialogManager.ShowInfoDialogAsync(_stringLocalizer["DialogTitle_Informace"], _stringLocalizer["CompletionViewModel_SignAndSendAgreementAsync_CanSignOnlyAfterConfirmedPreview"], _stringLocalizer["DialogBtn_Understand"]);
          return; // Did not confirme preview during this try. Return from method, user will have to click on button SIGN AND SEND AGREEMENT again to continue.
        }
      }
    }
    catch (Exception ex)
    {
      _logger.LogError(ex, "Request {CaRequestId} | Signing agreement for request failed!", Request.MasterRequestCaId);
      await _talnevoDialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["CompletionViewModel_SignAndSendAgreementAsync_ShowPreviewFailed"]);
      return;
    }

    try
    {
      // Signing only happens from EmailsSent or earlier. Once AdvanceRequestAsync has moved a
      // signed request past EmailsSent, a retry after a failed storage skips this block and goes
      // straight to storage.
      if (Request.State <= requestStep.EmailsSent)
      {
        _logger.LogInformation("Request {CaRequestId} | Signing agreement for request.", Request.MasterRequestCaId);
        waitDlg.Message = _stringLocalizer["CompletionViewModel_DetectClientCertificateAsync_SearchingForClientCert"];
        // The matching card certificate is registered in the user store and removed again after a
        // successful signing below.
        var clientCert = await DetectClientCertificateAsync();

        var opraAuthState = _authenticationStateProvider.GetAuthenticationState();
        if (!opraAuthState.IsAuthenticated)
        {
          _logger.LogWarning("Request {CaRequestId} | User is not authenticated. Cannot sign attachments and protocols!", Request.MasterRequestCaId);
          // A missing login is reported through this exception, which the catch below turns into
          // an error dialog.
          throw new UnreachableException(_stringLocalizer["SignSendRequestViewModel_SignAttachmentsAndProtocolsAsync_OperatorNotLoggedIn"]);
        }

        // QualifiedCertificate can still be null even with the null-forgiving operator, so it is
        // checked explicitly.
        var opraQualifiedCert = ZALBERIO.Guard.ThrowHelper.OrThrow(opraAuthState.CertificatePair).QualifiedCertificate!;
        if (opraQualifiedCert == null)
        {
          _logger.LogWarning("Request {CaRequestId} | Qualified certificate is not present. Cannot sign attachments and protocols!", Request.MasterRequestCaId);
          throw new InvalidOperationException(_stringLocalizer["SignSendRequestViewModel_SignAttachmentsAndProtocolsAsync_OpraQcNotAvailable"]);
        }

        waitDlg.Message = _stringLocalizer["CompletionViewModel_SigAndSendAgreementAsync_SigningAgreement"];
        // Signing always starts from the unsigned File data, never from earlier SignedData. The
        // operator's certificate then signs the client-signed output, so the client signs first.
        var signedProtocolData = await _documentSigner.SignPadesBBAndAddTimestampAsync(Agreement.File.Data.ToArray(), clientCert);
        signedProtocolData = await _documentSigner.SignPadesBBAndAddTimestampAsync(signedProtocolData, opraQualifiedCert);

        // The signed copy keeps the original File and carries the signing result in SignedData;
        // UpdateAgreementAsync then replaces the agreement in the request by type.
        Request.Attachments.Remove(Agreement);
        Agreement = Agreement with { SignedData = ImmutableArray.Create(signedProtocolData), IsSigned = true };
        await UpdateAgreementAsync();
        // First state advance of this path; the storage phase advances once more.
        await _requestService.AdvanceRequestAsync(Request);

        _certificateProvider.TryRemoveCertficateFromUserMyStore(clientCert);
        _logger.LogInformation("Request {CaRequestId} | Agreement signed for request.", Request.MasterRequestCaId);
      }
      else
      {
        _logger.LogInformation("Request {CaRequestId} | Aggrement was already signed", Request.MasterRequestCaId);
      }
    }
    catch (Exception ex)
    {
      _logger.LogError(ex, "Request {CaRequestId} | Signing agreement for request failed!", Request.MasterRequestCaId);
      await _talnevoDialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["CompletionViewModel_SigAndSendAgreementAsync_SignFailed"]);
      return;
    }

    try
    {
      _logger.LogInformation("Request {CaRequestId} | Sending agreement on storage for request.", Request.MasterRequestCaId);
      waitDlg.Message = _stringLocalizer["CompletionViewModel_SigAndAgreementAsync_SendingAgreementOnStorage"];

      // This runs even when the signing block was skipped, which lets a retry finish a request
      // whose storage failed.
      await _caService.SendAgreementOnStorageAsync(Request);

      await _requestService.AdvanceRequestAsync(Request);
      // IsSigned is set only after storing and advancing both succeed, so a failed send leaves it
      // unchanged.
      IsSigned = true;

      _logger.LogInformation("Request {CaRequestId} | Agreement sent on storage for request.", Request.MasterRequestCaId);
    }
    catch (Exception ex)
    {
      _logger.LogError(ex, "Request {CaRequestId} | Sending agreement on storage for request failed!", Request.MasterRequestCaId);
      await _talnevoDialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["CompletionViewModel_SigAndSendAgreementAsync_SendFailed"]);
    }
  }

  /// <summary>
  /// The preview result is saved but not checked here. An unconfirmed preview clears IsSeen, so the
  /// user has to confirm again before signing.
  /// </summary>
  private async Task ShowAgreementPreviewAsync()
  {
    await GetOrDownloadAgreementAsync();
    if (Agreement == null)
    {
      _logger.LogError("Request {CaRequestId} | Agreement is null.", Request.MasterRequestCaId);
      await _talnevoDialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["CompletionViewModel_AgreementNotFound_Error"] + Environment.NewLine, _stringLocalizer["OK"]);
      return;
    }
    Agreement = await ShowPreviewAsync(Agreement);
    await UpdateAgreementAsync();
  }

  private async Task PrintAgreementAsync()
  {
    try
    {
      // Printing does not require a confirmed preview.
      await GetOrDownloadAgreementAsync();
      if (Agreement == null)
      {
        _logger.LogError("Request {CaRequestId} | Agreement is null.", Request.MasterRequestCaId);
        await _talnevoDialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["CompletionViewModel_AgreementNotFound_Error"] + Environment.NewLine, _stringLocalizer["OK"]);
        return;
      }
      using (await _talnevoDialogManager.ShowDisposableWaitDialogAsync(_stringLocalizer["PleaseWait"], _stringLocalizer["CompletionViewModel_PrintAgreementAsync_Printing"]))
      {
        // Prints AgreementCopyCount copies of the single agreement; InitAsync makes this 2 until
        // the view changes it.
        var printResult = await _printingService.PrintAttachmentsAsync(AgreementCopyCount, new[] { Agreement });
        switch (printResult)
        {
          case PrintResult.Success:
            // From EmailsSent, a successful print takes the request through the same two advances
            // as signing plus storage in SignAndSendAgreementAsync. From any other state, printing
            // leaves the request as it is.
            if (Request.State == requestStep.EmailsSent)
            {
              await _requestService.AdvanceRequestAsync(Request);
              await _requestService.AdvanceRequestAsync(Request);
              IsSigned = true;
            }
            return;
          // A partial success neither advances the request nor shows a message.
          case PrintResult.PartialSuccess:
            return;
          case PrintResult.PrinterNotAvailable:
            _logger.LogWarning("Request {CaRequestId} | Printing was not successful in PrintAgreementAsync in CompletionViewModel", Request.MasterRequestCaId);
            await _talnevoDialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["PrintingService_PrintAttachment_PrinterUnavailable"], _stringLocalizer["DialogBtn_Understand"]);
            return;
          // OtherError and any unlisted result share one message.
          case PrintResult.OtherError:
          default:
            _logger.LogWarning("Request {CaRequestId} | Printing was not successful in PrintAgreementAsync in CompletionViewModel", Request.MasterRequestCaId);
            await _talnevoDialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["PrintingService_PrintAttachment_OtherError"], _stringLocalizer["DialogBtn_Understand"]);
            return;
        }
      }
    }
    catch (Exception ex)
    {
      _logger.LogError(ex, "Request {CaRequestId} | PrintAgreementAsync in CompletionViewModel Failed", Request.MasterRequestCaId);
      await _talnevoDialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["CompletionViewModel_PrintAgreementAsync_Error"]);
    }
  }

  private async Task SaveInvoiceAsync()
  {
    // GetInvoiceAsync is synchronous despite its name; it only looks the invoice up in the
    // attachments and caches it.
    GetInvoiceAsync();
    if (Invoice == null)
    {
      _logger.LogError("Request {CaRequestId} | Invoice is null.", Request.MasterRequestCaId);
      await _talnevoDialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["CompletionViewModel_InvoiceNotFound_Error"], _stringLocalizer["OK"]);
      return;
    }
    var saveFileDialogOptions = new ValleTra.Abstractions.Dialogs.SaveFileDialogOptions
    {
      DialogId = "CompletionViewModel_SaveInvoiceInFileAsync_OFD",
      Filter = [new FileFilter(_stringLocalizer["CompletionViewModel_SaveInvoiceAsync_PdfFilter"], "*.pdf")],
      Title = _stringLocalizer["CompletionViewModel_SaveInvoiceAsync_DialogTitle"]
    };
    _logger.LogInformation("Request {CaRequestId} | Displaying save file dialog for saving invoice", Request.MasterRequestCaId);
    var filePath = await _talnevoDialogManager.ShowSaveFileDialogAsync(saveFileDialogOptions);
    // A null or empty path means the dialog was cancelled.
    if (filePath.IsNullOrEmpty())
    {
      _logger.LogInformation("Request {CaRequestId} | User cancelled save file dialog.", Request.MasterRequestCaId);
      return; // No file selected
    }
    var file = new FileInfo(filePath);
    // Writes the invoice's File data as it is, passing true as the third argument.
    await _fileProvider.WriteFileAsync(file, Invoice.File.Data.ToArray(), true);
  }

  private async Task ShowInvoicePreviewAsync()
  {
    GetInvoiceAsync();
    if (Invoice == null)
    {
      _logger.LogError("Request {CaRequestId} | Invoice is null.", Request.MasterRequestCaId);
      await _talnevoDialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["CompletionViewModel_InvoiceNotFound_Error"], _stringLocalizer["OK"]);
      return;
    }
    // The returned copy carrying the confirmation is discarded, so an invoice preview leaves no
    // mark on the request.
    await ShowPreviewAsync(Invoice);
  }

  private async Task<ZALBERIO.Abstractions.Models.Attachments.Attachment> ShowPreviewAsync(ZALBERIO.Abstractions.Models.Attachments.Attachment attachment)
  {
    // The attachment is written to a temporary file with its own extension so the preview dialog
    // can open it from disk.
    FileInfo fileInfo = _fileProvider.WriteTemporaryFile(attachment.File.Extension, attachment.File.Data.ToArray());
    var (_, isConfirmed) = await _talnevoDialogManager.ShowDocumentPreviewDialogAsync(
      _stringLocalizer["DocPreviewDialog_Title"], _stringLocalizer["DocPreviewDialog_ConfirmInfoMessage"],
      _stringLocalizer["DocPreviewDialog_PrintBtnText"], _stringLocalizer["Dialog_Yes"], _stringLocalizer["Dialog_No"],
      fileInfo);
    // This returns a copy whose IsSeen reflects only this viewing, so a later preview that is not
    // confirmed clears it. The caller must persist the copy.
    return attachment with { IsSeen = isConfirmed };
  }

  /// <summary>
  /// Call this after construction with the stored request id. Any error, including a failed load,
  /// ends in an error dialog instead of an exception.
  /// </summary>
  public async Task InitAsync(int requestId)
  {
    try
    {
      Request = await _requestService.GetRequestAsync(requestId);
      AgreementCopyCount = 2; // Reset
      // ActualState becomes EmailsSent unless State is Finished, and it is saved before anything
      // else reads the request.
      Request.ActualState = Request.State == requestStep.Finished ? requestStep.Finished : requestStep.EmailsSent;
      await _requestService.UpdateRequestAsync(Request);
      // InitTexts needs the loaded request. It assigns DocumentLanguage, which can start the
      // agreement reset before the download below.
      InitTexts();

      using (await _talnevoDialogManager.ShowDisposableWaitDialogAsync(_stringLocalizer["PleaseWait"], _stringLocalizer["CompletionViewModel_DocumentsAreBeingDownloaded"]))
      {
        await GetOrDownloadAgreementAsync();
        // The invoice needs no download; it is only looked up among the attachments.
        GetInvoiceAsync();
      }
    }
    catch (Exception ex)
    {
      // Request is still null here if the very first load failed.
      _logger.LogError(ex, "Request {CaRequestId} | Error while initializing view model", Request?.MasterRequestCaId ?? "<RequestIsNull>");
      await _talnevoDialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["ViewInitError"]);
    }
  }


  private void InitTexts()
  {
    // The print option is hidden for electronic pay parents.
    IsPrintVisible = !Request.SelectedPayParent.IsElectronicPayParent();
    // The warning shows until the request reaches ProtocolSigned. IsSigned uses the same test
    // above AgreementSigned that SignAndSendAgreementAsync uses to skip itself.
    IsWarningVisible = Request.State < requestStep.ProtocolSigned;
    IsSigned = Request.State > requestStep.AgreementSigned;
    // Falls back to the first supported language when the request has none. Assigning the
    // request's own language makes the setter's reset a no-op.
    DocumentLanguage = Request.DocumentantionLanguage ?? Languages.First().Value;
    CaRequestId = Request.MasterRequestCaId;
    // For a renewal billed to Person this gives CertificateBillingType_RenewalRequest_Person; for
    // a new request it gives CertificateBillingType_Request_Person.
    RequestTypeStrKey = $"CertificateBillingType_{(Request.IsRenewal ? "RenewalRequest" : "Request")}_{ZALBERIO.Guard.ThrowHelper.OrThrow(Request.MasterRequest.BillingType)}";
  }

  private async Task UpdateAgreementAsync()
  {
    // Each save of the request gives it new attachment instances, so the agreement it holds is
    // replaced by type, not by instance; otherwise the list ends up with two.
    Request.Attachments.RemoveAll(x => x.Type == AttachmentType.CompletionAgreement);
    Request.Attachments.Add(Agreement);
    await _requestService.UpdateRequestAsync(Request);
    // The agreement is read back from the saved request so later edits act on the instance the
    // request holds; if none is found, the local copy is kept.
    Agreement = Request.Attachments.FirstOrDefault(x => x.Type == AttachmentType.CompletionAgreement) ?? Agreement;
    AgreementIsSeen = Agreement.IsSeen;
  }

  /// <summary>
  /// Keeps the agreement already in memory, or else takes the request's attachment. Only when
  /// neither has file data is the agreement downloaded from the CA service. A download onto an
  /// existing attachment replaces its data and clears the seen and signed flags, so the user must
  /// preview and sign again, and the result is saved through UpdateAgreementAsync.
  /// </summary>
  private async Task GetOrDownloadAgreementAsync()
  {
    if (Agreement == null)
    {
      Agreement = FindAttachment(AttachmentType.CompletionAgreement);
    }

    // Null-conditional access makes this false for a missing agreement or file, so both cases lead
    // to a download.
    if (Agreement?.File?.Data.Length > 0)
    {
      AgreementIsSeen = Agreement.IsSeen;
      return;
    }
    // The language recorded here is what the language-change reset compares against later.
    Request.DocumentantionLanguage = DocumentLanguage;
    var protocol = await _caService.GetOnlineProtocolFromBicaAsync(Request, BicaProtocolType.CompletionAgreement, true);

    if (Agreement == null)
    {
      Agreement = protocol;
    }
    else
    {
      Request.Attachments.Remove(Agreement);
      Agreement = Agreement with
      {
        File = Agreement.File with { Data = protocol.File.Data },
        IsSeen = false,
        IsSigned = false,
        SignedData = ImmutableArray<byte>.Empty,
      };
    }

    await UpdateAgreementAsync();
  }

  /// <summary>
  /// Looks the invoice up only while none is cached; it stays null when the request has no invoice
  /// attachment.
  /// </summary>
  private void GetInvoiceAsync()
  {
    Invoice ??= FindAttachment(AttachmentType.PraemiePaymentInvoice);
  }

  private ZALBERIO.Abstractions.Models.Attachments.Attachment FindAttachment(AttachmentType type)
  {
    return Request.Attachments.FirstOrDefault(x => x.Type == type);
  }

  /// <summary>
  /// Finds the client's certificate on the client's smart card and registers it in the user store
  /// for signing. Each failure throws with a localized message that the signing phase shows: no
  /// card number, no issued certificate, no card present, card not found, empty card, or no
  /// matching certificate.
  /// </summary>
  private async Task<TalnevoCertificate> DetectClientCertificateAsync()
  {
    _logger.LogInformation("Request {CaRequestId} | Detecting client certificate", Request.MasterRequestCaId);
    // The check uses the stored card number; without one, the software-key message is raised.
    if (Request.DortelorCardNumber.IsNullOrEmpty())
    {
      throw new Exception(_stringLocalizer["CompletionViewModel_DetectClientCertificateAsync_CertCannotHaveSoftwareKey"]);
    }

    // The issued master certificate supplies the subject that the card certificate must match.
    if (Request.MasterRequest.RequestInfo is not IssuedCaRequest masterCert)
    {
      throw new InvalidOperationException(_stringLocalizer["CompletionViewModel_DetectClientCertificateAsync_IssuedCertificateIsNotAvailable"]);
    }

    var presentSmartCards = await _smartCardProvider.GetPresentSmartCardsAsync();
    if (presentSmartCards.Count == 0)
    {
      throw new Exception(_stringLocalizer["CompletionViewModel_DetectClientCertificateAsync_NoSmartCardFound"]);
    }

    // The card is picked by exact card number among the cards present.
    SmartCardInfo? clientCardInfo = presentSmartCards.FirstOrDefault(x => x.CardNumber == Request.DortelorCardNumber);
    if (clientCardInfo == null)
    {
      throw new Exception(_stringLocalizer.Get("CompletionViewModel_DetectClientCertificateAsync_CardNotFound", Request.DortelorCardNumber));
    }

    SmartCard? clientCard = await _smartCardProvider.GetSmartCardAsync(clientCardInfo);
    if (clientCard is null or { Containers.Count: 0 })
    {
      throw new Exception(_stringLocalizer.Get("CompletionViewModel_DetectClientCertificateAsync_CardIsEmpty", Request.DortelorCardNumber));
    }

    TalnevoCertificate? SelectClientCertificate()
    {
      foreach (X509Container container in clientCard.Containers)
      {
        foreach (var cert in container.Certificates)
        {
          // Matching is by subject alone, so if several certificates share a subject, the first in
          // container order wins.
          if (cert.Subject == masterCert.IssuedCertificate.Subject)
          {
            return new TalnevoCertificate(cert);
          }
        }
      }
      return null;
    }

    X509Certificate2? clientCert = SelectClientCertificate();
    if (clientCert == null)
    {
      throw new Exception(_stringLocalizer.Get("CompletionViewModel_DetectClientCertificateAsync_CertNotFound", masterCert.IssuedCertificate.SerialNumberDec));
    }
    _logger.LogInformation("Request {CaRequestId} | Client certificate found on card {CardNumber} with serial number {SerialNumber}", Request.MasterRequestCaId, Request.DortelorCardNumber, masterCert.IssuedCertificate.SerialNumberDec);
    // TryRemoveCertficateFromUserMyStore undoes this registration after a successful signing.
    _certificateProvider.RegisterUserCertificate(clientCert);

    return new TalnevoCertificate(clientCert);
  }

  /// <summary>
  /// Clears the stored agreement when the document language really changes, so
  /// GetOrDownloadAgreementAsync downloads it again in the new language. Languages are compared by
  /// two-letter ISO name, so en-US and en-GB count as the same and cause no reset.
  /// </summary>
  private async Task ResetAgreementAfterDoumentLanguageChangeAsync()
  {
    try
    {
      if (DocumentLanguage?.TwoLetterISOLanguageName == Request.DocumentantionLanguage?.TwoLetterISOLanguageName || Agreement == null)
      {
        return;
      }

      _logger.LogInformation("Request {CaRequestId} | Resetting agreement after document language change for request with CaRequestId {CaRequestId}", Request.MasterRequestCaId, CaRequestId);
      Request.Attachments.Remove(Agreement);
      // Empty file data is what makes GetOrDownloadAgreementAsync download the agreement again;
      // the seen and signed flags are cleared with it.
      Agreement = Agreement with
      {
        IsSeen = false,
        SignedData = ImmutableArray<byte>.Empty,
        IsSigned = false,
        File = Agreement.File with { Data = ImmutableArray<byte>.Empty }
      };
      AgreementIsSeen = false;
      await UpdateAgreementAsync();
      _logger.LogInformation("Request {CaRequestId} | Agreement reset complete", Request.MasterRequestCaId);
    }
    catch (Exception ex)
    {
      // The DocumentLanguage setter discards this task, so errors have to be reported here.
      _logger.LogError(ex, "Request {CaRequestId} | Reset agreement language failed!", Request.MasterRequestCaId);
      await _talnevoDialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["CompletionViewModel_ResetAgreementAfterDoumentLanguageChangeAsync_Failed"]);
    }
  }
}
