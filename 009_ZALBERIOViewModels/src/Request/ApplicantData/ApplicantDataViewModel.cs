/*
 * Backs the applicant-data step of a certificate request form. It loads a stored RequestModel and
 * copies its applicant, document, address, certificate-option, acting-on-behalf and NIA data into
 * bindable properties, then writes them back on save. Most setters go through SetPropertyWithVal,
 * which calls Validate and, once IsEditedByUser is set, marks FormDataChanged; errors are kept in
 * _errors and exposed through INotifyDataErrorInfo. InitAsync must complete before the commands
 * run, because every command reads Request. GoNext revalidates every public settable property by
 * reflection, saves, advances the request and navigates. Another command fetches applicant data
 * sets from the CA service by primary document and lets the operator pick one.
 */
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValleTra.Abstractions;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ValleTra.Abstractions.Navigation;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models;
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.PayParent;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Core;
using ZALBERIO.Guard;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace ZALBERIO.ViewModels.Request.ApplicantData;

public partial class ApplicantDataViewModel : ObservableObject, INotifyDataErrorInfo
{
    private readonly ILogger<ApplicantDataViewModel> _logger;
    private readonly IRequestService _requestService;
    private readonly IFileProvider _dataFileProvider;
    /// <summary>
    /// Keys passed to this localizer are also used as format strings, so their translations must
    /// keep any placeholders the calls fill in.
    /// </summary>
    private readonly IStringLocalizer _stringLocalizer;
    private readonly ITalnevoDialogManager _dialogManager;
    private readonly DorteLorService _caService;
    private readonly IViewNavigator _viewNavigator;
    /// <summary>
    /// Used only by CheckIfPidIsFilled, to decide whether the PID dialog must be shown before a CA
    /// lookup.
    /// </summary>
    private readonly IOperatorEnteredValuesValidator _v;
    /// <summary>
    /// Holds at most one message per property name, because the key is the property name. HasErrors
    /// and GetErrors read only this dictionary.
    /// </summary>
    private readonly Dictionary<string, string> _errors = new();
    private bool _canEditRequest;
    private string _titleBefore;
    private string _firstName;
    private string _lastName;
    private string _titleAftere;

    private LocalizableValue<string>[] _countries = [];
    private string _primaryDocumentIssuer;
    private string _primaryDocumentNumber;
    /// <summary>
    /// Starts as Passport, which matches the fallback InitApplicantData uses when the stored
    /// applicant has no document type.
    /// </summary>
    private PersonalIdentificationDocumentType? _selectedPrimaryDocument = PersonalIdentificationDocumentType.Passport;
    private string _secondaryDocument;
    private string _otherDocuments;
    private bool _secondaryDocumentIsMandatory;
    /// <summary>
    /// This is replaced in InitPropertiesFromRequest. There it falls back to "cs" only when neither
    /// the request nor the stored certificate info supplies a language.
    /// </summary>
    private CultureInfo _communicationLanguage = new("cs");
    private string _birthNumber;
    private string _street;
    private string _houseNumber;
    private string _city;
    private string _zipCode;
    private string _country;
    private string _email;
    private bool _emailIsMandatory;
    private string _phoneNumber;
    private bool _phoneNumberIsVisible;
    private bool _copyEmailToCert;
    private bool _copyEmailToCertIsVisible;
    private string _challengePassword;
    private bool _publishCertIsVisible;
    private bool? _publishCertificate;
    private bool _sendCertZip;
    private bool? _publishInCtLog;
    private bool _publishInCtLogIsVisible;
    private bool _mpsvIsVisible;
    private bool _overrideMpsv;
    private bool _requestMpsv;
    private Gender? _selectedGender;
    private bool _aobDataAreExpanded;
    private string _aobName;
    private string _aobSurname;
    private string _aobFullAddress;
    private PersonalIdentificationDocumentType? _aobPidType = PersonalIdentificationDocumentType.Passport;
    private string _aobPidNumber;
    private bool _psd2IsVisible;
    private string _psd2NcaName;
    private string _psd2NcaCode;
    private bool _psd2PspAs;
    private bool _psd2PspPi;
    private bool _psd2PspAi;
    private bool _psd2PspIc;
    private NiaPersonalIdentificationDocumentType _selectedNiaDocument;
    private string _niaDocumnetIssuer;
    private string _niaDcoumentNumber;
    private bool _niaDataAreVisible;
    /// <summary>
    /// Read by ValidateAll and ValidatePsd2Roles. RefreshAobValidation and RefreshNiaValidation
    /// switch this field directly, bypassing the ValidationsEnabled setter, so _errors is not
    /// cleared when they disable it.
    /// </summary>
    private bool _validationsEnabled;

    /// <summary>
    /// Parameterless constructor that fills the form with sample values and no services. The
    /// injected fields stay null and InitCommands is not called, so the three command properties
    /// are null on an instance built this way.
    /// </summary>
    public ApplicantDataViewModel()
    {
        ThrowHelper.EnsureDesignTime();
        FirstName = "John";
        LastName = "Doe";
        TitleBefore = "Ing.";
        TitleAfter = "Phd.";
        PrimaryDocumentTypes = LocalizableValue.FromEnum<PersonalIdentificationDocumentType>();
        SelectedPrimaryDocument = PrimaryDocumentTypes.FirstOrDefault();
        Countries = LocalizableValue.FromStrings(new[] { "CZ", "SK", "GB" }, "Country_");
        Genders = LocalizableValue.FromEnum<Gender>();
        PrimaryDocumentIssuer = "CZ";
        PrimaryDocumentNumber = "12345678";
        SecondaryDocument = "cp, 1234578";
        OtherDocuments = "moooc dokumentů";
        MpsvIsVisible = true;

        AobDataAreExpanded = false;
    }

