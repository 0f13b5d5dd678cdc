/*
 * Drives the validation step of a certificate request, which may be a standard or a mandate
 * request. InitAsync must run first, because it loads the request by id and everything else reads
 * the Request it sets. For requests still before the validation step, InitAsync finds the
 * certification policy and validates the request. It then saves the request and splits each
 * PKCS#10 into subject-name rows and PEM, ASN.1 and text views. It stops if validation errors are
 * found or the RA options forbid the billing type. Otherwise it obtains a CA request id, prepares
 * the QSCD choice and initialises the email-verification child, whose CanGoNext this model
 * mirrors. GoNextAsync stores the chosen QSCD and advances the request to the route returned by
 * the request service.
 */
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Collections;
using ZALBERIO.Abstractions.Models;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Core.Services.Request.Parsers;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using ZALBERIO.Guard;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Text;
using ZALBERIO.Abstractions.Models.Qscd;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace ZALBERIO.ViewModels.Request.Validation;

/// <summary>
/// Represents the ViewModel for certificate request validation.
/// </summary>
public class CertificateRequestValidationViewModel : ObservableObject, IDisposable
{
    #region Internal fields
    // dependencies
    private readonly IOptionsMonitor<ItemHighlightingOptions> _optionsMonitor;
    private readonly ILogger<CertificateRequestValidationViewModel> _logger;
    private readonly IStringLocalizer _localizer;
    private readonly RequestProcessTreeViewModel _requestProcessTreeView;
    private readonly ITalnevoDialogManager _dialogManager;
    private readonly IViewNavigator _viewNavigator;
    private readonly DorteLorService _caService;
    private readonly IRequestService _requestService;
    private readonly DorteLorForRaService _caForRaService;
    private readonly IPKCS10Parser _pKCS10Parser;
    private readonly IQscdDeviceProvider _qscdDeviceProvider;
    /// <summary>
    /// Read through CurrentValue on every billing-type check, so a change to the restrictions
    /// applies to the next InitAsync.
    /// </summary>
    private readonly IOptionsMonitor<RaOptions> _raOptions;

    /// <summary>
    /// Makes Dispose(bool) run its cleanup only once, however many times Dispose is called.
    /// </summary>
    private bool _disposedValue;
    /// <summary>
    /// Stays null until InitAsync assigns it, so any member that reads Request depends on InitAsync
    /// having run first.
    /// </summary>
    private RequestModel _request = null!;
    /// <summary>
    /// Copied from Request by RefreshRequestInfo. Only the first slave request is exposed here,
    /// although the format strings cover every slave.
    /// </summary>
    private CertificateRequestModel? _masterRequest;
    private CertificateRequestModel? _slaveRequest;
    private bool _slaveExists;
    #endregion

    #region Properities
    public RequestModel Request
    {
        get => _request;
        private set => SetProperty(ref _request, value);
    }

    public CertificateRequestModel? MasterRequest
    {
        get => _masterRequest;
        set => SetProperty(ref _masterRequest, value);
    }

    public CertificateRequestModel? SlaveRequest
    {
        get => _slaveRequest;
        set => SetProperty(ref _slaveRequest, value);
    }

    public bool SlaveExists
    {
        get => _slaveExists;
        set => SetProperty(ref _slaveExists, value);
    }

    /// <summary>
    /// IsStandardRequest and IsMandateRequest exclude each other only when set to true: setting one
    /// to true first sets the other to false through its own setter. Setting one to false leaves
    /// the other unchanged, so both can be false at the same time.
    /// </summary>
    public bool IsStandardRequest
    {
        get => _isStandardRequest;
        set
        {
            if (value)
            {
                IsMandateRequest = false;
            }
            SetProperty(ref _isStandardRequest, value);
        }
    }
    public bool IsMandateRequest
    {
        get => _isMandateRequest;
        set
        {
            if (value)
            {
                IsStandardRequest = false;
            }
            SetProperty(ref _isMandateRequest, value);
        }
    }
    #endregion

    #region View parameters
    /// <summary>
    /// Defaults to standard, so a new instance shows the standard layout until SetRequestType runs.
    /// </summary>
    private bool _isStandardRequest = true;
    private bool _isMandateRequest;

    /// <summary>
    /// Filled only for standard requests. Mandate requests use MandantSnItems and MandatarySnItems
    /// instead.
    /// </summary>
    private ObservableCollection<SubjectNameViewModel> _masterSNViewModels = new();
    public ObservableCollection<SubjectNameViewModel> MasterSNViewModels
    {
        get => _masterSNViewModels;
        set => SetProperty(ref _masterSNViewModels, value);
    }

