/*
 * Builds the recapitulation step of a certificate request: InitAsync loads the request by id,
 * records Recapitulation as its current step and saves it, then fills three bound lists of
 * label/value rows for applicant data, invoicing and price. A row is flagged as highlighted when
 * its key is in the configured highlighting set. For identity-certificate requests that are not
 * renewals, CanGoNext stays false until an identity-provider check succeeds, and that check can be
 * rerun through a command. Going next either sends a renewal to the CA behind a wait dialog or
 * advances a standard request through the request service, and every failure is logged and shown
 * in a dialog instead of being rethrown.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using ZALBERIO.Abstractions.Models.Idp;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.Models.Helpers;
using ZALBERIO.Guard;

namespace ZALBERIO.ViewModels.Request.Recapitulation
{
	/// <summary>
	/// The command handlers read Request without a null check, so they rely on InitAsync having
	/// loaded it first.
	/// </summary>
	public class RecapitulationViewModel : ObservableObject
	{
		private readonly ILogger<RecapitulationViewModel> _logger;
		private readonly IStringLocalizer _stringLocalizer;
        private readonly ITalnevoDialogManager _dialogManager;
		private readonly IRequestService _requestService;
		private readonly IViewNavigator _viewNavigator;
		private readonly DorteLorService _caService;
		/// <summary>
		/// Row keys that get highlighted; read once from the options' CurrentValue in the
		/// constructor, so later option changes do not reach an existing instance.
		/// </summary>
		private readonly HashSet<string> _highlightedItems;

		private RequestModel _request;
		private bool _idpVerificationIsVisible;
		private bool _idpVerificationInProgress;
		private bool _idpVerificationFailed;
		private string _idpVerificationErrorMessage;
		private bool _canGoNext;
		/// <summary>
		/// The lists start non-null so the design-time constructor can add to them;
		/// InitRequestValues only appends, so each InitAsync call adds another full set of rows.
		/// </summary>
		private ObservableCollection<RecapitulationItemViewModel> _raData = new ObservableCollection<RecapitulationItemViewModel>();
		private ObservableCollection<RecapitulationItemViewModel> _invoiceData = new ObservableCollection<RecapitulationItemViewModel>();
		private ObservableCollection<RecapitulationItemViewModel> _dortelorData = new ObservableCollection<RecapitulationItemViewModel>();
        
		/// <summary>
		/// Design-time constructor: EnsureDesignTime guards against runtime use, the injected
		/// services stay unset, and the lists get sample rows for the designer.
		/// </summary>
		public RecapitulationViewModel()
        {
            //for design time only
            ThrowHelper.EnsureDesignTime();
			InitCommand();
			
			RaData.Add(new RecapitulationItemViewModel("RecapitulationViewModel_InitRaValues_Name", "Jan", false));
            RaData.Add(new RecapitulationItemViewModel("Příjmení", "Kovář", true));
            // A parameterless item is the blank separator row, the same one AddEmptyToList adds.
            RaData.Add(new RecapitulationItemViewModel());
            RaData.Add(new RecapitulationItemViewModel("Adresa", "Lipová 12, Horní Městec 123 45", false));

            InvoiceData.Add(new RecapitulationItemViewModel("Jméno", "Jan", false));
            InvoiceData.Add(new RecapitulationItemViewModel("Příjmení", "Kovář", true));

            DortelorData.Add(new RecapitulationItemViewModel("Jméno", "Jan", false));
            DortelorData.Add(new RecapitulationItemViewModel("Příjmení", "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaKovář", true));
            // The four-argument form adds a trailing suffix shown after the value, as
            // InitDortelorValues does with its VAT wording.
            DortelorData.Add(new RecapitulationItemViewModel("Cena", "340 Kč", "s DPH", true));
        }
		public RecapitulationViewModel(
			IOptionsMonitor<ItemHighlightingOptions> optionsMonitor,
			ILogger<RecapitulationViewModel> logger,
			ITalnevoDialogManager dialogManager,
            IStringLocalizer stringLocalizer,
			IRequestService requestService,
            IViewNavigator viewNavigator,
			DorteLorService caService)
		{
			_logger = logger;
			_stringLocalizer = stringLocalizer;
            _dialogManager = dialogManager;
			_requestService = requestService;
			_viewNavigator = viewNavigator;
			_caService = caService;

			_highlightedItems = optionsMonitor.CurrentValue.RecapitulationItems;
			InitCommand();
		}
		
        public RequestModel Request
        {
			get => _request;
			set => SetProperty(ref _request, value);
		}
        public ObservableCollection<RecapitulationItemViewModel> RaData
        {
            get => _raData;
            set => SetProperty(ref _raData, value);
        }
        public ObservableCollection<RecapitulationItemViewModel> InvoiceData
        {
            get => _invoiceData;
            set => SetProperty(ref _invoiceData, value);
        }
        public ObservableCollection<RecapitulationItemViewModel> DortelorData
        {
            get => _dortelorData;
            set => SetProperty(ref _dortelorData, value);
        }
        public bool IdpVerificationIsVisible
		{
			get => _idpVerificationIsVisible;
			set => SetProperty(ref _idpVerificationIsVisible, value);
		}
		public bool IdpVerificationInProgress
		{
			get => _idpVerificationInProgress; 
			set => SetProperty(ref _idpVerificationInProgress, value);
		}
		public bool IdpVerificationFailed
		{
			get => _idpVerificationFailed; 
			set => SetProperty(ref _idpVerificationFailed, value);
		}
		public string IdpVerificationErrorMessage
		{
			get => _idpVerificationErrorMessage; 
			set => SetProperty(ref _idpVerificationErrorMessage, value);
		}
		public bool CanGoNext
		{
			get => _canGoNext;
			set => SetProperty(ref _canGoNext, value);
		}
		public ICommand GoBackCommand { get; set; }
		public ICommand GoNextCommand { get; set; }
		public ICommand RepeateIdpVerificationCommand { get; set; }

		/// <summary>
		/// MemberNotNull tells nullable analysis that both constructors leave the three commands
		/// set because both call this method.
		/// </summary>
		[MemberNotNull(nameof(GoBackCommand), nameof(GoNextCommand), nameof(RepeateIdpVerificationCommand))]
		private void InitCommand()
		{
			// AsyncRelayCommand by default reports itself as not executable while its task runs,
			// which blocks double clicks from running a handler twice.
			GoBackCommand = new AsyncRelayCommand(GoBackAsync);
			GoNextCommand = new AsyncRelayCommand(GoNextAsync);
			RepeateIdpVerificationCommand = new AsyncRelayCommand(RepeatIdpVerificationAsync);
        }
		private async Task GoBackAsync()
		{
			try
			{
				// A null route means there is no earlier step; only a warning is logged and the
				// view stays where it is.
				string? route = _requestService.GetPreviousRoute(Request);

				if (route is not null)
				{
					_viewNavigator.NavigateTo(route);
					return;
				}
				
				_logger.LogWarning("Request {CaRequestId} | Request does not have previous step", Request.MasterRequestCaId);
			}
			catch (Exception ex)
			{
				// Any failure while resolving or navigating is logged and shown to the user; it is
				// not rethrown to the command.
				_logger.LogError(ex, "Request {CaRequestId} | Error occured while going back from RecapitulationView", Request.MasterRequest.RequestInfo.CaRequestId);
                await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["Navigation_GoBack_ErrorMessage", ex.Message], _stringLocalizer["OK"]);
			}
		}
		private async Task GoNextAsync()
		{
			// Renewals go straight to the CA; the standard path handles its own errors inside
			// GoNextStandardRequestAsync, so it needs no try block here.
			if (Request.IsRenewal)
			{
				try
				{
					await SendRenewalRequestOnCaAsync();
				}
				catch (Exception ex)
				{
					_logger.LogError(ex, "Request {CaRequestId} | Error occured while going next from RecapitulationView for renewal request", Request.MasterRequest.RequestInfo.CaRequestId);
					await _dialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["RecapitulationViewModel_GoNextAsync_ErrorWhileSendingRequest"]);
				}
			}	
			else
			{
				await GoNextStandardRequestAsync();
			}
		}
		public async Task InitAsync(int requestId)
		{
			try
			{
				// The step is saved before the rows are built, so the stored request already shows
				// Recapitulation even if building the rows or the IdP check fails later.
				Request = await _requestService.GetRequestAsync(requestId);
				Request.ActualState = RequestStep.Recapitulation;
				await _requestService.UpdateRequestAsync(Request);
				
				InitRequestValues();

				// Only non-renewal identity-certificate requests need the identity-provider check;
				// all other requests may continue at once.
				if (Request.IsIdentityCertificateRequest() && !Request.IsRenewal)
				{
					// Next is disabled before the check is awaited, so the user cannot continue
					// while it runs.
					CanGoNext = false;
					IdpVerificationIsVisible = true;
					await ProcessIdpVerificationAsync();
				}
				else
				{
					CanGoNext = true;
				}
			}
			catch (Exception ex)
			{
				// If the IdP check throws, CanGoNext stays false from above, and
				// IdpVerificationInProgress keeps whatever value it had.
				_logger.LogError(ex, "Error while initializing view model");
				await _dialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["ViewInitError"]);
			}
		}
		private void InitRequestValues()
		{
			InitRaValues();
			InitInvoiceValues();
			InitDortelorValues();
		}
		private void InitRaValues()
		{
			var applicant = Request.ApplicantInfo;
			var address = applicant?.Address;
			var pid = applicant?.PrimaryIdentificationDocument;
			var aci = Request.AdditionalCertificateInfo;
			var master = Request.MasterRequest;
			
			// The renewal branch shows renewal and delivery settings only, and returns early so
			// the personal identity rows below are skipped.
			if (Request.IsRenewal)
			{
				//zkratka
				var a = aci;
				var r = ThrowHelper.OrThrow(Request.CertificateRenewal);
				
				AddToList(RaData, nameof(r.RequestAcceptanceTime),
					_stringLocalizer["RecapitulationViewModel_InitRaValues_DateTimeOfRenewalRequestAcceptance"],
					ThrowHelper.OrThrow(r.RequestAcceptanceTime).ToString());

				AddToList(RaData, nameof(r.RenewingCertificateSerialNumber),
					_stringLocalizer["RecapitulationViewModel_InitRaValues_PreviousCertificateSerialNumber"],
					r.RenewingCertificateSerialNumber?.SpaceOut());

				// The second serial number row appears only when that value is present.
				if (!string.IsNullOrEmpty(r.RenewingCertificateSerialNumber2))
				{
					AddToList(RaData, nameof(r.RenewingCertificateSerialNumber2),
						_stringLocalizer["RecapitulationViewModel_InitRaValues_PreviousCommercialCertificateSerialNumber"],
						r.RenewingCertificateSerialNumber2?.SpaceOut());
				}

				AddToList(RaData, "SigningCertificateSerialNumber",
					_stringLocalizer[$"RecapitulationViewModel_InitRaValues_SigningCertificateSerialNumber"],
					r.RenewingCertificateSerialNumber?.SpaceOut());

				AddEmptyToList(RaData);
				
				AddToList(RaData, nameof(a.RevocationPassword), 
					"RecapitulationViewModel_InitRaValues_PasswordForRevocation", 
					a?.RevocationPassword);
				
				AddToList(RaData, nameof(applicant.Phone), 
					"RecapitulationViewModel_InitRaValues_Phone", 
					applicant?.Phone);

				AddEmptyToList(RaData);

				AddToList(RaData, nameof(master.Validity), 
					"RecapitulationViewModel_InitRaValues_Validity", 
					ConvertValidity(master.Validity));

				AddToList(RaData, nameof(a.PublishCertificate), 
					"RecapitulationViewModel_InitRaValues_PublishCertificate", 
					ConvertBool(a?.PublishCertificate));

				// This row always shows the localized Yes; it does not depend on request data.
				AddToList(RaData, "QSCDPrivateKeyStorage", 
					"RecapitulationViewModel_InitRaValues_QSCDPrivateKeyStorage", 
					ConvertBool(true));

				// The property pattern is true only when aci is not null and its send type is
				// ZipFileToEmail, so a missing aci shows No, not the text for an unknown value.
				AddToList(RaData, "SendCertificateAsZip",
					"RecapitulationViewModel_InitRaValues_SendCertificateAsZip",
					ConvertBool(a is { CertSendType: CertSend.ZipFileToEmail }));

				AddToList(RaData, nameof(a.ActualRequestMpsv), 
					"RecapitulationViewModel_InitRaValues_MPSVIdentificator", 
					ConvertBool(a?.ActualRequestMpsv));
				
				// The resource key is built from the enum member name, for example
				// QscdSpecification_User for QscdSpecification.User.
				AddToList(RaData, "QscdUsage", 
					"RecapitulationViewModel_InitRaValues_QscdDeviceSpecification", 
					_stringLocalizer[$"QscdSpecification_{master.QscdUsageSpecification}"]);

				// The device id is shown only when the user supplies the QSCD device.
				if (master.QscdUsageSpecification == QscdSpecification.User) 
				{
                    AddToList(RaData, nameof(master.QscdDeviceId),
						"RecapitulationViewModel_InitRaValues_QscdDeviceId",
						master.QscdDeviceId);
				}
                if (!string.IsNullOrEmpty(Request.DortelorCardNumber))
                {
                    AddToList(RaData, nameof(Request.DortelorCardNumber),
                        "RecapitulationViewModel_InitRaValues_DortelorCardNumber",
                        Request.DortelorCardNumber.SpaceOut());
                }
                return;
            }
			
			// nameof yields only the member name, here "FirstName", and that is the key checked
			// against the highlighting set.
			AddToList(RaData, nameof(applicant.FirstName), 
				"RecapitulationViewModel_InitRaValues_Name", 
				applicant?.FirstName);

			AddToList(RaData, nameof(applicant.LastName), 
				"RecapitulationViewModel_InitRaValues_Surname", 
				applicant?.LastName);

			// Literal keys such as "Address" or "Pid" are matched against the highlighting set
			// exactly as written.
			AddToList(RaData, "Address", 
				"RecapitulationViewModel_InitRaValues_Address", 
				AddressStringBuilder.BuildAddressWithoutCountry(address));
			
			AddToList(RaData, nameof(address.Country), 
				"RecapitulationViewModel_InitRaValues_Country", 
				address?.Country);

			AddToList(RaData, nameof(applicant.Email), 
				"RecapitulationViewModel_InitRaValues_Email", 
				applicant?.Email);

			AddToList(RaData, nameof(Request.CopyEmailToCertificate), 
				"RecapitulationViewModel_InitRaValues_CopyEmailToCertificate", 
				ConvertBool(Request.CopyEmailToCertificate));
            
			AddToList(RaData, nameof(applicant.Phone), 
				"RecapitulationViewModel_InitRaValues_Phone", 
				applicant?.Phone);

			AddEmptyToList(RaData);

			AddToList(RaData, nameof(applicant.BirthNumber), 
				"RecapitulationViewModel_InitRaValues_BirthNumber", 
				applicant?.BirthNumber);

			AddToList(RaData, "Pid", 
				"RecapitulationViewModel_InitRaValues_Pid", 
				ConvertPidType(pid?.Type));

			AddToList(RaData, "PidNumber", 
				"RecapitulationViewModel_InitRaValues_PidNumber", 
				pid?.Value);

			AddToList(RaData, "Sid", 
				"RecapitulationViewModel_InitRaValues_Sid", 
				applicant?.SecondaryIdentificationDocument);

			AddEmptyToList(RaData);

			AddToList(RaData, nameof(master.Validity), 
				"RecapitulationViewModel_InitRaValues_Validity", 
				ConvertValidity(master.Validity));

			AddToList(RaData, nameof(aci.PublishCertificate), 
				"RecapitulationViewModel_InitRaValues_PublishCertificate", 
				ConvertBool(aci?.PublishCertificate));

			AddToList(RaData, "QSCDPrivateKeyStorage",
                "RecapitulationViewModel_InitRaValues_QSCDPrivateKeyStorage",
                ConvertBool(true));

            AddToList(RaData, "SendCertificateAsZip",
				"RecapitulationViewModel_InitRaValues_SendCertificateAsZip",
				ConvertBool(aci is { CertSendType: CertSend.ZipFileToEmail }));

            AddToList(RaData, nameof(aci.RevocationPassword), 
				"RecapitulationViewModel_InitRaValues_PasswordForRevocation", 
				aci?.RevocationPassword);

			AddToList(RaData, nameof(aci.ActualRequestMpsv), 
				"RecapitulationViewModel_InitRaValues_MPSVIdentificator", 
				ConvertBool(aci?.ActualRequestMpsv));

			AddToList(RaData, "QscdUsage", 
				"RecapitulationViewModel_InitRaValues_QscdDeviceSpecification", 
				_stringLocalizer[$"QscdSpecification_{master.QscdUsageSpecification}"]);
			
			if (master.QscdUsageSpecification == QscdSpecification.User) 
			{
				AddToList(RaData, nameof(master.QscdDeviceId), 
					"RecapitulationViewModel_InitRaValues_QscdDeviceId", 
					master.QscdDeviceId);
			}
			if (!string.IsNullOrEmpty(Request.DortelorCardNumber))
			{
				AddToList(RaData, nameof(Request.DortelorCardNumber), 
					"RecapitulationViewModel_InitRaValues_DortelorCardNumber", 
					Request.DortelorCardNumber.SpaceOut());
			}
		}
        private void InitInvoiceValues()
        {
            var applicant = Request.ApplicantInfo;
            var organization = Request.OrganizationInfo;

            // Interpolation turns null parts into empty text, so a missing applicant leaves only
            // the separating spaces plus whatever the address builder returns for null.
            AddToList(InvoiceData, "Recipient", "RecapitulationViewModel_InitInvoiceValues_Recipient",
                $"{applicant?.FirstName} {applicant?.LastName} {AddressStringBuilder.BuildAddressWithoutCountry(applicant?.Address)}");

            // The subscriber is the organization when one is set; otherwise the applicant is
            // repeated as subscriber.
            if (organization is not null)
            {
                AddToList(InvoiceData, "Subscriber", "RecapitulationViewModel_InitInvoiceValues_Subscriber",
                $"{organization.Name} {AddressStringBuilder.BuildAddressWithoutCountry(organization.Address)}");
            }
            else
            {
                AddToList(InvoiceData, "Subscriber", "RecapitulationViewModel_InitInvoiceValues_Subscriber",
                $"{applicant?.FirstName} {applicant?.LastName} {AddressStringBuilder.BuildAddressWithoutCountry(applicant?.Address)}");
            }
        }
        private void InitDortelorValues()
        {
            // A selected pay parent is required here; this runs inside InitAsync, so a failure
            // there is caught and shown as a view init error.
            var payParent = Request.SelectedPayParent.OrThrow();
            var price = payParent.Price;

            AddToList(DortelorData, "SelectedPayparent", "RecapitulationViewModel_InitDortelorValues_SelectedPayparent",
                payParent.Name);

            AddToList(DortelorData, "PaymentMethod", "RecapitulationViewModel_InitDortelorValues_PaymentMethod",
                ConvertPaymentType(Request.Payment));

            // The test is true for both a null price and WithVat false, so both show the net
            // amount with the without-VAT suffix. For example, Amount 100 with symbol $ gives "100
            // $"; a null price gives just " ".
            if (price?.WithVat != true) 
            {
                AddToList(DortelorData, "Price", "RecapitulationViewModel_InitDortelorValues_AssumedPrice",
                price?.Amount + " " + price?.CurrencySymbol, "RecapitulationViewModel_InitDortelorValues_WithoutVat");
			
			} 
			else
			{
				AddToList(DortelorData, "Price", "RecapitulationViewModel_InitDortelorValues_AssumedPrice",
				price?.AmountWithVat + " " + price?.CurrencySymbol, "RecapitulationViewModel_InitDortelorValues_WithVat");
			}
        }
        /// <summary>
        /// name is only the highlighting key, resxName becomes the item's label, and endValue is
        /// the optional suffix shown after the value.
        /// </summary>
        private void AddToList(ObservableCollection<RecapitulationItemViewModel> list, string name, string resxName, string value, string endValue = "")
        {
            list.Add(new RecapitulationItemViewModel(resxName, value, endValue, _highlightedItems.Contains(name)));
        }
        private static void AddEmptyToList(ObservableCollection<RecapitulationItemViewModel> list)
        {
            list.Add(new RecapitulationItemViewModel());
        }
        /// <summary>
        /// Three-state conversion: true and false map to Yes and No, and null gets its own
        /// localized text.
        /// </summary>
        private string ConvertBool(bool? value)
		{
			return value switch
			{
				true => _stringLocalizer["RecapitulationViewModel_ConvertBool_Yes"],
				false => _stringLocalizer["RecapitulationViewModel_ConvertBool_No"],
				_ => _stringLocalizer["RecapitulationViewModel_ConvertBool_Null"]
			};
		}
        /// <summary>
        /// A null validity still renders, leaving only the space and the localized days unit; 365
        /// becomes "365 " followed by that unit.
        /// </summary>
        private string ConvertValidity(int? validity)
        {
            return $"{validity} {_stringLocalizer["RecapitulationViewModel_ConvertValidity_Days"]}";
        }
        /// <summary>
        /// A null or unlisted payment type gives an empty string instead of throwing.
        /// </summary>
        private string ConvertPaymentType(PaymentType? paymentType)
		{
			return paymentType switch
			{
				PaymentType.Invoice => _stringLocalizer["RequestView_FillData_Invoice"],
				PaymentType.Cash=> _stringLocalizer["RequestView_FillData_Cash"],
				PaymentType.Card=> _stringLocalizer["RequestView_FillData_Card"],
				_ => "",
			};
		}
		/// <summary>
		/// Only IdCard and Passport have labels; any other or null type gives an empty string.
		/// </summary>
		private string ConvertPidType(PersonalIdentificationDocumentType? pidType)
		{
			return pidType switch
			{
				PersonalIdentificationDocumentType.IdCard => _stringLocalizer["PersonalIdentificationDocumentType_IdCard"],
				PersonalIdentificationDocumentType.Passport => _stringLocalizer["PersonalIdentificationDocumentType_Passport"],
				_ => "",
			};
		}
		/// <summary>
		/// Sets the in-progress flag, then either accepts an earlier verification without calling
		/// the CA service or asks the identity provider. A result that is neither Success nor
		/// Failure leaves the flag set and CanGoNext unchanged. An exception from the service call
		/// skips the save and reaches the caller.
		/// </summary>
		private async Task ProcessIdpVerificationAsync()
		{
			_logger.LogInformation("Request {CaRequestId} | Checking IdP verification", Request.MasterRequest.RequestInfo.CaRequestId);
			IdpVerificationInProgress = true;
			if (Request.ApplicantInfo.IdpVerified)
			{
				// An already verified applicant is accepted without a remote call, and this path
				// returns before the request is saved again.
				_logger.LogInformation("Request {CaRequestId} | IdP verification already done", Request.MasterRequest.RequestInfo.CaRequestId);
				IdpVerificationSuccess();
				return;
			}

			_logger.LogInformation("Request {CaRequestId} | Starting IdP verification", Request.MasterRequest.RequestInfo.CaRequestId);
			var result = await _caService.IdentifyApplicantAgainstIdentityProviderAsync(Request);
			_logger.LogInformation("Request {CaRequestId} | IdP verification result: {Result}", Request.MasterRequest.RequestInfo.CaRequestId, result);
			switch (result)
			{
				case IdentificationResult.Success:
					IdpVerificationSuccess();
					break;
				case IdentificationResult.Failure { Error: var error, ErrorDetail: var errorDetail }:
					// The detail text from the result is shown when present; otherwise the error's
					// own message is used.
					IdpVerificationFailure(error, errorDetail ?? error.Message);
					break;
			}
			// Saving after either outcome stores the changed IdpVerified flag and, on failure, the
			// reset State.
			await _requestService.UpdateRequestAsync(Request);
		}
		private async Task RepeatIdpVerificationAsync()
		{
			try
			{
				await ProcessIdpVerificationAsync();
			}
			catch (Exception ex)
			{
				// Exceptions from a retry become the failure state, which clears the in-progress
				// flag and shows the message instead of leaving the view stuck.
				IdpVerificationFailure(ex, ex.Message);
			}
		}
		private async Task GoNextStandardRequestAsync()
		{
			try
			{
				// The request service moves the request on and returns the route of the next step.
				var nextRoute = await _requestService.AdvanceRequestAsync(Request);
				_viewNavigator.NavigateTo(nextRoute);
			}
			catch(Exception ex)
			{
				// On failure the State is set back to Recapitulation and saved before the error
				// dialog, so the stored request stays on this step.
				Request.State = RequestStep.Recapitulation;
				await _requestService.UpdateRequestAsync(Request);
				_logger.LogError(ex, "Request {CaRequestId} | Error occured while going next from RecapitulationView", Request.MasterRequest.RequestInfo.CaRequestId);
				await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["Navigation_GoNext_ErrorMessage", ex.Message], _stringLocalizer["OK"]);
			}
		}
		private async Task SendRenewalRequestOnCaAsync()
		{
			// The using declaration disposes the wait dialog when the method ends, also when
			// SendRequestOnCaAsync throws, so it is closed before GoNextAsync opens its error
			// dialog.
			using var dlg = await _dialogManager.ShowDisposableWaitDialogAsync(x => 
				{ 
					x.Title = _stringLocalizer["PleaseWait"]; x.Message = _stringLocalizer["RecapitulationViewModel_GoNextAsync_SendingRequest"]; 
				});
			await _caService.SendRequestOnCaAsync(Request);
			// After a successful send, the view moves to the step that waits for the CA.
			var route = _requestService.GetStepRoute(Request, RequestStep.WaitForCa).OrThrow();
			_viewNavigator.NavigateTo(route);
		}
		
		/// <summary>
		/// Marks the applicant verified only in memory; ProcessIdpVerificationAsync saves it
		/// afterwards.
		/// </summary>
		private void IdpVerificationSuccess()
		{
			Request.ApplicantInfo.IdpVerified = true;
			IdpVerificationFailed = false;
			// default! sets the message to null, clearing any earlier error text from the view.
			IdpVerificationErrorMessage = default!;

			IdpVerificationInProgress = false;
			CanGoNext = true;
		}
		/// <summary>
		/// Logs the error, resets the request to this step, clears the verified flag, shows msg and
		/// keeps Next disabled. When a retry throws, these changes are not saved because the save
		/// in ProcessIdpVerificationAsync is skipped.
		/// </summary>
		private void IdpVerificationFailure(Exception ex, string msg)
		{
			_logger.LogError(ex, "Request {CaRequestId} | IdP verification failed", Request.MasterRequest.RequestInfo.CaRequestId);
			Request.State = RequestStep.Recapitulation;
			Request.ApplicantInfo.IdpVerified = false;
			
			IdpVerificationFailed = true;
			IdpVerificationErrorMessage = msg;

			IdpVerificationInProgress = false;
			CanGoNext = false;
		}
	}
}