    /// <summary>
    /// Every list the form binds to is built here, before InitAsync loads a request. Countries must
    /// end up non-empty, because InitApplicantData, ResetNiaData and InitPropertiesFromRequest all
    /// take its first entry as a default.
    /// </summary>
    public ApplicantDataViewModel(
        ILogger<ApplicantDataViewModel> logger,
        IRequestService requestService,
        IFileProvider dataFileProvider,
        IStringLocalizer stringLocalizer,
        ITalnevoDialogManager dialogManager,
        DorteLorService caService,
        IViewNavigator viewNavigator,
        IOperatorEnteredValuesValidator inputValidator,
        IOptions<UserInputMaxLengthLimitOptions> inputLimitsOptions
    )
    {
        _logger = logger;
        _requestService = requestService;
        _dataFileProvider = dataFileProvider;
        _stringLocalizer = stringLocalizer;
        _dialogManager = dialogManager;
        _caService = caService;
        _viewNavigator = viewNavigator;
        _v = inputValidator;
        InputLimitsOptions = inputLimitsOptions.Value;

        // The file bytes are decoded as UTF-8, and every line ending is normalized to CRLF before
        // splitting. Files saved with LF or with CRLF therefore both give one element per line, in
        // file order. A trailing newline leaves an empty last element, which is passed on
        // unchanged.
        string[] countryLinesOrderedManually = Encoding.UTF8.GetString(_dataFileProvider.ReadFile(KnownDataFile.Countries)).ReplaceLineEndings("\r\n").Split("\r\n");
        Countries = LocalizableValue.GetLocalizedCountries(countryLinesOrderedManually);

        PrimaryDocumentTypes = LocalizableValue.FromEnum<PersonalIdentificationDocumentType>();
        string[] languageLinesOrderedManually = Encoding.UTF8.GetString(_dataFileProvider.ReadFile(KnownDataFile.CaBicaLanguages)).ReplaceLineEndings("\r\n").Split("\r\n");
        Languages = LocalizableValue.GetLocalizedLanguages(languageLinesOrderedManually);
        MpsvValues = LocalizableValue.FromBool("Mpsv_");
        Genders = LocalizableValue.FromEnum<Gender>();

        NiaDocumentTypes = LocalizableValue.FromEnum<NiaPersonalIdentificationDocumentType>();
        // Must run in this constructor: the MemberNotNull attribute on InitCommands is what lets
        // the compiler treat the three command properties as assigned.
        InitCommands();
    }

    /// <summary>
    /// Null until InitAsync has loaded the request. Most methods below dereference it without a
    /// null check.
    /// </summary>
    public RequestModel Request { get; private set; }

    public LocalizableValue<string>[] Countries
    {
        get => _countries;
        set => SetProperty(ref _countries, value);
    }

    public LocalizableValue<PersonalIdentificationDocumentType>[] PrimaryDocumentTypes { get; set; }

    public LocalizableValue<CultureInfo>[] Languages { get; set; }

    public UserInputMaxLengthLimitOptions InputLimitsOptions { get; }

    public bool CanEditRequest
    {
        get => _canEditRequest;
        set => SetProperty(ref _canEditRequest, value);
    }

    /// <summary>
    /// Set by SetPropertyWithVal whenever IsEditedByUser is true, even when the value did not
    /// change. UpdatePropertiesAndSaveAsync checks it to decide whether the signing protocol must
    /// be reset.
    /// </summary>
    public bool FormDataChanged { get; set; }

    /// <summary>
    /// Gate for FormDataChanged. InitAsync sets it only after loading, and ValidateAll turns it off
    /// while it reassigns every property, so neither of them marks the form as changed.
    /// </summary>
    public bool IsEditedByUser { get; set; }

    public string TitleBefore
    {
        get => _titleBefore;
        set => this.SetPropertyWithVal(ref _titleBefore, value);
    }

    public string FirstName
    {
        get => _firstName;
        set => this.SetPropertyWithVal(ref _firstName, value);
    }

    public string LastName
    {
        get => _lastName;
        set => this.SetPropertyWithVal(ref _lastName, value);
    }

    public string TitleAfter
    {
        get => _titleAftere;
        set => this.SetPropertyWithVal(ref _titleAftere, value);
    }

    public PersonalIdentificationDocumentType? SelectedPrimaryDocument
    {
        get => _selectedPrimaryDocument;
        set => this.SetPropertyWithVal(ref _selectedPrimaryDocument, value);
    }

    /// <summary>
    /// Changing the issuer decides whether the NIA document block applies. It applies only to
    /// identity-certificate requests whose primary document comes from a country other than "CZ".
    /// </summary>
    public string PrimaryDocumentIssuer
    {
        get => _primaryDocumentIssuer;
        set
        {
            // This is computed before the field is stored, using the incoming value. For example,
            // "SK" on an identity-certificate request makes it true, while "CZ" or any other
            // request type makes it false. The NiaDataAreVisible setter then refreshes the NIA
            // validation.
            NiaDataAreVisible = value != "CZ" && Request?.IsIdentityCertificateRequest() == true;
            // The NIA fields are reset only when the issuer really changes while NIA data applies.
            // Reassigning the same issuer, as ValidateAll does, keeps what the operator entered.
            if (_primaryDocumentIssuer != value && NiaDataAreVisible)
            {
                ResetNiaData();
            }

            SetPropertyWithVal(ref _primaryDocumentIssuer, value);
        }
    }

    public string PrimaryDocumentNumber
    {
        get => _primaryDocumentNumber;
        set => this.SetPropertyWithVal(ref _primaryDocumentNumber, value);
    }

    public string SecondaryDocument
    {
        get => _secondaryDocument;
        // The validate flag is read at the moment of assignment. While
        // SecondaryDocumentIsMandatory is false, this property never reaches Validate.
        set => this.SetPropertyWithVal(ref _secondaryDocument, value, SecondaryDocumentIsMandatory);
    }

    public string OtherDocuments
    {
        get => _otherDocuments;
        // Passing false stores the value and still marks FormDataChanged, but Validate is never
        // called for this property.
        set => this.SetPropertyWithVal(ref _otherDocuments, value, false);
    }