    /// <summary>
    /// Assigned only in the mandate branch of FillSnCollections and stays null for standard
    /// requests.
    /// </summary>
    private ObservableCollectionEx<MandateSubjectNameViewModel>? _mandantSnItems;

    public ObservableCollectionEx<MandateSubjectNameViewModel>? MandantSnItems
    {
        get => _mandantSnItems;
        set => SetProperty(ref _mandantSnItems, value);
    }

    private ObservableCollectionEx<MandateSubjectNameViewModel>? _mandatarySnItems;

    public ObservableCollectionEx<MandateSubjectNameViewModel>? MandatarySnItems
    {
        get => _mandatarySnItems;
        set => SetProperty(ref _mandatarySnItems, value);
    }
    private ObservableCollection<SubjectNameViewModel> _slaveSNViewModels = new();
    public ObservableCollection<SubjectNameViewModel> SlaveSNViewModels
    {
        get => _slaveSNViewModels;
        set => SetProperty(ref _slaveSNViewModels, value);
    }

    private string? _pemFormatString;
    public string? PemFormatString
    {
        get => _pemFormatString;
        set => SetProperty(ref _pemFormatString, value);
    }

    private string? _asn1FormatString;
    public string? Asn1FormatString
    {
        get => _asn1FormatString;
        set => SetProperty(ref _asn1FormatString, value);
    }

    private string? _textFormatString;
    public string? TextFormatString
    {
        get => _textFormatString;
        set => SetProperty(ref _textFormatString, value);
    }

    /// <summary>
    /// Stays null unless the loaded request has validation errors, and is assigned only in that
    /// case.
    /// </summary>
    private ObservableCollection<RequestValidationError>? _errors;
    public ObservableCollection<RequestValidationError>? Errors
    {
        get => _errors;
        set => SetProperty(ref _errors, value);
    }

    /// <summary>
    /// Becomes false only when the request has validation errors. InitAsync resets it to true at
    /// the start of each load.
    /// </summary>
    private bool _isValid = true;

    public bool IsValid
    {
        get => _isValid;
        set => SetProperty(ref _isValid, value);
    }

    /// <summary>
    /// Follows the email-verification child through the PropertyChanged handler. InitAsync also
    /// forces it to false when the billing type is not allowed.
    /// </summary>
    private bool _canGoNext;

    public bool CanGoNext
    {
        get => _canGoNext;
        set => SetProperty(ref _canGoNext, value);
    }

    private bool _canDeleteMandateRequest;
    public bool CanDeleteMandateRequest
    {
        get => _canDeleteMandateRequest;
        set => SetProperty(ref _canDeleteMandateRequest, value);
    }

    /// <summary>
    /// Its contents are replaced by SetupQscdWithNoDevices, which always puts _noQscdSelectable
    /// first.
    /// </summary>
    public ObservableCollectionEx<SelectQscdViewModel> QscdDevices { get; set; }

    private SelectQscdViewModel? _selectedQscdDevice;
    public SelectQscdViewModel? SelectedQscdDevice
    {
        get => _selectedQscdDevice;
        set => SetProperty(ref _selectedQscdDevice, value);
    }

    private bool _qscdSelectionIsVisible;
    public bool QscdSelectionIsVisible
    {
        get => _qscdSelectionIsVisible;
        set => SetProperty(ref _qscdSelectionIsVisible, value);
    }

    private bool _canEditRequest;
    public bool CanEditRequest
    {
        get => _canEditRequest;
        set => SetProperty(ref _canEditRequest, value);
    }

    /// <summary>
    /// Becomes false when the RA restrictions reject the master request's billing type, which also
    /// blocks the whole process tree.
    /// </summary>
    private bool _canIssueRequestType = true;

    public bool CanIssueRequestType
    {
        get => _canIssueRequestType;
        set => SetProperty(ref _canIssueRequestType, value);
    }

    /// <summary>
    /// Sentinel entry for storing the key without a QSCD device. It is recognised by reference, not
    /// by Id, in InitQscdSectionAsync, GoNextAsync and SetQscdDevice, and choosing it maps to
    /// QscdSpecification.StandardCypto.
    /// </summary>
    private readonly SelectQscdViewModel _noQscdSelectable =
        new(new QscdDeviceModel { Id = "CertificateRequestValidationViewModel_InitQscdSection_NoStorage" });

    /// <summary>
    /// The constructor subscribes to this child's PropertyChanged, and Dispose(true) unsubscribes
    /// and disposes it.
    /// </summary>
    private CertificateEmailVerificationViewModel _certificateEmailVerificationViewModel;
    public CertificateEmailVerificationViewModel CertificateEmailVerificationViewModel
    {
        get => _certificateEmailVerificationViewModel;
        set => SetProperty(ref _certificateEmailVerificationViewModel, value);
    }

