/*
 * Drives the main window. The full constructor fills the shared title bar with the assembly name,
 * version and an environment alert, and wires login-session and debug-option changes into title
 * updates. On load it sets a fallback culture, downloads required plugins, reports any failure in
 * an error dialog, and then navigates to the startup screen in either case. A command asks for a
 * folder and builds a helpdesk archive there on a background thread behind a wait dialog.
 * _appTitleBase keeps the plain version title once captured, so session info can be added or
 * removed without the suffixes piling up.
 */
using System.Diagnostics;
using System.Reflection;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Guard;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Navigation;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Windows.Input;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions.Services.Plugins;
using ZALBERIO.Abstractions.Services.Utils;

namespace ZALBERIO.ViewModels;

public class MainWindowViewModel : ObservableObject
{
    private readonly ILogger<MainWindowViewModel> _logger;
    private readonly IOptionsMonitor<AppOptions> _appConfig;
    private readonly ITalnevoDialogManager _dialogManager;
    private readonly IPluginService _pluginService;
    private readonly IAuthService _authService;
    private readonly TimeProvider _timeProvider;
    private readonly IOptionsMonitor<DebugOptions> _debugOptions;
    private readonly IStringLocalizer _stringLocalizer;
    private readonly IHelpdeskArchiveFactory _helpdeskArchiveFactory;
    private readonly IAuthenticationStateProvider _authenticationStateProvider;

    private IViewNavigator _viewNavigator;

    /// <summary>
    /// SetProperty raises PropertyChanged only when the new value differs from the stored one.
    /// </summary>
    public IViewNavigator ViewNavigator
    {
        get => _viewNavigator;
        set => SetProperty(ref _viewNavigator, value);
    }

    private IScreenNavigator _screenNavigator;

    public IScreenNavigator ScreenNavigator
    {
        get => _screenNavigator;
        set => SetProperty(ref _screenNavigator, value);
    }

    public TitleBarState TitleBar { get; private set; }

    public ICommand CreateHelpDeskFileCommand { get; set; }

    /// <summary>
    /// Design-time constructor: it fills TitleBar with sample values that show both alerts and
    /// leaves every service field unset.
    /// </summary>
    public MainWindowViewModel()
    {
        // for design purposes only
        ThrowHelper.EnsureDesignTime();
        TitleBar = new TitleBarState()
        {
            EnvironmentAlertIsVisible = true,
            EnvironmentAlertTextResxKey = "TitleBar_Environment_Dev",
            MpsvAlertIsVisible = true,
            MpsvAlertTextResxKey = "TitleBar_MpsvOffline",
        };
    }

    public MainWindowViewModel(
        ILogger<MainWindowViewModel> log,
        IScreenNavigator screenNavigator,
        IViewNavigator viewNavigator,
        IAuthenticationStateProvider authenticationStateProvider,
        IOptionsMonitor<AppOptions> appConfig,
        ITalnevoDialogManager dialogManager,
        IPluginService pluginService,
        IAuthService authService,
        TitleBarState titleBarState,
        TimeProvider timeProvider,
        IOptionsMonitor<DebugOptions> debugOptions,
        IStringLocalizer stringLocalizer,
        IHelpdeskArchiveFactory helpdeskArchiveFactory)
    {
        _appConfig = appConfig;
        _dialogManager = dialogManager;
        _pluginService = pluginService;
        _authService = authService;
        _logger = log;
        _screenNavigator = screenNavigator;
        TitleBar = titleBarState;
        _timeProvider = timeProvider;
        _debugOptions = debugOptions;
        _stringLocalizer = stringLocalizer;
        _helpdeskArchiveFactory = helpdeskArchiveFactory;
        _viewNavigator = viewNavigator;
        _authenticationStateProvider = authenticationStateProvider;

        var assembly = Assembly.GetExecutingAssembly();
        var assemblyName = assembly.GetName();
        TitleBar.Title = $"{assemblyName.Name} v{assemblyName.Version}";

        // Development and Test show an alert with a resource key, while Production hides it and
        // uses a null key; any other enum value throws and stops construction.
        var (envWarnIsVisible, envWarnKey) = appConfig.CurrentValue.Environment switch
        {
            AppEnvironment.Development => (true, "TitleBar_Environment_Dev"),
            AppEnvironment.Test => (true, "TitleBar_Environment_Test"),
            AppEnvironment.Production => (false, null),
            _ => throw new UnreachableException(),
        };
        TitleBar.EnvironmentAlertIsVisible = envWarnIsVisible;
        TitleBar.EnvironmentAlertTextResxKey = envWarnKey;
        // Subscribes before the debug options are first applied, so the immediate
        // DebugOptionsChanged call can already build the session title; OnChange repeats that call
        // whenever the options reload.
        _authenticationStateProvider.LoginSessionChanged += AuthenticationStateProvider_LoginSessionChanged;
        _debugOptions.OnChange(DebugOptionsChanged);
        DebugOptionsChanged(_debugOptions.CurrentValue);

        CreateHelpDeskFileCommand = new AsyncRelayCommand(CreateHelpDeskFileAsync);
    }