    public bool SecondaryDocumentIsMandatory
    {
        get => _secondaryDocumentIsMandatory;
        set => SetProperty(ref _secondaryDocumentIsMandatory, value);
    }

    public string BirthNumber
    {
        get => _birthNumber;
        set => this.SetPropertyWithVal(ref _birthNumber, value);
    }

    public string Street
    {
        get => _street;
        set => this.SetPropertyWithVal(ref _street, value);
    }

    public string HouseNumber
    {
        get => _houseNumber;
        set => this.SetPropertyWithVal(ref _houseNumber, value);
    }

    public string City
    {
        get => _city;
        set => this.SetPropertyWithVal(ref _city, value);
    }

    public string ZipCode
    {
        get => _zipCode;
        set => this.SetPropertyWithVal(ref _zipCode, value);
    }

    public string Country
    {
        get => _country;
        set => this.SetPropertyWithVal(ref _country, value);
    }

    public string Email
    {
        get => _email;
        set => this.SetPropertyWithVal(ref _email, value);
    }

    public bool EmailIsMandatory
    {
        get => _emailIsMandatory;
        set => SetProperty(ref _emailIsMandatory, value);
    }

    public string PhoneNumber
    {
        get => _phoneNumber;
        set => this.SetPropertyWithVal(ref _phoneNumber, value);
    }

    public bool PhoneNumberIsVisible
    {
        get => _phoneNumberIsVisible;
        set => SetProperty(ref _phoneNumberIsVisible, value);
    }

    public bool CopyEmailToCert
    {
        get => _copyEmailToCert;
        set => SetProperty(ref _copyEmailToCert, value);
    }

    public bool CopyEmailToCertIsVisible
    {
        get => _copyEmailToCertIsVisible;
        set => SetProperty(ref _copyEmailToCertIsVisible, value);
    }

    public CultureInfo CommunicationLanguage
    {
        get => _communicationLanguage;
        set => SetProperty(ref _communicationLanguage, value);
    }

    public string ChallengePassword
    {
        get => _challengePassword;
        set => this.SetPropertyWithVal(ref _challengePassword, value);
    }

    public bool PublishCertIsVisible
    {
        get => _publishCertIsVisible;
        set => SetProperty(ref _publishCertIsVisible, value);
    }

    public bool? PublishCertificate
    {
        get => _publishCertificate;
        set => this.SetPropertyWithVal(ref _publishCertificate, value, false);
    }

    public bool SendCertZip
    {
        get => _sendCertZip;
        set => SetProperty(ref _sendCertZip, value);
    }

    public bool? PublishInCtLog
    {
        get => _publishInCtLog;
        set => this.SetPropertyWithVal(ref _publishInCtLog, value, false);
    }

    public bool PublishInCtLogIsVisible
    {
        get => _publishInCtLogIsVisible;
        set => SetProperty(ref _publishInCtLogIsVisible, value);
    }

    public bool MpsvIsVisible
    {
        get => _mpsvIsVisible;
        set => SetProperty(ref _mpsvIsVisible, value);
    }

    public LocalizableValue<bool>[] MpsvValues { get; set; }

    public bool OverrideMpsv
    {
        get => _overrideMpsv;
        set => this.SetPropertyWithVal(ref _overrideMpsv, value, false);
    }

    public bool RequestMpsv
    {
        get => _requestMpsv;
        set => SetProperty(ref _requestMpsv, value);
    }

    public LocalizableValue<Gender>[] Genders { get; set; }

    public Gender? SelectedGender
    {
        get => _selectedGender;
        set => SetProperty(ref _selectedGender, value);
    }

    /// <summary>
    /// Toggling the acting-on-behalf expander revalidates all five AOB fields through
    /// RefreshAobValidation. Because of that reassignment, a toggle also marks FormDataChanged once
    /// IsEditedByUser is set.
    /// </summary>
    public bool AobDataAreExpanded
    {
        get => _aobDataAreExpanded;
        set
        {
            SetProperty(ref _aobDataAreExpanded, value);
            RefreshAobValidation();
        }
    }

    public string AobName
    {
        get => _aobName;
        set => this.SetPropertyWithVal(ref _aobName, value);
    }

    public string AobSurname
    {
        get => _aobSurname;
        set => this.SetPropertyWithVal(ref _aobSurname, value);
    }

    public string AobFullAddress
    {
        get => _aobFullAddress;
        set => this.SetPropertyWithVal(ref _aobFullAddress, value);
    }

    public PersonalIdentificationDocumentType? AobPidType
    {
        get => _aobPidType;
        set => this.SetPropertyWithVal(ref _aobPidType, value);
    }

    public string AobPidNumber
    {
        get => _aobPidNumber;
        set => this.SetPropertyWithVal(ref _aobPidNumber, value);
    }

    public bool Psd2IsVisible
    {
        get => _psd2IsVisible;
        set => SetProperty(ref _psd2IsVisible, value);
    }

    public string PscaNcaName
    {
        get => _psd2NcaName;
        set => this.SetPropertyWithVal(ref _psd2NcaName, value);
    }

    public string Psd2NcaCode
    {
        get => _psd2NcaCode;
        set => this.SetPropertyWithVal(ref _psd2NcaCode, value);
    }

    /// <summary>
    /// This is the only PSD2 role that also passes through Validate. All four role setters then run
    /// the shared at-least-one-role check.
    /// </summary>
    public bool Psd2PspAs
    {
        get => _psd2PspAs;
        set
        {
            this.SetPropertyWithVal(ref _psd2PspAs, value);
            ValidatePsd2Roles();
        }
    }

    public bool Psd2PspPi
    {
        get => _psd2PspPi;
        set
        {
            SetProperty(ref _psd2PspPi, value);
            ValidatePsd2Roles();
        }
    }

    public bool Psd2PspAi
    {
        get => _psd2PspAi;
        set
        {
            SetProperty(ref _psd2PspAi, value);
            ValidatePsd2Roles();
        }
    }