    /// <summary>
    /// Holds a localizer key, not display text. InitAsync chooses it according to whether
    /// validation errors exist.
    /// </summary>
    private string _mandateCloseBtnStrKey = "";
    public string MandateCloseBtnStrKey
    {
        get => _mandateCloseBtnStrKey;
        set => SetProperty(ref _mandateCloseBtnStrKey, value);
    }
    /// <summary>
    /// Holds a localizer key. It switches to the continue label when the request is already sent.
    /// </summary>
    private string _mandateContinueBtnStrKey = "";
    public string MandateContinueBtnStrKey
    {
        get => _mandateContinueBtnStrKey;
        set => SetProperty(ref _mandateContinueBtnStrKey, value);
    }
    #endregion

    #region Commands
    public ICommand GoNextCommand { get; set; }
    public ICommand CloseCommand { get; set; }
    #endregion

    #region Constructors
    /// <summary>
    /// Calls ThrowHelper.EnsureDesignTime and then fills the bindable properties with fixed sample
    /// data. It assigns no services, so it only supplies the view with values to display.
    /// </summary>
    public CertificateRequestValidationViewModel()
    {
        ThrowHelper.EnsureDesignTime();

        Request = new RequestModel
        {
            MasterRequest = new CertificateRequestModel(string.Empty, CertificateBillingType.QualifiedSignature)
            {
                KeyInfo = null!,
                RequestInfo = new UnsentCaRequest("5505210000002")
            },
            SlaveRequests = [
                new CertificateRequestModel(string.Empty, CertificateBillingType.QualifiedAuthentication)
                {
                    KeyInfo = null!,
                    RequestInfo = new UnsentCaRequest("5505210000003")
                }
            ]
        };

        SlaveExists = false;
        SlaveRequest = Request.SlaveRequests[0];
        MasterRequest = Request.MasterRequest;

        Errors = new ObservableCollection<RequestValidationError>
        {
            new RequestValidationError("Chyba 1", "Chyba při kontrole předmětu žádosti, Certifikační politika OID 1.3.6.1.4.1.23624.10.1.34.2.1 status=5", false),

            new RequestValidationError("Chyba 3", "Položka předmětu žádosti surname (Příjmení) není povoleno v žádosti o kvalifikovaný certifikát", false),
            new RequestValidationError("Chyba 2sdfdsffsdfs", "Položka předmětu žádosti givenName (Křestní jméno) není povoleno v žádosti o kvalifikovaný certifikát", false),
            new RequestValidationError("Chyba 4", "Položka předmětu žádosti surname (Příjmení) není povoleno v žádosti o kvalifikovaný certifikát", false),
            new RequestValidationError("Chyba 5", "Položka předmětu žádosti surname (Příjmení) není povoleno v žádosti o kvalifikovaný certifikát", false),
            new RequestValidationError("Chyba 6", "Položka předmětu žádosti surname (Příjmení) není povoleno v žádosti o kvalifikovaný certifikát", false),
            new RequestValidationError("Chyba 7", "Položka předmětu žádosti surname (Příjmení) není povoleno v žádosti o kvalifikovaný certifikát", false),
            new RequestValidationError("Chyba 8", "Položka předmětu žádosti surname (Příjmení) není povoleno v žádosti o kvalifikovaný certifikát", false)
        };

        IsValid = true;

        QscdSelectionIsVisible = true;

        QscdDevices = new ObservableCollectionEx<SelectQscdViewModel>
        {
            new SelectQscdViewModel(new QscdDeviceModel { Id = "ST 3.5" }),
            new SelectQscdViewModel(new QscdDeviceModel { Id = "ST 3.7" }),
            new SelectQscdViewModel(new QscdDeviceModel { Id = "Thales něco bla bla esam" }),
            new SelectQscdViewModel(new QscdDeviceModel { Id = "Thales něco bla bla esam" }),
            new SelectQscdViewModel(new QscdDeviceModel { Id = "Thales něco bla bla esam" }),
            new SelectQscdViewModel(new QscdDeviceModel { Id = "Thales něco bla bla esam" })
        };
    }

