using System.Collections.ObjectModel;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Collections;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.Plugins;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.Services.ThirdParty;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Guard;

namespace ZALBERIO.ViewModels.Request.Save;

/// <summary>
/// View model of <see cref="Routes.Request.SaveCert"/>: shows the certificates issued for the
/// request and offers the output (RaOut) plugins of the plugin the request came from, e.g. saving
/// the certificates to the smart card. Plugins marked AutoRun start when the view has loaded. A
/// completed plugin is remembered in the request, so it shows as done when the step is opened
/// again, and the first one moves the request to its saved step (DownloadCertFinished).
/// </summary>
public class SaveIssuedCertificateViewModel : ObservableObject
{
    private readonly ILogger<SaveIssuedCertificateViewModel> _logger;
    private readonly IStringLocalizer _stringLocalizer;
    private readonly IStringLocalizerFactory _stringLocalizerFactory;
    private readonly ITalnevoDialogManager _dialogManager;
    private readonly IRequestService _requestService;
    private readonly IPluginService _pluginService;
    private readonly IViewNavigator _viewNavigator;
    private readonly ISystemUtilsService _systemUtilsService;

    /// <summary>
    /// The view starts InitAsync from its route parameters and the auto-run plugins from Loaded,
    /// so the plugins wait for the request to be loaded.
    /// </summary>
    private Task _initTask = Task.CompletedTask;

    private RequestModel _request;
    private ObservableCollection<IssuedCertificateItem> _issuedCertificates = [];
    private ObservableCollectionEx<PluginItemViewModel> _plugins = [];
    private bool _isSingleRequest;
    private bool _isSigned;

    /// <summary>
    /// Design-time constructor: one sample plugin, no certificates and no services.
    /// </summary>
    public SaveIssuedCertificateViewModel()
    {
        ThrowHelper.EnsureDesignTime();
        _plugins = [new PluginItemViewModel(new SavePlugin(), true, false)];
        _isSingleRequest = true;
    }

    public SaveIssuedCertificateViewModel(
        ILogger<SaveIssuedCertificateViewModel> logger,
        IStringLocalizer stringLocalizer,
        IStringLocalizerFactory stringLocalizerFactory,
        ITalnevoDialogManager dialogManager,
        IRequestService requestService,
        IPluginService pluginService,
        IViewNavigator viewNavigator,
        ISystemUtilsService systemUtilsService)
    {
        _logger = logger;
        _stringLocalizer = stringLocalizer;
        _stringLocalizerFactory = stringLocalizerFactory;
        _dialogManager = dialogManager;
        _requestService = requestService;
        _pluginService = pluginService;
        _viewNavigator = viewNavigator;
        _systemUtilsService = systemUtilsService;

        ShowCertificateCommand = new AsyncRelayCommand<IssuedCertificateItem>(ShowCertificateAsync);
        CopySnToClipBoardCommand = new AsyncRelayCommand<IssuedCertificateItem>(CopyCertificateSnToClipBoardAsync);
        ExecutePluginCommand = new AsyncRelayCommand<PluginItemViewModel>(ExecutePluginAsync);
        GoBackCommand = new AsyncRelayCommand(GoBackAsync);
        GoNextCommand = new AsyncRelayCommand(GoNextAsync);
        CloseRequestCommand = new AsyncRelayCommand(CloseRequestAsync);
    }

    public RequestModel Request
    {
        get => _request;
        set => SetProperty(ref _request, value);
    }

    /// <summary>
    /// The issued certificates of the master request first, then of the slave requests.
    /// </summary>
    public ObservableCollection<IssuedCertificateItem> IssuedCertificates
    {
        get => _issuedCertificates;
        set => SetProperty(ref _issuedCertificates, value);
    }

    public ObservableCollectionEx<PluginItemViewModel> Plugins
    {
        get => _plugins;
        set => SetProperty(ref _plugins, value);
    }

    /// <summary>
    /// True when exactly one certificate was issued.
    /// </summary>
    public bool IsSingleRequest
    {
        get => _isSingleRequest;
        set => SetProperty(ref _isSingleRequest, value);
    }

    /// <summary>
    /// True once an output plugin has completed (or there is none to run), so a renewal, which
    /// ends with this step, can be closed.
    /// </summary>
    public bool IsSigned
    {
        get => _isSigned;
        set => SetProperty(ref _isSigned, value);
    }

