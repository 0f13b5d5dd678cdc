/*
 * Drives the CA processing screen for one request. InitAsync loads the request, adjusts and saves
 * its ActualState, then subscribes to the request service's RequestChanged event. Each change
 * event for this request reloads it, updates the cancel button and error from the master and slave
 * CA request infos, and sets the step progress from whichever has the lowest CaRequestState. Four
 * async commands cancel processing, copy the request, go back or advance. Advancing unsubscribes
 * first, and it also starts on its own once the master is issued and the request is before
 * Handover. Errors are logged and shown in dialogs, not rethrown.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Helpers;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Guard;
using Microsoft.Extensions.Logging;

namespace ZALBERIO.ViewModels.Request.CaProcessing;

public class CaProcessingViewModel : ObservableObject
{
    private readonly ILogger<CaProcessingViewModel> _logger;
    private readonly IStringLocalizer _stringLocalizer;
    private readonly ITalnevoDialogManager _dialogManager;
    private readonly IViewNavigator _viewNavigator;
    private readonly IRequestService _requestService;
    private readonly DorteLorService _caService;
    /// <summary>
    /// Tracks whether OnRequestChanged is attached, so ClearStepProgressions detaches it at most
    /// once.
    /// </summary>
    private bool _onReqChangedIsSubscribed;

    /// <summary>
    /// CheckState skips rejected errors that carry this code, so they neither hide the cancel
    /// button nor become the displayed error.
    /// </summary>
    private const string RELATED_REQUEST_REJECTED_CODE = "80";
    public EventHandler<RequestChangedEventArgs>? RequestChanged;


    private RequestModel _request;
    private StepProgressViewModel _stepProgress;
    private bool _isMpsv;
    private bool _cancelIssueBtnIsVisible;
    private string? _requestId;
    private string _caRequestId;

    public CaProcessingViewModel()
    {
        // Parameterless constructor: fills StepProgress with a fixed sample progress and error and
        // sets IsMpsv. The service fields and the commands stay null here.
        ThrowHelper.EnsureDesignTime();
        StepProgress = new StepProgressViewModel(SR.StringLocalizer);
        StepProgress.SetProgress(Progress.AcceptPaymentActive);
        StepProgress.Error = new CaRequestError("Code", "Message", "Opica Note");

        IsMpsv = true;
    }

    public CaProcessingViewModel(ILogger<CaProcessingViewModel> logger,
        IStringLocalizer stringLocalizer, ITalnevoDialogManager dialogManager,
        IViewNavigator viewNavigator, IRequestService requestService, DorteLorService caService)
    {
        _logger = logger;
        _stringLocalizer = stringLocalizer;
        _dialogManager = dialogManager;
        _viewNavigator = viewNavigator;
        _requestService = requestService;
        _caService = caService;
        // The commands are created only in this constructor.
        StepProgress = new StepProgressViewModel(_stringLocalizer);

        InitCommands();
    }

    public RequestModel Request
    {
        get => _request;
        set => SetProperty(ref _request, value);
    }

    public StepProgressViewModel StepProgress
    {
        get => _stepProgress;
        set => SetProperty(ref _stepProgress, value);
    }

    public bool IsMpsv
    {
        get => _isMpsv;
        set => SetProperty(ref _isMpsv, value);
    }

    public bool CancelIssueBtnIsVisible
    {
        get => _cancelIssueBtnIsVisible;
        set => SetProperty(ref _cancelIssueBtnIsVisible, value);
    }

    public string? RequestId
    {
        get => _requestId;
        set => SetProperty(ref _requestId, value);
    }

    public string CaRequestId
    {
        get => _caRequestId;
        set => SetProperty(ref _caRequestId, value);
    }

    public ICommand CancelProcessingCommand { get; set; }

    public ICommand OriginalValuesCommand { get; set; }

    public ICommand GoBackCommand { get; set; }

    public ICommand GoNextCommand { get; set; }

    private void InitCommands()
    {
        CancelProcessingCommand = new AsyncRelayCommand(CancelProcessingAsync);
        OriginalValuesCommand = new AsyncRelayCommand(OriginalValuesAsync);
        GoBackCommand = new AsyncRelayCommand(GoBackAsync);
        GoNextCommand = new AsyncRelayCommand(GoNextAsync);
    }

    private async Task CancelProcessingAsync()
    {
        try
        {
            _logger.LogInformation("Cancelling request processing for Request: {RequestId}",
                Request.MasterRequest.RequestInfo.CaRequestId);
            // The wait dialog is disposed when the using block exits, whether the cancel call
            // succeeds or throws, so it is closed before any error dialog appears.
            using (await _dialogManager.ShowDisposableWaitDialogAsync(
                _stringLocalizer["PleaseWait"],
                _stringLocalizer["CaProcessingViewModel_CancelProcessingAsync_CancelWaitDlgMsg"]))
            {
                await _caService.CancelRequestAsync(Request);
                // The button is hidden only after the cancel request was sent without an
                // exception.
                CancelIssueBtnIsVisible = false;
            }

            _logger.LogInformation("Cancel request sucessfully sent");
        }
        catch (Exception e)
        {
            _logger.LogError(
                e, "Error occured while canceling request processing in CaProcessingView, Request: {RequestId}",
                Request.MasterRequest.RequestInfo.CaRequestId);
            await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"],
                _stringLocalizer["CancelProcessing_Error", e.Message], _stringLocalizer["OK"]);
        }
    }

    private async Task OriginalValuesAsync()
    {
        try
        {
            _logger.LogInformation("Copying current request to new...");
            // Copy failures are reported to the user; this method does not change this view
            // model's Request.
            await _requestService.CopyRequestAsync(Request);
        }
        catch (Exception e)
        {
            _logger.LogError(
                e, "Error occured while copying request in CaProcessingView, Request: {RequestId}",
                Request.MasterRequest.RequestInfo.CaRequestId);
            await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"],
                _stringLocalizer["CopyRequest_Error", e.Message], _stringLocalizer["OK"]);
        }
    }

    private async Task GoBackAsync()
    {
        try
        {
            var prevRoute = _requestService.GetPreviousRoute(Request);
            // A null route means there is no previous step, so nothing is navigated and no dialog
            // is shown.
            if (prevRoute == null)
            {
                _logger.LogWarning("Request {RequestId} does not have previous step", Request.Id);
                return;
            }

            _viewNavigator.NavigateTo(prevRoute);
        }
        catch (Exception e)
        {
            _logger.LogError(
                e, "Error occured while going back from CaProcessingView, Request: {RequestId}",
                Request.MasterRequest.RequestInfo.CaRequestId);
            await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"],
                _stringLocalizer["Navigation_GoBack_ErrorMessage", e.Message], _stringLocalizer["OK"]);
        }
    }

    private async Task GoNextAsync()
    {
        try
        {
            // Advancing is allowed only from CertIssued onward in enum order, and never while the
            // state is exactly SentToCpp. In any other state the call returns after a warning.
            if (Request.State < RequestStep.CertIssued || Request.State == RequestStep.SentToCpp)
            {
                _logger.LogWarning("Opra want to continue on another step, but request is no in state {CertIssuedState}",
                RequestStep.CertIssued);
                return;
            }

            // Detaches the change handler before advancing, so this view model stops reacting to
            // request updates from here on. It is not reattached if advancing fails.
            ClearStepProgressions();
            var hasNextRoute = await _requestService.AdvanceRequestAsync(Request);
            _viewNavigator.NavigateTo(hasNextRoute);
        }
        catch (Exception e)
        {
            // On any failure the request is reset to ReceivedRequest and saved before the error
            // dialog, so the stored state falls back instead of staying at whatever step it had
            // reached.
            Request.State = RequestStep.ReceivedRequest;
            await _requestService.UpdateRequestAsync(Request);
            _logger.LogError(
                e,
                "Error occured while going next from PaymentView, Request: {RequestId}",
                Request.MasterRequest.RequestInfo.CaRequestId);
            await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"],
                _stringLocalizer["Navigation_GoNext_ErrorMessage", e.Message], _stringLocalizer["OK"]);
        }
    }

    public async Task InitAsync(int requestId)
    {
        try
        {
            // Request, CaRequestId and RequestId are set in this order, so if one step throws, the
            // later ones keep their previous values.
            Request = (await _requestService.GetRequestAsync(requestId)).OrThrow();
            CaRequestId = Request.MasterRequest.RequestInfo.CaRequestId.OrThrow();
            RequestId = RequestIdHelper.TransformFromNumericRaCode(CaRequestId);
            // The three checks run in sequence, so a later match overrides the ActualState set by
            // an earlier one. A State that matches none of them leaves ActualState as loaded.
            if (Request.State >= RequestStep.PaymentMade)
            {
                Request.ActualState = RequestStep.ReceivedRequest;
            }

            if (Request.State > RequestStep.SentToCpp)
            {
                _logger.LogDebug("Request {RequestId} is in state {RequestState}, setting actual state to {CertIssuedState}",
                    Request.Id, Request.State, RequestStep.CertIssued);
                Request.ActualState = RequestStep.CertIssued;
            }

            if (Request.State == RequestStep.SentToCpp)
            {
                Request.ActualState = RequestStep.SentToCpp;
            }

            // The adjusted ActualState is saved before the handler is subscribed.
            await _requestService.UpdateRequestAsync(Request);
            // A missing AdditionalCertificateInfo counts as not MPSV.
            IsMpsv = Request.AdditionalCertificateInfo?.ActualRequestMpsv ?? false;
            InitStepProgressions();
        }
        catch (Exception e)
        {
            _logger.LogError(
                e, "Request {CaRequestId} | Error while initializing  view model",
                Request?.MasterRequestCaId ?? requestId.ToString());
            await _dialogManager.ShowErrorDetailDialogAsync(e, _stringLocalizer["ViewInitError"]);
        }
    }

    private void InitStepProgressions()
    {
        _requestService.RequestChanged += OnRequestChanged;
        _onReqChangedIsSubscribed = true;
    }
    
    public void ClearStepProgressions()
    {
        if (_onReqChangedIsSubscribed)
        {
            _requestService.RequestChanged -= OnRequestChanged;
            _onReqChangedIsSubscribed = false;
        }
    }

    /// <summary>
    /// Runs as async void from the event, so the raiser does not await it. Events of type Created
    /// and events for other requests are ignored.
    /// </summary>
    public async void OnRequestChanged(object? sender, RequestChangedEventArgs e)
    {
        if (e.ChangeType is RequestChangedType.Created)
        {
            return;
        }

        if (e.RequestId != Request.Id)
        {
            return;
        }

        try
        {
            // Reloads the whole request so the checks below see the latest CA request infos. On
            // failure the old Request is kept and the UI is not updated.
            Request = await _requestService.GetRequestAsync(Request.Id);
        }
        catch (Exception ex)
        {
            _logger.LogError(
                ex, "Request {CaRequestId} | Error while reloading request after change",
                Request.MasterRequestCaId);
            return;
        }
        // The master is checked first with isMaster true, then each slave with false. Each
        // rejected slave overwrites StepProgress.Error, so the last rejected one in the list wins.
        CheckState(Request.MasterRequest.RequestInfo);
        foreach (var cr in Request.SlaveRequests)
        {
            CheckState(cr.RequestInfo, false);
        }
        // The master is prepended, so the sequence always has at least one item for First. OrderBy
        // is stable, so the master wins ties. Issued infos rank as CertificateIssuedCompleted, and
        // any other info type ranks as SendRequestActive. Example: if the master and one slave are
        // both issued, they tie, the master's info is chosen and progress becomes
        // CertificateIssuedCompleted.
        var lowestStateSlave = Request.SlaveRequests
            .Prepend(Request.MasterRequest)
            .Select(x => (State: x.RequestInfo switch
            {
                IssuedCaRequest => CaRequestState.CertificateIssuedCompleted,
                RejectedCaRequest rejected => rejected.State,
                InProcessCaRequest inProcess => inProcess.State,
                _ => CaRequestState.SendRequestActive,
            }, Info: x.RequestInfo))
            .OrderBy(x => x.State)
            .First();

        SetUiStepState(lowestStateSlave.Info);
    }

    /// <summary>
    /// Maps one CA request info to a step progress value. States not listed in the inner switches,
    /// and info types other than these three, leave the progress unchanged.
    /// </summary>
    private void SetUiStepState(CaRequestInfo info)
    {
        switch (info)
        {
            case InProcessCaRequest inProcess:
                switch (inProcess.State)
                {
                    case CaRequestState.AcceptRequestActive:
                        StepProgress.SetProgress(Progress.AcceptRequestActive);
                        break;
                    case CaRequestState.WaitForPayment:
                        StepProgress.SetProgress(Progress.AcceptPaymentActive);
                        break;
                    case CaRequestState.MpsvWait:
                    case CaRequestState.MpsvApproval:
                        StepProgress.SetProgress(Progress.WaitForMpsvActive);
                        break;
                    case CaRequestState.OperatorCheckActive:
                    case CaRequestState.OperatorCheckCompleted:
                    case CaRequestState.OperatorCheckWait:
                        StepProgress.SetProgress(Progress.OperatorCheckActive);
                        break;
                    case CaRequestState.CertificateIssuedActive:
                    case CaRequestState.CertificateIssuedJson:
                    case CaRequestState.CertificateIssuedBuildCert:
                    case CaRequestState.CertificateIssuedGetValidAt:
                        StepProgress.SetProgress(Progress.CertificateIssuedActive);
                        break;
                    case CaRequestState.SendRequestActive:
                    case CaRequestState.SendRequestWait:
                    case CaRequestState.CertificateIssuedWaitForTimeStamp:
                        StepProgress.SetProgress(Progress.SendRequestActive);
                        break;
                    case CaRequestState.CertificateIssuedCompleted:
                        StepProgress.SetProgress(Progress.CertificateIssuedCompleted);
                        break;
                }
                break;
            case RejectedCaRequest rejected:
                switch (rejected.State)
                {
                    case CaRequestState.OperatorCheckRejected:
                        StepProgress.SetProgress(Progress.OperatorCheckRejected);
                        break;
                    case CaRequestState.WaitForPaymentError:
                        StepProgress.SetProgress(Progress.AcceptPaymentRejected);
                        break;
                    case CaRequestState.CertificateIssuedRejected:
                        StepProgress.SetProgress(Progress.CertificateIssuedRejected);
                        break;
                }
                break;
            case IssuedCaRequest:
                // Progress is set to completed even when the whole request is not issued; the
                // mismatch is only logged.
                if (!Request.IsIssued())
                {
                    _logger.LogCritical(
                        "Request {CaRequestId} | All requests for current request are not issued but I kinda expected them to be issued...?",
                        Request.MasterRequestCaId);
                }

                StepProgress.SetProgress(Progress.CertificateIssuedCompleted);
                break;
        }
    }

    /// <summary>
    /// Updates cancel button visibility and the shown error from one CA request info. Slaves that
    /// are in process or issued change nothing here.
    /// </summary>
    private void CheckState(CaRequestInfo state, bool isMaster = true)
    {
        // An in-process master shows the cancel button. An in-process slave falls through and
        // matches none of the later branches.
        if (state is InProcessCaRequest && isMaster)
        {
            CancelIssueBtnIsVisible = true;
            return;
        }

        if (state is RejectedCaRequest rejected)
        {
            if (rejected.Error.Code == RELATED_REQUEST_REJECTED_CODE) return;

            CancelIssueBtnIsVisible = false;
            StepProgress.Error = rejected.Error;
            return;
        }

        if (isMaster && state is IssuedCaRequest)
        {
            // An issued master alone is not enough: the whole request must report issued before
            // the button is hidden and advancing starts.
            if (!Request.IsIssued())
            {
                return;
            }

            CancelIssueBtnIsVisible = false;
            if (Request.State < RequestStep.Handover)
            {
                // This call is not awaited, so advancing runs in the background. Its guard still
                // returns early unless the state is at least CertIssued and not SentToCpp.
                GoNextAsync();
            }
        }
    }
}