    /// <summary>
    /// Stores the injected services and creates the empty QSCD list. It then builds the commands
    /// and subscribes to the email-verification child so that CanGoNext follows it.
    /// </summary>
    public CertificateRequestValidationViewModel(IOptionsMonitor<ItemHighlightingOptions> monitor, ILogger<CertificateRequestValidationViewModel> logger, IStringLocalizer stringLocalizer,
        ITalnevoDialogManager dialogManager, IViewNavigator viewNavigator, DorteLorService caService, IRequestService requestService, DorteLorForRaService caForRaService,
        IPKCS10Parser pKCS10Parser, IQscdDeviceProvider qscdDeviceProvider, IOptionsMonitor<RaOptions> raOptions, RequestProcessTreeViewModel requestProcessTreeView,
        CertificateEmailVerificationViewModel certificateEmailVerificationViewModel)
    {
        _optionsMonitor = monitor;
        _logger = logger;
        _localizer = stringLocalizer;
        _dialogManager = dialogManager;
        _viewNavigator = viewNavigator;
        _caService = caService;
        _requestService = requestService;
        _caForRaService = caForRaService;
        _pKCS10Parser = pKCS10Parser;
        _qscdDeviceProvider = qscdDeviceProvider;
        _raOptions = raOptions;
        _requestProcessTreeView = requestProcessTreeView;
        _certificateEmailVerificationViewModel = certificateEmailVerificationViewModel;

        QscdDevices = new ObservableCollectionEx<SelectQscdViewModel>();
      
        // InitCommands is marked MemberNotNull, which tells the compiler that both command
        // properties are assigned after this call.
        InitCommands();

        _certificateEmailVerificationViewModel.PropertyChanged += CertificateEmailVerificationViewModel_PropertyChanged;
    }
    #endregion

    public async Task InitAsync(int requestId)
    {
        // The container lets the wait dialog be created lazily, handed to the email-verification
        // child, and disposed once in the finally block.
        WaitDialogContainer dialog = new();

        try
        {
            IsValid = true;

            Request = await _requestService.GetRequestAsync(requestId);

            // Editing is allowed by default. Only the IsSent branch below turns it off.
            CanEditRequest = true;
            MandateContinueBtnStrKey = "CertificateRequestValidationView_DataAreCorrect";

            // Must run before ParseRequestDetailsAsync, because FillSnCollections branches on
            // IsMandateRequest.
            SetRequestType();

            // Only requests that have not yet reached Certificate_Validation are validated again,
            // under a wait dialog. Requests at or past that step skip validation.
            if (Request.State < RequestStep.Certificate_Validation)
            {
                dialog.Dialog = await CreateDialog();

                // A certificate profile is derived from the request only when the master request
                // has a billing type and no profile has been set yet.
                if (Request.MasterRequest.BillingType != null)
                {
                    if (Request.CertificateProfile == null)
                    {
                        Request.CertificateProfile = ProfileParser.FromRequest(Request);
                    }
                }

                await _caService.FindCertificationPolicy(Request);

                await _requestService.ValidateRequestAsync(Request);
            }
            else if (Request.IsSent)
            {
                CanDeleteMandateRequest = false;
                CanEditRequest = false;
                MandateContinueBtnStrKey = "CertificateRequestValidationView_ContinueButton";
            }

            // Whenever the stored State differs from Certificate_Validation, including later
            // states, ActualState is set to Certificate_Validation before the save below.
            if (Request.State != RequestStep.Certificate_Validation)
            {
                Request.ActualState = RequestStep.Certificate_Validation;
            }

            // Saves the request on every InitAsync, including any profile, policy and ActualState
            // changes made above.
            await _requestService.UpdateRequestAsync(Request);

            // Must come before ParseRequestDetailsAsync, which throws when MasterRequest is null.
            RefreshRequestInfo();

            await ParseRequestDetailsAsync();

            // Each error name gets a trailing colon if it lacks one, for example "surname" becomes
            // "surname:" and "givenName:" stays as it is. A message flagged as a resource key is
            // localized. The early return skips the CA id, QSCD and email steps, so CanGoNext
            // keeps its previous value.
            if (Request.ValidationErrors.Count > 0)
            {
                Errors = new ObservableCollection<RequestValidationError>(Request.ValidationErrors.Select(x =>
                    new RequestValidationError(x.ItemName.EndsWith(':') ? x.ItemName : $"{x.ItemName}:",
                        x.ErrorMessageIsResxKey ? _localizer[x.ErrorMessage] : x.ErrorMessage, x.IsCritical)));

                IsValid = false;
                MandateCloseBtnStrKey = "CertificateRequestValidationView_CloseButton";
                CanDeleteMandateRequest = true;

                return;
            }
            else
            {
                IsValid = true;
                MandateCloseBtnStrKey = "CertificateRequestValidationView_MnadateRequest_DataAreWrong";
                CanDeleteMandateRequest = true;
            }

            if (dialog.Dialog != null)
                dialog.Dialog.Message = _localizer["CertificateRequestValidationViewModel_InitAsync_ParsingRequestData"];

            // Checked only after validation passes. A disallowed billing type disables every step
            // in the process tree and ends initialisation.
            if (!CanIssueRequestBillingType())
            {
                _logger.LogError("Request {RequestId} | Master request's billing type is not allowed, billing type: {BillingType}",
                    Request.MasterRequestCaId, Request.MasterRequest.BillingType.ToBillingTypeString());

                CanIssueRequestType = false;
                CanGoNext = false;

                _requestProcessTreeView.DisableAllSteps();

                return;
            }

            // A CA request id is obtained only when the master request has none. The dialog is
            // created here with ??= because requests past validation never opened one.
            if (Request.MasterRequest.RequestInfo.CaRequestId.IsNullOrEmpty())
            {
                dialog.Dialog ??= await CreateDialog();
                dialog.Dialog.Message = _localizer["CertificateRequestValidationViewModel_InitAsync_RequestingCaRequestId"];

                await GetCaRequestIdAndQscdAsync();

                // Reads Request.MasterRequest again so that the bound properties show what the CA
                // service set on the request.
                RefreshRequestInfo();
            }

            // Runs after the CA id step because it reads QscdAutoSpecified, which
            // TryAutoSpecifyQscdAsync may have set.
            await InitQscdSectionAsync();

            await CertificateEmailVerificationViewModel.InitAsync(Request, dialog);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while initializing view model");

            await _dialogManager.ShowErrorDetailDialogAsync(ex, _localizer["ViewInitError"]);

            _viewNavigator.NavigateTo(Routes.Request.Home());
        }
        finally
        {
            // The dialog is disposed only while it is still open, but the reference is cleared in
            // every case so the container holds no stale dialog.
            if (dialog.Dialog?.IsOpened ?? false)
            {
                dialog.Dialog?.Dispose();
            }

            dialog.Dialog = null;
        }
    }