    /// <summary>
    /// Handle of the window hosting the view; the certificate dialog is owned by it.
    /// </summary>
    public nint WindowHwnd { get; set; }

    public ICommand ShowCertificateCommand { get; }
    public ICommand CopySnToClipBoardCommand { get; }
    public ICommand ExecutePluginCommand { get; }
    public ICommand GoBackCommand { get; }
    public ICommand GoNextCommand { get; }
    public ICommand CloseRequestCommand { get; }

    public async Task InitAsync(int requestId)
    {
        _initTask = InitCoreAsync(requestId);
        await _initTask;
    }

    private async Task InitCoreAsync(int requestId)
    {
        try
        {
            Request = (await _requestService.GetRequestAsync(requestId)).OrThrow();
            // A request that has saved its certificate before stays on the saved step.
            Request.ActualState = Request.State >= RequestStep.DownloadCertFinished ? RequestStep.DownloadCertFinished : RequestStep.DownloadCertStarted;
            await _requestService.UpdateRequestAsync(Request);

            IssuedCertificates = new ObservableCollection<IssuedCertificateItem>(Request.SlaveRequests
                .Prepend(Request.MasterRequest)
                .Where(x => x.RequestInfo is IssuedCaRequest)
                .Select(x => (Certificate: ((IssuedCaRequest)x.RequestInfo).IssuedCertificate, x.BillingType))
                .Select(x => new IssuedCertificateItem(x.Certificate.SerialNumberDec, x.Certificate.SerialNumber, x.BillingType.IsQc(), x.Certificate)));
            IsSingleRequest = IssuedCertificates.Count == 1;

            Plugins = new ObservableCollectionEx<PluginItemViewModel>(_pluginService
                .GetOutputPluginsForInputPlugin(Request.GetPluginOrigin())
                .Select(x => new PluginItemViewModel(x.Plugin, Request.IsRaOutPluginCompleted(x.Plugin.Id), x.AutoRun)));
            IsSigned = Plugins.Count == 0 || Plugins.Any(x => x.IsCompleted);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Request {CaRequestId} | Error while initializing view model", Request?.MasterRequestCaId ?? requestId.ToString());
            await _dialogManager.ShowErrorDetailDialogAsync(e, _stringLocalizer["SaveIssuedCertificateViewModel_InitAsync_ErrorWhileLoadingRequest"]);
        }
    }

    /// <summary>
    /// Runs, one after the other, the AutoRun plugins that have not completed yet.
    /// </summary>
    public async Task ExecuteAutoRunPluginsAsync()
    {
        await _initTask;
        foreach (var plugin in Plugins.Where(x => x is { AutoRun: true, IsCompleted: false }).ToList())
        {
            await ExecutePluginAsync(plugin);
        }
    }

    /// <summary>
    /// A plugin asking to be repeated runs again; only a successful run marks it completed in the
    /// request. The wait dialog, when the plugin wants one, shows the plugin's own texts.
    /// </summary>
    private async Task ExecutePluginAsync(PluginItemViewModel? item)
    {
        var plugin = ThrowHelper.OrThrow(item).Plugin;
        try
        {
            _logger.LogInformation("Request {CaRequestId} | Executing output plugin {PluginId}", Request.MasterRequestCaId, plugin.Id);
            RaOutResult result;
            do
            {
                using (plugin.RequiresWaitDialog ? await ShowPluginWaitDialogAsync(plugin) : null)
                {
                    result = await plugin.ExecuteAsync(Request);
                }
            } while (result == RaOutResult.Retry);

            _logger.LogInformation("Request {CaRequestId} | Output plugin {PluginId} finished with {Result}", Request.MasterRequestCaId, plugin.Id, result);
            if (result != RaOutResult.Ok)
            {
                return;
            }

            Request.AddCompletedRaOutPlugin(plugin.Id);
            await _requestService.UpdateRequestAsync(Request);
            item!.IsCompleted = true;
            IsSigned = true;
            await MarkCertificateSavedAsync();
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Request {CaRequestId} | Error while executing output plugin {PluginId}", Request.MasterRequestCaId, plugin.Id);
            await _dialogManager.ShowErrorDetailDialogAsync(e, _stringLocalizer["SaveIssuedCertificateViewModel_ExecutePluginAsync_ErrorWhileExecutingOutputPlugin"]);
        }
    }