    private async Task CreateHelpDeskFileAsync()
    {
        _logger.LogInformation("Creation of helpdesk file requested, asking where the file should be saved");
        string? fileOrFolderPath = await _dialogManager.ShowFolderPickerDialogAsync(
            x =>
            {
                x.Title = _stringLocalizer["MainWindowViewModel_CreateHelpDeskFileAsync_SelectFolderToCreateDiagFile"];
                x.DialogId = "ZALBERIO.FolderPickerDialog.HelpDesk";
            });

        // A null or empty result means the picker was cancelled, so no archive is attempted.
        if (fileOrFolderPath.IsNullOrEmpty())
        {
            _logger.LogInformation("User cancelled file selection dialog...");
            return;
        }

        using IDisposableDialog? dialog = await _dialogManager.ShowDisposableWaitDialogAsync
        (
            _stringLocalizer["PleaseWait"],
            _stringLocalizer["MainWindowViewModel_CreateHelpDeskFileAsync_CreatingDiagFile"]
        );

        // Task.Run moves archive creation off the UI thread. A false result shows an error, and
        // the using disposes the wait dialog only when the method returns, after the error dialog
        // is awaited.
        if (!await Task.Run(() => _helpdeskArchiveFactory.TryCreateAsync(fileOrFolderPath)))
        {
            await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["MainWindowViewModel_CreateHelpDeskFileAsync_ErrorWileCreatingDiagFile"]);
        }
    }

    public async Task OnMainWindowLoaded()
    {
        _logger.LogDebug("OnMainWindowLoaded()...");
        _logger.LogInformation("Config Environment: {ConfigEnvironment}", _appConfig.CurrentValue.Environment);
        // The culture is set before the plugin download, so a startup error dialog already uses
        // cs-CZ text.
        _stringLocalizer.CurrentCulture = new System.Globalization.CultureInfo("cs-CZ"); // fallback language
        try
        {
            await _pluginService.DownloadRequiredPluginsAsync();
        }
        catch (Exception ex)
        {
            await OnStartupFailedAsync(ex);
        }
        // Reached both after success and after a caught failure, so the startup screen opens
        // either way.
        ScreenNavigator.NavigateTo(Routes.Screens.Startup());
    }
    public async Task ShowDevToolsWindow()
    {
        await _dialogManager.ShowToolsWindowAsync(false);
    }

    public async Task OnStartupFailedAsync(Exception ex)
    {
        _logger.LogCritical(ex, "Application startup failed");

        await _dialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["MainWindowViewModel_OnStartupFailedAsync_ErrorWhileStartingApplication"]);
    }

    private string? _appTitleBase;

    /// <summary>
    /// Called once from the constructor and again on every options change. With both the title and
    /// session info enabled, it reuses the session handler to rebuild the title. Otherwise it
    /// restores the base title, or keeps the current one if no base has been captured yet.
    /// </summary>
    private void DebugOptionsChanged(DebugOptions options)
    {
        TitleBar.ShowCurrentBreakpointInfo = options.ShowCurrentBreakpointInfo;
        TitleBar.ShowTitle = options.ShowAppTitle;

        if (options.ShowAppTitle && options.ShowLoginSessionInfo)
        {
            AuthenticationStateProvider_LoginSessionChanged(this, EventArgs.Empty);
        }
        else
        {
            TitleBar.Title = _appTitleBase ?? TitleBar.Title;
        }
    }

    private void AuthenticationStateProvider_LoginSessionChanged(object? sender, EventArgs e)
    {
        if (_appTitleBase == null)
        {
            _appTitleBase = TitleBar.Title;
        }

        if (_debugOptions.CurrentValue.ShowLoginSessionInfo)
        {
            TitleBar.Title = _appTitleBase + " - " + _authenticationStateProvider.GetAuthenticationState().GetDebuggerDisplay();
        }
        else
        {
            TitleBar.Title = _appTitleBase;
        }
    }
}

/// <summary>
/// Looks up the non-public instance method once, when the type is initialized. GetDebuggerDisplay
/// returns null if the method was not found; otherwise it invokes it on obj with no arguments and
/// casts the result to string.
/// </summary>
internal static class AuthenticationStateExtensions
{
    private static readonly MethodInfo? _getDebuggerDisplayMethodInfo = typeof(AuthenticationState)
        .GetMethod("GetDebuggerDisplay", BindingFlags.Instance | BindingFlags.NonPublic);

    public static string? GetDebuggerDisplay(this AuthenticationState obj)
    {
        if (_getDebuggerDisplayMethodInfo == null)
        {
            return null;
        }
        return (string?)_getDebuggerDisplayMethodInfo.Invoke(obj, null);
    }
}