    /// <summary>
    /// Only ever sets a flag to true. Clearing the opposite flag relies on the mutual-exclusion
    /// setters.
    /// </summary>
    private void SetRequestType()
    {
        if (Request.IsMandateRequest())
        {
            IsMandateRequest = true;
        }
        else
        {
            IsStandardRequest = true;
        }
    }

    /// <summary>
    /// Only the first slave request becomes SlaveRequest. SlaveExists is set again on each call
    /// from the current slave count.
    /// </summary>
    private void RefreshRequestInfo()
    {
        MasterRequest = Request.MasterRequest;
        SlaveExists = false;     

        if (Request.SlaveRequests.Count > 0)
        {
            SlaveExists = true;
            SlaveRequest = Request.SlaveRequests[0];
        }
    }

    /// <summary>
    /// Opens a disposable wait dialog with a localized title and the default validating message,
    /// which InitAsync later overwrites as it moves through its steps.
    /// </summary>
    private async Task<IWaitDialog> CreateDialog()
    {
        return await _dialogManager.ShowDisposableWaitDialogAsync(x =>
        {
            x.Title = _localizer["PleaseWait"];
            x.Message = _localizer["CertificateRequestValidationViewModel_InitAsync_ValidatingRequest"];
        });
    }

    /// <summary>
    /// Throws when Request is null. Otherwise it asks the current RA restrictions whether the
    /// master request's billing type is allowed.
    /// </summary>
    private bool CanIssueRequestBillingType()
    {
        ThrowHelper.ThrowIfNull(Request, "Request");

        return _raOptions.CurrentValue.Restrictions.IsAllowedBillingType(Request.MasterRequest.BillingType.OrThrow());
    }

    /// <summary>
    /// Splits the master PKCS#10 and, only when the request has no DortelorCardNumber yet and the
    /// parsed data carries one, copies it and saves the request. A slave is parsed only if
    /// SlaveRequest is set. The subject-name rows are filled first, then the three text views.
    /// </summary>
    private async Task ParseRequestDetailsAsync()
    {
        ThrowHelper.ThrowIfNull(Request, nameof(Request));
        ThrowHelper.ThrowIfNull(MasterRequest, "MasterRequest");

        var masterProps = this._requestService.SplitPkcs10(MasterRequest);

        if (Request.DortelorCardNumber.IsNullOrEmpty() && !masterProps.CardNumber.IsNullOrEmpty())
        {
            Request.DortelorCardNumber = masterProps.CardNumber!;

            await _requestService.UpdateRequestAsync(Request);
        }

        Pkcs10Properties? slaveProps = null;

        if (SlaveRequest != null)
        {
            slaveProps = _requestService.SplitPkcs10(SlaveRequest);
        }

        FillSnCollections(masterProps, slaveProps);

        BuildPemFormatString();
        BuildAsn1FormatString();
        BuildTextFormatString();
    }
    

