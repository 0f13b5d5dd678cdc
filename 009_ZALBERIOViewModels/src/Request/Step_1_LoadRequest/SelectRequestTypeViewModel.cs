/*
 * Drives the step where the user chooses a certificate billing type for an existing request.
 * InitAsync loads the request by id and fills the qualified and commercial lists from the
 * configured allowed types. Selecting an entry through SetSelectedRequestTypeCommand stores it and
 * enables GoNextCommand. GoNextCommand records the chosen type on the request through the request
 * service and then navigates to validation. Errors in each step are logged and shown through the
 * dialog manager or the exception handler, so none escape to the view.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Guard;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ZALBERIO.ViewModels.Request.Step_1_LoadRequest;

public class SelectRequestTypeViewModel : ObservableObject
{
    private readonly ILogger<SelectRequestTypeViewModel> _logger;
    private readonly IRequestService _requestService;
    private readonly ITalnevoDialogManager _dialogManager;
    private readonly IViewNavigator _nav;
    private readonly IStringLocalizer _stringLocalizer;
    private readonly ExceptionHandler _exceptionHandler;
    private readonly IOptionsMonitor<RaOptions> _raOptions;
    /// <summary>
    /// Stays null until InitAsync finds the request; GoNextAsync relies on it being set.
    /// </summary>
    private RequestModel _request;

    /// <summary>
    /// Filled by InitCertTypeCollections, which only appends, so the lists start empty in the
    /// runtime constructor.
    /// </summary>
    public ObservableCollection<SelectableCertTypeViewModel> QualifiedCertTypes { get; set; } = [];
    public ObservableCollection<SelectableCertTypeViewModel> CommercialCertTypes { get; set; } = [];
    
    private SelectableCertTypeViewModel _selectedCertType;
    /// <summary>
    /// False until the first non-null selection, which keeps the next button disabled until a type
    /// is chosen.
    /// </summary>
    private bool _goNextIsEnabled;

    /// <summary>
    /// Design-time constructor: it fills both lists with fixed sample entries, preselecting the
    /// first qualified one, and creates no services or commands.
    /// </summary>
    public SelectRequestTypeViewModel()
    {
        ThrowHelper.EnsureDesignTime();
        QualifiedCertTypes = [
            new SelectableCertTypeViewModel(CertificateBillingType.QPE_CZ_Unknown, "CertificateBillingType_Simple_Q_PE_CZ") { IsSelected = true },
            new SelectableCertTypeViewModel(CertificateBillingType.QPE_SK_Unknown, "CertificateBillingType_Simple_Q_PE_SK"),
            new SelectableCertTypeViewModel(CertificateBillingType.QTW_CZ_Annually, "CertificateBillingType_Simple_Q_TW_CZ")
        ];
        CommercialCertTypes = [
            new SelectableCertTypeViewModel(CertificateBillingType.PE_Unknown, "CertificateBillingType_Simple_S_PE"),
            new SelectableCertTypeViewModel(CertificateBillingType.TW_Unknown, "CertificateBillingType_Simple_S_TW"),
        ];
    }

    public SelectRequestTypeViewModel(ILogger<SelectRequestTypeViewModel> logger,
        IRequestService requestService, 
        ITalnevoDialogManager dialogManager, 
        IViewNavigator nav,
        IStringLocalizer stringLocalizer, 
        ExceptionHandler exceptionHandler, 
        IOptionsMonitor<RaOptions> raOptions)     // Raoptions can't be read while viewmodel is created in design time
    {
        _logger = logger;
        _requestService = requestService;
        _dialogManager = dialogManager;
        _nav = nav;
        _stringLocalizer = stringLocalizer;
        _exceptionHandler = exceptionHandler;
        _raOptions = raOptions;
        // The commands exist only when this constructor is used, since they need the injected
        // services.
        SetSelectedRequestTypeCommand = new AsyncRelayCommand<SelectableCertTypeViewModel>(SetSelectedRequestTypeAsync);
        GoNextCommand = new AsyncRelayCommand(GoNextAsync);
    }

    public RequestModel Request { get => _request; set => SetProperty(ref _request, value); }
    public SelectableCertTypeViewModel SelectedCertType { get => _selectedCertType; set => SetProperty(ref _selectedCertType, value); }
    public bool GoNextIsEnabled { get => _goNextIsEnabled; set => SetProperty(ref _goNextIsEnabled, value); }

    public ICommand SetSelectedRequestTypeCommand { get; set; }
    public ICommand GoNextCommand { get; set; }

    private async Task SetSelectedRequestTypeAsync(SelectableCertTypeViewModel type)
    {
        try
        {
            // A null parameter from the view is ignored, so the current selection and button state
            // stay as they were.
            if (type is null)
                return;
            SelectedCertType = type;
            GoNextIsEnabled = true;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while selecting request type");
            // ConvertToAction returns a delegate that is invoked at once and whose task is
            // awaited, so the error is handled before the method returns.
            await _exceptionHandler.ConvertToAction(ex,
                null,
                _stringLocalizer["SelectRequestTypeViewModel_SelectRequestTypeAsync_Failed"]
            )();
        }
    }

    private async Task GoNextAsync()
    {
        try
        {
            // Guards against the command running before any type has been selected.
            if (SelectedCertType is null)
                return;

            // The request type is stored first, and navigation happens only if this call
            // completes; a failure goes to the catch block and the view stays on this step.
            await _requestService.SpecifyRequestType(Request, SelectedCertType.Type, false);
            // The route is built from the loaded request's Id.
            _nav.NavigateTo(Routes.Request.ValidateRequest(Request.Id), true);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "GoNext from SelectRequestTypeViewModel failed");
            await _exceptionHandler.ConvertToAction(ex,
                null,
                _stringLocalizer["SelectRequestTypeViewModel_GoNextAsync_Failed"]
            )();
        }
    }

    /// <summary>
    /// Must run before the commands are used, because it sets Request and fills the lists.
    /// </summary>
    public async Task InitAsync(int requestId)
    {
        try
        {
            var request = await _requestService.GetRequestAsync(requestId);
            // For a missing request, the dialog shows the id in bold between two localized
            // fragments, then the user is sent back to request input without filling any list.
            if (request == null)
            {
                _logger.LogError("Request not found");
                await _dialogManager.ShowErrorDialogAsync(
                    title: _stringLocalizer["Error"],
                    buttonText: _stringLocalizer["OK"],
                    strings: [
                        _stringLocalizer["SelectRequestTypeViewModel_InitAsync_RequestWithInternalId"], 
                        (requestId.ToString(), ValleTra.Abstractions.StyleableString.FontWeight.Bold), 
                        _stringLocalizer["SelectRequestTypeViewModel_InitAsync_CouldNotBeFound"]
                    ]
                );
                _nav.NavigateTo(Routes.Request.GetInputRequest());
                
                return;
            }

            this.Request = request;
            InitCertTypeCollections();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while initializing view model");
            // On an exception the detail dialog is shown, but no navigation happens and Request
            // keeps its previous value.
            await _dialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["ViewInitError"]);
        }
    }

    /// <summary>
    /// Builds one entry per allowed type, using the enum's name in the resource key; for example
    /// QPE_CZ_Unknown gives "CertificateBillingType_Simple_QPE_CZ_Unknown".
    /// </summary>
    private void InitCertTypeCollections()
    {
        const string typeStrBaseKey = "CertificateBillingType_Simple_{0}"; // we know it is simple
        // CurrentValue is read at call time, so the lists reflect the options as they are when
        // InitAsync runs.
        var allowedCertTypes = _raOptions.CurrentValue.Restrictions.AllowedCertificateTypes;
        foreach (var certType in allowedCertTypes)
        {
            var viewModel = new SelectableCertTypeViewModel(certType, string.Format(typeStrBaseKey, certType));
            // Types with a numeric value of 100 or more go to the commercial list; all lower
            // values go to the qualified list.
            if ((int)certType >= 100)
            {
                CommercialCertTypes.Add(viewModel);
            }
            else
            {
                QualifiedCertTypes.Add(viewModel);
            }
        }
    }
}
