/*
 * Backs a certificate management screen. It loads the certificates usable for authentication into
 * a sortable list and marks the one tied to the current login. It lets the user log in or out with
 * a certificate, choose an RA code and location, save them and then move on to the request screen.
 * LoadCertificatesAsync fills a private cache, and the bound Certificates collection is always
 * rebuilt from that cache, so changing the sort order re-sorts without reloading. Login state
 * arrives through the provider's LoginSessionChanged event; the constructor subscribes to it and
 * Dispose removes the subscription.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using ZALBERIO.Abstractions.Models.Security;
using System.Windows.Input;
using ZALBERIO.Abstractions.Services.Security;
using Microsoft.Extensions.Logging;
using ZALBERIO.Abstractions.UI;
using ValleTra.Routing;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Services.ThirdParty;
using ZALBERIO.Abstractions.Services.UserSettings;
using Microsoft.Extensions.Options;
using ZALBERIO.Abstractions.Collections;
using ValleTra.Abstractions;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions.Models.UserSettings;
using ZALBERIO.Abstractions.Models.Configuration;
using static ZALBERIO.Abstractions.Models.Security.RaOptions;
using ZALBERIO.Guard;

namespace ZALBERIO.ViewModels.Settings.CertificateManagement;
/// <summary>
/// Validation errors for INotifyDataErrorInfo live in _errors, keyed by property name with one
/// message per key, and are only recomputed when Validate runs.
/// </summary>
public class CertificateManagementViewModel : ObservableObject, INotifyDataErrorInfo, IDisposable
{
    private readonly ILogger<CertificateManagementViewModel> _logger;

    private readonly ICertificateService _certificateService;
    private readonly IAuthenticationStateProvider _authenticationStateProvider;
    private readonly ExceptionHandler _exceptionHandler;
    private readonly IViewNavigator _viewNavigator;
    private readonly IScreenNavigator _screenNavigator;
    private readonly IAuthService _authService;
    private readonly IOptionsMonitor<SecurityAndCertificatesOptions> _options;
    private readonly ITalnevoDialogManager _dialogManager;
    /// <summary>
    /// Holds the sorted list from the last successful load and is null before that. Every re-sort
    /// copies from here into a fresh collection, so the cache, not Certificates, is the source of
    /// truth.
    /// </summary>
    private List<CertificateViewModel> _certificatesCache;

    public enum OrderBy
    {
        CommonName,
        NotBefore,
        NotAfter
    }

    /// <summary>
    /// This constructor assigns no services and only calls ThrowHelper.EnsureDesignTime, so the
    /// commands stay null and any member that touches a service cannot work on such an instance.
    /// </summary>
    public CertificateManagementViewModel()
    {
        ThrowHelper.EnsureDesignTime();
    }

    public CertificateManagementViewModel(
        ILogger<CertificateManagementViewModel> logger,
        ICertificateService certificateService,
        IAuthenticationStateProvider authenticationStateProvider,
        ExceptionHandler exceptionHandler,
        IViewNavigator viewNavigator,
        IScreenNavigator screenNavigator,
        IAuthService authService,
        IOptionsMonitor<SecurityAndCertificatesOptions> options,
        ITalnevoDialogManager dialogManager,
        IOptionsMonitor<ItemHighlightingOptions> itemHighlightingOptions,
        IOptionsMonitor<RaOptions> raOptions,
        IOptionsMonitor<SecurityAndCertificatesOptions> securityOptions,
        TimeProvider timeProvider,
        IOptionsMonitor<ExternalApplicationsOptions> extAppOptions,
        IApplicationLauncher launcher,
        IRaSettingsService raSettingsService,
        IStringLocalizer stringLocalizer)
    {
        _logger = logger;
        _certificateService = certificateService;
        _authenticationStateProvider = authenticationStateProvider;
        _exceptionHandler = exceptionHandler;
        _viewNavigator = viewNavigator;
        _screenNavigator = screenNavigator;
        _authService = authService;
        _options = options;
        _dialogManager = dialogManager;
        _itemHighlightingOptions = itemHighlightingOptions;
        _raOptions = raOptions;
        _securityOptions = securityOptions;
        _timeProvider = timeProvider;
        _extAppOptions = extAppOptions;
        _launcher = launcher;
        _raSettingsService = raSettingsService;
        _stringLocalizer = stringLocalizer;

        // LoginCommand receives the clicked row as its parameter. RenewCertificateCommand expects
        // a CertificatePair rather than a row.
        RefreshCommand = new AsyncRelayCommand(LoadCertificatesAsync);
        LoginCommand = new AsyncRelayCommand<CertificateViewModel?>(LoginAsync);
        LogoutCommand = new RelayCommand(Logout);
        RenewCertificateCommand = new AsyncRelayCommand<CertificatePair>(RenewAsync);
        ShowSecureStoreCommand = new AsyncRelayCommand(TryLaunchSecureStoreAsync);
        SaveSettingsCommand = new AsyncRelayCommand(SaveSettingsAsync);


        // Read once here, so later changes to AllowSoftwareCertificateProvider in the monitored
        // options do not update the flag.
        UsingSoftwareCsp = _securityOptions.CurrentValue.AllowSoftwareCertificateProvider;

        // The provider holds a reference to this handler until Dispose detaches it; an instance
        // that is never disposed keeps receiving session changes.
        _authenticationStateProvider.LoginSessionChanged += LoginSessionChanged;
    }

    /// <summary>
    /// HasCertificates is computed from this collection, so its change is raised here. It is only
    /// refreshed when a whole new collection is assigned, not when items are added to the current
    /// one.
    /// </summary>
    public ObservableCollection<CertificateViewModel> Certificates { get => _certificates; set { SetProperty(ref _certificates, value); OnPropertyChanged(nameof(HasCertificates)); } }
    private ObservableCollection<CertificateViewModel> _certificates = [];

    public bool HasCertificates => Certificates.Count > 0;

    public OrderBy OrderedBy
    {
        get => _orderedBy;
        set
        {
            // The result of SetProperty is ignored, so assigning the same value still rebuilds the
            // list. Before the first load the cache is null and the list becomes empty.
            SetProperty(ref _orderedBy, value);
            var collection = new ObservableCollection<CertificateViewModel>();
            foreach (var c in Order(_certificatesCache ?? []))
            {
                collection.Add(c);
            }
            Certificates = collection;
        }
    }

    /// <summary>
    /// The three Checked properties act as a radio group: only a true value changes OrderedBy, and
    /// a false value is just stored. Common name starts checked to match the default OrderedBy,
    /// which is the first enum member.
    /// </summary>
    public bool OrderByCommonNameChecked
    {
        get => _orderByCommonNameChecked;
        set
        {
            SetProperty(ref _orderByCommonNameChecked, value);
            if (value) OrderedBy = OrderBy.CommonName;
        }
    }

    public bool OrderByNotBeforeChecked
    {
        get => _orderByNotBeforeChecked;
        set
        {
            SetProperty(ref _orderByNotBeforeChecked, value);
            if (value) OrderedBy = OrderBy.NotBefore;
        }
    }

    public bool OrderByNotAfterChecked
    {
        get => _orderByNotAfterChecked;
        set
        {
            SetProperty(ref _orderByNotAfterChecked, value);
            if (value) OrderedBy = OrderBy.NotAfter;
        }
    }

    public bool IsLoading { get => _isLoading; set => SetProperty(ref _isLoading, value); }

    public ObservableCollectionEx<RaDetail> RaCodes { get; } = [];

    public RaDetail? SelectedCodeRa { get => _selectedCodeRa; set => SetProperty(ref _selectedCodeRa, value); }

    public string? RaLocation { get => _raLocation; set => SetProperty(ref _raLocation, value); }

    public bool IsLoggedIn { get => _isLoggedIn; set => SetProperty(ref _isLoggedIn, value); }

    public TalnevoCertificate? LoggedInCertificate { get => _loggedInCertificate; set => SetProperty(ref _loggedInCertificate, value); }

    public bool UsingSoftwareCsp { get => _usingSoftwareCsp; set => SetProperty(ref _usingSoftwareCsp, value); }

    public bool ShowCertificateSerialNumber { get => _showCertificateSerialNumber; set => SetProperty(ref _showCertificateSerialNumber, value); }

    public bool NoCertificatesAlertIsVisible { get => _noCertificatesAlertIsVisible; set => SetProperty(ref _noCertificatesAlertIsVisible, value); }

    public bool EditRaParamsAlertIsVisible { get => _editRaParamsAlertIsVisible; set => SetProperty(ref _editRaParamsAlertIsVisible, value); }

    /// <summary>
    /// Puts the flags in their pre-load state: loading is shown, no login is assumed, so the RA
    /// parameters alert is visible.
    /// </summary>
    public void SetViewDefaults()
    {
        IsLoading = true;
        IsLoggedIn = false;
        EditRaParamsAlertIsVisible = true;
        NoCertificatesAlertIsVisible = false;
    }

    public async Task LoadCertificatesAsync()
    {
        try
        {
            IsLoading = true;
            
            // The provider list is downloaded only when both issuer lists are empty; if either
            // already has entries, the download is skipped.
            if (_certificateService.SicaIssuers.Count == 0 && _certificateService.QicaIssuers.Count == 0)
            {
                await _certificateService.DownloadCertificateProvidersListAsync();
            }

            // The current time and the expiry threshold are taken once, before the background
            // work, so every row is built against the same moment and setting.
            var now = _timeProvider.GetLocalNow(); 
            var threshold = _itemHighlightingOptions.CurrentValue.CertificateExpirationDays;

            // Fetching and projecting run through Task.Run. The bound collection is only built
            // after the await, back in this method.
            _certificatesCache = await Task.Run(async () =>
            {
                IReadOnlyList<CertificatePair> certs = await _certificateService.GetCertificatesForAuthAsync();
                return certs.Select(x => new CertificateViewModel(x, now.DateTime, threshold)).ToList();
            });



            // At most one certificate is flagged: the loop stops at the first row whose pair
            // compares equal with ==.
            var authState = _authenticationStateProvider.GetAuthenticationState();
            if (authState.IsAuthenticated)
            {
                foreach (var c in _certificatesCache)
                {
                    if (c.Certificate == authState.CertificatePair)
                    {
                        c.IsLoggedIn = true;
                        break;
                    }
                }
            }

            // Sorted once here and stored sorted, so the later copy into Certificates keeps that
            // order.
            _certificatesCache = [.. Order(_certificatesCache)];

            var collection = new ObservableCollection<CertificateViewModel>();
            foreach (var c in _certificatesCache)
            {
                collection.Add(c);
            }
            Certificates = collection;
            NoCertificatesAlertIsVisible = Certificates.Count == 0;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while initializing CertificateManagementViewModel");

            // For a missing smart card, the user is told to insert it and confirm, and the load
            // then restarts. Each further failure of this kind repeats the dialog and the retry.
            // The return skips the generic handling below, and each nested call's finally resets
            // IsLoading.
            if (ex is SecurityViolationException { Code: SecurityViolationCode.CadesLocalSmartCardNotFound })
            {
                await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["CertificateManagementViewModel_LoadCertificatesAsync_SmartCardNotFound"],
                    _stringLocalizer["OK"],
                    _stringLocalizer["LoadCertificatesAsync_OperatorSmartCardNotFoundMessage_part1"],
                    new StyleableString(_stringLocalizer["OK"], StyleableString.FontWeight.Bold),
                    _stringLocalizer["LoadCertificatesAsync_OperatorSmartCardNotFoundMessage_part2"]);
                await LoadCertificatesAsync();
                return;
            }
            // ConvertToAction returns a delegate, which is invoked and awaited to show the error.
            // If the user declines the reload, the list keeps whatever it held before the failure.
            await _exceptionHandler.ConvertToAction(ex)();
            if (await _dialogManager.ShowQuestionDialogAsync(_stringLocalizer["LoadCertificatesAsync_ReloadCertificatesQuestion_Title"],
                _stringLocalizer["LoadCertificatesAsync_ReloadCertificatesQuestion_"],
                _stringLocalizer["Dialog_Yes"],
                _stringLocalizer["Dialog_No"]))
            {
                await LoadCertificatesAsync();
                return;
            }
        }
        finally
        {
            IsLoading = false;
        }
    }

    public Task ShowLoginRequiredDialogAsync()
    {
        return _dialogManager.ShowInfoDialogAsync(_stringLocalizer["ShowLoginRequiredDialogAsync_OperatorLoginRequired_Title"],
            _stringLocalizer["ShowLoginRequiredDialogAsync_OperatorLoginRequired_Message"],
            _stringLocalizer["OK"]);
    }

    /// <summary>
    /// Runs on every session change. When logged out, it clears the RA choices, shows the alert and
    /// unflags every row. When logged in, it flags the matching row and loads the RA codes from
    /// options.
    /// </summary>
    public void LoginSessionChanged(object? sender, EventArgs e)
    {
        var authState = _authenticationStateProvider.GetAuthenticationState();
        IsLoggedIn = authState.IsAuthenticated;
        if (!authState.IsAuthenticated)
        {
            RaCodes.Clear();
            SelectedCodeRa = null;
            EditRaParamsAlertIsVisible = true;
            foreach (var c in Certificates)
            {
                c.IsLoggedIn = false;
            }

            return;
        }
        foreach (var c in Certificates)
        {
            if (c.Certificate == authState.CertificatePair)
            {
                c.IsLoggedIn = true;
                break;
            }
        }


        // Codes are appended; the list is emptied only in the logged-out branch above.
        RaCodes.AddRange(_raOptions.CurrentValue.CodesRa);

        // The preferred code is CurrentRa, or the first loaded code when CurrentRa is null.
        // RaCodes[0] is evaluated as an argument before Or runs, so CodesRa must hold at least one
        // entry, even when CurrentRa is set. If no element equals the preferred value, the
        // selection becomes null.
        SelectedCodeRa = RaCodes.FirstOrDefault(x => x == _raOptions.CurrentValue.CurrentRa.Or(RaCodes[0]));

        RaLocation = _raOptions.CurrentValue.Location;
        EditRaParamsAlertIsVisible = false;

    }

    /// <summary>
    /// The date columns are stored as strings and parsed with DateOnly.Parse under the current
    /// culture, so a value that does not parse throws here. Any other OrderedBy value falls back to
    /// sorting by common name.
    /// </summary>
    private IEnumerable<CertificateViewModel> Order(IEnumerable<CertificateViewModel> certificates)
    {
        return OrderedBy switch
        {
            OrderBy.NotBefore => certificates.OrderBy(x => DateOnly.Parse(x.NotBefore)),
            OrderBy.NotAfter => certificates.OrderBy(x => DateOnly.Parse(x.NotAfter)),
            _ => certificates.OrderBy(x => x.CommonName),
        };
    }

    private async Task LoginAsync(CertificateViewModel? selectedCertificate)
    {
        if (selectedCertificate is null)
        {
            return;
        }
        // The wait dialog is disposed when the method exits by any path, including the early
        // return in the catch block.
        using var dlg = await _dialogManager.ShowDisposableWaitDialogAsync( 
            x =>
            {
                x.Title = _stringLocalizer["CertificateManagementViewModel_LoginAsync_LoggingIn"];
                x.Message = _stringLocalizer["CertificateManagementViewModel_LoginAsync_OperatorLogginIn"];
            }
        );


        // Any existing session is ended before the new login starts, so a failed login leaves the
        // user logged out.
        _authService.Logout();

        try
        {
            var info = await _authService.GetLoginInformationAsync(selectedCertificate.Certificate);

            // The RA saved for this certificate is used when one exists. Otherwise the first
            // available RA code is used, and an empty AvailableRaCodes list throws an exception
            // that the catch below handles.
            var last = _raSettingsService.TryGetRaSettingsForCertificate(info.Certificate.CommercialCertificate);
            await _authService.LoginAsync(
                    info,
                    last?.Ra ?? info.AvailableRaCodes[0].Ra,
                    new Progress<LoginProgress>(
                    p =>
                    {
                        switch (p)
                        {
                            case LoginProgress.LoginStarted:
                                dlg.Message = _stringLocalizer["CertificateManagementViewModel_LoginAsync_OperatorLogginIn"];
                                break;
                            case LoginProgress.LoadingPlugins:
                                // These texts are shared with the login screen, and their "..." is
                                // removed here because the wait dialog shows its own progress.
                                dlg.Message = _stringLocalizer["LoginViewModel_CompleteLoginAsync_LoadingPlugins"].Replace("...", "");
                                break;
                            case LoginProgress.LoadingQscdDevices:
                                dlg.Message = _stringLocalizer["LoginViewModel_CompleteLoginAsync_LoadingQscdDevices"].Replace("...", "");
                                break;
                            case LoginProgress.UpdatingOpraCert:
                                dlg.Message = _stringLocalizer["LoginViewModel_CompleteLoginAsync_UpdatingOpraCert"].Replace("...", "");
                                break;
                        }
                    }));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while logging in");
            await _exceptionHandler.ConvertToAction(ex)();
            return;
        }
    }

    private void Logout()
    {
        _authService.Logout();
    }

    private async Task RenewAsync(CertificatePair cert)
    {
        await _dialogManager.ShowErrorDialogAsync("TODO!");
    }

    /// <summary>
    /// The settings are saved only when the RA location is filled in. SelectedCodeRa may still be
    /// null, in which case a null code is passed to CodeRA.
    /// </summary>
    private async Task SaveSettingsAsync()
    {
        Validate(); //kvůli zobrazení chybové hlášky válidačních chyb

        if (HasErrors)
        {
            return;
        }
        await _raSettingsService.SaveRaSettingsAsync(new RaSettings(new CodeRA(SelectedCodeRa?.Code), RaLocation!));

        // Both navigation histories are cleared before the request screen opens, so back
        // navigation cannot return to this screen.
        _screenNavigator.Clear();
        _viewNavigator.Clear();

        _screenNavigator.NavigateTo(Routes.Screens.Request(), true);
    }

    /// <summary>
    /// Finds the SecureStore entry in the external applications options and, when CheckIsRunning is
    /// set, tries to bring an existing process to the front before starting a new one. For example,
    /// an ExeName of SecureStore.exe is compared with ProcessName as SecureStore. If bringing the
    /// process to the front fails, the code falls through and starts another instance.
    /// </summary>
    private async Task TryLaunchSecureStoreAsync()
    {
        _logger.LogInformation("Launching SecureStore");
        try
        {
            var ss = _extAppOptions.CurrentValue.Apps.FirstOrDefault(x => x.Name == "SecureStore");
            if (ss is null)
            {
                _logger.LogError("SecureStore not found in configuration, current external apps configuration: {ExtAppCfg}", _extAppOptions.CurrentValue.Apps.AsEnumerable());
                await ShowAppNotFoundDialogAsync();
                return;
            }
            if (ss.CheckIsRunning) // pokud je potřeba zkontrolovat, zda někde neběží
            {
                var processes = Process.GetProcesses(); // načte seznam běžících procesů
                var exeWithoutExtension = Path.GetFileNameWithoutExtension(ss.ExeName); // odebere z názvu exe souboru příponu, protože v procesech není zahrnuto
                var app = processes.FirstOrDefault(x => x.ProcessName == exeWithoutExtension); // najde se patřičný proces
                if (app is not null) // pokud je někde spuštěný je aplikační okno na něj transfromováno
                {
                    if (_launcher.TryBringProcessToFront(app))
                    {
                        _logger.LogInformation("SecureStore is already running");
                        return;
                    }
                }
            }
            // A null result from StartInstalled is treated as the application not being installed.
            if (_launcher.StartInstalled(ss.UpgradeCode.OrThrow(), ss.ExeName) is null)
            {
                _logger.LogError("SecureStore not found in registry");
                await ShowAppNotFoundDialogAsync();
                return;
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while launching SecureStore");
            await _dialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["CertificateManagementViewModel_TryLaunchSecureStoreAsync_StartFailed"]);
        }
    }

    public ICommand RefreshCommand { get; set; }
    public ICommand LoginCommand { get; set; }
    public ICommand LogoutCommand { get; set; }

    public ICommand RenewCertificateCommand { get; set; }

    public ICommand ShowSecureStoreCommand { get; set; }
    public ICommand SaveSettingsCommand { get; set; }

    /// <summary>
    /// Reflects only the outcome of the last Validate call; an empty location typed after saving
    /// does not set it until the next save.
    /// </summary>
    public bool HasErrors => _errors.Count > 0;



    public event EventHandler<DataErrorsChangedEventArgs?>? ErrorsChanged;

    private readonly Dictionary<string, string?> _errors = [];
    private OrderBy _orderedBy;
    private bool _orderByCommonNameChecked = true;
    private bool _orderByNotBeforeChecked;
    private bool _orderByNotAfterChecked;
    private bool _isLoading;
    private readonly IOptionsMonitor<ItemHighlightingOptions> _itemHighlightingOptions;
    private readonly IOptionsMonitor<RaOptions> _raOptions;
    private readonly IOptionsMonitor<SecurityAndCertificatesOptions> _securityOptions;
    private readonly TimeProvider _timeProvider;
    private readonly IOptionsMonitor<ExternalApplicationsOptions> _extAppOptions;
    private readonly IApplicationLauncher _launcher;
    private RaDetail? _selectedCodeRa;
    private readonly IRaSettingsService _raSettingsService;
    private readonly IStringLocalizer _stringLocalizer;
    private string? _raLocation;
    private bool _isLoggedIn;
    private TalnevoCertificate? _loggedInCertificate;
    private bool _usingSoftwareCsp;
    private bool _showCertificateSerialNumber;
    private bool _noCertificatesAlertIsVisible;
    private bool _editRaParamsAlertIsVisible;

    /// <summary>
    /// A null or empty property name yields no errors, so no object-level errors are reported.
    /// Because this is an iterator, the lookup happens when the result is enumerated.
    /// </summary>
    public IEnumerable GetErrors(string? propertyName)
    {
        if (propertyName.IsNullOrEmpty())
        {
            yield break;
        }
        if (_errors.TryGetValue(propertyName!, out var error))
        {
            yield return error!;
        }
    }

    private void Validate()
    {
        if (RaLocation.IsNullOrEmpty())
        {
            _errors["RaLocation"] = _stringLocalizer["CertificateManagementViewModel_Validate_RaLocationNotFilledIn_Error"];
        }
        else
        {
            _errors.Remove("RaLocation");
        }

        // Raised on every validation, even when the error is unchanged, so the view always
        // re-reads GetErrors for RaLocation.
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs("RaLocation"));
    }

    #region IDisposable

    private bool _disposedValue;

    /// <summary>
    /// The only cleanup is detaching the session handler; the flag makes repeated calls do nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!_disposedValue)
        {
            if (disposing)
            {
                _authenticationStateProvider.LoginSessionChanged -= LoginSessionChanged;
            }


            _disposedValue = true;
        }
    }


    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    #endregion

    private async Task ShowAppNotFoundDialogAsync()
    {
        await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["CertificateManagementViewModel_TryLaunchSecureStoreAsync_AppNotFound"]);
    }
}

internal static class Helpers
{
    /// <summary>
    /// Returns the fallback when the value is missing. For strings, empty counts as missing, so
    /// "".Or("x") gives "x" and "a".Or("x") gives "a". For other types, the fallback is returned
    /// only when t is null.
    /// </summary>
    public static T? Or<T>(this T? t, T? other)
    {
        if (typeof(T) == typeof(string))
        {
            return !(t as string).IsNullOrEmpty() ? t : other;
        }
        return t ?? other;
    }
}