    /// <summary>
    /// Keeps the subject items whose value does not contain "MANDANT" (a culture-aware,
    /// case-sensitive check) and marks them with false. Together with BuildMandantSNCollection,
    /// which keeps the items that do contain it, every master subject item lands in exactly one of
    /// the two lists.
    /// </summary>
    private ObservableCollectionEx<MandateSubjectNameViewModel> BuildMandatarySNCollection(Pkcs10Properties props)
    {
        var highlighted = _optionsMonitor.CurrentValue.ValidationRequestItems;

        var collection = new ObservableCollectionEx<MandateSubjectNameViewModel>();

        foreach (var mandatarySnItem in props.SubjectName.Where(x => !x.Value.Contains("MANDANT", StringComparison.CurrentCulture))
            .Select(x => new MandateSubjectNameViewModel(x.Oid, x.Value, false, highlighted)))
        {
            collection.Add(mandatarySnItem);
        }

        return collection;
    }

    /// <summary>
    /// The complement of BuildMandatarySNCollection: items whose value contains "MANDANT", marked
    /// with true. Both methods receive the whole highlighted list from the options.
    /// </summary>
    private ObservableCollectionEx<MandateSubjectNameViewModel> BuildMandantSNCollection(Pkcs10Properties props)
    {
        var highlighted = _optionsMonitor.CurrentValue.ValidationRequestItems;

        var collection = new ObservableCollectionEx<MandateSubjectNameViewModel>();

        foreach (var mandantSnItem in props.SubjectName.Where(x => x.Value.Contains("MANDANT", StringComparison.CurrentCulture))
            .Select(x => new MandateSubjectNameViewModel(x.Oid, x.Value, true, highlighted)))
        {
            collection.Add(mandantSnItem);
        }

        return collection;
    }

    /// <summary>
    /// The finally block saves the request even when obtaining the id or the QSCD fails, so any
    /// partial changes are stored. The exception still reaches the catch block in InitAsync.
    /// </summary>
    private async Task GetCaRequestIdAndQscdAsync()
    {
        try
        {
            await _caService.ObtainRequestIdAsync(Request);
            await _caService.TryAutoSpecifyQscdAsync(Request);
        }
        finally
        {
            await _requestService.UpdateRequestAsync(Request);
        }
    }

    /// <summary>
    /// Returns an empty collection for null properties, which is the case when there is no slave
    /// request. An item is highlighted when its OID appears in the configured
    /// ValidationRequestItems.
    /// </summary>
    private ObservableCollection<SubjectNameViewModel> BuildSNCollection(Pkcs10Properties? properties)
    {
        var collection = new ObservableCollection<SubjectNameViewModel>();

        if (properties is null)
        {
            return collection;
        }

        var highlighted = _optionsMonitor.CurrentValue.ValidationRequestItems;

        foreach (var item in properties.SubjectName)
        {
            collection.Add(new SubjectNameViewModel(item.Oid, item.Value, highlighted.Contains(item.Oid)));
        }

        return collection;
    }

    /// <summary>
    /// Uses the stored PKCS#10 strings as they are, for the master and every slave request.
    /// </summary>
    private void BuildPemFormatString()
    {
        var masterPemRequest = Request.MasterRequest.Pkcs10;
        var slavePemRequests = new string[Request.SlaveRequests.Count];

        for (var i = 0; i < Request.SlaveRequests.Count; i++)
        {
            slavePemRequests[i] = Request.SlaveRequests[i].Pkcs10;
        }

        PemFormatString = BuildFormatString(masterPemRequest, slavePemRequests);
    }

    /// <summary>
    /// Converts each PKCS#10 to an ASN.1 dump through the parser, using the "CERTIFICATE REQUEST"
    /// label for both master and slaves.
    /// </summary>
    private void BuildAsn1FormatString()
    {
        var masterAsn1Request = _pKCS10Parser.GetAsn1FormatString(Request.MasterRequest.Pkcs10, "CERTIFICATE REQUEST");

        var slaveAsn1Requests = new string[Request.SlaveRequests.Count];
        for (var i = 0; i < Request.SlaveRequests.Count; i++)
        {
            slaveAsn1Requests[i] = _pKCS10Parser.GetAsn1FormatString(Request.SlaveRequests[i].Pkcs10, "CERTIFICATE REQUEST");
        }

        Asn1FormatString = BuildFormatString(masterAsn1Request, slaveAsn1Requests);
    }

    /// <summary>
    /// Converts the master and every slave PKCS#10 to readable text through the CA-for-RA service.
    /// </summary>
    private void BuildTextFormatString()
    {
        var masterTextRequest = _caForRaService.Pkcs10ToString(Request.MasterRequest.Pkcs10);

        var slaveTextRequests = new string[Request.SlaveRequests.Count];
        for (var i = 0; i < Request.SlaveRequests.Count; i++)
        {
            slaveTextRequests[i] = _caForRaService.Pkcs10ToString(Request.SlaveRequests[i].Pkcs10);
        }

        TextFormatString = BuildFormatString(masterTextRequest, slaveTextRequests);
    }

