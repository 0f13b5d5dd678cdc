/*
 * Tracks a request's progress as a navigation tree of steps, with four substeps under the
 * fill-data step. Each step exposes active, completed, visible and clickable flags plus a command,
 * and every change is announced through ObservableObject. After CurrentRequest is assigned, a
 * caller runs SetCurrentActiveStep. It resets visibility, clears every flag, and then rebuilds the
 * clickable, completed and active flags by comparing the request's State and ActualState against
 * ordered RequestStep ranges. Step commands check their clickable flag and call
 * NavigateWithValidation, which asks IRequestService for a route and hands it to IViewNavigator.
 * CloseRequestCommand deletes the request, after a confirmation unless it is finished, and returns
 * to the request input view.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValleTra.Abstractions;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.PayParent;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Guard;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ZALBERIO.ViewModels.Request;

/// <summary>
/// Many checks in this class compare RequestStep values with &lt;, &gt;= and ranges, so they assume
/// the enum members are declared in process order. Reordering them changes which steps become
/// clickable, completed or active.
/// </summary>
public class RequestProcessTreeViewModel : ObservableObject
{
    #region Fields

    /// <summary>
    /// The logger, request service, navigator, dialog manager and localizer are assigned only by
    /// the injected constructor. The design-time constructor leaves them null and sets only
    /// _features.
    /// </summary>
    private readonly ILogger<RequestProcessTreeViewModel> _logger;
    /// <summary>
    /// Read through CurrentValue at each use, so a change to SellHardware takes effect at the next
    /// refresh or command. It is not captured once.
    /// </summary>
    private readonly IOptionsMonitor<Features> _features;
    private readonly IRequestService _requestService;
    private readonly IViewNavigator _viewNavigator;
    private readonly ITalnevoDialogManager _talnevoDialogManager;
    private readonly IStringLocalizer _stringLocalizer;

    /// <summary>
    /// The Active and Completed backing fields start false. SetCurrentActiveStep recomputes them as
    /// a set; the commands never touch them.
    /// </summary>
    private bool _stepCheckIsCompleted;
    private bool _stepCheckIsActive;

    private bool _stepFillDataIsActive;
    private bool _stepFillDataIsCompleted;

    private bool _subStepFillDataSelectPayParentIsActive;
    private bool _subStepFillDataSelectPayParentIsCompleted;

    private bool _subStepFillDataSelectPaymentIsActive;
    private bool _subStepFillDataSelectPaymentIsCompleted;

    private bool _subStepFillDataSelectAdditionalHardwareIsActive;
    private bool _subStepFillDataSelectAdditionalHardwareIsCompleted;

    private bool _subStepFillDataFillApplicantDataIsActive;
    private bool _subStepFillDataFillApplicantDataIsCompleted;

    private bool _stepRecapitualteIsActive;
    private bool _stepRecapitulateIsCompleted;

    private bool _stepProcessCaIsActive;
    private bool _stepProcessCaIsCompleted;

    private bool _stepSaveCertIsActive;
    private bool _stepSaveCertIsCompleted;

    private bool _stepFinishIsActive;
    private bool _stepFinishIsCompleted;

    /// <summary>
    /// Command backing fields stay null until InitCommands runs from the injected constructor.
    /// </summary>
    private ICommand? _stepCheckCommand;

    private ICommand? _stepFillDataCommand;

    private ICommand? _subStepFillDataSelectPayParentCommand;

    private ICommand? _subStepFillDataSelectPaymentCommand;

    private ICommand? _subStepFillDataSelectAdditionalHardwareCommand;

    private ICommand? _subStepFillDataFillApplicantDataCommand;

    private ICommand? _stepRecapitulateCommand;

    private ICommand? _stepProcessCaCommand;

    private ICommand? _stepSaveCertCommand;

    private ICommand? _stepFinishCommand;

    private bool _stepProcessCaIsError;

    /// <summary>
    /// Visibility starts true for every step. SetStepsVisiblity writes true back to all of them
    /// before hiding renewal or hardware steps.
    /// </summary>
    private bool _stepCheckIsVisible = true;
    private bool _stepFillDataIsVisible = true;
    private bool _subStepFillDataSelectPayParentIsVisible = true;
    private bool _subStepFillDataSelectPaymentIsVisible = true;
    private bool _subStepFillDataSelectAdditionalHardwareIsVisible = true;
    private bool _subStepFillDataFillApplicantDataIsVisible = true;
    private bool _stepRecapitulateIsVisible = true;
    private bool _stepProcessCaIsVisible = true;
    private bool _stepSaveCertIsVisible = true;
    private bool _stepFinishIsVisible = true;

    /// <summary>
    /// Clickable flags also start true. Until SetCurrentActiveStep or DisableAllSteps first runs,
    /// every step command passes its clickable guard.
    /// </summary>
    private bool _stepCheckIsClickable = true;

    private bool _stepFillDataIsClickable = true;

    private bool _subStepFillDataSelectPayParentIsClickable = true;

    private bool _subStepFillDataSelectPaymentIsClickable = true;

    private bool _subStepFillDataSelectAdditionalHardwareIsClickable = true;

    private bool _subStepFillDataFillApplicantDataIsClickable = true;

    private bool _stepRecapitulateIsClickable = true;

    private bool _stepProcessCaIsClickable = true;

    private bool _stepSaveCertIsClickable = true;

    private bool _stepFinishIsClickable = true;

    #endregion Fields

    /// <summary>
    /// Designer-only constructor. It marks every step both active and completed, so the whole tree
    /// renders as fully progressed. It uses a fixed Features instance and never calls InitCommands,
    /// so all commands stay null.
    /// </summary>
    public RequestProcessTreeViewModel()
    {
        ThrowHelper.EnsureDesignTime();
        _features = new DesignOptionsMonitor<Features>(new Features(true, true, new QualityOfLifeFeatures()));
        StepCheckIsActive = true;
        StepCheckIsCompleted = true;
        StepFillDataIsActive = true;
        StepFillDataIsCompleted = true;
        SubStepFillDataSelectPayParentIsActive = true;
        SubStepFillDataSelectPayParentIsCompleted = true;
        SubStepFillDataSelectPaymentIsActive = true;
        SubStepFillDataSelectPaymentIsCompleted = true;
        SubStepFillDataSelectAdditionalHardwareIsActive = true;
        SubStepFillDataSelectAdditionalHardwareIsCompleted = true;
        SubStepFillDataFillApplicantDataIsActive = true;
        SubStepFillDataFillApplicantDataIsCompleted = true;
        StepRecapitulateIsActive = true;
        StepRecapitulateIsCompleted = true;
        StepProcessCaIsActive = true;
        StepProcessCaIsCompleted = true;
        StepSaveCertIsActive = true;
        StepSaveCertIsCompleted = true;
        StepFinishIsActive = true;
        StepFinishIsCompleted = true;
    }

    /// <summary>
    /// Runtime constructor. All flags keep their field defaults (active and completed false,
    /// visible and clickable true) until CurrentRequest is set and SetCurrentActiveStep runs.
    /// </summary>
    public RequestProcessTreeViewModel(ILogger<RequestProcessTreeViewModel> logger, IOptionsMonitor<Features> features,
                IRequestService requestService, IViewNavigator viewNavigator, ITalnevoDialogManager talnevoDialogManager, IStringLocalizer stringLocalizer)
    {
        _logger = logger;
        _features = features;
        _requestService = requestService;
        _viewNavigator = viewNavigator;
        _talnevoDialogManager = talnevoDialogManager;
        _stringLocalizer = stringLocalizer;
        // InitCommands is the only place the step, navigate and close commands are created.
        InitCommands();
    }

    #region Properties

    // Step 1 - Check
    public bool StepCheckIsCompleted
    {
        // Set true by SetCompletedSteps once State reaches CanStartFilling.
        get => _stepCheckIsCompleted;
        set => SetProperty(ref _stepCheckIsCompleted, value);
    }

    /// <summary>
    /// Driven by ActualState, not State. It becomes true only for InitRequestStarted or
    /// CanStartFilling.
    /// </summary>
    public bool StepCheckIsActive
    {
        get => _stepCheckIsActive;
        set => SetProperty(ref _stepCheckIsActive, value);
    }

    // Step 2 - Fill data
    public bool StepFillDataIsActive
    {
        get => _stepFillDataIsActive;
        set => SetProperty(ref _stepFillDataIsActive, value);
    }

    /// <summary>
    /// Completed together with the applicant-data substep at RequestApplicantDataFinished. The
    /// earlier substeps finishing does not complete this parent step.
    /// </summary>
    public bool StepFillDataIsCompleted
    {
        get => _stepFillDataIsCompleted;
        set => SetProperty(ref _stepFillDataIsCompleted, value);
    }

    // Step 2 - SubSTep 1 - SelectPayParent
    public bool SubStepFillDataSelectPayParentIsActive
    {
        get => _subStepFillDataSelectPayParentIsActive;
        set => SetProperty(ref _subStepFillDataSelectPayParentIsActive, value);
    }

    /// <summary>
    /// Completed at RequestSelectPayParentFinished, the same threshold that makes the payment
    /// substep clickable.
    /// </summary>
    public bool SubStepFillDataSelectPayParentIsCompleted
    {
        get => _subStepFillDataSelectPayParentIsCompleted;
        set => SetProperty(ref _subStepFillDataSelectPayParentIsCompleted, value);
    }

    // Step 2 - SubSTep 2 - SelectPayment
    public bool SubStepFillDataSelectPaymentIsActive
    {
        get => _subStepFillDataSelectPaymentIsActive;
        set => SetProperty(ref _subStepFillDataSelectPaymentIsActive, value);
    }

    public bool SubStepFillDataSelectPaymentIsCompleted
    {
        get => _subStepFillDataSelectPaymentIsCompleted;
        set => SetProperty(ref _subStepFillDataSelectPaymentIsCompleted, value);
    }

    // Step 2 - SubSTep 3 - SelectAdditionalHardware
    public bool SubStepFillDataSelectAdditionalHardwareIsActive
    {
        get => _subStepFillDataSelectAdditionalHardwareIsActive;
        set => SetProperty(ref _subStepFillDataSelectAdditionalHardwareIsActive, value);
    }

    /// <summary>
    /// Completed once State reaches RequestSelectHardwareFinished even when SellHardware is off,
    /// because the completed pass ignores the feature flag.
    /// </summary>
    public bool SubStepFillDataSelectAdditionalHardwareIsCompleted
    {
        get => _subStepFillDataSelectAdditionalHardwareIsCompleted;
        set => SetProperty(ref _subStepFillDataSelectAdditionalHardwareIsCompleted, value);
    }

    // Step 2 - SubSTep 4 - FillApplicantData
    public bool SubStepFillDataFillApplicantDataIsActive
    {
        get => _subStepFillDataFillApplicantDataIsActive;
        set => SetProperty(ref _subStepFillDataFillApplicantDataIsActive, value);
    }

    public bool SubStepFillDataFillApplicantDataIsCompleted
    {
        get => _subStepFillDataFillApplicantDataIsCompleted;
        set => SetProperty(ref _subStepFillDataFillApplicantDataIsCompleted, value);
    }

    // Step 3 - Recapitulate
    public bool StepRecapitulateIsActive
    {
        // Active only when ActualState equals RecapitulateFinished exactly. No range is used for
        // this step.
        get => _stepRecapitualteIsActive;
        set => SetProperty(ref _stepRecapitualteIsActive, value);
    }

    public bool StepRecapitulateIsCompleted
    {
        get => _stepRecapitulateIsCompleted;
        set => SetProperty(ref _stepRecapitulateIsCompleted, value);
    }

    // Step 4 - ProcessCa
    public bool StepProcessCaIsActive
    {
        // Active for any ActualState from ProcessedCaError through
        // ProcessedCaWaitServerSignFinished, so CA errors light up this step as well.
        get => _stepProcessCaIsActive;
        set => SetProperty(ref _stepProcessCaIsActive, value);
    }

    public bool StepProcessCaIsCompleted
    {
        get => _stepProcessCaIsCompleted;
        set => SetProperty(ref _stepProcessCaIsCompleted, value);
    }

    // Step 5 - SaveCert
    public bool StepSaveCertIsActive
    {
        get => _stepSaveCertIsActive;
        set => SetProperty(ref _stepSaveCertIsActive, value);
    }

    public bool StepSaveCertIsCompleted
    {
        get => _stepSaveCertIsCompleted;
        set => SetProperty(ref _stepSaveCertIsCompleted, value);
    }

    // Step 6 - Finish
    public bool StepFinishIsActive
    {
        get => _stepFinishIsActive;
        set => SetProperty(ref _stepFinishIsActive, value);
    }

    public bool StepFinishIsCompleted
    {
        get => _stepFinishIsCompleted;
        set => SetProperty(ref _stepFinishIsCompleted, value);
    }

    /// <summary>
    /// These ten visibility flags are reset as a group through the _visables reflection array. That
    /// array collects every public property whose name ends in IsVisible.
    /// </summary>
    public bool StepCheckIsVisible
    {
        get => _stepCheckIsVisible;
        set => SetProperty(ref _stepCheckIsVisible, value);
    }

    /// <summary>
    /// Stays visible for renewals even though all four of its substeps are hidden then.
    /// </summary>
    public bool StepFillDataIsVisible
    {
        get => _stepFillDataIsVisible;
        set => SetProperty(ref _stepFillDataIsVisible, value);
    }

    public bool SubStepFillDataSelectPayParentIsVisible
    {
        get => _subStepFillDataSelectPayParentIsVisible;
        set => SetProperty(ref _subStepFillDataSelectPayParentIsVisible, value);
    }

    public bool SubStepFillDataSelectPaymentIsVisible
    {
        get => _subStepFillDataSelectPaymentIsVisible;
        set => SetProperty(ref _subStepFillDataSelectPaymentIsVisible, value);
    }

    public bool SubStepFillDataSelectAdditionalHardwareIsVisible
    {
        get => _subStepFillDataSelectAdditionalHardwareIsVisible;
        set => SetProperty(ref _subStepFillDataSelectAdditionalHardwareIsVisible, value);
    }

    public bool SubStepFillDataFillApplicantDataIsVisible
    {
        get => _subStepFillDataFillApplicantDataIsVisible;
        set => SetProperty(ref _subStepFillDataFillApplicantDataIsVisible, value);
    }

    public bool StepRecapitulateIsVisible
    {
        get => _stepRecapitulateIsVisible;
        set => SetProperty(ref _stepRecapitulateIsVisible, value);
    }

    public bool StepProcessCaIsVisible
    {
        get => _stepProcessCaIsVisible;
        set => SetProperty(ref _stepProcessCaIsVisible, value);
    }

    public bool StepSaveCertIsVisible
    {
        get => _stepSaveCertIsVisible;
        set => SetProperty(ref _stepSaveCertIsVisible, value);
    }

    public bool StepFinishIsVisible
    {
        get => _stepFinishIsVisible;
        set => SetProperty(ref _stepFinishIsVisible, value);
    }

    /// <summary>
    /// Set once by InitCommands. Each step command navigates only if its matching IsClickable flag
    /// is true at the moment it runs.
    /// </summary>
    public ICommand? StepCheckCommand
    {
        get => _stepCheckCommand;
        set => SetProperty(ref _stepCheckCommand, value);
    }

    public ICommand? StepFillDataCommand
    {
        get => _stepFillDataCommand;
        set => SetProperty(ref _stepFillDataCommand, value);
    }

    public ICommand? SubStepFillDataSelectPayParentCommand
    {
        get => _subStepFillDataSelectPayParentCommand;
        set => SetProperty(ref _subStepFillDataSelectPayParentCommand, value);
    }

    public ICommand? SubStepFillDataSelectPaymentCommand
    {
        get => _subStepFillDataSelectPaymentCommand;
        set => SetProperty(ref _subStepFillDataSelectPaymentCommand, value);
    }

    public ICommand? SubStepFillDataSelectAdditionalHardwareCommand
    {
        get => _subStepFillDataSelectAdditionalHardwareCommand;
        set => SetProperty(ref _subStepFillDataSelectAdditionalHardwareCommand, value);
    }

    public ICommand? SubStepFillDataFillApplicantDataCommand
    {
        get => _subStepFillDataFillApplicantDataCommand;
        set => SetProperty(ref _subStepFillDataFillApplicantDataCommand, value);
    }

    public ICommand? StepRecapitulateCommand
    {
        get => _stepRecapitulateCommand;
        set => SetProperty(ref _stepRecapitulateCommand, value);
    }

    public ICommand? StepProcessCaCommand
    {
        get => _stepProcessCaCommand;
        set => SetProperty(ref _stepProcessCaCommand, value);
    }

    public ICommand? StepSaveCertCommand
    {
        get => _stepSaveCertCommand;
        set => SetProperty(ref _stepSaveCertCommand, value);
    }

    public ICommand? StepFinishCommand
    {
        get => _stepFinishCommand;
        set => SetProperty(ref _stepFinishCommand, value);
    }

    /// <summary>
    /// Besides being bound, the clickable flags gate the step commands. They are gathered by name
    /// suffix into _clickables, which DisableAllSteps uses.
    /// </summary>
    public bool StepCheckIsClickable
    {
        get => _stepCheckIsClickable;
        set => SetProperty(ref _stepCheckIsClickable, value);
    }

    public bool StepFillDataIsClickable
    {
        get => _stepFillDataIsClickable;
        set => SetProperty(ref _stepFillDataIsClickable, value);
    }

    public bool SubStepFillDataSelectPayParentIsClickable
    {
        get => _subStepFillDataSelectPayParentIsClickable;
        set => SetProperty(ref _subStepFillDataSelectPayParentIsClickable, value);
    }

    public bool SubStepFillDataSelectPaymentIsClickable
    {
        get => _subStepFillDataSelectPaymentIsClickable;
        set => SetProperty(ref _subStepFillDataSelectPaymentIsClickable, value);
    }

    public bool SubStepFillDataSelectAdditionalHardwareIsClickable
    {
        get => _subStepFillDataSelectAdditionalHardwareIsClickable;
        set => SetProperty(ref _subStepFillDataSelectAdditionalHardwareIsClickable, value);
    }

    public bool SubStepFillDataFillApplicantDataIsClickable
    {
        get => _subStepFillDataFillApplicantDataIsClickable;
        set => SetProperty(ref _subStepFillDataFillApplicantDataIsClickable, value);
    }

    public bool StepRecapitulateIsClickable
    {
        get => _stepRecapitulateIsClickable;
        set => SetProperty(ref _stepRecapitulateIsClickable, value);
    }

    public bool StepProcessCaIsClickable
    {
        get => _stepProcessCaIsClickable;
        set => SetProperty(ref _stepProcessCaIsClickable, value);
    }

    public bool StepSaveCertIsClickable
    {
        get => _stepSaveCertIsClickable;
        set => SetProperty(ref _stepSaveCertIsClickable, value);
    }

    public bool StepFinishIsClickable
    {
        get => _stepFinishIsClickable;
        set => SetProperty(ref _stepFinishIsClickable, value);
    }

    /// <summary>
    /// Reset to false by DeselectAllSteps on every refresh. A caller that marks the CA step as
    /// failed must do so after SetCurrentActiveStep.
    /// </summary>
    public bool StepProcessCaIsError
    {
        get => _stepProcessCaIsError;
        set => SetProperty(ref _stepProcessCaIsError, value);
    }

    public RequestModel? CurrentRequest
    {
        get => _currentRequest;
        // Assigns without an equality check, so every set raises the CurrentRequest notification
        // even for the same instance. RequestId is refreshed first and raises its own notification
        // when it changes. Step flags are not recomputed here; SetCurrentActiveStep must be called
        // for that.
        set
        {
            _currentRequest = value;
            RequestId = value?.MasterRequest.RequestInfo.CaRequestId;
            OnPropertyChanged(nameof(CurrentRequest));
        }
    }

    private RequestModel? _currentRequest;

    public string? RequestId
    {
        get => _requestId;
        set => SetProperty(ref _requestId, value);
    }

    private string? _requestId;

    /// <summary>
    /// Assigned in InitCommands. With a null parameter it targets the route for the request's
    /// current State.
    /// </summary>
    public ICommand? NavigateCommand { get => _navigateCommand; set => SetProperty(ref _navigateCommand, value); }

    /// <summary>
    /// Assigned in InitCommands to an async command that runs RemoveRequestAsync.
    /// </summary>
    public ICommand? CloseRequestCommand { get => _closeRequestCommand; set => SetProperty(ref _closeRequestCommand, value); }

    #endregion Properties

    #region Methods

    /// <summary>
    /// DeselectAllSteps runs after SetStepsVisiblity and clears
    /// SubStepFillDataSelectAdditionalHardwareIsVisible unless hardware selling is on. Clickable,
    /// completed and active flags are then built up from all-false.
    /// </summary>
    public void SetCurrentActiveStep()
    {
        // Visibility is computed first so that DeselectAllSteps sees the freshly reset hardware
        // flag when it combines it with SellHardware.
        SetStepsVisiblity();

        // The three builders below only ever set flags to true. Without this clear, flags from an
        // earlier and further-progressed state would linger.
        DeselectAllSteps();

        // Clickable and completed flags follow State. The active step follows ActualState, with
        // State choosing the fill-data substep.
        var currentState = CurrentRequest.OrThrow().State;

        // Set current clickable steps
        SetClickableSteps(currentState);

        // Set all previous steps to completed
        SetCompletedSteps(currentState);

        // And set the current step
        SetActiveStep(currentState, CurrentRequest.ActualState); // in case of error current request specify the Error state only, we want to set the step active
    }

    /// <summary>
    /// With no request the method returns before the reset, leaving visibility exactly as it was.
    /// </summary>
    private void SetStepsVisiblity()
    {
        if (CurrentRequest is null)
            return;

        // By default all steps are visible, hence the reset via reflection
        foreach (var v in _visables)
            v.SetValue(this, true);

        // The reset above has already made the hardware substep visible. When SellHardware is off,
        // DeselectAllSteps is the one that hides it.
        if (_features.CurrentValue.SellHardware)
        {
            SubStepFillDataSelectAdditionalHardwareIsVisible = true;
        }

        // Renewals hide the four fill-data substeps and the finish step. The fill-data parent and
        // all other steps stay visible. This runs after the feature check, so it wins for the
        // hardware substep.
        if (CurrentRequest.IsRenewal)
        {
            HideRenewalSteps();
        }

        void HideRenewalSteps()
        {
            SubStepFillDataFillApplicantDataIsVisible = false;
            SubStepFillDataSelectAdditionalHardwareIsVisible = false;
            SubStepFillDataSelectPayParentIsVisible = false;
            SubStepFillDataSelectPaymentIsVisible = false;

            StepFinishIsVisible = false;
        }
    }

    /// <summary>
    /// Only clickable flags are cleared; active, completed and visible flags keep their last
    /// values. The tree still shows progress, but every step command's guard fails.
    /// </summary>
    public void DisableAllSteps() // Used for tabs other than CA tab
    {
        foreach (var c in _clickables)
            c.SetValue(this, false);
    }

    /// <summary>
    /// Matches ActualState against ordered RequestStep ranges, so an error member at the start of a
    /// range falls into that step. Example: ActualState DownloadCertError lies in the
    /// DownloadCertError to DownloadCertFinished range, so only the save step becomes active. A
    /// value outside every case leaves all steps inactive.
    /// </summary>
    private void SetActiveStep(RequestStep state, RequestStep actualState)
    {
        switch (actualState)
        {
            case RequestStep.InitRequestStarted or RequestStep.CanStartFilling:
                StepCheckIsActive = true; // invalid cert and connection errors are checked in the first step 'StepCheck'
                break;

            case >= RequestStep.RequestSelectPayParentError and <= RequestStep.RequestApplicantDataFinished:
                StepFillDataIsActive = true;

                // The substep comes from State, not ActualState. If State is not one of the eight
                // started or finished values listed, only the parent fill-data step is active.
                switch (state)
                {
                    case RequestStep.RequestSelectPayParentStarted or RequestStep.RequestSelectPayParentFinished:
                        SubStepFillDataSelectPayParentIsActive = true;
                        break;

                    case RequestStep.RequestSelectPaymentStarted or RequestStep.RequestSelectPaymentFinished:
                        SubStepFillDataSelectPaymentIsActive = true;
                        break;

                    case RequestStep.RequestSelectHardwareStarted or RequestStep.RequestSelectHardwareFinished:
                        SubStepFillDataSelectAdditionalHardwareIsActive = true;
                        break;

                    case RequestStep.RequestApplicantDataStarted or RequestStep.RequestApplicantDataFinished:
                        SubStepFillDataFillApplicantDataIsActive = true;
                        break;
                }
                break;

            case RequestStep.RecapitulateFinished:
                StepRecapitulateIsActive = true;
                break;

            case >= RequestStep.ProcessedCaError and <= RequestStep.ProcessedCaWaitServerSignFinished:
                StepProcessCaIsActive = true;
                break;

            case >= RequestStep.DownloadCertError and <= RequestStep.DownloadCertFinished:
                StepSaveCertIsActive = true;
                break;

            case >= RequestStep.StopRequestInvalidAppError and <= RequestStep.FinalizeRequestMergeRequestFinished:
                StepFinishIsActive = true;
                break;
        }
    }

    /// <summary>
    /// Leaves every active, clickable and completed flag, plus StepProcessCaIsError, at false. This
    /// gives the builders a clean base.
    /// </summary>
    private void DeselectAllSteps()
    {
        // Step check
        StepCheckIsActive = false;
        StepCheckIsClickable = false;
        StepCheckIsCompleted = false;

        // Step fill data
        StepFillDataIsActive = false;
        StepFillDataIsClickable = false;
        StepFillDataIsCompleted = false;

        // Substep fill data select pay parent
        SubStepFillDataSelectPayParentIsActive = false;
        SubStepFillDataSelectPayParentIsClickable = false;
        SubStepFillDataSelectPayParentIsCompleted = false;

        // Substep fill data select payment
        SubStepFillDataSelectPaymentIsActive = false;
        SubStepFillDataSelectPaymentIsClickable = false;
        SubStepFillDataSelectPaymentIsCompleted = false;

        // Substep fill data select additional hardware
        SubStepFillDataSelectAdditionalHardwareIsActive = false;
        SubStepFillDataSelectAdditionalHardwareIsClickable = false;
        SubStepFillDataSelectAdditionalHardwareIsCompleted = false;
        // This is the only visibility flag touched here. It is cleared unless hardware selling is
        // enabled, in which case the value set by SetStepsVisiblity is kept.
        SubStepFillDataSelectAdditionalHardwareIsVisible = _features.CurrentValue.SellHardware && SubStepFillDataSelectAdditionalHardwareIsVisible;

        // Substep fill data fill applicant data
        SubStepFillDataFillApplicantDataIsActive = false;
        SubStepFillDataFillApplicantDataIsClickable = false;
        SubStepFillDataFillApplicantDataIsCompleted = false;

        // Step recapitulate
        StepRecapitulateIsActive = false;
        StepRecapitulateIsClickable = false;
        StepRecapitulateIsCompleted = false;

        // Step process ca
        StepProcessCaIsActive = false;
        StepProcessCaIsClickable = false;
        StepProcessCaIsCompleted = false;
        StepProcessCaIsError = false;

        // Step save cert
        StepSaveCertIsActive = false;
        StepSaveCertIsClickable = false;
        StepSaveCertIsCompleted = false;

        // Step finish
        StepFinishIsActive = false;
        StepFinishIsClickable = false;
        StepFinishIsCompleted = false;
    }

    /// <summary>
    /// Thresholds are cumulative, so a later state also unlocks every earlier step. Example with
    /// SellHardware on and current RequestSelectPaymentFinished: check, fill data, pay parent,
    /// payment and hardware become clickable, while applicant data waits for
    /// RequestSelectHardwareFinished. With SellHardware off, applicant data becomes clickable at
    /// that same state instead.
    /// </summary>
    private void SetClickableSteps(RequestStep current)
    {
        // default(RequestStep) is the enum's zero value. Only a state at or below it keeps the
        // check step locked.
        if (current > default(RequestStep)) // Always clickable except at start-up
            StepCheckIsClickable = true;

        if (current > RequestStep.CanStartFilling)
            StepFillDataIsClickable = true;

        // Substep 1. select pay parent
        if (current >= RequestStep.RequestSelectPayParentStarted)
            SubStepFillDataSelectPayParentIsClickable = true;

        if (current >= RequestStep.RequestSelectPayParentFinished)
            SubStepFillDataSelectPaymentIsClickable = true;

        if (current >= RequestStep.RequestSelectPaymentFinished)
        {
            if (_features.CurrentValue.SellHardware)
            {
                SubStepFillDataSelectAdditionalHardwareIsClickable = true;
            }
            else
            {
                SubStepFillDataFillApplicantDataIsClickable = true;
            }
        }

        // This check does not depend on SellHardware, so from RequestSelectHardwareFinished onward
        // applicant data is clickable either way.
        if (current >= RequestStep.RequestSelectHardwareFinished)
        {
            SubStepFillDataFillApplicantDataIsClickable = true;
        }

        if (current >= RequestStep.RequestApplicantDataFinished)
            StepRecapitulateIsClickable = true;

        // ProcessedCaError is the lowest CA value, so a failed CA attempt already makes the step
        // clickable. Saving opens only from DownloadCertStarted upward.
        if (current >= RequestStep.ProcessedCaError)
            StepProcessCaIsClickable = true;

        if (current >= RequestStep.DownloadCertStarted)
            StepSaveCertIsClickable = true;

        if (current >= RequestStep.DownloadCertFinished)
            StepFinishIsClickable = true;
    }

    /// <summary>
    /// Each threshold marks a step done once State has passed it. Example: State
    /// RecapitulateFinished completes check, all four substeps, fill data and recapitulate. CA
    /// processing stays incomplete, because it needs a state above
    /// ProcessedCaWaitServerSignFinished.
    /// </summary>
    private void SetCompletedSteps(RequestStep current)
    {
        if (CurrentRequest is null)
            return;

        if (current >= RequestStep.CanStartFilling)
            StepCheckIsCompleted = true;

        if (current >= RequestStep.RequestSelectPayParentFinished)
            SubStepFillDataSelectPayParentIsCompleted = true;

        if (current >= RequestStep.RequestSelectPaymentFinished)
            SubStepFillDataSelectPaymentIsCompleted = true;

        if (current >= RequestStep.RequestSelectHardwareFinished)
            SubStepFillDataSelectAdditionalHardwareIsCompleted = true;

        if (current >= RequestStep.RequestApplicantDataFinished)
        {
            StepFillDataIsCompleted = true;
            SubStepFillDataFillApplicantDataIsCompleted = true;
        }

        if (current >= RequestStep.RecapitulateFinished)
            StepRecapitulateIsCompleted = true;

        // Strict comparison: at ProcessedCaWaitServerSignFinished itself the CA step is still only
        // active. It becomes completed from the next state on.
        if (current > RequestStep.ProcessedCaWaitServerSignFinished)
            StepProcessCaIsCompleted = true;

        if (current >= RequestStep.DownloadCertFinished)
            StepSaveCertIsCompleted = true;

        // Finish is marked completed only when a pay parent is selected: an electronic one at
        // MoveCertRenameFinished, any other at MoveCertMoveFinished. With no pay parent it stays
        // incomplete whatever the state.
        if (CurrentRequest.SelectedPayParent is { } payParent)
        {
            if (payParent.IsElectronicPayParent() && current >= RequestStep.MoveCertRenameFinished)
            {
                StepFinishIsCompleted = true;
            }
            else if (!payParent.IsElectronicPayParent() && current >= RequestStep.MoveCertMoveFinished)
            {
                StepFinishIsCompleted = true;
            }
        }
    }

    /// <summary>
    /// Shared by NavigateCommand and NavigateWithValidation. With no step it falls back to
    /// CurrentRequest.State. The route comes from IRequestService, and a null route only logs and
    /// leaves the current view in place.
    /// </summary>
    private void Navigate(RequestStep? step = null)
    {
        _logger.LogInformation("User clicked on step in request process tree (step {ClickedStep})",step);
        var nextRoute = _requestService.GetStepRoute(CurrentRequest.OrThrow(), step ?? CurrentRequest!.State);

        if (nextRoute is null)
        {
            _logger.LogInformation("Request current state is not navigatable");
            return;
        }

        _logger.LogDebug("Next route resolved as '{NextRoute}'", nextRoute);

        _logger.LogInformation("Navigating to desired step");
        _viewNavigator.NavigateTo(nextRoute);
    }

    /// <summary>
    /// Compares the target with ActualState rather than State, so clicking the step the request is
    /// already showing does nothing. The lock is on the request instance and covers both the check
    /// and Navigate, so calls for the same request object run one after another.
    /// </summary>
    private void NavigateWithValidation(RequestStep step)
    {
        if (CurrentRequest is null)
        {
            return; // No need to do anything
        }
        lock (CurrentRequest)
        {
            // CurrentRequest is read again inside the lock. If it has been cleared meanwhile, the
            // comparison is false and Navigate is still called.
            if (CurrentRequest?.ActualState == step)
            {
                return; // No need to do anything
            }
            Navigate(step);
        }
    }

    private void InitCommands()
    {
        // Unlike the step commands below, it has no clickable guard and no ActualState comparison.
        NavigateCommand = new RelayCommand<RequestStep?>(Navigate);

        // The clickable flag is checked inside the action, not through CanExecute, so the control
        // stays enabled and a click on a locked step is silently ignored.
        StepCheckCommand = new RelayCommand(() =>
        {
            if (StepCheckIsClickable)
            {
                NavigateWithValidation(RequestStep.InitRequestStarted);
            }
        });

        StepFillDataCommand = new RelayCommand(() =>
        {
            if (!StepFillDataIsClickable || CurrentRequest is null)
            {
                return;
            }

            // Arms are tried in order. Example: State RequestSelectHardwareFinished matches the
            // first arm and goes to RequestSelectHardwareStarted when that substep is visible,
            // otherwise to RequestSelectPaymentStarted. CanStartFilling matches the second arm and
            // opens pay-parent selection. Every state from RequestApplicantDataStarted on, later
            // steps included, reopens applicant data. A state above RequestSelectPayParentStarted
            // and below RequestSelectPaymentStarted matches no arm and yields null.
            var fillingStep = CurrentRequest.State switch
            {
                >= RequestStep.RequestSelectHardwareStarted and < RequestStep.RequestApplicantDataStarted => SubStepFillDataSelectAdditionalHardwareIsVisible ? RequestStep.RequestSelectHardwareStarted : RequestStep.RequestSelectPaymentStarted,
                <= RequestStep.RequestSelectPayParentStarted => RequestStep.RequestSelectPayParentStarted,
                >= RequestStep.RequestSelectPaymentStarted and < RequestStep.RequestSelectHardwareStarted => RequestStep.RequestSelectPaymentStarted,
                >= RequestStep.RequestApplicantDataStarted => RequestStep.RequestApplicantDataStarted,
                _ => default(RequestStep?),
            };
            // A null target means no arm matched, and the click does nothing.
            if (fillingStep is not null)
            {
                NavigateWithValidation(fillingStep.Value);
            }
        });

        SubStepFillDataSelectPayParentCommand = new RelayCommand(() =>
        {
            if (SubStepFillDataSelectPayParentIsClickable)
            {
                NavigateWithValidation(RequestStep.RequestSelectPayParentStarted);
            }
        });

        SubStepFillDataSelectPaymentCommand = new RelayCommand(() =>
        {
            if (SubStepFillDataSelectPaymentIsClickable)
            {
                NavigateWithValidation(RequestStep.RequestSelectPaymentStarted);
            }
        });

        SubStepFillDataSelectAdditionalHardwareCommand = new RelayCommand(() =>
        {
            if (SubStepFillDataSelectAdditionalHardwareIsClickable)
            {
                NavigateWithValidation(RequestStep.RequestSelectHardwareStarted);
            }
        });

        SubStepFillDataFillApplicantDataCommand = new RelayCommand(() =>
        {
            if (SubStepFillDataFillApplicantDataIsClickable)
            {
                NavigateWithValidation(RequestStep.RequestApplicantDataStarted);
            }
        });

        StepRecapitulateCommand = new RelayCommand(() =>
        {
            if (StepRecapitulateIsClickable)
            {
                // The recapitulation step is addressed by RecapitulateFinished, the same single
                // value SetActiveStep uses for it.
                NavigateWithValidation(RequestStep.RecapitulateFinished);
            }
        });

        StepProcessCaCommand = new RelayCommand(() =>
        {
            if (!StepProcessCaIsClickable || CurrentRequest is null)
            {
                return;
            }

            // The higher threshold must come first; swapped, every state from ProcessedCaError up
            // would map to ProcessedCaError. States from ProcessedCaAccepted on open the
            // server-sign wait. States from ProcessedCaError up to that point reopen the error
            // view, and lower states give null.
            var caProcessingStep = CurrentRequest.State switch
            {
                >= RequestStep.ProcessedCaAccepted => RequestStep.ProcessedCaWaitServerSignStarted,
                >= RequestStep.ProcessedCaError => RequestStep.ProcessedCaError,
                _ => default(RequestStep?),
            };
            if (caProcessingStep is not null)
            {
                NavigateWithValidation(caProcessingStep.Value);
            }
        });

        StepSaveCertCommand = new RelayCommand(() =>
        {
            if (StepSaveCertIsClickable)
            {
                NavigateWithValidation(RequestStep.DownloadCertStarted);
            }
        });

        StepFinishCommand = new RelayCommand(() =>
        {
            if (StepFinishIsClickable)
            {
                // Targets FinalizeRequestMergeRequestFinished, the state RemoveRequestAsync also
                // treats as closable without confirmation.
                NavigateWithValidation(RequestStep.FinalizeRequestMergeRequestFinished);
            }
        });

        CloseRequestCommand = new AsyncRelayCommand(RemoveRequestAsync);
    }

    /// <summary>
    /// Confirms unless the request is in its final state, deletes it through IRequestService,
    /// navigates to the request input route, then clears CurrentRequest. Any exception along the
    /// way is logged and shown in an error dialog, and this includes exceptions from the
    /// confirmation dialog. An exception before the last line leaves CurrentRequest set.
    /// </summary>
    private async Task RemoveRequestAsync()
    {
        try
        {
            _logger.LogInformation("Remove request command invoked from RequestProcessTreeViewModel");
            if (CurrentRequest is null)
            {
                _logger.LogWarning("Current request is null, cannot remove request");
                return;
            }
            if (CurrentRequest.State != RequestStep.FinalizeRequestMergeRequestFinished) // This is the last step and can be closed without confirmation
            {
                var confirmationResult = await _talnevoDialogManager.ShowQuestionDialogAsync(
                    title: _stringLocalizer["RequestProcessTreeViewModel_RemoveRequestAsync_ConfirmDialogTitle"],
                    message: _stringLocalizer["RequestProcessTreeViewModel_RemoveRequestAsync_ConfirmDialogMsg"],
                    primaryButtonText: _stringLocalizer["Dialog_Yes"],
                    closeButtonText: _stringLocalizer["Dialog_No"]
                    );
                if (!confirmationResult)
                {
                    _logger.LogInformation("User declined remove request question dialog. Cancelling command");
                    return;
                }
            }
            _logger.LogInformation("Removing request");
            // Deletion is awaited before navigating, so the input view appears only after the
            // service call has completed.
            await _requestService.DeleteRequestAsync(CurrentRequest);

            _logger.LogInformation("Request removed successfully. Navigating to Create request view"); // After removing a request, user redicred to create request view
            _viewNavigator.NavigateTo(Routes.Request.GetInputRequest());
            // Cleared only after navigating. The setter also nulls RequestId and raises both
            // change notifications.
            CurrentRequest = null;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while removing request");
            // The localized message gets a trailing newline before it is passed with the exception
            // to the error dialog.
            await _talnevoDialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["RequestProcessTreeViewModel_RemoveRequestAsync_Err"] + System.Environment.NewLine);
        }
    }

    private ICommand? _navigateCommand;
    private ICommand? _closeRequestCommand;

    /// <summary>
    /// Built once per type from the public properties whose names end in IsClickable, ten in this
    /// class. A property renamed away from that suffix would no longer be cleared by
    /// DisableAllSteps.
    /// </summary>
    private static readonly PropertyInfo[] _clickables = typeof(RequestProcessTreeViewModel).GetProperties()
        .Where(p => p.Name.EndsWith("IsClickable")).ToArray();

    /// <summary>
    /// Same lookup for IsVisible. PropertyInfo.SetValue goes through the setters, so the reset in
    /// SetStepsVisiblity raises change notifications for each of the ten.
    /// </summary>
    private static readonly PropertyInfo[] _visables = typeof(RequestProcessTreeViewModel).GetProperties()
        .Where(p => p.Name.EndsWith("IsVisible")).ToArray();
    
    #endregion Methods
}
