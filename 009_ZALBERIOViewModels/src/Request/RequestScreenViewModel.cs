/*
 * Backs the request screen by keeping every known request as a list item in a dictionary keyed by
 * id, showing a filtered copy of it in Requests, and loading the full request of the selected item
 * into the process tree view model. Items arrive once through LoadRequestsAsync, started from
 * InitAsync, and later through the service's RequestChanged event, which adds, updates or removes
 * entries. Setting SelectedRequest starts SelectRequestAsync without awaiting it. That method
 * fetches the full request, may override its ActualState when the RA restrictions reject the
 * billing type, and drives the tree's navigation. A one-slot semaphore serialises loading, adding
 * and removing of dictionary entries, and Dispose cancels loading and detaches the service and
 * login handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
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
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Core;
using ZALBERIO.Guard;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using static ZALBERIO.Abstractions.Models.Helpers.RequestIdHelper;

namespace ZALBERIO.ViewModels.Request;

public class RequestScreenViewModel : ObservableObject, IDisposable
{
    private readonly ILogger<RequestScreenViewModel> _logger;
    private readonly IScreenNavigator _screenNavigator;
    private readonly IRequestService _requestService;
    private readonly IAuthenticationStateProvider _authenticationStateProvider;
    /// <summary>
    /// Holds every loaded item whatever the search text. Requests is rebuilt from its values, so an
    /// item missing here cannot be shown by a search.
    /// </summary>
    private readonly Dictionary<int, RequestListItemViewModel> _requestDict;
    private readonly ITalnevoDialogManager _dialogManager;
    private readonly IStringLocalizer _stringLocalizer;
    private readonly IOptionsMonitor<RaOptions> _raOptions;
    private readonly ExceptionHandler _exceptionHandler;

    private bool _disposedValue;
    private readonly Route _homeRoute;
    /// <summary>
    /// One source serves the whole lifetime. Once cancelled it cannot be reset, so any later load
    /// with its token stops at the first cancellation check.
    /// </summary>
    private readonly CancellationTokenSource _cancellationTokenSource = new();
    /// <summary>
    /// An initial count of 1 makes this a mutual-exclusion lock around _requestDict.
    /// </summary>
    private readonly SemaphoreSlim _requestDictSemaphore = new(1);

    /// <summary>
    /// Designer time constructor
    /// </summary>
    public RequestScreenViewModel()
    {
        ZALBERIO.Guard.ThrowHelper.EnsureDesignTime();

        OperatorName = "Test Operator";
        RaCode = "RA 9H0";

        Requests = [];
        // Builds 60 sample rows for the designer. Every third one (i = 0, 3, 6, …) has IsError
        // set, so both row styles are visible.
        for (int i = 0; i < 60; i++)
            Requests.Add(new RequestListItemViewModel
            {
                Id = 0,
                Name = "Testovací žádost",
                ProcessingStatus = RequestStep.Finished,
                RequestId = "48505010000173",
                IsError = i % 3 == 0
            });

        RequestProcessTreeViewModel = new RequestProcessTreeViewModel
        {
            CurrentRequest = new RequestModel
            {
                MasterRequest = new CertificateRequestModel("", null)
                {
                    KeyInfo = new PrivateKeyInfo(0, "", "", default),
                    RequestInfo = new UnsentCaRequest()
                    {
                    },
                    Validity = 365
                },
                State = RequestStep.Finished,
            },
        };
        // The sample request is in the Finished state, so the tree computes its active step from
        // that.
        RequestProcessTreeViewModel.SetCurrentActiveStep();
    }

    /// <summary>
    /// Runtime constructor
    /// </summary>
    public RequestScreenViewModel(ILogger<RequestScreenViewModel> logger, IScreenNavigator screenNavigator, IViewNavigator navigationManager,
        IRequestService requestService, IAuthenticationStateProvider authenticationStateProvider, RequestProcessTreeViewModel processTreeViewModel,
        ITalnevoDialogManager dialogManager, IStringLocalizer stringLocalizer, IOptionsMonitor<RaOptions> raOptions, ExceptionHandler exceptionHandler)
    {
        _logger = logger;
        _screenNavigator = screenNavigator;
        NavigationManager = navigationManager;
        _requestService = requestService;
        _authenticationStateProvider = authenticationStateProvider;
        _processTreeViewModel = processTreeViewModel;
        _dialogManager = dialogManager;
        _stringLocalizer = stringLocalizer;
        _raOptions = raOptions;
        _exceptionHandler = exceptionHandler;
        _requestDict = [];
        _requests = [];

        // Detached again in Dispose, so a disposed instance no longer reacts to request changes.
        _requestService.RequestChanged += OnRequestChanged;

        GoNewRequestCommand = new AsyncRelayCommand(GoNewRequestAsync);
        GoSettingsCommand = new AsyncRelayCommand(GoSettingsAsync);
        GoClientsCertificateCommand = new AsyncRelayCommand(GoClientsCertificateAsync);

        _authenticationStateProvider.LoginSessionChanged += LoginSessionChanged;
        
        // Navigating back to the home route clears the selection and with it the loaded request.
        NavigationManager.Navigated += NavigationManager_Navigated;
        SetOperator();
        Route.TryParse("/request/get", out _homeRoute);
    }

    private void NavigationManager_Navigated(object? sender, NavigationEventArgs e)
    {
        // Routes that fail to parse are ignored and leave the selection as it is.
        if (!Route.TryParse(e.NewRoute, out var currentRoute))
            return;
        
        if (currentRoute.Equals(_homeRoute))
            SelectedRequest = null;
    }

    [JsonIgnore] public IViewNavigator NavigationManager { get; }


    private ObservableCollectionEx<RequestListItemViewModel> _requests;
    public ObservableCollectionEx<RequestListItemViewModel> Requests
    {
        get => _requests;
        set => SetProperty(ref _requests, value);
    }
    
    private RequestListItemViewModel? _selectedRequest;

    public RequestListItemViewModel? SelectedRequest
    {
        get => _selectedRequest;
        set
        {
            // The old id is captured before SetProperty, so SelectRequestAsync can tell a real
            // change from re-assigning the same item. The call runs even when the value is
            // unchanged, as in SearchInRequests' restore. It is fire-and-forget, and its own catch
            // handles failures.
            var previousRequest = _selectedRequest;
            SetProperty(ref _selectedRequest, value);
            
            _ = SelectRequestAsync(value?.Id, previousRequest?.Id);
        }
    }

    private string? _operatorName;

    public string? OperatorName
    {
        get => _operatorName;
        set => SetProperty(ref _operatorName, value);
    }

    private string? _raCode;

    public string? RaCode
    {
        get => _raCode;
        set => SetProperty(ref _raCode, value);
    }

    private RequestProcessTreeViewModel _processTreeViewModel;

    public RequestProcessTreeViewModel RequestProcessTreeViewModel
    {
        get => _processTreeViewModel;
        set => SetProperty(ref _processTreeViewModel, value);
    }

    private bool _loading;

    public bool Loading
    {
        get => _loading;
        set => SetProperty(ref _loading, value);
    }

    private string? _requestSearchText;

    public string? RequestSearchText
    {
        get => _requestSearchText;
        set
        {
            SetProperty(ref _requestSearchText, value);
            // Each change of the text rebuilds the visible list at once.
            SearchInRequests();
        }
    }

    private bool _requestListIsExpanded;

    public bool RequestListIsExpanded
    {
        get => _requestListIsExpanded;
        set => SetProperty(ref _requestListIsExpanded, value);
    }

    public async Task InitAsync()
    {
        try
        {
            _logger.LogInformation("Navigating to new request view");
            // The input view is shown first, so it is on screen while the list loads. Failures of
            // either step end in the error dialog below.
            NavigationManager.NavigateTo(Routes.Request.GetInputRequest());

            await LoadRequestsAsync(_cancellationTokenSource.Token);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error while initializing view model");
            await _dialogManager.ShowErrorDetailDialogAsync(e, _stringLocalizer["ViewInitError"]);
        }
    }

    public void TryCancelLoadingRequests()
    {
        // Does nothing unless a load is running. Otherwise it clears Loading itself and cancels
        // the shared token.
        if (!Loading) return;

        Loading = false;
        _cancellationTokenSource.Cancel();
    }

    private async Task LoadRequestsAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            Loading = true;

            // After ConfigureAwait(false) the rest of the method may continue on a thread-pool
            // thread.
            var requests = await _requestService.GetRequestInfoForAllRequestsAsync().ConfigureAwait(false);
            using (await _requestDictSemaphore.WaitScopeAsync(cancellationToken))
            {
                foreach (var requestModel in requests)
                {
                    // If cancellation arrives mid-loop, the dictionary keeps the items added so
                    // far, but Requests is not replaced.
                    if (cancellationToken.IsCancellationRequested)
                        return;

                    // TryAdd keeps an entry that already exists under the same id, for example one
                    // added by a Created event.
                    _requestDict.TryAdd(requestModel.Id, new RequestListItemViewModel(requestModel));
                }

                if (cancellationToken.IsCancellationRequested)
                    return;

                // Replaces the whole collection instead of filling it, so bindings see a single
                // property change.
                Requests = new ObservableCollectionEx<RequestListItemViewModel>(_requestDict.Values);
            }
        }
        finally
        {
            // Runs on every exit path, including cancellation and exceptions, so the busy flag
            // cannot stay set.
            Loading = false;
        }
    }

    /// <summary>
    /// Rebuilds Requests from the dictionary. An item matches when its name, or its request id
    /// after TransformFromNumericRaCode, contains the trimmed search text, ignoring case. The
    /// selected item is always kept, so filtering never drops the current selection. Empty or null
    /// text shows everything.
    /// </summary>
    public void SearchInRequests()
    {
        var selectedRequest = SelectedRequest;
        var search = RequestSearchText?.Trim();

        try
        {
            // Clearing the bound list can reset the selection through the UI, which is why the
            // saved selection is restored in finally.
            Requests.Clear();

            IEnumerable<RequestListItemViewModel> filteredRequest = _requestDict.Values;
            if (!search.IsNullOrEmpty())
                filteredRequest = _requestDict.Values.Where(item =>
                    item.Name.Contains(search, StringComparison.InvariantCultureIgnoreCase) ||
                    item.RequestId?.Let(TransformFromNumericRaCode).Contains(search, StringComparison.InvariantCultureIgnoreCase) == true ||
                    item == selectedRequest);
            Requests.AddRange(filteredRequest);
        }
        finally
        {
            // Re-assigning the same item re-runs SelectRequestAsync with equal ids, which
            // refreshes the tree but skips the navigation step.
            SelectedRequest = selectedRequest;
        }
    }
    

    private async Task SelectRequestAsync(int? id, int? previousRequestId)
    {
        try
        {
            // A null id means de-selection: the selection and the tree are cleared and nothing is
            // fetched.
            if (id == null)
            {
                _logger.LogTrace("Request de-selected");
                if (_selectedRequest != null)
                    SelectedRequest = null;
                RequestProcessTreeViewModel.CurrentRequest = null;
                return;
            }

            _logger.LogTrace("Getting full request with id {RequestId}", id);
            var currentRequest = await _requestService.GetRequestAsync(id.Value);
            // ActualState is only ever raised to State here, never lowered.
            if (currentRequest is not null && currentRequest.ActualState < currentRequest.State)
                currentRequest.ActualState = currentRequest.State;

            var isAllowedBillingType = true;
            if (currentRequest?.MasterRequest is CertificateRequestModel
                {
                    BillingType: { } billingType
                })
            {
                // Checked only when the master request is a CertificateRequestModel with a
                // non-null BillingType. Any other shape counts as allowed.
                isAllowedBillingType = _raOptions.CurrentValue.Restrictions.IsAllowedBillingType(billingType);
            }

            // A rejected billing type pins the request to RequestStep.NextState, whatever state it
            // has reached.
            if (currentRequest is not null && !isAllowedBillingType)
                currentRequest.ActualState = RequestStep.NextState;

            RequestProcessTreeViewModel.CurrentRequest = currentRequest;
            RequestProcessTreeViewModel.SetCurrentActiveStep();
            // Navigates only when the selection actually changed and the command accepts the
            // current ActualState. The parameter is null for allowed billing and
            // RequestStep.NextState otherwise. OrThrow throws if the command is missing, and the
            // catch below handles that.
            if (id != previousRequestId && RequestProcessTreeViewModel.NavigateCommand.OrThrow(nameof(RequestProcessTreeViewModel.NavigateCommand)).CanExecute(currentRequest?.ActualState))
                RequestProcessTreeViewModel.NavigateCommand.OrThrow(nameof(RequestProcessTreeViewModel.NavigateCommand)).Execute(isAllowedBillingType ? null : RequestStep.NextState);

            _logger.LogTrace("Selecting request with id {RequestId}", id);
            // The service learns of the selection only after the tree has been updated.
            _requestService.SetSelectedRequest(currentRequest);

            // This is here for UI reasons.
            if (RequestListIsExpanded)
            {
                // This is here so that a gap is visible after expanding the sidebar in the UI
                // (the control isn't immediately IsVisible=True)
                await Task.Delay(30);

                // Collapses the sidebar after a selection so the tree becomes visible.
                RequestListIsExpanded = false;
            }
        }
        catch (Exception e)
        {
            // This is here for possible UI blocking exceptions
            // That would prevent the user from recovering the admin app by itself
            _logger.LogCritical(e, "Critical error while trying to select request on RequestScreen!");
            // Recovery resets the tree, returns to the home route and reports the message.
            // Clearing SelectedRequest last starts another SelectRequestAsync with a null id.
            RequestProcessTreeViewModel.CurrentRequest = null;
            NavigationManager.NavigateTo(Routes.Request.Home());
            await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["OK"], _stringLocalizer["RequestScreenViewModel_SelectRequestAsync_ErrorWhileSelectingRequest"], (StyleableString)e.Message);
            SelectedRequest = null;
        }
    }
    
    /// <summary>
    /// An async void handler, so every exception is caught and logged here rather than escaping to
    /// the caller's context.
    /// </summary>
    private async void OnRequestChanged(object? sender, RequestChangedEventArgs e)
    {
        try
        {
            switch (e.ChangeType)
            {
                case RequestChangedType.Created:
                    // A newly created request is fetched, listed and immediately selected, which
                    // loads it into the tree.
                    var info = await _requestService.GetRequestInfoAsync(e.RequestId);
                    var requestListItem = new RequestListItemViewModel(info);
                    AddRequestListItem(requestListItem);
                    SelectedRequest = requestListItem;
                    break;
                case RequestChangedType.Deleted:
                    // When the deleted request is the selected one, the selection and tree are
                    // cleared before the item disappears from the list.
                    if (e.RequestId == SelectedRequest?.Id)
                    {
                        SelectedRequest = null;
                        RequestProcessTreeViewModel.CurrentRequest = null;
                    }

                    RemoveRequestListItem(e.RequestId);
                    break;
                case RequestChangedType.Updated:
                    var updatedInfo = await _requestService.GetRequestInfoAsync(e.RequestId);
                    // Updates for ids that are not in the dictionary are dropped, although their
                    // info has already been fetched.
                    if (!_requestDict.TryGetValue(e.RequestId, out var requestItem))
                        break;

                    requestItem.Update(updatedInfo);

                    // The full request is refetched only for the selected item. Other items just
                    // refresh their list data.
                    if (requestItem.Id == SelectedRequest?.Id)
                    {
                        RequestProcessTreeViewModel.CurrentRequest = await _requestService.GetRequestAsync(updatedInfo.Id);
                        RequestProcessTreeViewModel.SetCurrentActiveStep();
                    }

                    break;
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while handling change of request {RequestId}", e.RequestId);
        }
    }

    private void LoginSessionChanged(object? sender, EventArgs e)
    {
        SetOperator();
    }

    private void SetOperator()
    {
        var authenticationState = _authenticationStateProvider.GetAuthenticationState();
        // Without an authenticated session both header fields are cleared.
        if (!authenticationState.IsAuthenticated)
        {
            OperatorName = null;
            RaCode = null;
            return;
        }
        var certificatePair = authenticationState.CertificatePair;
        OperatorName = certificatePair.CommercialCertificate.CommonName;
        // For example, a CodeRa of 12 produces "RA 12".
        RaCode = $"RA {_raOptions.CurrentValue.CodeRa}";
    }

    protected virtual void Dispose(bool disposing)
    {
        // Repeated calls after the first do nothing.
        if (_disposedValue) return;

        if (disposing)
        {
            // Cancels any running load before its token source and the semaphore are disposed.
            TryCancelLoadingRequests();
            _cancellationTokenSource?.Dispose();
            _requestDictSemaphore?.Dispose();
            
            _requestService.RequestChanged -= OnRequestChanged;
            _authenticationStateProvider.LoginSessionChanged -= LoginSessionChanged;
        }

        _disposedValue = true;
    }

    public void Dispose()
    {
        // Dispose объекты, реализующие IDisposable (например, CancellationTokenSource, SemaphoreSlim)
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    private async Task GoNewRequestAsync()
    {
        // Clears the tree and selection before leaving, so the request view has nothing selected.
        // A navigation failure is logged and then handled by the action the exception handler
        // returns.
        RequestProcessTreeViewModel.CurrentRequest = null;
        SelectedRequest = null;
        try
        {
            NavigationManager.NavigateTo(Routes.Request.GetInputRequest());
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to navigate to GetInputRequest view.");
            await _exceptionHandler.ConvertToAction(ex)();
        }
    }

    private async Task GoSettingsAsync()
    {
        // Same pattern as GoNewRequestAsync, but it switches to the Settings screen through the
        // screen navigator.
        RequestProcessTreeViewModel.CurrentRequest = null;
        SelectedRequest = null;
        try
        {
            _screenNavigator.NavigateTo(Routes.Screens.Settings());
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Failed to navigate to the Settings screen.");
            await _exceptionHandler.ConvertToAction(e)();
        }
    }

    private async Task GoClientsCertificateAsync()
    {
        // Same pattern, but it switches to the ClientCertificate screen.
        RequestProcessTreeViewModel.CurrentRequest = null;
        SelectedRequest = null;
        try
        {
            _screenNavigator.NavigateTo(Routes.Screens.ClientCertificate());
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Failed to navigate to the ClientCertificate screen.");
            await _exceptionHandler.ConvertToAction(e)();
        }
    }

    public ICommand GoNewRequestCommand { get; set; }
    public ICommand GoSettingsCommand { get; set; }
    public ICommand GoClientsCertificateCommand { get; set; }

    private void AddRequestListItem(RequestListItemViewModel requestListItem)
    {
        // Re-applies the current filter to the existing items first. The new item is then appended
        // to Requests whatever the search text, so it is visible straight after creation.
        SearchInRequests();
        // A blocking wait: the caller waits here while a load holds the lock. Dictionary.Add
        // throws on a duplicate id, and OnRequestChanged logs that.
        using var _ = _requestDictSemaphore.WaitScope();
        
        _requestDict.Add(requestListItem.Id, requestListItem);
        Requests.Add(requestListItem);
    }

    private void RemoveRequestListItem(int requestId)
    {
        using var _ = _requestDictSemaphore.WaitScope();
        if (_requestDict.TryGetValue(requestId, out var requestListItem))
        {
            _requestDict.Remove(requestId);
            Requests.Remove(requestListItem);
            // Resetting the search text runs SearchInRequests, which shows the full list again
            // without the removed item.
            RequestSearchText = null;
        }
    }
}