    /// <summary>
    /// With one slave, the output is the master header line, the master text, a blank line, the
    /// slave header line and the slave text. With no slaves, it is the master text alone. All
    /// slaves share a single header.
    /// </summary>
    private string BuildFormatString(string master, string[] slaves)
    {
        var stringBuilder = new StringBuilder();

        // no need for adding "MASTER REQUEST" in non-hybrid requests
        if (slaves.Length > 0)
            stringBuilder.AppendLine(_localizer["CertificateRequestValidationViewModel_BuildFormatString_MasterRequest"]);

        stringBuilder.AppendLine(master);

        if (slaves.Length > 0)
        {
            stringBuilder.AppendLine();
            stringBuilder.AppendLine(_localizer["CertificateRequestValidationViewModel_BuildFormatString_SlaveRequest"]);

            foreach (var request in slaves)
                stringBuilder.AppendLine(request);
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Výběr QSCD zařízení, pokud není zařízení automaticky vybráno, což je pro non-eIDAS certifikáty.
    /// </summary>
    private async Task InitQscdSectionAsync()
    {
        // The selection is shown only for qualified signature or seal billing types whose QSCD was
        // not auto-specified. For example, a qualified seal with QscdAutoSpecified false shows it,
        // while any other billing type returns here with it hidden.
        var billingType = Request.MasterRequest.BillingType.OrThrow();

        QscdSelectionIsVisible = !Request.MasterRequest.QscdAutoSpecified && (billingType.IsQcSign() || billingType.IsQcSeal());

        if (!QscdSelectionIsVisible)
        {
            return;
        }

        if (billingType.IsQcSign())
        {
            var devicesEsign = _qscdDeviceProvider.GetEsignQscdDevices();
            SetupQscdWithNoDevices(devicesEsign);
        }
        else if (billingType.IsQcSeal())
        {
            var devicesEseal = _qscdDeviceProvider.GetEsealQscdDevices();
            SetupQscdWithNoDevices(devicesEseal);
        }

        // A count of one means the provider returned no devices and only the sentinel is present.
        // The request is then switched to automatic QSCD with no device id and saved.
        if (QscdDevices.Count == 1)
        {
            _logger.LogInformation("Request {CaRequestId} | No QSCD devices for selection available, setting QSCD to auto",
                Request.MasterRequest.RequestInfo.CaRequestId);

            QscdSelectionIsVisible = false;

            Request.MasterRequest = Request.MasterRequest with
            {
                QscdAutoSpecified = true,
                QscdDeviceId = null,
                QscdUsageSpecification = QscdSpecification.Auto
            };

            await _requestService.UpdateRequestAsync(Request);
        }
        else if (Request.MasterRequest.QscdUsageSpecification == QscdSpecification.QSCD &&
            !string.IsNullOrEmpty(Request.MasterRequest.QscdDeviceId))
        {
            // A device saved earlier is preselected by matching its Id. If no listed device
            // matches, nothing is selected.
            SelectedQscdDevice = QscdDevices.FirstOrDefault(x => x.Item?.Id == Request.MasterRequest.QscdDeviceId);

            if (SelectedQscdDevice is not null)
            {
                SelectedQscdDevice.IsSelected = true;
            }
        }
        else if (Request.MasterRequest.QscdUsageSpecification == QscdSpecification.StandardCypto)
        {
            // A request saved with standard cryptography has the sentinel preselected.
            SelectedQscdDevice = _noQscdSelectable;
            _noQscdSelectable.IsSelected = true;
        }
    }

    /// <summary>
    /// Does nothing when nothing is selected. The sentinel maps to StandardCypto with no device id,
    /// and any other entry maps to QSCD with that entry's Id. The result is handed to
    /// _requestService.SetQscd.
    /// </summary>
    private void SetQscdDevice()
    {
        if (SelectedQscdDevice is null)
        {
            return;
        }

        string? qscdDeviceId = null;
        var qscdSpecification = QscdSpecification.StandardCypto;

        if (SelectedQscdDevice != _noQscdSelectable)
        {
            qscdDeviceId = SelectedQscdDevice.Item.Id;
            qscdSpecification = QscdSpecification.QSCD;
        }

        _requestService.SetQscd(Request, qscdSpecification, qscdDeviceId);
    }

    #region Commands
    [MemberNotNull(nameof(GoNextCommand), nameof(CloseCommand))]
    private void InitCommands()
    {
        GoNextCommand = new AsyncRelayCommand(GoNextAsync);
        CloseCommand = new RelayCommand(CloseRequest);
    }

    /// <summary>
    /// The choice is read from the IsSelected flags, not from the current SelectedQscdDevice value.
    /// With no choice, an info dialog is shown and the method stops. Choosing the sentinel needs
    /// confirmation, and cancelling stops as well. When the section is hidden, these checks are
    /// skipped entirely.
    /// </summary>
    private async Task GoNextAsync()
    {
        if (QscdSelectionIsVisible)
        {
            SelectedQscdDevice = QscdDevices.FirstOrDefault(x => x.IsSelected);

            if (SelectedQscdDevice is null)
            {
                _logger.LogInformation(" Request {CaRequestId} | Operator wants to continue to selecting pay parent, but no QSCD device specified.",
                    Request.MasterRequest.RequestInfo.CaRequestId);

                await _dialogManager.ShowInfoDialogAsync(_localizer["CertificateRequestValidationViewModel_GoNextAsync_KeyStorageDlgTitle"],
                    _localizer["CertificateRequestValidationViewModel_GoNextAsync_NoQscdDeviceSelected"], _localizer["DialogBtn_Understand"]);

                return;
            }

            if (SelectedQscdDevice == _noQscdSelectable)
            {
                _logger.LogInformation(
                    "Request {CaRequestId} | Operator wants to continue to selecting pay parent, but no QSCD choice is selected, displaying question dialog for confirmation.",
                    Request.MasterRequest.RequestInfo.CaRequestId);

                if (!await _dialogManager.ShowQuestionDialogAsync(_localizer["CertificateRequestValidationViewModel_GoNextAsync_KeyStorageDlgTitle"],
                    _localizer["CertificateRequestValidationViewModel_GoNextAsync_WithoutQscdSelected"],
                    _localizer["CertificateRequestValidationView_ContinueButton"], _localizer["Cancel"]))
                {
                    _logger.LogInformation("Operator cancelled confirmation dialog.");
                    return;
                }

                _logger.LogInformation("Operator confirmed to continue without QSCD device.");
            }

            SetQscdDevice();
        }

        _logger.LogInformation("Request {CaRequestId} | Operator wants to continue to selecting pay parent", Request.MasterRequest.RequestInfo.CaRequestId);

        // The request service decides the next route, and the view navigates there.
        var route = await _requestService.AdvanceRequestAsync(Request);

        _logger.LogInformation("Request {CaRequestId} | Navigating to next route: {Route}", Request.MasterRequestCaId, route);
        _viewNavigator.NavigateTo(route);
    }

    private void CloseRequest()
    {
        // Delegates to the process tree's close command and does nothing if that command is null.
        _requestProcessTreeView.CloseRequestCommand?.Execute(null);
    }
    #endregion

    #region Event handlers
    /// <summary>
    /// Reacts only to CanGoNext changes on the child, copying its value into this model's
    /// CanGoNext.
    /// </summary>
    private void CertificateEmailVerificationViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(CertificateEmailVerificationViewModel.CanGoNext))
        {
            CanGoNext = CertificateEmailVerificationViewModel.CanGoNext;
        }
    }
    #endregion

