/*
 * Drives the protocol printing step of a request. InitAsync loads the request by id, picks the
 * protocol language, sets and saves the request's ActualState, and fills Protocols with the
 * request's mandate protocol, creating and saving one when none exists. Print and preview first
 * fetch the protocol content through the CA service whenever the view model cannot show a preview,
 * and printing more than one copy also fetches a variant without sensitive data. Changing
 * ProtocolLanguage empties the stored protocol data and clears the view model flags, so the next
 * print or preview fetches it again in the new language. SendAsync requires every protocol to be
 * printed unless the QoL feature allows skipping, then sends the request to the CA. Only after a
 * successful send does it advance the request and navigate to the route that advancing returns.
 */
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Windows.Input;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using ValleTra.Abstractions;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ValleTra.Abstractions.Navigation;
using ValleTra.Routing;

using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Collections;
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.Attachments;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Guard;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace ZALBERIO.ViewModels.Request.CaProcessing
{
	/// <summary>
	/// The print, preview, navigation and CA send handlers catch their own exceptions, log them
	/// with the request's CA id and show an error dialog instead of rethrowing.
	/// </summary>
	public class PrintProtocolViewModel : ObservableObject
	{
		private readonly ILogger<PrintProtocolViewModel> _logger;
		private readonly IStringLocalizer _stringLocalizer;
		private readonly IRequestService _requestService;
		private readonly IDialogManager _dialogManager;
		private readonly ITalnevoDialogManager _talnevoDialogManager;
		private readonly IFileProvider _fileProvider;
		private readonly IPrintingService _printerService;
		private readonly DorteLorService _caService;
		private readonly IViewNavigator _viewNavigator;
		/// <summary>
		/// Read through CurrentValue on every send, so a change to the Features options takes
		/// effect at the next SendAsync without rebuilding the view model.
		/// </summary>
		private readonly IOptionsMonitor<Features> _features;

		/// <summary>
		/// Null until InitAsync has loaded it; every handler dereferences Request, so the commands
		/// depend on InitAsync having run first.
		/// </summary>
		private RequestModel _request;
		private bool _IsInfoVisible;
		/// <summary>
		/// Backing field of ProtocolLanguage; its two-letter ISO name is compared with the
		/// request's documentation language to decide whether the protocol must be reset.
		/// </summary>
		private CultureInfo _protocolLanguage;

		#region Constructors
		/// <summary>
		/// Fills Languages with three cultures and Protocols with two sample mandate protocols of
		/// three bytes each; it does not call InitCommands, so the command properties stay unset
		/// here.
		/// </summary>
		public PrintProtocolViewModel()
		{
			ThrowHelper.EnsureDesignTime();
			string[] langs = { "cs", "sk", "en" };
			Languages = LocalizableValue.FromStringsToCultureInfo(langs, "Language_");
			ObservableCollectionEx<AttachmentViewModel> protocols = new ObservableCollectionEx<AttachmentViewModel>();
			protocols.Add(new(new(new("Protokol", ".pdf", [1, 2, 3]), AttachmentType.MandateProtocol)));
			protocols.Add(new(new(new("Protokol2", ".pdf", [1, 2, 3]), AttachmentType.MandateProtocol)));
			Protocols = protocols;
		}

		public PrintProtocolViewModel(
			ILogger<PrintProtocolViewModel> logger,
			IStringLocalizer stringLocalizer,
			IRequestService requestService,
			IDialogManager dialogManager,
			ITalnevoDialogManager talnevoDialogManager,
			IFileProvider fileProvider,
			IPrintingService printerService,
			DorteLorService caService,
			IViewNavigator viewNavigator,
			IOptionsMonitor<Features> features)
		{
			_logger = logger;
			_stringLocalizer = stringLocalizer;
			_requestService = requestService;
			_dialogManager = dialogManager;
			_talnevoDialogManager = talnevoDialogManager;
			_fileProvider = fileProvider;
			_printerService = printerService;
			_caService = caService;
			_viewNavigator = viewNavigator;
			_features = features;

			// Line endings are normalised to CRLF before splitting on CRLF, so each line of the
			// file becomes one culture name on every platform.
			string[] supportedCultures = Encoding.UTF8.GetString(_fileProvider.ReadFile(KnownDataFile.CaBicaLanguages)).ReplaceLineEndings("\r\n").Split("\r\n");
			// InitAsync falls back to the first entry of Languages when the loaded request has no
			// documentation language.
			Languages = LocalizableValue.GetLocalizedLanguages(supportedCultures);
			Protocols = new ObservableCollectionEx<AttachmentViewModel>();
			// Commands are created only in this constructor; the MemberNotNull attributes on
			// InitCommands let the compiler treat them as set after this call.
			InitCommands();
		}
		#endregion

		#region Properties
		public RequestModel Request
		{
			get { return _request; }
			set { SetProperty(ref _request, value); }
		}

		public bool IsInfoVisible
		{
			get { return _IsInfoVisible; }
			set { SetProperty(ref _IsInfoVisible, value); }
		}

		public LocalizableValue<CultureInfo>[] Languages { get; set; }
		public CultureInfo ProtocolLanguage
		{
			get { return _protocolLanguage; }
			set
			{
				// The reset is started without being awaited, so the setter does not wait for it,
				// and its errors are handled inside that method. It compares against the request's
				// documentation language rather than the previous value, so assigning the language
				// the request already has changes nothing further.
				SetProperty(ref _protocolLanguage, value);
				ResetProtocolAfterLangChangeAsync();
			}
		}

		public ObservableCollectionEx<AttachmentViewModel> Protocols { get; set; }
		#endregion

		#region Commands
		public ICommand GoBackCommand { get; set; }

		public ICommand SwitchInfoVisibilityCommand { get; set; }

		public ICommand PrintProtocolCommand { get; set; }

		public ICommand ShowProtocolPreviewCommand { get; set; }

		public ICommand SendCommand { get; set; }

		/// <summary>
		/// PrintProtocol and ShowProtocolPreview take the AttachmentViewModel as the command
		/// parameter; a null parameter reaches the handlers, which answer it with an error dialog.
		/// </summary>
		[MemberNotNull(nameof(GoBackCommand))]
		[MemberNotNull(nameof(SwitchInfoVisibilityCommand))]
		[MemberNotNull(nameof(PrintProtocolCommand))]
		[MemberNotNull(nameof(ShowProtocolPreviewCommand))]
		[MemberNotNull(nameof(SendCommand))]
		private void InitCommands()
		{
			GoBackCommand = new AsyncRelayCommand(GoBackAsync);
			SwitchInfoVisibilityCommand = new RelayCommand(SwitchInfoVisibility);
			PrintProtocolCommand = new AsyncRelayCommand<AttachmentViewModel>(PrintProtocolAsync);
			ShowProtocolPreviewCommand = new AsyncRelayCommand<AttachmentViewModel>(ShowProtocolPreviewAsync);
			SendCommand = new AsyncRelayCommand(SendAsync);
		}
		#endregion

		/// <summary>
		/// Navigate to next step in request
		/// </summary>
		private async Task GoNextAsync()
		{
			try
			{
				_logger.LogInformation("Request {CaRequestId} | Navigating to next step...", Request.MasterRequestCaId);

				// AdvanceRequestAsync both moves the request on and returns the route to show
				// next; if it throws, the view stays here and an error dialog is shown instead.
				var next = await _requestService.AdvanceRequestAsync(Request);
				_viewNavigator.NavigateTo(next);
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "Request {CaRequestId} | Error occured while navigating on next step", Request.MasterRequestCaId);

				await _talnevoDialogManager.ShowErrorDetailDialogAsync(ex, "PrintProtocolViewModel_SendProtocolAsync_GoNextError");
			}
		}

		/// <summary>
		/// Navigate to previous step in case <see cref="RequestModel"/>
		/// </summary>
		private async Task GoBackAsync()
		{
			try
			{
				// When the request service reports no previous route, only a warning is logged and
				// the view stays where it is.
				string? targetVM = _requestService.GetPreviousRoute(Request);
				if (targetVM != null)
				{
					_viewNavigator.NavigateTo(targetVM);
				}
				else
				{
					_logger.LogWarning("Request {CaRequestId} | Request does not have previous step", Request.MasterRequestCaId);
				}
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "Request {CaRequestId} | Error occured while going back from RecapitulationView", Request.MasterRequestCaId);
				await _talnevoDialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["Navigation_GoBack_ErrorMessage", ex.Message], _stringLocalizer["OK"]);
			}
		}

		private void SwitchInfoVisibility()
		{
			IsInfoVisible = !IsInfoVisible;
		}

		/// <summary>
		/// Print protocol
		/// </summary>
		/// <param name="protocol">protocol VM to be printed</param>
		private async Task PrintProtocolAsync(AttachmentViewModel? protocol)
		{
			// IsPrinted stays false on null input, cancel, printer errors and exceptions;
			// SendAsync relies on that flag to stop before sending.
			try
			{
				if (protocol == null)
				{
					_logger.LogError("Request {CaRequestId} | AttachmentViewModel to be printed is null", Request.MasterRequestCaId);
					await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], "PrintProtocolViewModel_PrintProtocolAsync_NullProtocol", _stringLocalizer["DialogBtn_Understand"]);

					return;
				}

				using (IWaitDialog waitDialog = await _talnevoDialogManager.ShowDisposableWaitDialogAsync(x =>
				{
					x.Title = _stringLocalizer["PleaseWait"];
					x.Message = _stringLocalizer["PrintProtocolViewModel_PrintProtocolAsync_PrintIsBeingStarted"];
				}))
				{
					// A mandate protocol without a preview has no usable content yet (for example
					// after a language change emptied it), so it is downloaded and saved into the
					// request before printing.
					if (protocol.Attachment.Type == AttachmentType.MandateProtocol && !protocol.CanSeePreview)
					{
						waitDialog.Message = _stringLocalizer["SignSendRequestViewModel_InitAsync_DownloadingProtocol"];
						_logger.LogInformation("Request {CaRequestId} | Trying to print protocol preview, but it is not available. Downloading from BICA...", Request.MasterRequestCaId);
						await DownloadProtocolFromBicaAsync(protocol);
					}

					// The variant without sensitive data is fetched only when more than one copy
					// is requested. With CopyCount 1 nothing is fetched and null is passed to the
					// printing service; with CopyCount 3 it is fetched once and kept on the view
					// model, so later prints reuse it until a language change clears it.
					if (protocol.NoSensitiveProtocol == null && protocol.CopyCount > 1)
					{
						waitDialog.Message = _stringLocalizer["PrintProtocolViewModel_PrintProtocolAsync_DownloadingNoSensitiveProtocol"];
						_logger.LogInformation("Request {CaRequestId} | Try to print no sensitive protocol, but it is not availavle. Downloading frrom BICA...", Request.MasterRequestCaId);

						protocol.NoSensitiveProtocol = await DownloadNoSensitiveProtocolFromBicaAsync();
					}

					waitDialog.Message = _stringLocalizer["PrintWaitDialog_Message"];
					PrintResult result = await _printerService.PrintProtocolAsync(protocol.Attachment, protocol.NoSensitiveProtocol, protocol.CopyCount);

					switch (result)
					{
						case PrintResult.Success:
							// The request advances only when it was opened at or before the print
							// step. A request reopened from a later state keeps that state (at most
							// QesOrFullPowerReceived) and is not advanced by printing.
							if (Request.ActualState == RequestStep.PrintFinished)
							{
								await _requestService.AdvanceRequestAsync(Request);
							}

							// Set only on success; SendAsync checks this flag to decide whether
							// the protocol still has to be printed.
							protocol.IsPrinted = true;
							break;

						// A cancelled print shows nothing but leaves IsPrinted false, so a
						// SendAsync that triggered it stops without sending.
						case PrintResult.Canceled:
							break;

						case PrintResult.PrinterUnavailable:
							_logger.LogWarning("Request {CaRequestId} | Printing was not successful in PrintProtocolAsync", Request.MasterRequestCaId);
							await _dialogManager.ShowErrorDialogAsync(
								_stringLocalizer["Error"],
								_stringLocalizer["PrintingService_PrintAttachment_PrinterUnavailable"],
								_stringLocalizer["DialogBtn_Understand"]);
							break;

						default:
							_logger.LogWarning("Request {CaRequestId} | Printing was not successful in PrintProtocolAsync", Request.MasterRequestCaId);
							await _dialogManager.ShowErrorDialogAsync(
								_stringLocalizer["Error"],
								_stringLocalizer["PrintingService_PrintAttachment_OtherError"],
								_stringLocalizer["DialogBtn_Understand"]);
							break;
					}
				}
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "Request {CaRequestId} | PrintProtocolAsync in PrintProtocolViewModel Failed", Request.MasterRequestCaId);
				await _talnevoDialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["PrintProtocolViewModel_PrintProtocolAsync_MessageError"]);
			}
		}

		/// <summary>
		/// Shows the protocol through a temporary file: the content is fetched first if needed,
		/// written out with the attachment's extension, and the file is deleted once the preview
		/// dialog call returns.
		/// </summary>
		private async Task ShowProtocolPreviewAsync(AttachmentViewModel? protocol)
		{
			try
			{
				if (protocol == null)
				{
					_logger.LogError("Request {CaRequestId} | AttachmentViewModel to be printed is null", Request.MasterRequestCaId);
					await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], "PrintProtocolViewModel_ShowProtocolPreviewAsync_NullProtocol", _stringLocalizer["DialogBtn_Understand"]);

					return;
				}

				if (protocol.Attachment.Type == AttachmentType.MandateProtocol && !protocol.CanSeePreview)
				{
					using (await _dialogManager.ShowDisposableWaitDialogAsync(_stringLocalizer["PleaseWait"], _stringLocalizer["SignSendRequestViewModel_InitAsync_DownloadingProtocol"]))
					{
						_logger.LogInformation("Request {CaRequestId} | Trying to print protocol preview, but it is not available. Downloading from BICA...", Request.MasterRequestCaId);
						await DownloadProtocolFromBicaAsync(protocol);
					}
				}

				FileInfo fileInfo = _fileProvider.WriteTemporaryFile(protocol.Attachment.File.Extension, protocol.Attachment.File.Data.ToArray());
				await _talnevoDialogManager.ShowDocumentPreviewDialogAsync(_stringLocalizer["DocPreviewDialog_Title"], _stringLocalizer["Cancel"], fileInfo);
				_fileProvider.DeleteFile(fileInfo);
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "Request {CaRequestId} | ShowProtocolPreviewAsync in PrintProtocolViewModel Failed", Request.MasterRequestCaId);
				await _talnevoDialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["PrintProtocolViewModel_ShowProtocolPreviewAsync_MessageError"]);
			}
		}

		private async Task SendAsync()
		{
			if (_features.CurrentValue.QoL.CanSkipPrint)
			{
				// A print has already advanced it (PrintProtocolAsync); a second step would pass the send on the CA.
				if (Request.ActualState == RequestStep.PrintFinished)
					await _requestService.AdvanceRequestAsync(Request);
			}
			else
			{
				// Each unprinted protocol is printed in turn, and the method returns at the first
				// one that is still not printed afterwards. Already printed protocols are not
				// printed again. Example: with two protocols, the first printed and the second
				// cancelled, the method returns before the send.
				foreach (var protocol in Protocols)
				{
					if (!protocol.IsPrinted)
					{
						await PrintProtocolAsync(protocol);

						if (!protocol.IsPrinted)
						{
							return;
						}
					}
				}
			}

			// A failed send shows the error and returns, so the request is neither advanced nor
			// navigated; only a successful send reaches GoNextAsync.
			try
			{
				_logger.LogInformation("Request {CaRequestId} | Sending request to CA...", Request.MasterRequestCaId);

				using (await _dialogManager.ShowDisposableWaitDialogAsync(_stringLocalizer["PleaseWait"], _stringLocalizer["SignSendRequestViewModel_SendingRequest"]))
				{
					_logger.LogInformation("Request {CaRequestId} | Sending request on CA...", Request.MasterRequestCaId);
					await _caService.SendRequestOnCaAsync(Request);
				}

				_logger.LogInformation("Request {CaRequestId} | Sending request to CA was successful", Request.MasterRequestCaId);
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "Request {CaRequestId} | Error occured while sending request to CA!", Request.MasterRequestCaId);

				await _talnevoDialogManager.ShowErrorDetailDialogAsync(ex, "PrintProtocolViewModel_SendProtocolAsync_SendError");

				return;
			}

			await GoNextAsync();
		}

		public async Task InitAsync(int requestId)
		{
			try
			{
				Request = await _requestService.GetRequestAsync(requestId);
				// Assigning ProtocolLanguage also starts the language reset. When the request has
				// no documentation language, it gets the first entry of Languages, whose name
				// differs from the missing one, so the stored protocol is reset at once. An empty
				// Languages array makes First throw, which the catch below reports.
				ProtocolLanguage = Request.DocumentantionLanguage ?? Languages.First().Value;

				// States after PrintFinished are kept, and those at or beyond QesOrFullPowerReceived are
				// clamped to it, as on the sign and send screen, so returning to this step neither
				// moves an advanced request back nor raises it to a later step.
				if (Request.State <= RequestStep.PrintFinished)
				{
					Request.ActualState = RequestStep.PrintFinished;
				}
				else
				{
					Request.ActualState = Request.State >= RequestStep.QesOrFullPowerReceived ? RequestStep.QesOrFullPowerReceived : Request.State;
				}
				// Saves the adjusted ActualState before the protocol list is built.
				await _requestService.UpdateRequestAsync(Request);

				await InitProtocolsAsync();
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "Error while initializing view model");
				await _talnevoDialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["ViewInitError"]);
			}
		}

		/// <summary>
		/// Only the first mandate protocol of the request is listed, so this leaves Protocols with
		/// at most one entry. When none exists, a new attachment is added and saved.
		/// AddOrUpdateAttachmentAsync calls back here when the new attachment's Id is 0, and that
		/// second pass finds the attachment just added and wraps it, which ends the recursion.
		/// </summary>
		private async Task InitProtocolsAsync()
		{
			Protocols.Clear();
			var protocol = _request.Attachments.FirstOrDefault(x => x.Type == AttachmentType.MandateProtocol);
			if (protocol != null)
			{
				Protocols.Add(new(protocol));
			}
			else
			{
				// For a CA request id of 4711, the new attachment's file is named
				// RequestProtocol_4711 with the extension .pdf.
				protocol = new Attachment(new AttachmentFile("RequestProtocol_" + _request.MasterRequest.RequestInfo.CaRequestId, ".pdf"), AttachmentType.MandateProtocol);
				await AddOrUpdateAttachmentAsync(protocol);
			}
		}

		/// <summary>
		/// Without an old attachment, the new one is appended. With one, the entry with the same Id
		/// is removed and the new one appended; if no entry matches, the new one is still appended.
		/// The whole request is then saved, and a new attachment whose Id is 0 makes Protocols be
		/// rebuilt from the request.
		/// </summary>
		private async Task AddOrUpdateAttachmentAsync(Attachment newAttachment, Attachment? oldAttachment = null)
		{
			if (oldAttachment == null)
			{
				_logger.LogDebug("Request {CaRequestId} | Adding new attachment to request attachments collection", Request.MasterRequestCaId);
				Request.Attachments.Add(newAttachment);
			}
			else
			{
				var oldAttachmentModel = Request.Attachments.FirstOrDefault(x => x.Id == oldAttachment.Id);
				if (oldAttachmentModel != null)
				{
					_logger.LogInformation("Request {CaRequestId} | Updating attachment {AttachmentName} in request attachment collection", Request.MasterRequestCaId, oldAttachmentModel.File.Name);
					Request.Attachments.Remove(oldAttachmentModel);
				}
				else
				{
					_logger.LogInformation("Request {CaRequestId} | Adding new attachment to request attachments collection", Request.MasterRequestCaId);
				}
				Request.Attachments.Add(newAttachment);
			}

			await _requestService.UpdateRequestAsync(Request);
			if (newAttachment.Id == 0)
			{
				await InitProtocolsAsync();
			}
		}

		/// <summary>
		/// Runs on every ProtocolLanguage assignment and returns at once when the two-letter names
		/// match, for example cs and cs. For a change from cs to sk, the request language becomes
		/// sk. The protocol keeps its Id but gets empty data with IsSeen and IsSigned cleared, and
		/// the request is saved.
		/// </summary>
		private async Task ResetProtocolAfterLangChangeAsync()
		{
			try
			{
				if (Request.DocumentantionLanguage?.TwoLetterISOLanguageName == ProtocolLanguage?.TwoLetterISOLanguageName) return;
				_logger.LogInformation("Request {CaRequestId} | Resetting protocol after language change...", Request.MasterRequestCaId);

				Request.DocumentantionLanguage = ProtocolLanguage;
				Attachment? protocol = Request.Attachments.FirstOrDefault(x => x.Type == AttachmentType.MandateProtocol);
				if (protocol == null)
				{
					_logger.LogWarning("Request {CaRequestId} | Protocol not found in request. Skipping reset", Request.MasterRequestCaId);
					return;
				}

				Attachment updatedProtocol = protocol with
				{
					File = protocol.File with { Data = ImmutableArray<byte>.Empty },
					IsSeen = false,
					IsSigned = false,
				};
				await AddOrUpdateAttachmentAsync(updatedProtocol, protocol);

				AttachmentViewModel? protocolVM = Protocols.FirstOrDefault(x => x.Attachment.Id == protocol.Id);
				if (protocolVM == null)
				{
					_logger.LogWarning("Request {CaRequestId} | Protocol not found in view model. Skipping attachment vm update", Request.MasterRequestCaId);
					return;
				}

				// Clearing CanSeePreview and NoSensitiveProtocol makes the next print or preview
				// download both documents again in the new language instead of reusing the old
				// ones.
				protocolVM.Attachment = updatedProtocol;
				protocolVM.IsSeen = false;
				protocolVM.CanSeePreview = false;
				protocolVM.NoSensitiveProtocol = null;
				_logger.LogInformation("Request {CaRequestId} | Request protocol resetted", Request.MasterRequestCaId);
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "Request {CaRequestId} | Request protocol reset after language change failed", Request.MasterRequestCaId);
				await _talnevoDialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["SignSendRequestViewModel_ResetProtocolAfterLangChangeAsync_Failed"]);
			}

		}

		/// <summary>
		/// Download protocol from BICA. updates <see cref="_request"/> and <paramref name="attachmentVM"/>
		/// </summary>
		/// <param name="attachmentVM">attachment view model to be updated</param>
		private async Task DownloadProtocolFromBicaAsync(AttachmentViewModel attachmentVM)
		{
			// ProtocolLanguage is copied onto the request first, so the request handed to the CA
			// service carries the selected language.
			Request.DocumentantionLanguage = ProtocolLanguage;
			Attachment onlineProtocol = await _caService.GetOnlineProtocolFromBicaAsync(Request, BicaProtocolType.Mandate, true);
			_logger.LogInformation("Request {CaRequestId} | Protocol downloaded from BICA. Updating request model", Request.MasterRequestCaId);

			var oldProtocol = Request.Attachments.First(x => x.Id == attachmentVM.Attachment.Id);
			// Only File of the stored attachment is replaced, keeping its Id and other fields.
			// First throws if the attachment is no longer in the request, and the callers' catch
			// blocks report that. Setting CanSeePreview below makes later prints and previews skip
			// this download.
			var updatedProtocol = oldProtocol with { File = onlineProtocol.File };
			await AddOrUpdateAttachmentAsync(updatedProtocol, oldProtocol);
			attachmentVM.Attachment = updatedProtocol;
			attachmentVM.CanSeePreview = true;
			_logger.LogInformation("Request {CaRequestId} | Request updated", Request.MasterRequestCaId);
		}

		/// <summary>
		/// Download Protocol without sensitive data from BICA
		/// </summary>
		private async Task<Attachment?> DownloadNoSensitiveProtocolFromBicaAsync()
		{
			// Asks the CA service for the same mandate protocol with the last argument false
			// instead of true. The result goes back to the caller only and is not added to the
			// request's attachments.
			Request.DocumentantionLanguage = ProtocolLanguage;
			_logger.LogInformation("Request {CaRequestId} | Downloading protocol without sensitive data.", Request.MasterRequestCaId);

			Attachment? noSensitiveProtocol = await _caService.GetOnlineProtocolFromBicaAsync(Request, BicaProtocolType.Mandate, false);
			return noSensitiveProtocol;
		}
	}
}