    public bool Psd2PspIc
    {
        get => _psd2PspIc;
        set
        {
            SetProperty(ref _psd2PspIc, value);
            ValidatePsd2Roles();
        }
    }

    public LocalizableValue<NiaPersonalIdentificationDocumentType>[] NiaDocumentTypes { get; private set; }

    public NiaPersonalIdentificationDocumentType SelectedNiaDocument
    {
        get => _selectedNiaDocument;
        set => SetProperty(ref _selectedNiaDocument, value);
    }

    /// <summary>
    /// Uses plain SetProperty, so the issuer is never passed to Validate, unlike NiaDocumentNumber.
    /// </summary>
    public string NiaDocumentIssuer
    {
        get => _niaDocumnetIssuer;
        set => SetProperty(ref _niaDocumnetIssuer, value);
    }

    public string NiaDocumentNumber
    {
        get => _niaDcoumentNumber;
        set => this.SetPropertyWithVal(ref _niaDcoumentNumber, value);
    }

    /// <summary>
    /// Assigned from the PrimaryDocumentIssuer setter. The setter here reruns validation of the NIA
    /// fields so their errors follow the block's visibility.
    /// </summary>
    public bool NiaDataAreVisible
    {
        get => _niaDataAreVisible;
        set
        {
            SetProperty(ref _niaDataAreVisible, value);
            RefreshNiaValidation();
        }
    }

    public ICommand GetApplicantDataFromCaCommand { get; set; }

    public ICommand GoNextCommand { get; set; }

    public ICommand GoBackCommand { get; set; }

    [MemberNotNull(nameof(GetApplicantDataFromCaCommand), nameof(GoNextCommand), nameof(GoBackCommand))]
    private void InitCommands()
    {
        GoNextCommand = new AsyncRelayCommand(GoNextAsync);
        GetApplicantDataFromCaCommand = new AsyncRelayCommand(GetApplicantDataFromCaAsync);
        GoBackCommand = new AsyncRelayCommand(GoBackAsync);
    }

