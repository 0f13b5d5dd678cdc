/*
 * Drives the startup login screen. InitAsync prepares services in a retry loop, then preselects
 * the first known operator certificate or sends the user to settings. LoginCommand runs
 * BeginLoginAsync, which fetches login information and RA codes for the selected certificate, and
 * then CompleteLoginAsync, which logs in and opens the request screen. The cached login
 * information in _opraInfo links the two steps: it is cleared when the certificate changes or a
 * fetch fails, and reused when the user confirms an RA code on a second run of the command.
 * Security violations during init and login go through HandleSecurityExceptionAsync, whose dialog
 * answer decides whether to try again, while ShowLoading, the loading texts and
 * ShowSelectOperatorComboBox switch the view between progress and selection states.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Input;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Collections;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Models.UserSettings;
using ZALBERIO.Abstractions.Services.Database;
using ZALBERIO.Abstractions.Services.DocumentSigning;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Services.UserSettings;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Core.Services.CA;
using ZALBERIO.Core.Services.Database;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Settings;
using ValleTra.Abstractions;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ValleTra.Abstractions.Navigation;
using ValleTra.Routing;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.Logging;
using CommunityToolkit.Mvvm.Input;

namespace ZALBERIO.ViewModels.Startup;

public partial class LoginViewModel : ObservableObject
{
	private readonly ILogger<LoginViewModel> _logger;
	private readonly IAuthService _authService;
	private readonly ITalnevoDialogManager _dialogManager;
	private readonly IViewNavigator _viewNavigator;
	private readonly IScreenNavigator _screenNavigator;
	private readonly IAuthenticationStateProvider _authenticationStateProvider;
	private readonly ExceptionHandler _exceptionHandler;
	private readonly IDatabaseService _dbService;
	private readonly IDocumentSigner _documentSigner;
	private readonly DatabaseCacheService _cacheService;
	private readonly ICertificateService _certificateService;
	private readonly IStringLocalizer _stringLocalizer;
	private readonly IRaSettingsService _raSettingsService;

	/// <summary>
	/// Login information for the selected certificate, set by BeginLoginAsync; null means it must
	/// be fetched again before CompleteLoginAsync can run.
	/// </summary>
	private OperatorInfoWithCertificate _opraInfo;
	private ObservableCollection<CertificatePair> _certificateHistory;
	private CertificatePair? _selectedCertificate;
	private RaSettings? _selectedRaCode;
	private bool _showLoading;
	private string? _loadingHeader1;
	private string? _loadingText;
	private ObservableCollection<RaSettings> _raCodes = new();
	private bool _showSelectOperatorComboBox = true;

	/// <summary>
	/// Design-time constructor: it sets only sample display values and leaves the service fields
	/// and both commands unassigned.
	/// </summary>
	public LoginViewModel()
	{
		ThrowHelper.EnsureDesignTime();
		ShowLoading = false;
		LoadingHeader1 = "Inicializace";
		LoadingText = "Načítám data aplikace or whatever...";
		ShowSelectOperatorComboBox = false;
	}
	public LoginViewModel(ILogger<LoginViewModel> logger, IAuthService authService, ITalnevoDialogManager dialogManager, IViewNavigator viewNavigator, IScreenNavigator screenNavigator, IAuthenticationStateProvider authenticationStateProvider, ExceptionHandler exceptionHandler, IDatabaseService dbService, IDocumentSigner documentSigner, DatabaseCacheService cacheService, ICertificateService certificateService, IStringLocalizer stringLocalizer, IRaSettingsService raSettingsService)
	{
        _logger = logger;
        _authService = authService;
        _dialogManager = dialogManager;
        _viewNavigator = viewNavigator;
        _screenNavigator = screenNavigator;
        _authenticationStateProvider = authenticationStateProvider;
        _exceptionHandler = exceptionHandler;
        _dbService = dbService;
        _documentSigner = documentSigner;
		_cacheService = cacheService;
		_certificateService = certificateService;
		_stringLocalizer = stringLocalizer;
		_raSettingsService = raSettingsService;
		// The view starts in the loading state with the init texts; InitAsync turns it off once
		// the services are ready.
		ShowLoading = true;
		LoadingHeader1 = _stringLocalizer["LoginViewModel_LoginViewModel_InitHeader"];
		LoadingText = _stringLocalizer["LoginViewModel_LoginViewModel_InitDesc"];
		// This call must stay in the constructor, because its MemberNotNull attribute is what
		// tells the compiler that both command properties are set.
		InitCommands();
	}

	public ObservableCollection<CertificatePair> CertificateHistory
	{
		get => _certificateHistory;
		set => SetProperty(ref _certificateHistory, value);
	}

	public CertificatePair? SelectedCertificate
	{
		get => _selectedCertificate;
		set
		{
			// Only an actual change clears _opraInfo, so BeginLoginAsync fetches login information
			// for the new certificate instead of reusing the old one's.
			if (SetProperty(ref _selectedCertificate, value))
				_opraInfo = null;
		}
	}

	public ObservableCollection<RaSettings> RaCodes
	{
		get => _raCodes;
		set => SetProperty(ref _raCodes, value);
	}

	public RaSettings? SelectedRaCode
	{
		get => _selectedRaCode;
		set => SetProperty(ref _selectedRaCode, value);
	}

	public bool ShowLoading
	{
		get => _showLoading;
		set => SetProperty(ref _showLoading, value);
	}

	public bool ShowSelectOperatorComboBox
	{
		get => _showSelectOperatorComboBox;
		set => SetProperty(ref _showSelectOperatorComboBox, value);
	}

	public string? LoadingHeader1
	{
		get => _loadingHeader1;
		set => SetProperty(ref _loadingHeader1, value);
	}

	public string? LoadingText
	{
		get => _loadingText;
		set => SetProperty(ref _loadingText, value);
	}

	public ICommand LoginCommand { get; set; }

	public ICommand GoSettingsCommand { get; set; }

	/// <summary>
	/// Outcome of BeginLoginAsync: go straight on to CompleteLoginAsync, stop so the user can pick
	/// an RA code, or stop after an error has already been reported.
	/// </summary>
	enum BeginLoginResult
	{
		ContinueLoginProcess,
		SelectRaCode,
		Error
	}

	[MemberNotNull(nameof(LoginCommand), nameof(GoSettingsCommand))]
	private void InitCommands()
	{
		LoginCommand = new AsyncRelayCommand(LoginAsync);
		GoSettingsCommand = new RelayCommand(GoSettings);
	}

	private async Task LoginAsync()
	{
		// The whole flow runs through Task.Run. On SelectRaCode the user picks a code and runs the
		// command again; the kept _opraInfo then makes BeginLoginAsync return ContinueLoginProcess
		// at once.
		await Task.Run(async () =>
		{
			BeginLoginResult result = await BeginLoginAsync();
			if (result == BeginLoginResult.ContinueLoginProcess)
			{
				await CompleteLoginAsync();
			}
		});
	}

	private void GoSettings()
	{
		// Both back stacks are cleared before navigating to the settings screen.
		_screenNavigator.ClearBackStack();
		_viewNavigator.ClearBackStack();
		_screenNavigator.NavigateTo(Routes.Screens.Settings());
	}

	public async Task InitAsync()
	{
		try
		{
			bool signerInitialized = false;

			_logger.LogInformation("Initializing application");

			// Ask the user to insert the card and retry until success or cancelled
			bool retry = true;
			// The loop ends on success. After a security violation, the user's dialog answer
			// decides whether it loops again. After any other error a detail dialog is shown and
			// retry stays true, so initialization is attempted again.
			while (retry)
			{
				try
				{
					await InitializeServicesAsync(signerInitialized).ConfigureAwait(false);
					break;
				}
				catch (Exception e)
				{
					_logger.LogError(e, "Error while initializing application");
					
					if(e is SecurityViolationException ee)
					{
						retry = await HandleSecurityExceptionAsync(ee);
					}
					else
					{
						await _dialogManager.ShowErrorDetailDialogAsync(e, _stringLocalizer["LoginViewModel_InitAsync_ErrorWhileAppInit"]);
					}
				}
				// Declining a retry abandons startup and opens settings instead, skipping the
				// certificate preselection below.
				if (!retry)
				{
					GoSettings();
					return;
				}
			}

			// Takes the first entry of CertificateHistory and ends the loading state; when no
			// certificate ends up selected, the user is sent to settings.
			SelectedCertificate = CertificateHistory.FirstOrNull();
			ShowLoading = false;
			ShowSelectOperatorComboBox = true;
			if(SelectedCertificate is null)
            {
				GoSettings();
			}

			_logger.LogInformation("Application initialized");
		}
        catch (Exception e)
        {
			// This handles failures outside the retry loop, such as in the preselection step, and
			// reports them in a dialog.
			_logger.LogError(e, "Error while initializing view model");
			await _dialogManager.ShowErrorDetailDialogAsync(e, _stringLocalizer["ViewInitError"]);
        }
	}

	private async Task<BeginLoginResult> BeginLoginAsync()
	{
		try
		{
			_logger.LogInformation("Otaining ra codes for operator {OperatorSerialNumberDec}",
				SelectedCertificate?.CommercialCertificate.SerialNumberDec ?? "UNKNOWN");

			if (SelectedCertificate is null)
			{
				_logger.LogError("No operator certificate selected, but Get Ra Codes command was called!");
				return BeginLoginResult.Error;
			}
			// This is the reuse path after the SelectRaCode round trip: the info survives until
			// the certificate changes or a fetch fails, so the second command run goes straight
			// on.
			if(_opraInfo is not null)
			{
				_logger.LogInformation("Login information is already retrieved, returning ContinueLoginProcess");
				return BeginLoginResult.ContinueLoginProcess;
			}

			LoadingHeader1 = _stringLocalizer["LoginViewModel_GetRaCodesAsync_OperatorCheck"];
			LoadingText = _stringLocalizer["LoginViewModel_GetRaCodesAsync_LoadingRaCodes"];
			ShowLoading = true;

			// SelectedCertificate was checked above; the null-forgiving operator only quiets the
			// compiler.
			_opraInfo = await _authService.GetLoginInformationAsync(SelectedCertificate!);

			// RaCodes is refilled in place rather than replaced by a new collection.
			RaCodes.Clear();
			foreach (var ra in _opraInfo.AvailableRaCodes)
				RaCodes.Add(ra);

			// The RA settings stored for this certificate are matched against the fresh list by
			// Ra.Code, so a stored code that is no longer offered gives no match.
			RaSettings? lastRaCode = _raSettingsService.TryGetRaSettingsForCertificate(SelectedCertificate.CommercialCertificate);
			RaSettings? lastRaSettings = RaCodes.FirstOrDefault(x => x.Ra.Code == lastRaCode?.Ra?.Code);

			//select the last used ra code, otherwise the first one
			SelectedRaCode = lastRaSettings ?? RaCodes.First();

			//if only one ra code is available or last ra code is present all we need is the OK by the user
			if ((RaCodes.Count > 1 && lastRaSettings is not null) || RaCodes.Count == 1)
			{
				_logger.LogInformation("Either last RA code was found in application database or DORRAVIA returned only one RA code, returning ContinueLoginProcess");
				return BeginLoginResult.ContinueLoginProcess;
			}
			else
			{
				// Leaving the loading state makes the RA-code choice visible, and the operator
				// combo box is hidden during that choice.
				ShowLoading = false;
				ShowSelectOperatorComboBox = false;

				_logger.LogInformation("Last RA code was NOT found in application database and DORRAVIA returned multiple RA codes, returning SelectRaCode");
				return BeginLoginResult.SelectRaCode;
			}
		}
		catch (Exception e)
		{
			_logger.LogError(e, "Error during obtaining ra codes for operator {OperatorSerialNumberDec}",
				SelectedCertificate.CommercialCertificate.SerialNumberDec);
			// Hide progress before showing error message
			ShowLoading = false;
			ShowSelectOperatorComboBox = true;
			// Clearing _opraInfo makes the next attempt fetch the login information anew.
			_opraInfo = null;
			// The exception handler turns the error into an action with localized prefix and
			// suffix texts, and that action runs here before Error is returned.
			await _exceptionHandler.ConvertToAction(e, null, _stringLocalizer["LoginViewModel_BeginLoginAsync_LoginFailedPrefix"], _stringLocalizer["LoginViewModel_BeginLoginAsync_LoginFailedSuffix"]).Invoke();
			return BeginLoginResult.Error;
		}
	}

	private async Task CompleteLoginAsync()
	{
        // This throws when no certificate is selected; LoginAsync only reaches this point after
        // BeginLoginAsync has checked it.
        ThrowHelper.ThrowIfNull(SelectedCertificate);

        _logger.LogInformation("Completing login process for operator {OperatorSerialNumberDec} and ra code {RaCode}",
			SelectedCertificate.CommercialCertificate.SerialNumberDec, SelectedRaCode?.Ra ?? "UNKNOWN");

		// Both values are set by BeginLoginAsync; without them there is nothing to log in with, so
		// the method logs the problem and returns.
		if(SelectedRaCode is null || _opraInfo is null)
		{
			_logger.LogError("User trying to complete login proccess but no RA code selected!!");
			return;
		}

		ShowLoading = true;
		LoadingHeader1 = _stringLocalizer["ShowLoginRequiredDialogAsync_OperatorLoginRequired_Title"];
		// Each reported login stage is mapped to a localized loading text; any other stage leaves
		// the text unchanged.
		var progress = new Progress<LoginProgress>(p =>
		{
			switch (p)
			{
				case LoginProgress.StartingOperator:
					LoadingText = _stringLocalizer.Get("LoginViewModel_CompleteLoginAsync_LoggingOperator",
							SelectedCertificate.CommercialCertificate.CommonName, SelectedRaCode.Ra);
					break;
				case LoginProgress.LoadingQscdDevices:
					LoadingText = _stringLocalizer["LoginViewModel_CompleteLoginAsync_LoadingQscdDevices"];
					break;
				case LoginProgress.LoadingPlugins:
					LoadingText = _stringLocalizer["LoginViewModel_CompleteLoginAsync_LoadingPlugins"];
					break;
				case LoginProgress.UpdatingOpratorCertificate:
					LoadingText = _stringLocalizer["LoginViewModel_CompleteLoginAsync_UpdatingOpraCert"];
					break;
			}
		});

		bool retry = true;
		while (retry)
		{
            // retry is reset on each pass, so the loop repeats only when the user agrees to retry
            // after a security violation.
            retry = false;
            try
            {
                await _authService.LoginAsync(_opraInfo, SelectedRaCode.Ra, progress);
                // A successful login opens the request screen and returns early, skipping the
                // reset of the view state below.
                _screenNavigator.NavigateTo(Routes.Screens.Request());
				return;
            }
            catch (Exception e)
			{
				_logger.LogError(e, "Error during login");
				if (e is SecurityViolationException ex)
				{
					retry = await HandleSecurityExceptionAsync(ex);
					continue;
				}
				else
				{
					// Other errors run the handler's action once and leave retry false, which ends
					// the loop.
					await _exceptionHandler.ConvertToAction(e).Invoke();
				}
			}
		}

		// Reached only after a failed login that is not retried, this puts the view back into the
		// selection state.
		ShowLoading = false;
		ShowSelectOperatorComboBox = true;
	}

	/// <summary>
	/// Returns whether the caller should retry. The three user-fixable codes ask a question and
	/// pass its bool answer back, while every other code runs the exception handler's action and
	/// returns false.
	/// </summary>
	private async Task<bool> HandleSecurityExceptionAsync(SecurityViolationException e)
	{
		switch (e.Code)
		{
			//Smart card uninserted
			case SecurityViolationCode.OpraSmartCardUninserted:
				// The insert-card question offers repeat and cancel buttons, and the repeat label
				// is also passed as a semibold styled string.
				return await _dialogManager.ShowQuestionDialogAsync(_stringLocalizer["LoginViewModel_HandleSecurityExceptionAsync_InsertCard"],
							_stringLocalizer["Btn_Repeat"], _stringLocalizer["Cancel"],
							_stringLocalizer["LoginViewModel_HandleSecurityExceptionAsync_OpraSmartCardNotFound"], new StyleableString(_stringLocalizer["Btn_Repeat"], StyleableString.FontWeight.SemiBold));

			//Incorrect operators pin
			case SecurityViolationCode.OpratorIncorrectPin:
				return await _dialogManager.ShowQuestionDialogAsync(_stringLocalizer["LoginViewModel_HandleSecurityExceptionAsync_LoginFailedDlgTitle"], _stringLocalizer["LoginViewModel_HandleSecurityExceptionAsync_LoginFailedDlgMsg"],
							_stringLocalizer["Dialog_Yes"], _stringLocalizer["Dialog_No"]);

			//OPRA has changed or is blocked - cannot be used
			case SecurityViolationCode.OpraOperatorIdNotAuthenticated:
				return await _dialogManager.ShowQuestionDialogAsync(_stringLocalizer["LoginViewModel_HandleSecurityExceptionAsync_OpraCardChangedDlgTitle"],
								_stringLocalizer["LoginViewModel_HandleSecurityExceptionAsync_OpraCardChangedDlgMsg"],
								_stringLocalizer["Dialog_Yes"], _stringLocalizer["Dialog_No"]);

			//Other cases
			case SecurityViolationCode.OpraNoSign:
			case SecurityViolationCode.OpraUnknownError:
			case SecurityViolationCode.LoginFailed:
			default:
				await _exceptionHandler.ConvertToAction(e).Invoke();
				return false;
		}
	}
}