    private async Task<IWaitDialog> ShowPluginWaitDialogAsync(RaOutPlugin plugin)
    {
        var localizer = plugin.HasCustomWaitDialogResxAssembly
            ? _stringLocalizerFactory.Create(plugin.WaitDialogResxDictionaryName!, plugin.GetType().Assembly)
            : _stringLocalizer;
        return await _dialogManager.ShowDisposableWaitDialogAsync(x =>
        {
            x.Title = localizer[plugin.WaitDialogTitleResxKey];
            x.Message = localizer[plugin.WaitDialogMessageResxKey];
        });
    }

    private async Task ShowCertificateAsync(IssuedCertificateItem? item)
    {
        await _dialogManager.ShowCertificateDetailsAsync(ThrowHelper.OrThrow(item).Certificate, WindowHwnd);
    }

    private async Task CopyCertificateSnToClipBoardAsync(IssuedCertificateItem? item)
    {
        try
        {
            await _systemUtilsService.CopyTextToClipboardAsync(ThrowHelper.OrThrow(item).SerialNumberDec);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error while copying certificate serial number to clipboard");
            await _dialogManager.ShowErrorDetailDialogAsync(e, _stringLocalizer["SaveIssuedCertificateViewModel_CopyCertificateSnToClipBoardAsync_Failed"]);
        }
    }

    private async Task GoBackAsync()
    {
        try
        {
            if (_requestService.GetPreviousRoute(Request) is { } route)
            {
                _viewNavigator.NavigateTo(route);
                return;
            }

            _logger.LogWarning("Request {CaRequestId} | Request does not have previous step", Request.MasterRequestCaId);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Request {CaRequestId} | Error occured while going back from SaveIssuedCertificateView", Request.MasterRequestCaId);
            await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["Navigation_GoBack_ErrorMessage", e.Message], _stringLocalizer["OK"]);
        }
    }

    /// <summary>
    /// The completion needs the certificate saved, so the step is left only after an output
    /// plugin has completed, unless there is no plugin to run. The request then moves past the
    /// saved step to the completion.
    /// </summary>
    private async Task GoNextAsync()
    {
        try
        {
            if (Plugins.Count > 0 && !Plugins.Any(x => x.IsCompleted))
            {
                _logger.LogWarning("Request {CaRequestId} | Operator wants to continue, but the certificate was not saved", Request.MasterRequestCaId);
                await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["SaveIssuedCertificateViewModel_GoNextAsync_CertNotSaved"], _stringLocalizer["OK"]);
                return;
            }

            await MarkCertificateSavedAsync();
            var route = await _requestService.AdvanceRequestAsync(Request);
            _viewNavigator.NavigateTo(route);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Request {CaRequestId} | Error occured while going next from SaveIssuedCertificateView", Request.MasterRequestCaId);
            await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["Navigation_GoNext_ErrorMessage", e.Message], _stringLocalizer["OK"]);
        }
    }

    /// <summary>
    /// Moves the request from the save step to its saved step, once.
    /// </summary>
    private async Task MarkCertificateSavedAsync()
    {
        if (Request.ActualState < RequestStep.DownloadCertFinished)
        {
            await _requestService.AdvanceRequestAsync(Request);
        }
    }

    /// <summary>
    /// A renewal ends here: after the operator confirms, the request is deleted and the request
    /// input view opens.
    /// </summary>
    private async Task CloseRequestAsync()
    {
        try
        {
            if (!await _dialogManager.ShowQuestionDialogAsync(_stringLocalizer["SaveIssuedCertificateViewModel_CloseRequestAsync_CloseRequest"],
                    _stringLocalizer["SaveIssuedCertificateViewModel_CloseRequestAsync_DoYouReallyWantToCloseRequest"],
                    _stringLocalizer["Dialog_Yes"], _stringLocalizer["Dialog_No"]))
            {
                return;
            }

            await _requestService.DeleteRequestAsync(Request);
            _viewNavigator.NavigateTo(Routes.Request.GetInputRequest());
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Request {CaRequestId} | Request cannot be closed", Request.MasterRequestCaId);
            await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["CompletionViewModel_CloseRequest_Failed", e.Message], _stringLocalizer["OK"]);
        }
    }
}