    private async Task GetApplicantDataFromCaAsync()
    {
        // Loops so that the operator can re-enter document data and search again. It ends on a
        // cancelled PID dialog, on a failed or empty lookup, or when the selection dialog does not
        // ask for another search.
        _logger.LogInformation("Request {CaRequestId} | Getting applicant data from CA", Request.MasterRequestCaId);

        bool searchAgain = false;
        do
        {
            // On the first pass the PID dialog appears only if the current number or issuer fails
            // validation. On every repeated pass it is always shown, so the operator can change
            // the document before searching again.
            if (!CheckIfPidIsFilled() || searchAgain)
            {
                if (!await HandlePidFilling())
                {
                    return;
                }
            }

            IReadOnlyList<Applicant> data = await GetApplicantDataAsync();
            // GetApplicantDataAsync has already shown a not-found or error dialog whenever it
            // returns null, so the command simply ends here.
            if (data == null)
            {
                return;
            }

            _logger.LogInformation("Request {CaRequestId} | Multiple data sets found, showing selection view", Request.MasterRequestCaId);
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                _logger.LogDebug("Request {CaRequestId} | Current view navigator graph: {NavigatorGraph}", Request.MasterRequestCaId, _viewNavigator.BuildGraphString());
            }

            // The selection dialog is shown for any non-empty result, including a single data set.
            // The current primary document is passed along for display with the results.
            searchAgain = false;
            (Applicant Applicant, bool SearchAgain) selectApplicantDataSetResult = await _dialogManager.ShowSelectDownloadedApplicantDataSetAsync(data, new PersonalIdentificationDocument
            {
                IssuingCountry = PrimaryDocumentIssuer,
                Value = PrimaryDocumentNumber,
                Type = SelectedPrimaryDocument.OrThrow()
            });

            Applicant applicant = selectApplicantDataSetResult.Applicant;
            searchAgain = selectApplicantDataSetResult.SearchAgain;

            // The loop condition reads only searchAgain. If the dialog returns both an applicant
            // and SearchAgain, that applicant is applied and the loop still runs again.
            if (applicant is null && searchAgain)
            {
                _logger.LogInformation("Request {CaRequestId} | Operator wants to search again", Request.MasterRequestCaId);
            }
            else if (applicant is not null)
            {
                _logger.LogInformation("Request {CaRequestId} | User selected data set", Request.MasterRequestCaId);
                _logger.LogDebugJson("Request {CaRequestId} | Selected data set: {DataSet}", Request.MasterRequestCaId, applicant);
                // Both flags are true, so the titles and the secondary document already in the
                // form are kept. Every other applicant field, including the primary document, is
                // overwritten with the selected data set.
                InitApplicantData(applicant, true, true);
            }
            else
            {
                _logger.LogInformation("Request {CaRequestId} | User canceled data set selection", Request.MasterRequestCaId);
            }
        } while (searchAgain);
    }

    private async Task GoNextAsync()
    {
        try
        {
            // This runs first, so every field is checked even if the operator never touched it. If
            // validations are disabled, _errors is left as it is and HasErrors reflects only
            // earlier checks.
            ValidateAll();

            if (HasErrors)
            {
                _logger.LogInformation("Request {CaRequestId} | Validation errors found, not proceeding to next step", Request.MasterRequestCaId);
                _logger.LogInformation("Request {CaRequestId} | Validation errors: {Errors}", Request.MasterRequestCaId, _errors);
                await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"],
                    _stringLocalizer["ApplicantDataViewModel_GoNextAsync_FormHasErrors"],
                    _stringLocalizer["OK"]
                );
                return;
            }
            // The form is persisted before the request is advanced. The advance therefore works on
            // the data just entered.
            await UpdatePropertiesAndSaveAsync();

            _logger.LogInformation("Request {CaRequestId} | Proceeding to next step", Request.MasterRequestCaId);
            await _requestService.AdvanceRequestAsync(Request.OrThrow());

            // The call returns the route of the view for the next step, which is handed straight
            // to the navigator.
            string targetView = await _requestService.AdvanceRequestAsync(Request.OrThrow());
            _viewNavigator.NavigateTo(targetView);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Request {CaRequestId} | GoNextAsync FAILED!!!", Request.MasterRequestCaId);
            await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"],
                string.Format(_stringLocalizer["ApplicantDataViewModel_GoNextAsync_Failed"], ex.Message),
                _stringLocalizer["OK"]
            );
        }
    }

    private async Task GoBackAsync()
    {
        try
        {
            // A null route means there is no earlier step. The request is then only logged and the
            // view stays unchanged.
            string prevRoute = _requestService.GetPreviousRoute(Request);
            if (prevRoute is not null)
            {
                _viewNavigator.NavigateTo(prevRoute);
                return;
            }

            _logger.LogWarning("Request {CaRequestId} | Request {RequestId} does not have previous step", Request.MasterRequestCaId, Request.Id);
        }
        catch (Exception ex)
        {
            // Request is read with a null check here, because the failure may have happened before
            // InitAsync assigned it.
            _logger.LogError(ex, "Request {CaRequestId} | GoBackAsync FAILED!!!", Request?.MasterRequestCaId);
            await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"],
                string.Format(_stringLocalizer["Navigation_GoBack_ErrorMessage"], ex.Message),
                _stringLocalizer["OK"]
            );
        }
    }

    public async Task InitAsync(int requestId)
    {
        try
        {
            // Loads the request, marks it as being in the applicant-data step and saves that
            // state. Only then does it fill the form, so the stored state changes even if filling
            // the form fails afterwards.
            Request = await _requestService.GetRequestAsync(requestId);
            if (Request is null)
            {
                ThrowHelper.ThrowRequestNotFound(requestId, "ThrowRequestNotFound_RequestWithIdWasNotFoundInAppDb");
            }

            Request.ActualState = RequestStep.RequestApplicantDataStarted;
            await _requestService.UpdateRequestAsync(Request);

            // Runs while IsEditedByUser is still false, so loading values does not set
            // FormDataChanged. If IsEditedByUser were set first, every load would reset the
            // protocol on the next save.
            InitPropertiesFromRequest();
            CanEditRequest = Request.IsNotSent;

            // ValidationsEnabled is switched on only after loading. IsEditedByUser comes last, so
            // only later edits count as user changes.
            ValidationsEnabled = true;
            IsEditedByUser = true;
        }
        catch (Exception vie)
        {
            _logger.LogError(vie, "Request {RequestId} | Error while initializing view model", Request?.MasterRequestCaId ?? requestId.ToString());
            await _dialogManager.ShowErrorDetailDialogAsync(vie, _stringLocalizer["ViewInitError"]);
        }
    }

    /// <summary>
    /// Copies the form back into the request model and saves it. Existing nested objects (document,
    /// address, acting-on-behalf person) are reused and updated, and new ones are created only
    /// where the model has none.
    /// </summary>
    public async Task UpdatePropertiesAndSaveAsync()
    {
        RequestModel request = Request.OrThrow();
        // If ApplicantInfo is null, a new Applicant is created and stored in the request before
        // the fields are copied into it.
        Applicant applicant = request.ApplicantInfo ??= new Applicant();
        AdditionalCertificateInfo additionalCertificateInfo = Request.AdditionalCertificateInfo.OrThrow();

        _logger.LogInformation("Request {CaRequestId} | Updating properties...", Request.MasterRequestCaId);

        applicant.TitleBefore = TitleBefore;
        applicant.FirstName = FirstName;
        applicant.LastName = LastName;
        applicant.TitleAfter = TitleAfter;

        PersonalIdentificationDocument primaryIdentificationDocument = applicant.PrimaryIdentificationDocument ?? new PersonalIdentificationDocument();
        primaryIdentificationDocument.IssuingCountry = PrimaryDocumentIssuer;
        primaryIdentificationDocument.Value = PrimaryDocumentNumber;
        primaryIdentificationDocument.Type = SelectedPrimaryDocument.OrThrow();
        applicant.PrimaryIdentificationDocument = primaryIdentificationDocument;

        applicant.SecondaryIdentificationDocument = SecondaryDocument;
        applicant.OtherDocuments = OtherDocuments;
        applicant.BirthNumber = BirthNumber;
        applicant.Sex = SelectedGender;

        Address address = applicant.Address ?? new Address();
        address.Street = Street;
        address.HouseNumber = HouseNumber;
        address.City = City;
        address.PostalCode = ZipCode;
        address.Country = Country;
        applicant.Address = address;

        applicant.Email = Email;
        // A number without a leading plus gets one; for example, "420123456789" becomes
        // "+420123456789". The property setter runs here, which validates the number and marks
        // FormDataChanged, so this prefix alone triggers the protocol reset below.
        if (!PhoneNumber.IsNullOrEmpty() && PhoneNumber[0] != '+')
        {
            PhoneNumber = $"+{PhoneNumber}";
        }

        applicant.Phone = PhoneNumber;

        // Only the two-letter code is stored; for example, Czech is stored as "cs". A null culture
        // stores null.
        additionalCertificateInfo.Language = CommunicationLanguage?.TwoLetterISOLanguageName;
        additionalCertificateInfo.RevocationPassword = ChallengePassword;
        additionalCertificateInfo.PublishCertificate = PublishCertificate;
        // Ticking the zip option selects Download, and leaving it unticked always selects BySms.
        additionalCertificateInfo.CertSendType = SendCertZip ? CertSend.Download : CertSend.BySms;
        // An unset choice is saved as false.
        Request.WebCertificateTransparency = PublishInCtLog.GetValueOrDefault();
        additionalCertificateInfo.ActualRequestMpsv = OverrideMpsv;

        // AOB data is written only while the expander is open. Collapsing it does not remove an
        // ActingOnBehalf object that is already stored.
        if (AobDataAreExpanded)
        {
            ActingOnBehalfPerson actingOnBehalf = Request.ActingOnBehalf ?? new ActingOnBehalfPerson();
            actingOnBehalf.FirstName = AobName;
            actingOnBehalf.LastName = AobSurname;
            actingOnBehalf.CompleteAddress = AobFullAddress;
            PersonalIdentificationDocument identificationDocument = actingOnBehalf.PrimaryIdentificationDocument ?? new PersonalIdentificationDocument();
            identificationDocument.Type = AobPidType.OrThrow();
            identificationDocument.Value = AobPidNumber;
            actingOnBehalf.PrimaryIdentificationDocument = identificationDocument;
            Request.ActingOnBehalf = actingOnBehalf;
        }

        // The NIA document is created or updated only when the block applies and both the number
        // and the issuer are filled. If the block applies but data is incomplete, the stored
        // document is left untouched; if the block does not apply, it is removed.
        if (NiaDataAreVisible && !NiaDocumentNumber.IsNullOrEmpty() && !NiaDocumentIssuer.IsNullOrEmpty())
        {
            if (applicant.IdpDocument is null)
            {
                // A new document is built with 0 as its first argument. An existing one is copied
                // with a record `with` expression, so any fields not named there keep their stored
                // values.
                applicant.IdpDocument = new IdpDocument(0, SelectedNiaDocument, NiaDocumentNumber, NiaDocumentIssuer);
            }
            else
            {
                applicant.IdpDocument = applicant.IdpDocument with
                {
                    DocumentIssuer = NiaDocumentIssuer,
                    DocumentNumber = NiaDocumentNumber,
                    DocumentType = SelectedNiaDocument
                };
            }
        }
        else if (!NiaDataAreVisible)
        {
            applicant.IdpDocument = null;
        }

        // Change protocol - re create it
        if (FormDataChanged)
        {
            // Only the first attachment of the protocol type is replaced.
            Attachment protocol = Request.Attachments.FirstOrDefault(x => x.Type == AttachmentType.ProtocolToIssueCertificate);
            if (protocol is not null)
            {
                _logger.LogInformation("Request {CaRequestId} | Resetting protocol {ProtocolId} because of data change", Request.MasterRequestCaId, protocol.Id);

                // set is seen to false, so the operator will see protocol on confirmation view
                Request.Attachments.Remove(protocol);
                Attachment newProtocol = protocol with
                {
                    IsSeen = false, IsSigned = false, SignedData = null, File = protocol.File with { Data = [] }
                };
                Request.Attachments.Add(newProtocol);
            }
            // Changed data also resets the identity-provider check. FormDataChanged itself is not
            // cleared here.
            applicant.IdpVerified = false;
        }

        await _requestService.UpdateRequestAsync(Request.OrThrow());
    }

    /// <summary>
    /// Called from the PrimaryDocumentIssuer setter before the new issuer is stored. It sets the
    /// first country, an empty number and IdCard.
    /// </summary>
    private void ResetNiaData()
    {
        NiaDocumentIssuer = Countries[0];
        NiaDocumentNumber = null;
        SelectedNiaDocument = NiaPersonalIdentificationDocumentType.IdCard;
    }

    /// <summary>
    /// SetProperty raises change notifications only when the value differs, but Validate runs on
    /// every call where validate is true. That is why reassigning a property to itself, as
    /// ValidateAll and the Refresh methods do, revalidates it. CallerMemberName supplies the
    /// property name used as the error key.
    /// </summary>
    private bool SetPropertyWithVal<T>([NotNullIfNotNull(nameof(newValue))] ref T field, T newValue, bool validate = true, [CallerMemberName] string propertyName = "")
    {
        bool result = SetProperty(ref field, newValue, propertyName);
        if (validate)
        {
            Validate(newValue, propertyName);
        }

        // Any call marks the form as changed while IsEditedByUser is true, even when the new value
        // equals the old one.
        if (IsEditedByUser)
        {
            FormDataChanged = true;
        }

        return result;
    }

    /// <summary>
    /// Fills the form from the loaded request. Visibility and mandatory flags depend on the master
    /// request's billing type, and several options fall back through more than one source.
    /// </summary>
    private void InitPropertiesFromRequest()
    {
        _logger.LogInformation("Request {CaRequestId} | Initializing data from request model...", Request.MasterRequestCaId);
        Applicant applicant = Request.OrThrow().ApplicantInfo;
        AdditionalCertificateInfo additionalCertificateInfo = Request.AdditionalCertificateInfo.OrThrow();
        CertificateBillingType billingType = Request.MasterRequest.BillingType.OrThrow();

        // This runs before SecondaryDocumentIsMandatory is set below, so the secondary document
        // loaded here is validated against the flag's earlier value. The value is false on a first
        // load.
        InitApplicantData(applicant);
        SecondaryDocumentIsMandatory = billingType.IsQc(); // secondary document is required for qualified certificates (AOB data are optional)
        PhoneNumberIsVisible = true; // wants phone number for every (personal) cert
        EmailIsMandatory = true; // wants email for every (personal) cert
        CopyEmailToCert = false; // default it to unselected - its the same as email when it was visible
        CopyEmailToCertIsVisible = false; // hide it for now
        // The request's documentation language wins. If it is missing, the stored language code is
        // used, and if that is empty, the default is "cs".
        CommunicationLanguage = Request.DocumentantionLanguage
                                ?? (additionalCertificateInfo.Language.IsNullOrEmpty()
                                    ? new CultureInfo("cs")
                                    : new CultureInfo(additionalCertificateInfo.Language));
        ChallengePassword = additionalCertificateInfo.RevocationPassword;
        PublishCertIsVisible = true;
        // The stored choice wins. If it is missing, the selected pay parent's PublishCert option
        // is used, and false is the last fallback.
        PublishCertificate = additionalCertificateInfo.PublishCertificate ?? Request.SelectedPayParent.OrThrow().Optionals.PublishCert ?? false;
        SendCertZip = additionalCertificateInfo.CertSendType == CertSend.Download;
        PublishInCtLog = Request.WebCertificateTransparency;
        PublishInCtLogIsVisible = billingType.IsWebCertificate();
        MpsvIsVisible = billingType.IsQc();
        OverrideMpsv = additionalCertificateInfo.ActualRequestMpsv ?? false;

        ActingOnBehalfPerson actingOnBehalf = Request.ActingOnBehalf ?? new ActingOnBehalfPerson();
        // The expander opens when either the stored first or last name is present. Because its
        // setter calls RefreshAobValidation, this also leaves _validationsEnabled set to true at
        // that point.
        AobDataAreExpanded = !actingOnBehalf.FirstName.IsNullOrEmpty() || !actingOnBehalf.LastName.IsNullOrEmpty();
        AobName = actingOnBehalf.FirstName;
        AobSurname = actingOnBehalf.LastName;
        AobFullAddress = actingOnBehalf.CompleteAddress;
        AobPidType = actingOnBehalf.PrimaryIdentificationDocument?.Type ?? PersonalIdentificationDocumentType.Passport;
        AobPidNumber = actingOnBehalf.PrimaryIdentificationDocument?.Value;
        if (Request.IsIdentityCertificateRequest())
        {
            // The stored NIA document type is kept only if it is one of the listed types;
            // otherwise the first listed type is used. The issuer falls back to the first country.
            SelectedNiaDocument = NiaDocumentTypes.FirstOrDefault(x => x.Value == Request.ApplicantInfo?.IdpDocument?.DocumentType)?.Value ?? NiaDocumentTypes[0].Value;
            NiaDocumentNumber = Request.ApplicantInfo?.IdpDocument?.DocumentNumber;
            NiaDocumentIssuer = Request.ApplicantInfo?.IdpDocument?.DocumentIssuer ?? Countries[0].Value;
        }
    }

    /// <summary>
    /// Shared by loading from the request and by applying a CA data set. The flags let the CA path
    /// keep titles and secondary document already in the form. A null applicant clears the text
    /// fields, and list fields then fall back to the first country, Passport and the first gender.
    /// </summary>
    private void InitApplicantData(Applicant a, bool ignoreTitles = false, bool ignoreSecondaryDocument = false)
    {
        if (!ignoreTitles)
        {
            TitleBefore = a?.TitleBefore;
            TitleAfter = a?.TitleAfter;
        }
        FirstName = a?.FirstName;
        LastName = a?.LastName;
        // This goes through the PrimaryDocumentIssuer setter, so loading a non-"CZ" issuer can
        // show the NIA block and reset its fields.
        PrimaryDocumentIssuer = a?.PrimaryIdentificationDocument?.IssuingCountry ?? Countries.First().Value;
        PrimaryDocumentNumber = a?.PrimaryIdentificationDocument?.Value;
        SelectedPrimaryDocument = a?.PrimaryIdentificationDocument?.Type ?? PersonalIdentificationDocumentType.Passport;
        OtherDocuments = a?.OtherDocuments;
        BirthNumber = a?.BirthNumber;
        if (!ignoreSecondaryDocument)
        {
            SecondaryDocument = a?.SecondaryIdentificationDocument;
        }
        Street = a?.Address?.Street;
        HouseNumber = a?.Address?.HouseNumber;
        City = a?.Address?.City;
        ZipCode = a?.Address?.PostalCode;
        Country = a?.Address?.Country ?? Countries.First().Value;

        Email = a?.Email;
        PhoneNumber = a?.Phone;
        SelectedGender = a?.Sex ?? Genders.First().Value;
    }

    /// <summary>
    /// Revalidates the five AOB fields by assigning each to itself, which works because
    /// SetPropertyWithVal validates even unchanged values.
    /// </summary>
    private void RefreshAobValidation()
    {
        // disable all validations, keeping the errors found so far
        if (AobDataAreExpanded)
        {
            // The field is cleared directly, not through ValidationsEnabled, so existing errors
            // stay in _errors. When the expander is open, this block and the matching one below
            // leave _validationsEnabled true whatever it was before.
            _validationsEnabled = false;
        }

        // manually validate all properties - if there are some invalid ones, there is no way to quit from AOB expander,
        // because validation will not allow it.
        AobName = AobName;
        AobSurname = AobSurname;
        AobFullAddress = AobFullAddress;
        AobPidType = AobPidType;
        AobPidNumber = AobPidNumber;

        if (AobDataAreExpanded)
        {
            _validationsEnabled = true;
        }
    }

    /// <summary>
    /// Follows the same pattern as RefreshAobValidation. Only NiaDocumentNumber goes through
    /// SetPropertyWithVal, so the type and issuer reassignments raise no validation and do not mark
    /// FormDataChanged.
    /// </summary>
    private void RefreshNiaValidation()
    {
        if (NiaDataAreVisible)
        {
            _validationsEnabled = false;
        }

        SelectedNiaDocument = SelectedNiaDocument;
        NiaDocumentIssuer = NiaDocumentIssuer;
        NiaDocumentNumber = NiaDocumentNumber;

        if (NiaDataAreVisible)
        {
            _validationsEnabled = true;
        }
    }

    /// <summary>
    /// Turning validation off also discards every stored error. Turning it on keeps the errors and
    /// does not revalidate anything.
    /// </summary>
    public bool ValidationsEnabled
    {
        get => _validationsEnabled;
        set
        {
            _validationsEnabled = value;
            if (!value)
            {
                _errors.Clear();
            }
        }
    }

    /// <summary>
    /// Revalidates the whole form by clearing _errors and assigning each public settable property
    /// its current value.
    /// </summary>
    private void ValidateAll()
    {
        if (!ValidationsEnabled)
        {
            return;
        }

        // Turned off so that the reassignment loop does not set FormDataChanged, and restored
        // afterwards. An exception thrown by a setter would leave it false.
        IsEditedByUser = false;
        _errors.Clear();
        // The loop covers every public property with a public setter, including lists and flags.
        // Setters with side effects run too: the AOB and NIA refreshes, the PSD2 role check, and
        // the issuer logic, which does not reset NIA data because the value is unchanged. Request
        // and NiaDocumentTypes have private setters, so they are skipped.
        foreach (PropertyInfo pi in _properties.Values)
        {
            pi.SetValue(this, pi.GetValue(this));
        }
        IsEditedByUser = true;
    }

    public bool HasErrors => _errors.Count > 0;

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    /// <summary>
    /// Returns an empty array for a null or empty name or an unknown property. Otherwise it returns
    /// a one-element array, because only one message is stored per property.
    /// </summary>
    public IEnumerable GetErrors(string propertyName)
    {
        return propertyName.IsNullOrEmpty() || !_errors.TryGetValue(propertyName, out string error)
            ? Array.Empty<string>()
            : (IEnumerable)new[] { error };
    }

    /// <summary>
    /// Built once per type. It maps each public property that has a public setter to its
    /// PropertyInfo for ValidateAll.
    /// </summary>
    private static readonly Dictionary<string, PropertyInfo> _properties = typeof(ApplicantDataViewModel).GetProperties()
        .Where(x => x.GetSetMethod() is not null)
        .Select(x => (x.Name, x))
        .ToDictionary();

    /// <summary>
    /// Shows one shared error on all four role checkboxes when none is ticked, and clears it from
    /// all four as soon as any is ticked. Nothing is checked while validation is off or PSD2 is
    /// hidden.
    /// </summary>
    private void ValidatePsd2Roles()
    {
        if (!ValidationsEnabled || !Psd2IsVisible)
        {
            return;
        }

        if (!Psd2PspAi && !Psd2PspAs && !Psd2PspIc && !Psd2PspPi)
        {
            _errors[nameof(Psd2PspAi)] = _stringLocalizer["FillData_Error_AtLeastOnePsd2RoleMustBeSelected"];
            _errors[nameof(Psd2PspAs)] = _stringLocalizer["FillData_Error_AtLeastOnePsd2RoleMustBeSelected"];
            _errors[nameof(Psd2PspIc)] = _stringLocalizer["FillData_Error_AtLeastOnePsd2RoleMustBeSelected"];
            _errors[nameof(Psd2PspPi)] = _stringLocalizer["FillData_Error_AtLeastOnePsd2RoleMustBeSelected"];
        }
        else
        {
            _errors.Remove(nameof(Psd2PspAi));
            _errors.Remove(nameof(Psd2PspAs));
            _errors.Remove(nameof(Psd2PspIc));
            _errors.Remove(nameof(Psd2PspPi));
        }
    }

    /// <summary>
    /// The number is checked first, and `??` moves on to the issuing country only when that check
    /// returns null. The PID counts as filled when the resulting message is null or empty.
    /// </summary>
    private bool CheckIfPidIsFilled()
    {
        return (_v.ValidatePidValue(PrimaryDocumentNumber, true) ??
                _v.ValidatePidIssuingCountry(PrimaryDocumentIssuer, true)).IsNullOrEmpty();
    }
    /// <summary>
    /// Returns the CA data sets for the current primary document, or null after telling the
    /// operator nothing was found or the lookup failed. The using declaration closes the wait
    /// dialog only when the method ends, after any info or error dialog has been dismissed.
    /// </summary>
    private async Task<IReadOnlyList<Applicant>> GetApplicantDataAsync()
    {
        using IDisposableDialog dlg = await _dialogManager.ShowDisposableWaitDialogAsync(
            _stringLocalizer["PleaseWait"],
            _stringLocalizer["ApplicantDataViewModel_GetApplicantDataFromCaAsync_DownloadingDataFromCa"]
        );

        try
        {
            IReadOnlyList<Applicant> caResponse = await _caService.GetApplicantInfoFromCaAsync(new PersonalIdentificationDocument
            {
                IssuingCountry = PrimaryDocumentIssuer,
                Value = PrimaryDocumentNumber,
                Type = SelectedPrimaryDocument.OrThrow()
            });

            // An empty result is reported as not found and turned into null, so the caller needs
            // only one check.
            if (caResponse.Count == 0)
            {
                _logger.LogInformation("Request {CaRequestId} | No data found for the given document", Request.MasterRequestCaId);

                await _dialogManager.ShowInfoDialogAsync(_stringLocalizer["NotFound"],
                    _stringLocalizer["ApplicantDataViewModel_GetApplicantDataFromCaAsync_NoApplicantForGivenDocumentIdFound"],
                    _stringLocalizer["OK"]
                );
                return null;
            }
            return caResponse;
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Request {CaRequestId} | Error while getting applicant data from CA", Request.MasterRequestCaId);
            await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"],
                _stringLocalizer["ApplicantDataViewModel_GetApplicantDataFromCaAsync_ErrorWhileDownloadingDataFromCa", e.Message],
                _stringLocalizer["OK"]
            );
            return null;
        }
    }
    /// <summary>
    /// Shows the PID dialog prefilled with the current document. If the operator confirms, the
    /// entered values are written into the form through the setters, which validate them and can
    /// show or reset the NIA block. It returns false only when the dialog is cancelled.
    /// </summary>
    private async Task<bool> HandlePidFilling()
    {
        PersonalIdentificationDocument result = await _dialogManager.ShowFillPidDataForLoadingApplicantDataFromCaAsync(new PersonalIdentificationDocument
        {
            IssuingCountry = PrimaryDocumentIssuer,
            Value = PrimaryDocumentNumber,
            Type = SelectedPrimaryDocument.OrThrow()
        });

        if (result is null)
        {
            _logger.LogInformation("Request {CaRequestId} | User canceled PID data filling", Request.MasterRequestCaId);
            return false;
        }

        PrimaryDocumentIssuer = result.IssuingCountry;
        PrimaryDocumentNumber = result.Value;
        SelectedPrimaryDocument = result.Type;
        return true;
    }
}
