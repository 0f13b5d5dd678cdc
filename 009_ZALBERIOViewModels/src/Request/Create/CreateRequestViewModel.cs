/*
 * Lists the request-input plugins as groups the view can show and runs whichever plugin the user
 * picks. The service-backed constructor reads every plugin from the plugin service, splits them by
 * Section into a create list and a load list, and groups each list by group name. Each visibility
 * flag is true only when its list has at least one group. Running a plugin turns its returned data
 * into a request through the request service under a wait dialog, then advances that request;
 * failures are logged and handed to the exception handler.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.Plugins;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Guard;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ZALBERIO.ViewModels.Request.Create;

public class CreateRequestViewModel : ObservableObject
{
    private readonly ILogger<CreateRequestViewModel> _logger;
    private readonly IRequestService _requestService;
    private readonly IPluginService _pluginService;
    private readonly IDialogManager _dialogManager;
    private readonly IStringLocalizer _stringLocalizer;
    private readonly ExceptionHandler _exceptionHandler;
    private bool _createRequestIsVisible;
    private bool _loadRequestIsVisible;
    private List<RaInPluginGroupViewModel> _loadRequestPlugins = [];
    private List<RaInPluginGroupViewModel> _createRequestPlugins = [];

    /// <summary>
    /// Parameterless constructor for the designer, guarded by ThrowHelper.EnsureDesignTime; both
    /// lists get two named sample groups plus one with an empty group name, and no services are
    /// set.
    /// </summary>
    public CreateRequestViewModel()
    {
        ThrowHelper.EnsureDesignTime();

        _createRequestPlugins = [
            new("Group 1", [new DesignTimeRaInPlugin(1), new DesignTimeRaInPlugin(2)]),
            new("Group 2", [new DesignTimeRaInPlugin(3), new DesignTimeRaInPlugin(4)]),
            new("", [new DesignTimeRaInPlugin(5), new DesignTimeRaInPlugin(6), new DesignTimeRaInPlugin(6), new DesignTimeRaInPlugin(6), new DesignTimeRaInPlugin(6)]),
        ];

        _loadRequestPlugins = [
            new("Group 1", [new DesignTimeRaInPlugin(1), new DesignTimeRaInPlugin(2)]),
            new("Group 2", [new DesignTimeRaInPlugin(3), new DesignTimeRaInPlugin(4)]),
            new("", [new DesignTimeRaInPlugin(5), new DesignTimeRaInPlugin(6), new DesignTimeRaInPlugin(6), new DesignTimeRaInPlugin(6), new DesignTimeRaInPlugin(6)]),
        ];
    }

    public CreateRequestViewModel(
        ILogger<CreateRequestViewModel> logger,
        IRequestService requestService,
        IPluginService pluginService,
        IDialogManager dialogManager,
        IStringLocalizer stringLocalizer,
        ExceptionHandler exceptionHandler)
    {
        _logger = logger;
        _requestService = requestService;
        _pluginService = pluginService;
        _dialogManager = dialogManager;
        _stringLocalizer = stringLocalizer;
        _exceptionHandler = exceptionHandler;
        // The command is created before InitPlugins so it exists even if plugin loading throws.
        ExecutePluginCommand = new AsyncRelayCommand<RaInPlugin>(ExecutePluginAsync);
        InitPlugins();
    }

    public List<RaInPluginGroupViewModel> LoadRequestPlugins
    {
        get => _loadRequestPlugins;
        set => SetProperty(ref _loadRequestPlugins, value);
    }

    public List<RaInPluginGroupViewModel> CreateRequestPlugins
    {
        get => _createRequestPlugins;
        set => SetProperty(ref _createRequestPlugins, value);
    }

    public bool CreateRequestIsVisible
    {
        get => _createRequestIsVisible;
        set => SetProperty(ref _createRequestIsVisible, value);
    }

    public bool LoadRequestIsVisible
    {
        get => _loadRequestIsVisible;
        set => SetProperty(ref _loadRequestIsVisible, value);
    }

    public ICommand ExecutePluginCommand { get; set; }

    /// <summary>
    /// Adds to the backing lists directly, so no list change notification is raised; this only runs
    /// from the constructor, before any view can bind.
    /// </summary>
    private void InitPlugins()
    {
        var plugins = _pluginService.RaInPlugins;

        var createPlugins = plugins!.Where(x => x.Section == RaInPluginType.CreateRequest).ToList();
        var loadPlugins = plugins!.Where(x => x.Section == RaInPluginType.LoadRequest).ToList();

        // GroupPlugins returns a dictionary keyed by group name; each key becomes one group view
        // model holding that key's plugins.
        var groupsCreate = _pluginService.GroupPlugins(createPlugins);
        var groupsLoad = _pluginService.GroupPlugins(loadPlugins);
        foreach (string groupName in groupsCreate.Keys)
        {
            var plugin = groupsCreate[groupName];
            _createRequestPlugins.Add(new RaInPluginGroupViewModel(groupName, plugin));
        }

        foreach (string groupName in groupsLoad.Keys)
        {
            var plugin = groupsLoad[groupName];
            _loadRequestPlugins.Add(new RaInPluginGroupViewModel(groupName, plugin));
        }

        // Example: if every plugin has Section LoadRequest, the create list stays empty and
        // CreateRequestIsVisible is false while LoadRequestIsVisible is true.
        CreateRequestIsVisible = _createRequestPlugins.Count > 0;
        LoadRequestIsVisible = _loadRequestPlugins.Count > 0;
    }

    private async Task ExecutePluginAsync(RaInPlugin raInPlugin)
    {
        // The plugin's assembly-qualified type name identifies it in every log entry below.
        string pluginName = ThrowHelper.OrThrow(raInPlugin).GetType().AssemblyQualifiedName!;

        try
        {
            _logger.LogInformation("Executing RaIn plugin from '{PluginName}'", pluginName);
            var res = await raInPlugin.ExecuteAsync();

            // A null result ends the run without a request, a dialog or an error.
            if (res is null)
            {
                _logger.LogDebug("RaIn plugin '{PluginName}' returned null", pluginName);
                return;
            }

            // Tags the data with the plugin's Id under "PluginOrigin" so the created request
            // records which plugin produced it.
            res.AdditionalProperties["PluginOrigin"] = raInPlugin.Id;

            RequestModel request;
            // The wait dialog is disposed when the using block ends, so it covers only request
            // creation and not the advance step.
            using (await _dialogManager.ShowDisposableWaitDialogAsync(_stringLocalizer["PleaseWait"], _stringLocalizer["ExecutePluginAsync_LoadingCertificateRequest"]))
            {
                request = await _requestService.CreateRequestFromDataAsync(res);
            }
            // The route returned by the advance step is only logged here; this method does no
            // navigation.
            string requestRoute = await _requestService.AdvanceRequestAsync(request);
            _logger.LogInformation("Created TALNEVO request, navigating to '{Route}'", requestRoute);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while executing input plugin '{PluginName}'", pluginName);
            // ConvertToAction returns a delegate, which is invoked immediately and its task
            // awaited so the user sees the error with the localized prefix.
            await _exceptionHandler.ConvertToAction(
                ex,
                messagePrefix: _stringLocalizer["LoadRequestViewModel_ExecutePluginAsync_ErrorWhileLoadingRequest"])();
        }
    }
}

/// <summary>
/// Sample plugin for design-time data: every instance has the same Id and the CreateRequest
/// section, only its UI keys differ by the number passed in, and ResxAssemblyName and
/// ResxDictionaryName are never assigned, so they stay null.
/// </summary>
internal class DesignTimeRaInPlugin : RaInPlugin
{
    public override RaInPluginType Section => RaInPluginType.CreateRequest;

    public override string Id { get; } = "DESIGN_TIME_PLUGIN";

    public DesignTimeRaInPlugin(int i)
    {
        ThrowHelper.EnsureDesignTime();

        UiActionResxKey = "DESIGN TIME PLUGIN " + i;
        UiDescriptionResxKey = "DESIGN TIME PLUGIN DESCRIPTION " + i;
    }

    public override string ResxAssemblyName { get; }

    public override string ResxDictionaryName { get; }

    public override string UiActionResxKey { get; }

    public override string UiDescriptionResxKey { get; }

    /// <summary>
    /// Design-time plugins cannot be run; executing one always throws NotSupportedException.
    /// </summary>
    public override Task<RaInData?> ExecuteAsync()
    {
        throw new NotSupportedException();
    }
}
