/*
 * Runs the sign-and-send step of a certificate request. It loads a request by id and mirrors its
 * stored attachments into two view collections, one for request attachments and one for the
 * protocol, and lets the operator add, replace, delete and preview files. Every edit goes into the
 * shared _request model and is saved through the request service. Edits that change content clear
 * the seen and signed flags and can move the request state back so that signing runs again. The
 * send command runs a fixed chain: required files present, pending files previewed and confirmed,
 * optional files zipped, documents signed with the operator's qualified certificate, then sent to
 * storage and CA before advancing to the next route. InitAsync must run before any command or
 * ProtocolLanguage change, since they all read _request.
 */
using System.Collections.Immutable;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Collections;
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Abstractions.Models.PayParent;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Core.Services.Attachments;
using ZALBERIO.Guard;
using ValleTra.Abstractions;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ValleTra.Abstractions.Navigation;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.Attachments;
using ZALBERIO.Abstractions.Services.DocumentSigning;
using ZALBERIO.Abstractions.Services.Security;

namespace ZALBERIO.ViewModels.Request.CaProcessing;

    public class SignSendRequestViewModel : ObservableObject
    {
        #region Design time
        /// <summary>
        /// Fills the bindable collections with sample rows built from fixed three-byte PDF payloads
        /// so a designer has something to render. No services are set and InitCommands is not
        /// called, so with this constructor the commands stay null and _request is never loaded.
        /// </summary>
        public SignSendRequestViewModel()
        {
            ThrowHelper.EnsureDesignTime();

            ElDocInfoIsVisible = true;
            // The first sample row is marked both seen and required, so a designer can show both
            // states of a row next to rows that are neither.
            RequestAttachments = new ObservableCollectionEx<AttachmentViewModel>
            {
                new AttachmentViewModel(new Attachment(
                    new AttachmentFile(
                        "Výpis z obchodního rejstříku",
                        ".pdf",
                        new byte[] { 1, 2, 3 }),
                    AttachmentType.BusinessRegisterExtract)
                {
                    IsSeen = true,
                    IsRequired = true,
                }),
                new AttachmentViewModel(new Attachment(
                    new AttachmentFile(
                        "Doklad o akademickém titulu",
                        ".pdf",
                        new byte[] { 1, 2, 3 }),
                    AttachmentType.UniversityDegreeProof)),
                new AttachmentViewModel(new Attachment(
                    new AttachmentFile(
                        "Potvrzení o zaměsntaneckém poměru",
                        ".pdf",
                        new byte[] { 1, 2, 3 }),
                    AttachmentType.EmployeeConfirmation)),
                new AttachmentViewModel(new Attachment(
                    new AttachmentFile(
                        "Volitelná příloha",
                        ".pdf",
                        new byte[] { 1, 2, 3 }),
                    AttachmentType.Optional)),
            };

            ProtocolInfoIsVisible = true;
            string[] languages = { "cs", "sk", "en" };
            Languages = LocalizableValue.FromStringsToCultureInfo(languages, "Language_");

            Protocols = new ObservableCollectionEx<AttachmentViewModel>
            {
                new AttachmentViewModel(new Attachment(
                    new AttachmentFile(
                        "Protokol",
                        ".pdf",
                        new byte[] { 1, 2, 3 }),
                    AttachmentType.Protocol)),
            };
            CanAddOptionalAttachment = true;
        }
        #endregion

        /// <summary>
        /// Stores the injected services, creates empty view collections, reads the language list
        /// and builds the commands. The request itself is not loaded here, so the view model is not
        /// usable until InitAsync has run.
        /// </summary>
        public SignSendRequestViewModel(
            ILogger<SignSendRequestViewModel> logger,
            IRequestService requestService,
            IFileProvider fileProvider,
            IStringLocalizer stringLocalizer,
            IViewNavigator viewNavigator,
            ITalnevoDialogManager dialogManager,
            DorteLorService caService,
            IAttachmentService attachmentService,
            IDocumentSigner documentSigner,
            IAuthenticationStateProvider authenticationStateProvider)
        {
            _logger = logger;
            _requestService = requestService;
            _fileProvider = fileProvider;
            _stringLocalizer = stringLocalizer;
            _viewNavigator = viewNavigator;
            _dialogManager = dialogManager;
            _caService = caService;
            _attachmentService = attachmentService;
            _documentSigner = documentSigner;
            _authenticationStateProvider = authenticationStateProvider;

            RequestAttachments = new ObservableCollectionEx<AttachmentViewModel>();

            // The data file is decoded as UTF-8 and its line endings are normalized to
            // Environment.NewLine before splitting, so a file saved with either CRLF or LF endings
            // yields one entry per line. A trailing line break still leaves an empty final entry.
            var languagesStringVal = System.Text.Encoding.UTF8
                .GetString(_fileProvider.ReadFile(KnownDataFile.CaBicaLanguages))
                .ReplaceLineEndings()
                .Split(Environment.NewLine);
            // InitAsync falls back to the first entry of Languages, so the file must list at least
            // one language or First() throws during initialization.
            Languages = LocalizableValue.GetLocalizedLanguages(languagesStringVal);
            Protocols = new ObservableCollectionEx<AttachmentViewModel>();

            InitCommands();
        }

        private readonly ILogger<SignSendRequestViewModel> _logger;

        private readonly IRequestService _requestService;
        private readonly IFileProvider _fileProvider;
        private readonly IStringLocalizer _stringLocalizer;
        private readonly IViewNavigator _viewNavigator;
        private readonly ITalnevoDialogManager _dialogManager;
        private readonly DorteLorService _caService;
        private readonly IAttachmentService _attachmentService;
        private readonly IDocumentSigner _documentSigner;
        private readonly IAuthenticationStateProvider _authenticationStateProvider;

        /// <summary>
        /// The request being edited, loaded in InitAsync. The commands and helpers all read it, and
        /// every attachment edit goes into its Attachments list, which the view collections only
        /// mirror.
        /// </summary>
        private RequestModel _request = null!;

        private bool _elDocInfoIsVisible;

        public bool ElDocInfoIsVisible
        {
            get => _elDocInfoIsVisible;
            // SetProperty raises change notification only when the value actually changes, which
            // is what the show/hide toggle relies on.
            set => SetProperty(ref _elDocInfoIsVisible, value);
        }

        /// <summary>
        /// Rows for request attachments, rebuilt from _request.Attachments by
        /// InitRequestAttachments. Empty optional rows added by AddOptionalAttachmentAsync exist
        /// only here until a file is chosen for them.
        /// </summary>
        public ObservableCollectionEx<AttachmentViewModel> RequestAttachments { get; set; }

        private bool _canAddOptionalAttachment;
        /// <summary>
        /// Set true by InitAsync. The actual upper limit on optional rows is checked in
        /// IsOptionalAttachmentCountSuitable when the add command runs.
        /// </summary>
        public bool CanAddOptionalAttachment
        {
            get => _canAddOptionalAttachment;
            set => SetProperty(ref _canAddOptionalAttachment, value);
        }

        private bool _protocolInfoIsVisible;
        public bool ProtocolInfoIsVisible
        {
            get => _protocolInfoIsVisible;
            set => SetProperty(ref _protocolInfoIsVisible, value);
        }

        /// <summary>
        /// Selectable protocol languages, filled by both constructors. InitAsync uses the Value of
        /// the first entry as the default when the request has no saved language.
        /// </summary>
        public LocalizableValue<CultureInfo>[] Languages { get; set; } = null!;

        private CultureInfo? _protocolLanguage;
        /// <summary>
        /// Setting a language stores it and then starts ResetProtocolAfterLangChangeAsync, which
        /// compares it with the language saved on the request. The call is not awaited, so the
        /// setter returns before the reset finishes, and errors are handled inside that method. The
        /// reset reads _request, so the request must already be loaded.
        /// </summary>
        public CultureInfo? ProtocolLanguage
        {
            get => _protocolLanguage;
            set {
                SetProperty(ref _protocolLanguage, value);
                ResetProtocolAfterLangChangeAsync();
            }
        }

        /// <summary>
        /// Protocol rows. InitProtocolsAsync puts at most one entry here: the first Protocol
        /// attachment of the request.
        /// </summary>
        public ObservableCollectionEx<AttachmentViewModel> Protocols { get; set; }

        private bool _canEditRequest;

        /// <summary>
        /// Indikátor, zda má OP právo upravit žádost, Žádost ještě nebyla odeslána.
        /// </summary>
        public bool CanEditRequest
        {
            get => _canEditRequest;
            set => SetProperty(ref _canEditRequest, value);
        }

        #region Commands
        /// <summary>
        /// The command properties are declared with null! because only the service constructor
        /// assigns them, through InitCommands.
        /// </summary>
        public ICommand ShowHideElDocInfoCommand { get; set; } = null!;
        public ICommand ShowHideProtocolInfoCommand { get; set; } = null!;
        public ICommand GoBackCommand { get; set; } = null!;
        public ICommand SignAndSendCommand { get; set; } = null!;
        public ICommand PreviewAttachmentOrProtocolCommand { get; set; } = null!;
        public ICommand AddOptionalAttachmentCommand { get; set; } = null!;
        public ICommand GetAttachmentFromFileCommand { get; set; } = null!;
        public ICommand GetAttachmentUsingScanCommand { get; set; } = null!;
        public ICommand DeleteAttachmentCommand { get; set; } = null!;

        /// <summary>
        /// MemberNotNull tells the nullable analysis that each listed command is assigned once this
        /// method returns. This lets the constructor that calls it pass without warnings.
        /// </summary>
        [MemberNotNull(
            nameof(ShowHideElDocInfoCommand),
            nameof(ShowHideProtocolInfoCommand),
            nameof(GoBackCommand),
            nameof(SignAndSendCommand),
            nameof(PreviewAttachmentOrProtocolCommand),
            nameof(AddOptionalAttachmentCommand),
            nameof(GetAttachmentFromFileCommand),
            nameof(GetAttachmentUsingScanCommand),
            nameof(DeleteAttachmentCommand)
        )]
        private void InitCommands()
        {
            // Synchronous toggles use RelayCommand, and everything that awaits dialogs or services
            // uses AsyncRelayCommand. The generic commands receive the AttachmentViewModel of the
            // row the view passes as parameter, which can be null.
            ShowHideElDocInfoCommand = new RelayCommand(ShowHideElDocInfo);
            ShowHideProtocolInfoCommand = new RelayCommand(ShowHideProtocolInfo);
            GoBackCommand = new AsyncRelayCommand(GoBackAsync);
            SignAndSendCommand = new AsyncRelayCommand(SignAndSendAsync);
            PreviewAttachmentOrProtocolCommand = new AsyncRelayCommand<AttachmentViewModel>(PreviewAttachmentOrProtocolAsync);
            AddOptionalAttachmentCommand = new AsyncRelayCommand(AddOptionalAttachmentAsync);
            GetAttachmentFromFileCommand = new AsyncRelayCommand<AttachmentViewModel>(GetAttachmentFromFileAsync);
            GetAttachmentUsingScanCommand = new AsyncRelayCommand<AttachmentViewModel>(GetAttachmentUsingScanAsync);
            DeleteAttachmentCommand = new AsyncRelayCommand<AttachmentViewModel>(DeleteAttachmentAsync);
        }

        private void ShowHideElDocInfo()
        {
            ElDocInfoIsVisible = !ElDocInfoIsVisible;
        }

        private void ShowHideProtocolInfo()
        {
            ProtocolInfoIsVisible = !ProtocolInfoIsVisible;
        }

        /// <summary>
        /// Asks the request service for the route before this step and navigates there. A null
        /// route only logs a warning and leaves the user on this page, and any exception is logged
        /// and its message shown inside the localized go-back error text.
        /// </summary>
        private async Task GoBackAsync()
        {
            try
            {
                var route = _requestService.GetPreviousRoute(_request);

                if (route is null)
                {
                    _logger.LogWarning("Request {CaRequestId} does not have previous step", _request.MasterRequestCaId);
                    return;
                }

                _viewNavigator.NavigateTo(route);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Request {CaRequestId} | GoBackAsync FAILED!!!", _request.MasterRequestCaId);
                await _dialogManager.ShowErrorDialogAsync(
                    _stringLocalizer["Error"],
                    string.Format(_stringLocalizer["Navigation_GoBack_ErrorMessage"], ex.Message),
                    _stringLocalizer["OK"]);
            }
        }

        /// <summary>
        /// Runs the send pipeline in a fixed order, each stage in its own try block so that a
        /// failure shows a stage-specific message and stops before later stages. The stages are:
        /// required files present, files previewed and confirmed, optional files zipped, documents
        /// signed, request sent to storage and CA, then navigation to the next step. A request that
        /// is already sent skips everything and only advances.
        /// </summary>
        private async Task SignAndSendAsync()
        {
            if (_request.IsSent)
            {
                await GoNextAsync();
                return;
            }

            try
            {
                // CheckAttachmentsFilled looks only at required rows. If one of them has no data,
                // the user gets an info dialog and nothing else happens.
                if (!CheckAttachmentsFilled())
                {
                    await _dialogManager.ShowInfoDialogAsync(
                                             _stringLocalizer["DialogTitle_Informace"],
                                             _stringLocalizer["SignSendRequestViewModel_CantSendRequestWithoutRequiredAttachments"],
                                             _stringLocalizer["DialogBtn_Understand"]);
                    return;
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Request {CaRequestId} | Error occured while checking attachments!", _request.MasterRequestCaId);
                await _dialogManager.ShowErrorDialogAsync(
                    _stringLocalizer["Error"],
                    _stringLocalizer["DialogBtn_Understand"],
                    _stringLocalizer.Get(
                        "SignSendRequestViewModel_SignAndSendAsync_IsFilledCheckFailed",
                        Environment.NewLine),
                    _stringLocalizer["SignSendRequestViewModel_ErrDetail"],
                    new StyleableString(exception.Message, StyleableString.FontWeight.Bold));
                return;
            }

            // One wait dialog is shared by all later stages. Each stage rewrites its Message to
            // show progress, and the using declaration closes it on every early return.
            using var waitDlg = await _dialogManager.ShowDisposableWaitDialogAsync(
                c =>
                {
                    c.Title = _stringLocalizer["PleaseWait"];
                    c.Message = _stringLocalizer["SignSendRequestViewModel_SignAndSendAsync_CheckingAttachments"];
                });

            try
            {
                // Returns false when the operator declines one of the preview confirmations. An
                // info dialog has already been shown in that case, so sending stops with only a
                // log entry.
                if (!await CheckAllAttachmentsAreSeenOrShowAsync(waitDlg))
                {
                    _logger.LogInformation("Request {CaRequestId} | One of required was not confirmed in preview. Cannot continue in SignAndSendAsync", _request.MasterRequestCaId);
                    return;
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Request {CaRequestId} | Error occured while checking attachments for preview and diplaying not previewed!", _request.MasterRequestCaId);
                await _dialogManager.ShowErrorDialogAsync(
                    _stringLocalizer["Error"],
                    _stringLocalizer["DialogBtn_Understand"],
                    _stringLocalizer.Get(
                        "SignSendRequestViewModel_SignAndSendAsync_IsSeenCheckFailed",
                        Environment.NewLine),
                    _stringLocalizer["SignSendRequestViewModel_ErrDetail"],
                    new StyleableString(exception.Message, StyleableString.FontWeight.Bold));
                return;
            }

            try
            {
                // Zipping comes before signing so that the AttachmentsInZip entry already exists
                // in the request when SignAttachmentsAndProtocolsAsync looks for it.
                await TryCreateZipAsync(waitDlg);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Request {CaRequestId} | Error occured while creating zip file from optional attachments!", _request.MasterRequestCaId);
                await _dialogManager.ShowErrorDialogAsync(
                    _stringLocalizer["Error"],
                    _stringLocalizer["DialogBtn_Understand"],
                    _stringLocalizer.Get(
                        "SignSendRequestViewModel_SignAndSendAsync_ZipCreationFailed",
                        Environment.NewLine),
                    _stringLocalizer["SignSendRequestViewModel_ErrDetail"],
                    new StyleableString(ex.Message, StyleableString.FontWeight.Bold));
                return;
            }

            try
            {
                // Signing is skipped inside the method when the request state is already past
                // AttachmentsSigned. Pressing send again after a failed send therefore does not
                // sign a second time, unless an edit has reset the state.
                await SignAttachmentsAndProtocolsAsync(waitDlg);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Request {CaRequestId} | Error occured while signing attachments and protocols!", _request.MasterRequestCaId);
                await _dialogManager.ShowErrorDialogAsync(
                    _stringLocalizer["Error"],
                    _stringLocalizer["DialogBtn_Understand"],
                    _stringLocalizer.Get(
                        "SignSendRequestViewModel_SignAndSendAsync_SignFailed",
                        Environment.NewLine),
                    _stringLocalizer["SignSendRequestViewModel_ErrDetail"],
                    new StyleableString(ex.Message, StyleableString.FontWeight.Bold));
                return;
            }

            try
            {
                _logger.LogInformation("Request {CaRequestId} | Sending request to CA...", _request.MasterRequestCaId);
                waitDlg.Message = _stringLocalizer["SignSendRequestViewModel_SendingRequest"];

                // Requests whose selected pay parent is electronic are first sent to storage. The
                // CA send then runs only if the storage send did not throw.
                if (_request.SelectedPayParent.IsElectronicPayParent())
                {
                    _logger.LogInformation("Request {CaRequestId} | Sending request on Storage...", _request.MasterRequestCaId);
                    await _caService.SendRequestOnStorageAsync(_request);
                }

                _logger.LogInformation("Request {CaRequestId} | Sending request on CA...", _request.MasterRequestCaId);
                await _caService.SendRequestOnCaAsync(_request);

                _logger.LogInformation("Request {CaRequestId} | Sending request to CA was successful", _request.MasterRequestCaId);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Request {CaRequestId} | Error occured while sending request to CA!", _request.MasterRequestCaId);
                await _dialogManager.ShowErrorDialogAsync(
                    _stringLocalizer["Error"],
                    _stringLocalizer["DialogBtn_Understand"],
                    _stringLocalizer.Get(
                        "SignSendRequestViewModel_SignAndSendAsync_SendFailed",
                        Environment.NewLine),
                    _stringLocalizer["SignSendRequestViewModel_ErrDetail"],
                    new StyleableString(ex.Message, StyleableString.FontWeight.Bold));
                return;
            }

            // The wait dialog is closed explicitly before GoNextAsync navigates away from this
            // page.
            waitDlg.Dispose();
            await GoNextAsync();
        }

        /// <summary>
        /// Wraps PreviewAttachmentAsync in its own wait dialog. That method shows its own errors,
        /// so this catch mainly sees failures in opening the wait dialog itself.
        /// </summary>
        private async Task PreviewAttachmentOrProtocolAsync(AttachmentViewModel? attachmentVM)
        {
            try
            {
                using var waitDialog = await _dialogManager.ShowDisposableWaitDialogAsync(
                    c =>
                    {
                        c.Title = _stringLocalizer["PleaseWait"];
                        c.Message = _stringLocalizer["SignSendRequestViewModel_PreviewAttachmentOrProtocolAsync_ShowingPreview"];
                    });

                await PreviewAttachmentAsync(attachmentVM, waitDialog);
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Request {CaRequestId} | PreviewAttachmentOrProtocolAsync FAILED!!!", _request.MasterRequestCaId);
                await _dialogManager.ShowErrorDialogAsync(
                    _stringLocalizer["Error"],
                    _stringLocalizer["DialogBtn_Understand"],
                    _stringLocalizer.Get(
                        _stringLocalizer["SignSendRequestViewModel_ViewPreviewFailed"],
                        Environment.NewLine),
                    _stringLocalizer["SignSendRequestViewModel_ErrDetail"],
                    new StyleableString(exception.Message, StyleableString.FontWeight.Bold));
            }
        }

        /// <summary>
        /// Adds an empty optional row to the view if the limit configured on the request allows
        /// another one. A missing or non-numeric limit makes the check throw, which ends in the
        /// generic failure dialog.
        /// </summary>
        private async Task AddOptionalAttachmentAsync()
        {
            try
            {
                _logger.LogInformation("Request {CaRequestId} | Adding optional attachment field into GUI...", _request.MasterRequestCaId);

                // maxAttCount is the configured limit and is passed into the localized message so
                // the user sees the number.
                if (!IsOptionalAttachmentCountSuitable(out var maxAttCount))
                {
                    _logger.LogInformation("Request {CaRequestId} | Too many optional attachments", _request.MasterRequestCaId);

                    await _dialogManager.ShowErrorDialogAsync(
                        _stringLocalizer.Get(
                            "SignSendRequestViewModel_AddOptionalAttachmentAsync_MaxOptionalAttachmentCountReached",
                            maxAttCount));
                    return;
                }

                // The new row has no file, so it is not added to _request.Attachments. It becomes
                // part of the request only once GetAttachmentFromFileAsync stores a file for it.
                RequestAttachments.Add(new AttachmentViewModel(
                    new Attachment((AttachmentFile?)null, AttachmentType.Optional)));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Request {CaRequestId} | AddOptionalAttachmentAsync FAILED!!!", _request.MasterRequestCaId);
                await _dialogManager.ShowErrorDialogAsync(
                    _stringLocalizer["Error"],
                    _stringLocalizer["DialogBtn_Understand"],
                    _stringLocalizer.Get(
                        _stringLocalizer["SignSendRequestViewModel_AddOptionalAttachment_Failed"],
                        Environment.NewLine),
                    _stringLocalizer["SignSendRequestViewModel_ErrDetail"],
                    new StyleableString(ex.Message, StyleableString.FontWeight.Bold));
            }
        }

        /// <summary>
        /// Lets the user pick one PDF, image or other file for a row and checks its size against
        /// the limit configured on the request. The row's attachment is replaced with a copy
        /// holding the file and the request is saved. The row is then refreshed to show the new
        /// file as previewable but not yet seen.
        /// </summary>
        private async Task GetAttachmentFromFileAsync(AttachmentViewModel? attachmentVM)
        {
            try
            {
                if (attachmentVM is null)
                {
                    return;
                }

                _logger.LogInformation("Request {CaRequestId} | Getting attachment data using open file fialog for attachment {AttachmentType}", _request.MasterRequestCaId, attachmentVM.Attachment.Type);

                // The dialog id is built from the class and method names, so it is the same on
                // every call from this method.
                var ofd = new OpenFileDialogOptions
                {
                    DialogId = nameof(SignSendRequestViewModel) + "_" + nameof(GetAttachmentFromFileAsync) + "_OFD",
                    AllowMultiple = false,
                    Filter = new[] {
                        new FileFilter(_stringLocalizer["SignSendRequestViewModel_GetAttachmentFromFileAsync_PdfFilter"],
                            "*.pdf"),
                        new FileFilter(_stringLocalizer["SignSendRequestViewModel_GetAttachmentFromFileAsync_ImageFilter"],
                            "*.jpg;*.jpeg;*.png"),
                        new FileFilter(
                            _stringLocalizer["FileFilter_AllFiles"],
                            "*.*")
                    },
                    Title = _stringLocalizer["SignSendRequestViewModel_GetAttachmentFromFileAsync_DialogTitle"]
                };

                var res = await _dialogManager.ShowOpenFileDialogAsync(ofd);

                // A null result means no file was chosen, and the row stays as it was.
                if (res is null)
                {
                    _logger.LogInformation("Request {CaRequestId} | No file returned from open file dialog. User probably cancelled dialog", _request.MasterRequestCaId);
                    return;
                }

                _logger.LogInformation("Request {CaRequestId} | File selected: {FileName}", _request.MasterRequestCaId, res);

                var fileData = await _fileProvider.ReadFileAsync(res);

                // The limit comes from the request's AdditionalData. See IsAttachmentSizeSuitable
                // for how it is scaled.
                if (!IsAttachmentSizeSuitable(fileData, out var maxSize))
                {
                    _logger.LogInformation("Request {CaRequestId} | Attachment file size is too big", _request.MasterRequestCaId);
                    await _dialogManager.ShowErrorDialogAsync(_stringLocalizer.Get(
                        "SignSendRequestViewModel_GetAttachmentFromFileAsync_AttachmentToBig",
                        maxSize));
                    return;
                }

                // The record copy keeps the Id and Type of the old attachment, so it replaces the
                // same entry. Clearing IsSeen and IsSigned forces the new file to be previewed and
                // signed again.
                var attachment = attachmentVM.Attachment with
                {
                    File = new AttachmentFile(new FileInfo(res), fileData),
                    IsSeen = false,
                    IsSigned = false,
                };
                // Moving the state back to AttachmentsSigned makes
                // SignAttachmentsAndProtocolsAsync run again on the next send. That method skips
                // signing only when the state is later than AttachmentsSigned.
                _request.State = RequestStep.AttachmentsSigned;

                // For an empty optional row the old attachment is not in the request, so
                // AddOrUpdateAttachmentAsync only appends the new one.
                await AddOrUpdateAttachmentAsync(attachment, attachmentVM.Attachment);

                if (attachment.Type == AttachmentType.Optional)
                {
                    // Changing an optional file makes any existing ZIP of optional files stale, so
                    // that ZIP is removed or emptied and unsigned.
                    await CheckAndResetZipAttachmentAfterOptionalAttachmentChange();
                }

                // The row is updated only after saving, so if saving throws the row keeps showing
                // its previous file.
                attachmentVM.Attachment = attachment;
                attachmentVM.CanSeePreview = true;
                attachmentVM.IsSeen = false;
                attachmentVM.FileName = attachment.File.Name;

                _logger.LogInformation("Request {CaRequestId} | Attachment Data successfully obtained", _request.MasterRequestCaId);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Request {CaRequestId} | GetAttachmentFromFileAsync FAILED!!!", _request.MasterRequestCaId);
                await _dialogManager.ShowErrorDialogAsync(
                    _stringLocalizer["Error"],
                    _stringLocalizer["DialogBtn_Understand"],
                    _stringLocalizer.Get(
                        _stringLocalizer["SignSendRequestViewModel_GetAttachmentFromFileAsync_Err"],
                        Environment.NewLine),
                    _stringLocalizer["SignSendRequestViewModel_ErrDetail"],
                    new StyleableString(ex.Message, StyleableString.FontWeight.Bold));
            }
        }

        /// <summary>
        /// Scanning is not offered here. The command only shows an information dialog and leaves
        /// the row and the request unchanged.
        /// </summary>
        private async Task GetAttachmentUsingScanAsync(AttachmentViewModel? attachmentViewModel)
        {
            try
            {
                await _dialogManager.ShowInfoDialogAsync(
                    _stringLocalizer["DialogTitle_Informace"],
                    _stringLocalizer["SignSendRequestViewModel_GetAttachmentUsingScanAsync_ScanNotSupported"],
                    _stringLocalizer["DialogBtn_Understand"]);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Request {CaRequestId} | GetAttachmentUsingScanAsync FAILED!!!", _request.MasterRequestCaId);
                await _dialogManager.ShowErrorDialogAsync(
                    _stringLocalizer["Error"],
                    _stringLocalizer["DialogBtn_Understand"],
                    _stringLocalizer.Get(
                        _stringLocalizer["SignSendRequestViewModel_GetAttachmentUsingScanAsync_Err"],
                        Environment.NewLine),
                    _stringLocalizer["SignSendRequestViewModel_ErrDetail"],
                    new StyleableString(ex.Message, StyleableString.FontWeight.Bold));
            }
        }

        /// <summary>
        /// Removes a row the user may delete. A row with data needs a yes/no confirmation and is
        /// also removed from the request, which is then saved. An empty row is removed only from
        /// the view.
        /// </summary>
        private async Task DeleteAttachmentAsync(AttachmentViewModel? attachmentViewModel)
        {
            try
            {
                if (attachmentViewModel is null)
                {
                    return;
                }

                _logger.LogInformation("Request {CaRequestId} | Try to delete attachment {attachmentType}...", _request.MasterRequestCaId, attachmentViewModel.Attachment.Type);

                // CanDeleteAttachment is decided by the row view model. When it is false, only an
                // info dialog is shown.
                if (!attachmentViewModel.CanDeleteAttachment)
                {
                    _logger.LogWarning("Request {CaRequestId} | Cannot delete mandatory attachment. Cancelling Delete attachment operation", _request.MasterRequestCaId);

                    await _dialogManager.ShowInfoDialogAsync(
                        _stringLocalizer["DialogTitle_Informace"],
                        _stringLocalizer["SignSendRequestViewModel_DeleteAttachmentAsync_CantDeleteRequiredAttachment"],
                        _stringLocalizer["DialogBtn_Understand"]);
                    return;
                }

                if (attachmentViewModel.CanSeePreview)
                {
                    _logger.LogInformation("Request {CaRequestId} | Attachment has data, asking for confirmation...", _request.MasterRequestCaId);

                    if (!await _dialogManager.ShowQuestionDialogAsync(
                        _stringLocalizer["SignSendRequestViewModel_DeleteAttachmentAsync_DialogTitle"],
                        _stringLocalizer["SignSendRequestViewModel_DeleteAttachmentAsync_ConfirmDeleteMessage"],
                        _stringLocalizer["Dialog_Yes"],
                        _stringLocalizer["Dialog_No"]))
                    {
                        _logger.LogInformation("Request {CaRequestId} | User canceled deletion", _request.MasterRequestCaId);
                        return;
                    }

                    _logger.LogInformation("Request {CaRequestId} | User confirmed deletion", _request.MasterRequestCaId);
                }

                _logger.LogInformation("Request {CaRequestId} | Deleting attachment from GUI...", _request.MasterRequestCaId);

                // The request entry is looked up by Id. An empty row, or one not stored in the
                // request, yields null and the request is left untouched.
                var att = _request.Attachments.FirstOrDefault(x => x.Id == attachmentViewModel.Attachment.Id);

                if (attachmentViewModel.CanSeePreview && att is not null)
                {
                    _request.Attachments.Remove(att);
                    // Removing an attachment can leave the optional-files ZIP stale or without any
                    // optional file, so the ZIP is reset or removed before the request is saved.
                    await CheckAndResetZipAttachmentAfterOptionalAttachmentChange();
                    await _requestService.UpdateRequestAsync(_request);
                }

                // The row is removed from the view last, so a failure while saving leaves it
                // visible.
                RequestAttachments.Remove(attachmentViewModel);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Request {CaRequestId} | DeleteAttachmentAsync FAILED!!!", _request.MasterRequestCaId);
                await _dialogManager.ShowErrorDialogAsync(
                    _stringLocalizer["Error"],
                    _stringLocalizer["DialogBtn_Understand"],
                    _stringLocalizer.Get(
                        _stringLocalizer["SignSendRequestViewModel_DeleteAttachmentAsync_Err"],
                        Environment.NewLine),
                    _stringLocalizer["SignSendRequestViewModel_ErrDetail"],
                    new StyleableString(ex.Message, StyleableString.FontWeight.Bold));
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads the request by id and prepares the page: it records the actual state, sets the
        /// protocol language and flags, then builds the attachment and protocol rows. The order
        /// matters: the language setter and every later step read _request, and request-specific
        /// attachments must be added before InitRequestAttachments builds rows from the list.
        /// </summary>
        public async Task InitAsync(int requestId)
        {
            try
            {
                _request = ThrowHelper.OrThrow(await _requestService.GetRequestAsync(requestId));
                // ActualState is capped at QesOrFullPowerReceived. A stored State at or beyond
                // that step is recorded as QesOrFullPowerReceived, and an earlier State is copied
                // unchanged; the comparison uses the integer values of the enum.
                _request.ActualState = (int)_request.State >= (int)RequestStep.QesOrFullPowerReceived
                    ? RequestStep.QesOrFullPowerReceived
                    : _request.State;
                await _requestService.UpdateRequestAsync(_request);

                // Falls back to the first configured language when the request has none saved. The
                // assignment runs the reset check, which returns early when the value matches the
                // saved language.
                ProtocolLanguage = _request.DocumentantionLanguage ?? Languages.First().Value;
                CanAddOptionalAttachment = true;
                // Editing is allowed only while the request has not been sent.
                CanEditRequest = _request.IsNotSent;

                await InitRequestSpecificAttachment();
                InitRequestAttachments();
                await InitProtocolsAsync();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while initializing view model");
                await _dialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["ViewInitError"]);
            }
        }

        /// <summary>
        /// Lets the request service advance the request, then navigates to the route it returns.
        /// Errors are logged and shown, and the user stays on this page.
        /// </summary>
        private async Task GoNextAsync()
        {
            try
            {
                _logger.LogInformation("Request {CaRequestId} | Navigating to next step...", _request.MasterRequestCaId);

                var nextRoute = await _requestService.AdvanceRequestAsync(_request);
                _viewNavigator.NavigateTo(nextRoute);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Request {CaRequestId} | Error occured while navigating on next step", _request.MasterRequestCaId);
                await _dialogManager.ShowErrorDialogAsync(
                    _stringLocalizer["Error"],
                    _stringLocalizer["DialogBtn_Understand"],
                    _stringLocalizer.Get(_stringLocalizer["SignSendRequestViewModel_SignAndSendAsync_Err"],
                        Environment.NewLine),
                    _stringLocalizer["SignSendRequestViewModel_ErrDetail"],
                    new StyleableString(ex.Message, StyleableString.FontWeight.Bold));
            }
        }

        /// <summary>
        /// For the ZerifikatAdvokat profile the request must contain an EmployeeConfirmation
        /// attachment. If none exists, an empty one is added and saved, so later loads find it and
        /// no duplicate is added.
        /// </summary>
        private async Task InitRequestSpecificAttachment()
        {
            var profile = ThrowHelper.OrThrow(_request.CertificateProfile);

            if (profile == Profile.ZerifikatAdvokat)
            {
                var eConfirmation = _request.Attachments.FirstOrDefault(x => x.Type == AttachmentType.EmployeeConfirmation);

                if (eConfirmation is null)
                {
                    _logger.LogInformation("Request {CaRequestId} | Employee confirmation attachment not found. Adding new attachment", _request.MasterRequestCaId);

                    eConfirmation = new Attachment(AttachmentFile.Empty, AttachmentType.EmployeeConfirmation);
                    _request.Attachments.Add(eConfirmation);

                    await _requestService.UpdateRequestAsync(_request);
                }
            }
        }

        /// <summary>
        /// Rebuilds the request attachment rows from scratch. Clearing first means that repeated
        /// calls, such as those from AddOrUpdateAttachmentAsync, do not duplicate rows. Rows that
        /// exist only in the view, such as empty optional rows, are not recreated.
        /// </summary>
        private void InitRequestAttachments()
        {
            RequestAttachments.Clear();

            _logger.LogInformation("Request {CaRequestId} | Initializing request attachments...", _request.MasterRequestCaId);

            var reqAttachment = _request.Attachments
                .Where(x => x.Type.IsRequestAttachment())
                .ToList();

            if (reqAttachment.Count > 0)
            {
                RequestAttachments.AddRange(reqAttachment.Select(x => new AttachmentViewModel(x)));

                _logger.LogInformation("Request {CaRequestId} | Found {AttachmentsCount} attachments", _request.MasterRequestCaId, RequestAttachments.Count);
            }
            else
            {
                _logger.LogWarning("Request {CaRequestId} | No attachments found for request", _request.MasterRequestCaId);
            }
        }

        /// <summary>
        /// Shows the request's protocol. When the request has none, it creates a Protocol
        /// attachment with a .pdf extension and no data, named from the CA request id.
        /// DownloadProtocolFromDorraviaAsync fills in its data later.
        /// </summary>
        private async Task InitProtocolsAsync()
        {
            Protocols.Clear();

            var protocol = _request.Attachments.FirstOrDefault(x => x.Type == AttachmentType.Protocol);

            if (protocol is not null)
            {
                Protocols.Add(new AttachmentViewModel(protocol));
                return;
            }

            var newProtocol = new Attachment(new AttachmentFile("RequestProtocol_" + _request.MasterRequest.RequestInfo.CaRequestId, ".pdf"), AttachmentType.Protocol);
            // If the stored entry still has Id 0, AddOrUpdateAttachmentAsync calls back into this
            // method, which then finds the protocol and adds its row.
            await AddOrUpdateAttachmentAsync(newProtocol);
        }

        /// <summary>
        /// Fetches the protocol document online, stores its file into the request's existing
        /// protocol entry, and marks the row as previewable.
        /// </summary>
        private async Task DownloadProtocolFromDorraviaAsync(AttachmentViewModel attachmentVM, IWaitDialog waitDialog)
        {
            // The request is given the currently selected language before it is passed to the
            // download call.
            _request.DocumentantionLanguage = ProtocolLanguage;
            waitDialog.Message = _stringLocalizer["SignSendRequestViewModel_InitAsync_DownloadingProtocol"];

            var protocolWithData = await _caService.GetOnlineProtocolFromBicaAsync(_request, BicaProtocolType.Initial, true);

            _logger.LogInformation("Request {CaRequestId} | Protocol downloaded from DORRAVIA. Updating request model", _request.MasterRequestCaId);

            // The protocol is looked up again in the request by Id and only its File is replaced.
            // IsSeen and IsSigned keep the values they had on the stored entry.
            var updatedProtocol = ThrowHelper.OrThrow(_request.Attachments.FirstOrDefault(x => x.Id == attachmentVM.Attachment.Id))
                with { File = protocolWithData.File };
            await AddOrUpdateAttachmentAsync(updatedProtocol, attachmentVM.Attachment);

            attachmentVM.Attachment = updatedProtocol;
            attachmentVM.CanSeePreview = true;

            _logger.LogInformation("Request {CaRequestId} | Request updated", _request.MasterRequestCaId);
        }

        /// <summary>
        /// Saves an attachment change. With no old attachment the new one is appended. Otherwise
        /// the entry with the old one's Id is removed, if present, and the new one is appended, so
        /// an updated entry moves to the end of the list. The whole request is saved every time.
        /// </summary>
        private async Task AddOrUpdateAttachmentAsync(Attachment newAttachment, Attachment? oldAttachment = null)
        {
            if (oldAttachment is null)
            {
                _logger.LogDebug("Request {CaRequestId} | Adding new attachment to request attachments collection", _request.MasterRequestCaId);
                _request.Attachments.Add(newAttachment);
            }
            else
            {
                var att = _request.Attachments.FirstOrDefault(x => x.Id == oldAttachment.Id);
                if (att is not null)
                {
                    _logger.LogInformation("Request {CaRequestId} | Updating attachment {AttachmentName} in request attachment collection", _request.MasterRequestCaId, att.File.Name);
                    _request.Attachments.Remove(att);
                }
                else
                {
                    _logger.LogInformation("Request {CaRequestId} | Adding new attachment to request attachments collection\"", _request.MasterRequestCaId);
                }

                _request.Attachments.Add(newAttachment);
            }

            await _requestService.UpdateRequestAsync(_request);

            // An Id of 0 triggers a rebuild of both view collections from the request list after
            // the save.
            if (newAttachment.Id == 0)
            {
                await InitProtocolsAsync();
                InitRequestAttachments();
            }
        }

        /// <summary>
        /// Returns false as soon as a required row has no previewable data. An empty collection, or
        /// one with no required rows, passes.
        /// </summary>
        private bool CheckAttachmentsFilled()
        {
            foreach (var att in RequestAttachments)
            {
                if (att.IsRequired && !att.CanSeePreview)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Shows a document for a row. A request attachment without data only gets an info dialog,
        /// and a protocol without data is downloaded first. An already seen document opens in a
        /// plain preview; otherwise a confirm dialog opens, and a yes answer stores IsSeen on both
        /// the request and the row. Errors are shown here and not rethrown, so callers learn the
        /// outcome only from the row's IsSeen.
        /// </summary>
        private async Task PreviewAttachmentAsync(AttachmentViewModel? attachmentVM, IWaitDialog waitDialog)
        {
            try
            {
                _logger.LogInformation("Request {CaRequestId} | PreviewAttachmentOrProtocolAsync()...", _request.MasterRequestCaId);

                if (attachmentVM is null)
                {
                    _logger.LogWarning("Request {CaRequestId} | Attachment was not passed by View", _request.MasterRequestCaId);
                    return;
                }

                // The type check separates request attachments, which the user must supply, from
                // the protocol, which can be downloaded.
                if (attachmentVM.Attachment.Type.IsRequestAttachment() && !attachmentVM.CanSeePreview)
                {
                    _logger.LogWarning("Request {CaRequestId} | Attachment {AttachmentType} has no data to preview", _request.MasterRequestCaId, attachmentVM.Attachment.Type);

                    await _dialogManager.ShowInfoDialogAsync(
                        _stringLocalizer["DialogTitle_Informace"],
                        _stringLocalizer["SignSendRequestViewModel_PreviewAttachmentOrProtocolAsync_CantDisplayWithoutData"],
                        _stringLocalizer["DialogBtn_Understand"]);
                    return;
                }

                if (attachmentVM.Attachment.Type == AttachmentType.Protocol && !attachmentVM.CanSeePreview)
                {
                    _logger.LogInformation("Request {CaRequestId} | Trying to display protocol preview, but it is not available. Downloading from DORRAVIA...", _request.MasterRequestCaId);

                    await DownloadProtocolFromDorraviaAsync(attachmentVM, waitDialog);
                }

                _logger.LogInformation("Request {CaRequestId} | Displaying preview", _request.MasterRequestCaId);

                // The path the preview dialog opens is obtained from the attachment as the row
                // currently holds it.
                var filePath = _attachmentService.GetPreviewDocument(attachmentVM.Attachment);

                waitDialog.Message = _stringLocalizer["SignSendRequestViewModel_PreviewAttachmentOrProtocolAsync_ShowingPreview"];

                if (attachmentVM.Attachment.IsSeen)
                {
                    await _dialogManager.ShowDocumentPreviewDialogAsync(
                        _stringLocalizer["DocPreviewDialog_Title"],
                        _stringLocalizer["DocPreviewDialog_PrintBtnText"],
                        _stringLocalizer["OK"],
                        filePath);
                }
                else
                {
                    // The first tuple value is discarded. Only the confirmation flag decides
                    // whether the document counts as seen.
                    var (_, isConfirmed) = await _dialogManager.ShowDocumentPreviewDialogAsync(
                        _stringLocalizer["DocPreviewDialog_Title"],
                        _stringLocalizer["DocPreviewDialog_ConfirmInfoMessage"],
                        _stringLocalizer["DocPreviewDialog_PrintBtnText"],
                        _stringLocalizer["Dialog_Yes"],
                        _stringLocalizer["Dialog_No"],
                        filePath);

                    if (isConfirmed)
                    {
                        _logger.LogInformation("Request {CaRequestId} | Document was confirmed by operator. Updating request attachment...", _request.MasterRequestCaId);

                        // The update starts from the request's stored entry rather than from the
                        // row's copy, so only IsSeen changes on what is saved.
                        var att = ThrowHelper.OrThrow(_request.Attachments.FirstOrDefault(x => x.Id == attachmentVM.Attachment.Id));
                        var updatedAttachment = att with { IsSeen = true };

                        await AddOrUpdateAttachmentAsync(updatedAttachment, att);
                        attachmentVM.SetIsSeen(updatedAttachment);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Request {CaRequestId} | PreviewAttachmentOrProtocolAsync FAILED!!!", _request.MasterRequestCaId);
                await _dialogManager.ShowErrorDialogAsync(
                    _stringLocalizer["Error"],
                    _stringLocalizer["DialogBtn_Understand"],
                    _stringLocalizer.Get(
                        _stringLocalizer["SignSendRequestViewModel_ViewPreviewFailed"],
                        Environment.NewLine),
                    _stringLocalizer["SignSendRequestViewModel_ErrDetail"],
                    new StyleableString(ex.Message, StyleableString.FontWeight.Bold));
            }
        }

        /// <summary>
        /// Tato metoda zkontroluje, zda všechny povinné přílohy byly zobrazeny.
        /// Pokud příloha nebyla zobrazena, zobrazí se její náhled k potvrzení.
        /// Protokoly bez dat se před zobrazením stáhnou.
        /// </summary>
        private async Task<bool> CheckAllAttachmentsAreSeenOrShowAsync(IWaitDialog waitDialog)
        {
            _logger.LogInformation("Request {CaRequestId} | Checking whether all attachments were seen", _request.MasterRequestCaId);

            _logger.LogInformation("Request {CaRequestId} | Checking request attachments...", _request.MasterRequestCaId);
            foreach (var attachment in RequestAttachments)
            {
                // Optional rows are skipped because they are sent inside the ZIP, which
                // TryCreateZipAsync stores with IsSeen already set.
                if (attachment.Attachment.Type == AttachmentType.Optional || attachment.Attachment.IsSeen)
                {
                    continue;
                }

                // A non-required row whose file exists but holds zero bytes has nothing to confirm
                // and is skipped. A row whose File is null does not match the pattern and goes on
                // to the preview.
                if (!attachment.IsRequired
                    && attachment.Attachment.File is { } file
                    && file.Data.Length == 0)
                {
                    continue;
                }

                _logger.LogInformation("Request {CaRequestId} | Attachment {AttachmentType} is not seen. Trying to show preview", _request.MasterRequestCaId, attachment.Attachment.Type);
                await PreviewAttachmentAsync(attachment, waitDialog);

                // The row is checked rather than its attachment, because PreviewAttachmentAsync
                // records a confirmation on the row through SetIsSeen.
                if (!attachment.IsSeen)
                {
                    await _dialogManager.ShowInfoDialogAsync(
                        _stringLocalizer["DialogTitle_Informace"],
                        _stringLocalizer["SignSendRequestViewModel_CheckAllAttachmentsAreSeenOrShowAsync_AttachmentNotConfirmed"],
                        _stringLocalizer["DialogBtn_Understand"]);
                    return false;
                }
            }

            _logger.LogInformation("Request {CaRequestId} | All request attachments are seen", _request.MasterRequestCaId);


            _logger.LogInformation("Request {CaRequestId} | Checking protocols...", _request.MasterRequestCaId);
            foreach (var attachment in Protocols)
            {
                // A protocol without data is downloaded here even if it is already marked seen, so
                // the signing stage gets its content.
                if (attachment.Attachment.File is { } file && file.Data.Length == 0)
                {
                    _logger.LogInformation("Request {CaRequestId} | Protocol {AttachmentType} is not downloaded. Trying to download document", _request.MasterRequestCaId, attachment.Attachment.Type);
                    await DownloadProtocolFromDorraviaAsync(attachment, waitDialog);
                }

                if (attachment.Attachment.IsSeen)
                {
                    continue;
                }

                _logger.LogInformation("Request {CaRequestId} | Protocol {AttachmentType} is not seen. Trying to show preview", _request.MasterRequestCaId, attachment.Attachment.Type);
                await PreviewAttachmentAsync(attachment, waitDialog);

                // A declined protocol preview stops sending with its own message, separate from
                // the one for request attachments.
                if (!attachment.IsSeen)
                {
                    await _dialogManager.ShowInfoDialogAsync(
                        _stringLocalizer["DialogTitle_Informace"],
                        _stringLocalizer["SignSendRequestViewModel_CheckAllAttachmentsAreSeenOrShowAsync_ProtocolNotConfirmed"],
                        _stringLocalizer["DialogBtn_Understand"]);
                    return false;
                }
            }

            _logger.LogInformation("Request {CaRequestId} | All protocols are seen", _request.MasterRequestCaId);

            return true;
        }

        /// <summary>
        /// Packs every optional row that has data into one ZIP through the attachment service and
        /// stores it as the request's AttachmentsInZip entry. Nothing is created when no optional
        /// row has data. A null result from the service only logs a warning, and sending continues.
        /// </summary>
        private async Task TryCreateZipAsync(IWaitDialog waitDialog)
        {
            _logger.LogInformation("Request {CaRequestId} | Trying to create ZIP from attachments", _request.MasterRequestCaId);
            // The property pattern needs a non-null File whose data is longer than zero bytes, so
            // empty optional rows and rows without a file are left out.
            var optionalAtts = RequestAttachments
                .Where(x => x is { Attachment: { Type: AttachmentType.Optional, File.Data.Length: > 0 } })
                .ToList();

            if (optionalAtts.Count <= 0)
            {
                _logger.LogInformation("Request {CaRequestId} | No optional attachments found. Skipping ZIP creation", _request.MasterRequestCaId);
                return;
            }

            _logger.LogInformation("Request {CaRequestId} | Creating ZIP from optional attachments...", _request.MasterRequestCaId);
            waitDialog.Message = _stringLocalizer["SignSendRequestViewModel_TryCreateZipAsync_WaitDialogMessage"];

            var zipFile = await _attachmentService.ZipAttachmentsAsync(
                optionalAtts.Select(x => x.Attachment).ToList());

            if (zipFile is null)
            {
                _logger.LogWarning("Request {CaRequestId} | ZIP creation failed", _request.MasterRequestCaId);
                return;
            }

            _logger.LogInformation("Request {CaRequestId} | ZIP created. Adding ZIP to request attachments...", _request.MasterRequestCaId);

            var existingZip = _request.Attachments.FirstOrDefault(x => x.Type == AttachmentType.AttachmentsInZip);
            // The ZIP is marked seen when it is created, since its content is the optional files
            // the operator picked. Reusing the existing record keeps its Id, so
            // AddOrUpdateAttachmentAsync replaces it.
            var attachmentToSave = existingZip is not null
                ? existingZip with { File = zipFile, IsSeen = true }
                : new Attachment(zipFile, AttachmentType.AttachmentsInZip) { IsSeen = true };

            await AddOrUpdateAttachmentAsync(attachmentToSave, existingZip);
        }

        /// <summary>
        /// Uses the operator's qualified certificate to sign every request attachment that needs
        /// it, then the optional-files ZIP, then the protocol. Each stored entry is replaced with
        /// its signed copy, and the request is advanced at the end.
        /// </summary>
        private async Task SignAttachmentsAndProtocolsAsync(IWaitDialog waitDialog)
        {
            // Edits that change a file, the ZIP or the protocol language move State back to
            // AttachmentsSigned, which is what lets this method run again.
            if (_request.State > RequestStep.AttachmentsSigned)
            {
                _logger.LogInformation("Request {CaRequestId} | Attachments and protocols were already signed. Skipping", _request.MasterRequestCaId);
                return;
            }

            // A missing login or a missing qualified certificate throws. SignAndSendAsync then
            // shows the signing error and stops before anything is signed.
            var opraAuthState = _authenticationStateProvider.GetAuthenticationState();

            if (!opraAuthState.IsAuthenticated)
            {
                _logger.LogWarning("Request {CaRequestId} | User is not authenticated. Cannot sign attachments and protocols!", _request.MasterRequestCaId);
                throw new UnreachableException(_stringLocalizer["SignSendRequestViewModel_SignAttachmentsAndProtocolsAsync_OperatorNotLoggedIn"]);
            }

            var opraQualifiedCert = ThrowHelper.OrThrow(opraAuthState.CertificatePair).QualifiedCertificate;

            if (opraQualifiedCert is null)
            {
                _logger.LogWarning("Request {CaRequestId} | Qualified certificate is not present. Cannot sign attachments and protocols!", _request.MasterRequestCaId);
                throw new InvalidOperationException(_stringLocalizer["SignSendRequestViewModel_SignAttachmentsAndProtocolsAsync_OpraQcNotAvailable"]);
            }

            waitDialog.Message = _stringLocalizer["SignSendRequestViewModel_SignAttachmentsAndProtocolsAsync_WaitDialogMessage"];

            _logger.LogInformation("Request {CaRequestId} | Signing request attachments...", _request.MasterRequestCaId);
            foreach (var attachment in RequestAttachments)
            {
                // Same skip rules as the preview check: optional rows are covered by the ZIP,
                // already signed entries are left alone, and non-required rows with an empty file
                // are not signed.
                if (attachment.Attachment.Type == AttachmentType.Optional || attachment.Attachment.IsSigned)
                {
                    continue;
                }

                if (!attachment.IsRequired
                    && attachment.Attachment.File is { } file
                    && file.Data.Length == 0)
                {
                    continue;
                }

                // Each signed copy replaces the stored entry with the same Id before the next row
                // is signed, so a failure part way keeps the entries already signed.
                var signedAttachment = await SignSingleAttachment(attachment.Attachment, opraQualifiedCert);
                await AddOrUpdateAttachmentAsync(signedAttachment, attachment.Attachment);
            }

            _logger.LogInformation("Request {CaRequestId} | Request attachments signed", _request.MasterRequestCaId);

            _logger.LogInformation("Request {CaRequestId} | Trying to sign optional attachments ZIP...", _request.MasterRequestCaId);
            var optionalZip = _request.Attachments.FirstOrDefault(x => x.Type == AttachmentType.AttachmentsInZip);

            // optionalZip?.IsSigned == false is true only when a ZIP exists and is unsigned. With
            // no ZIP, the null comparison yields false.
            if (optionalZip?.IsSigned == false)
            {
                var zip = await SignSingleAttachment(optionalZip, opraQualifiedCert);
                await AddOrUpdateAttachmentAsync(zip, optionalZip);
                _logger.LogInformation("Request {CaRequestId} | Optional attachments ZIP signed", _request.MasterRequestCaId);
            }
            else
            {
                _logger.LogInformation("Request {CaRequestId} | Optional attachments ZIP is not present or is already signed", _request.MasterRequestCaId);
            }

            _logger.LogInformation("Request {CaRequestId} | Signing protocols...", _request.MasterRequestCaId);
            // Protocols already signed are skipped, and the rest are signed and stored the same
            // way as the attachments.
            foreach (var attachment in Protocols)
            {
                if (attachment.Attachment.IsSigned)
                {
                    continue;
                }

                var protocol = await SignSingleAttachment(attachment.Attachment, opraQualifiedCert);
                await AddOrUpdateAttachmentAsync(protocol, attachment.Attachment);
            }

            _logger.LogInformation("Request {CaRequestId} | Protocols signed", _request.MasterRequestCaId);

            // The request is advanced once signing is done, and the route this call returns is not
            // used here. GoNextAsync makes its own AdvanceRequestAsync call after sending.
            await _requestService.AdvanceRequestAsync(_request);
        }

        /// <summary>
        /// Chooses the signing format by file extension and returns a copy of the attachment with
        /// the result in SignedData and IsSigned set to true. The original File data is kept
        /// unchanged.
        /// </summary>
        private async Task<Attachment> SignSingleAttachment(Attachment attachment, X509Certificate2 signingCertificate)
        {
            byte[] signedData;
            // The comparison is an exact, case-sensitive string match. Only a lower-case .pdf
            // takes the PAdES branch, and anything else, including an upper-case extension or the
            // ZIP, is signed as CAdES.
            if (attachment.File.Extension == ".pdf")
            {
                _logger.LogInformation("Request {CaRequestId} | Signing PAdES-T attachment {AttachmentName}", _request.MasterRequestCaId, attachment.File.Name);
                signedData = await _documentSigner.SignPadesBBAndAddTimestampAsync(
                    attachment.File.Data.ToArray(),
                    signingCertificate);
            }
            else
            {
                _logger.LogInformation("Request {CaRequestId} | Signing CAdES-T attachment {AttachmentName}", _request.MasterRequestCaId, attachment.File.Name);
                signedData = await _documentSigner.SignCadesBBAndAddTimestampAsync(
                    attachment.File.Data.ToArray(),
                    signingCertificate);
            }

            _logger.LogInformation("Request {CaRequestId} | Attachment {AttachmentName} signed", _request.MasterRequestCaId, attachment.File.Name);

            return attachment with
            {
                SignedData = ImmutableArray.Create(signedData),
                IsSigned = true,
            };
        }

        /// <summary>
        /// Keeps the optional-files ZIP consistent after an optional attachment is added, replaced
        /// or deleted. With no optional attachment left in the request, the ZIP entry is removed.
        /// Otherwise it is emptied and unsigned so the next send rebuilds and signs it. Without a
        /// ZIP entry nothing changes.
        /// </summary>
        private async Task CheckAndResetZipAttachmentAfterOptionalAttachmentChange()
        {
            var zipAtt = _request.Attachments.FirstOrDefault(x => x.Type == AttachmentType.AttachmentsInZip);
            if (zipAtt is null)
            {
                return;
            }

            // The check reads the request list, not the view, so empty optional rows that exist
            // only in the view do not keep the ZIP.
            if (!_request.Attachments.Where(x => x.Type == AttachmentType.Optional).Any())
            {
                _logger.LogInformation("Request {CaRequestId} | No optional attachment available in attachment list. Removing zip attachment from request", _request.MasterRequestCaId);
                _request.Attachments.Remove(zipAtt);

                await _requestService.UpdateRequestAsync(_request);
            }
            else
            {
                _logger.LogInformation("Request {CaRequestId} | Resetting ZIP attachment after optional attachment change...", _request.MasterRequestCaId);

                // The new file keeps the ZIP's name and extension but has no data.
                // TryCreateZipAsync later finds this entry by type and reuses it.
                var updatedZip = zipAtt with { SignedData = null, IsSigned = false, File = new AttachmentFile(zipAtt.File.Name, zipAtt.File.Extension) };
                _request.State = RequestStep.AttachmentsSigned;
                await AddOrUpdateAttachmentAsync(updatedZip, zipAtt);

                _logger.LogInformation("Request {CaRequestId} | ZIP attachment resetted", _request.MasterRequestCaId);
            }
        }

        /// <summary>
        /// Runs when ProtocolLanguage is set. If the language differs from the one saved on the
        /// request, the saved language is updated and the stored protocol is emptied, unseen and
        /// unsigned. The next preview or send then downloads it again, and the row is set to
        /// unpreviewable to match.
        /// </summary>
        private async Task ResetProtocolAfterLangChangeAsync()
        {
            try
            {
                // Languages are compared by two-letter ISO name, so cs and cs-CZ count as the same
                // and no reset happens. Two null values also match.
                if (_request.DocumentantionLanguage?.TwoLetterISOLanguageName == ProtocolLanguage?.TwoLetterISOLanguageName)
                {
                    return;
                }

                _logger.LogInformation("Request {CaRequestId} | Resetting protocol after language change...", _request.MasterRequestCaId);

                _request.DocumentantionLanguage = ProtocolLanguage;

                var protocol = _request.Attachments.FirstOrDefault(x => x.Type == AttachmentType.Protocol);
                if (protocol is null)
                {
                    _logger.LogWarning("Request {CaRequestId} | Protocol not found in request. Skipping reset", _request.MasterRequestCaId);
                    return;
                }

                var updatedProtocol = protocol with
                {
                    File = protocol.File with { Data = ImmutableArray<byte>.Empty },
                    IsSeen = false,
                    IsSigned = false,
                };
                // The state only moves back, never forward, so protocol signing runs again on the
                // next send.
                if (_request.State > RequestStep.AttachmentsSigned)
                {
                    _request.State = RequestStep.AttachmentsSigned;
                }
                await AddOrUpdateAttachmentAsync(updatedProtocol, protocol);

                // The row is matched by the protocol's Id. Without a matching row, only the
                // request is changed.
                var protocolVM = Protocols.FirstOrDefault(x => x.Attachment.Id == protocol.Id);
                if (protocolVM is null)
                {
                    _logger.LogWarning("Request {CaRequestId} | Protocol not found in view model. Skipping attachment vm update", _request.MasterRequestCaId);
                    return;
                }

                protocolVM.Attachment = updatedProtocol;
                protocolVM.IsSeen = false;
                protocolVM.CanSeePreview = false;

                _logger.LogInformation("Request {CaRequestId} | Request protocol resetted", _request.MasterRequestCaId);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Request {CaRequestId} | Request protocol reset after language change failed", _request.MasterRequestCaId);
                await _dialogManager.ShowErrorDetailDialogAsync(
                    ex,
                    _stringLocalizer["SignSendRequestViewModel_ResetProtocolAfterLangChangeAsync_Failed"]);
            }
        }

        /// <summary>
        /// Checks a file's byte length against the request's MAX_DOCUMENT_SIZE value multiplied by
        /// 1000. For a stored value of 5 the limit is 5000 bytes, so 5000 bytes pass and 5001 fail.
        /// The raw value is returned for the error message, and a missing or non-numeric value
        /// throws.
        /// </summary>
        private bool IsAttachmentSizeSuitable(byte[] attachmentFileData, out int maxDocumentSize)
        {
            if (TryLoadAdditionalDataValue(AdditionalDataKeys.MAX_DOCUMENT_SIZE, out maxDocumentSize))
            {
                return attachmentFileData.Length <= maxDocumentSize * 1000;
            }

            throw new Exception(_stringLocalizer["SignSendRequestViewModel_HasAttachmentSuitableSize_ValueNotFound"]);
        }

        /// <summary>
        /// Allows another optional row while the number of optional rows is below
        /// OPTIONAL_FIELD_COUNT. With a value of 3, the add succeeds at 0, 1 or 2 optional rows and
        /// is refused at 3. Empty rows count too, because the view collection is what is counted.
        /// </summary>
        private bool IsOptionalAttachmentCountSuitable(out int optionalFieldCount)
        {
            if (TryLoadAdditionalDataValue(AdditionalDataKeys.OPTIONAL_FIELD_COUNT, out optionalFieldCount))
            {
                return RequestAttachments.Count(x => x.Attachment.Type == AttachmentType.Optional) < optionalFieldCount;
            }

            throw new Exception(_stringLocalizer["SignSendRequestViewModel_OptionalAttachmentCountCheck_ValueNotFound"]);
        }

        /// <summary>
        /// Reads an integer from the request's AdditionalData. A missing key, or text that
        /// int.TryParse cannot read, leaves value at 0 and returns false, which both callers turn
        /// into an exception.
        /// </summary>
        private bool TryLoadAdditionalDataValue(string key, out int value)
        {
            if (_request.AdditionalData.TryGetValue(key, out var valAsString) && int.TryParse(valAsString, out value))
            {
                return true;
            }

            value = 0;
            return false;
        }
        #endregion
    }