    #region Dispose
    /// <summary>
    /// Managed cleanup (unsubscribing from and disposing the child) happens only when disposing is
    /// true. The flag is set either way.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!_disposedValue)
        {
            if (disposing)
            {
                CertificateEmailVerificationViewModel.PropertyChanged -= CertificateEmailVerificationViewModel_PropertyChanged;
                CertificateEmailVerificationViewModel.Dispose();
            }

            _disposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// For mandate requests, the master subject is split into mandatary and mandant lists and
    /// MasterSNViewModels is left unchanged. For standard requests, it fills MasterSNViewModels.
    /// The slave rows are rebuilt in both cases.
    /// </summary>
    private void FillSnCollections(Pkcs10Properties masterProps, Pkcs10Properties? slaveProps)
    {
        if (IsMandateRequest)
        {
            MandatarySnItems = BuildMandatarySNCollection(masterProps);
            MandantSnItems = BuildMandantSNCollection(masterProps);
            SlaveSNViewModels = BuildSNCollection(slaveProps);
        }
        else
        {
            MasterSNViewModels = BuildSNCollection(masterProps);
            SlaveSNViewModels = BuildSNCollection(slaveProps);
        }
    }

    /// <summary>
    /// Clears the list and adds the sentinel first, followed by the provider's devices, in a single
    /// AddRange. For example, two devices give three entries with the sentinel at index 0.
    /// </summary>
    private void SetupQscdWithNoDevices(IReadOnlyList<QscdDeviceModel> qscdDevices)
    {
        QscdDevices.Clear();

        var items = new List<SelectQscdViewModel>(qscdDevices.Count + 1) { _noQscdSelectable };
        foreach (var qscdDevice in qscdDevices)
        {
            items.Add(new SelectQscdViewModel(qscdDevice));
        }

        QscdDevices.AddRange(items);
    }
    #endregion
}
