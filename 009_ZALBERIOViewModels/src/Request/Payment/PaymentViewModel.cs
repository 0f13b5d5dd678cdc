/*
 * Drives the payment step of a request: choosing a payment type and editing billing details for a
 * firm and its address. InitAsync loads the request by id, sets its ActualState, saves it and
 * copies either its organization info or the selected pay parent's billing data into the editable
 * fields while validation is paused. Each text setter then checks its value with
 * IOperatorEnteredValuesValidator and reports the result through INotifyDataErrorInfo, keeping at
 * most one message per property. GoNext checks all text fields, writes them back into the
 * request's organization and address, saves, advances the request and navigates to the returned
 * route; GoBack navigates to the previous route. The country choices are read from a data file,
 * one entry per line.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ELRIVO;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.PayParent;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Request.Validation;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ValleTra.Abstractions.Navigation;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Input;

namespace ZALBERIO.ViewModels.Request.Payment;

public class PaymentViewModel : ObservableObject, INotifyDataErrorInfo
{
    /// <summary>
    /// One error message per property name; HasErrors is simply whether this holds any entry.
    /// </summary>
    private readonly Dictionary<string, string> _errors = [];
    private readonly IFileProvider _fileProvider;
    private readonly ILogger<CertificateRequestValidationViewModel> _logger;
    private readonly IStringLocalizer _stringLocalizer;
    private readonly IViewNavigator _viewNavigator;
    private readonly ITalnevoDialogManager _dialogManager;
    private readonly IRequestService _requestService;
    private readonly IOperatorEnteredValuesValidator _validator;
    private RequestModel _request;
    private PaymentType _payment;
    private string _firmName;
    private string _organizationIdentifier;
    private string _vatNumber;
    private string _street;
    private string _streetNumber;
    private string _city;
    private string _postalCode;
    private LocalizableValue<string> _country;
    private bool _canEditRequest;
    /// <summary>
    /// Starts enabled, so setting a field validates it unless InitProperties has paused validation.
    /// </summary>
    private bool _validationsEnabled = true;

    /// <summary>
    /// Design-time constructor: builds a sample request with a company billing type and a pay
    /// parent carrying sample billing data, then fills the fields from it through InitProperties.
    /// </summary>
    public PaymentViewModel()
    {
        ThrowHelper.EnsureDesignTime();

        var designTimeBillingData = new PayParentBillingData(
            "Firm Name", "Complement", "Organization identifier", "vat", "Street", "Number", "City", "CZ", "PostalCode");

        Request = new RequestModel()
        {
            MasterRequest = new CertificateRequestModel(string.Empty, CertificateBillingType.Company)
            {
                KeyInfo = null,
                RequestInfo = new UnsentCaRequest(string.Empty)
            },

            SelectedPayParent = new AvailablePayParent(
                payParentId: "payParentId",
                name: "Name",
                operatorInstructions: "instructions",
                price: new PriceInfo(
                    Currency: "czk",
                    CurrencySymbol: "czk",
                    Amount: "1000",
                    AmountWithVat: "1020",
                    WithVat: true),
                billingData: designTimeBillingData,
                optionals: new PayParentOptionals(false, false, false, false, false, false),
                availableHardware: new SaleHardwareList([]))
        };

        Countries = LocalizableValue.FromStrings(["CZ", "SK", "GB"], "Country_");

        InitCommands();
        InitProperties();
    }

    public PaymentViewModel(
        IFileProvider fileProvider,
        ILogger<CertificateRequestValidationViewModel> logger,
        IStringLocalizer stringLocalizer,
        IViewNavigator viewNavigator,
        ITalnevoDialogManager dialogManager,
        IRequestService requestService,
        IOperatorEnteredValuesValidator validator,
        IOptions<UserInputMaxLengthLimitOptions> inputLimitsOptions)
    {
        _fileProvider = fileProvider;
        _logger = logger;
        _stringLocalizer = stringLocalizer;
        _viewNavigator = viewNavigator;
        _dialogManager = dialogManager;
        _requestService = requestService;
        _validator = validator;

        var countriesData = _fileProvider.ReadFile(KnownDataFile.Countries);
        // Line endings are normalized before splitting and empty lines are dropped; for example
        // "CZ\r\nSK\n\n" gives ["CZ", "SK"].
        var countries = Encoding.UTF8.GetString(countriesData).ReplaceLineEndings().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        Countries = LocalizableValue.FromStrings(countries, "Country_");
        InputLimitsOptions = inputLimitsOptions.Value;

        InitCommands();
    }

    public UserInputMaxLengthLimitOptions InputLimitsOptions { get; }
    public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;

    public bool HasErrors => _errors.Count != 0;

    /// <summary>
    /// Turning validation off clears all errors at once and raises ErrorsChanged with a null
    /// property name; turning it back on does not recheck anything until a field is set again or
    /// IsValid runs.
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
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(null));
            }
        }
    }

    public LocalizableValue<string>[] Countries { get; }

    public RequestModel Request
    {
        get => _request;
        set => SetProperty(ref _request, value);
    }

    public PaymentType Payment
    {
        get => _payment;
        set => SetProperty(ref _payment, value);
    }

    /// <summary>
    /// Each text setter below validates on every assignment, even when the value is unchanged.
    /// </summary>
    public string? FirmName
    {
        get => _firmName;
        set => SetPropertyWithValidation(ref _firmName, value);
    }

    public string? OrganizationIdentifier
    {
        get => _organizationIdentifier;
        set => SetPropertyWithValidation(ref _organizationIdentifier, value);
    }

    public string? VatNumber
    {
        get => _vatNumber;
        set => SetPropertyWithValidation(ref _vatNumber, value);
    }

    public string? Street
    {
        get => _street;
        set => SetPropertyWithValidation(ref _street, value);
    }

    public string? StreetNumber
    {
        get => _streetNumber;
        set => SetPropertyWithValidation(ref _streetNumber, value);
    }

    public string? City
    {
        get => _city;
        set => SetPropertyWithValidation(ref _city, value);
    }

    public string? PostalCode
    {
        get => _postalCode;
        set => SetPropertyWithValidation(ref _postalCode, value);
    }

    /// <summary>
    /// Country is stored without validation, and IsValid does not check it.
    /// </summary>
    public LocalizableValue<string> Country
    {
        get => _country;
        set => SetProperty(ref _country, value);
    }

    public bool CanEditRequest
    {
        get => _canEditRequest;
        set => SetProperty(ref _canEditRequest, value);
    }

    public ICommand PaymentChangedCommand { get; set; } = null!;
    public ICommand GoBackCommand { get; set; } = null!;
    public ICommand GoNextCommand { get; set; } = null!;

    private void InitCommands()
    {
        PaymentChangedCommand = new RelayCommand<PaymentType>(OnPaymentChanged);
        GoBackCommand = new AsyncRelayCommand(GoBackAsync);
        GoNextCommand = new AsyncRelayCommand(GoNextAsync);
    }

    private void OnPaymentChanged(PaymentType option) => Payment = option;

    /// <summary>
    /// On failure the request is left as it is; only a log entry and an error dialog result.
    /// </summary>
    private async Task GoBackAsync()
    {
        try
        {
            string requestRoute = _requestService.GetPreviousRoute(Request);
            _viewNavigator.NavigateTo(requestRoute);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Request {CaRequestId} | Error occured while going back from PaymentView", Request.MasterRequest.RequestInfo.CaRequestId);
            await _dialogManager.ShowErrorDialogAsync(
                _stringLocalizer["Error"],
                _stringLocalizer["Navigation_GoBack_ErrorMessage", ex.Message],
                _stringLocalizer["OK"]);
        }
    }

    private async Task GoNextAsync()
    {
        try
        {
            // When validation fails nothing is saved; the messages reach the view through
            // GetErrors and ErrorsChanged.
            if (!IsValid())
            {
                return;
            }

            // The edited fields are written into the request and saved before the request is
            // advanced.
            await SetProperties();
            await _requestService.AdvanceRequestAsync(Request);
            string requestRoute = await _requestService.AdvanceRequestAsync(Request);
            _viewNavigator.NavigateTo(requestRoute);
        }
        catch (Exception ex)
        {
            // On any failure the request is marked Pay_Error_Occurred and saved so that state is
            // stored before the error is logged and shown.
            Request.State = RequestStep.Pay_Error_Occurred;
            await _requestService.UpdateRequestAsync(Request);

            _logger.LogError(ex, "Request {CaRequestId} | Error occured while going next from PaymentView", Request.MasterRequest.RequestInfo.CaRequestId);
            await _dialogManager.ShowErrorDialogAsync(
                _stringLocalizer["Error"],
                _stringLocalizer["Navigation_GoNext_ErrorMessage", ex.Message],
                _stringLocalizer["OK"]);
        }
    }

    public async Task InitAsync(int requestId)
    {
        try
        {
            Request = await _requestService.GetRequestAsync(requestId);
            // Compares the enum's integer values: a state at or past Post_Saved sets ActualState
            // to Post_Saved, and any earlier state sets it to Pay_Error_Occurred.
            Request.ActualState = (int)Request.State >= (int)RequestStep.Post_Saved
                ? RequestStep.Post_Saved
                : RequestStep.Pay_Error_Occurred;
            await _requestService.UpdateRequestAsync(Request);
            InitProperties();
            // Fields are editable only while the request has not been sent.
            CanEditRequest = Request.IsNotSent;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while initializing view model");
            await _dialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["ViewInitError"]);
        }
    }

    /// <summary>
    /// Validation is paused while loaded values are copied in, so stored data shows no errors until
    /// the user edits it or presses next; pausing also clears earlier errors.
    /// </summary>
    private void InitProperties()
    {
        Payment = Request.Payment;
        ValidationsEnabled = false;

        // Organization info already on the request wins over the pay parent's billing data; a
        // missing address leaves the address fields null.
        if (Request.OrganizationInfo is not null)
        {
            var organization = Request.OrganizationInfo;
            FirmName = organization.Name;
            OrganizationIdentifier = organization.CinNumber;
            VatNumber = organization.VatNumber;
            Street = organization.Address?.Street;
            StreetNumber = organization.Address?.HouseNumber;
            City = organization.Address?.City;
            PostalCode = organization.Address?.PostalCode;
            Country = FindCountry(organization.Address?.Country);
        }
        else
        {
            var billingData = Request.SelectedPayParent.BillingData;
            FirmName = billingData.FirmName;
            OrganizationIdentifier = billingData.OrganizationIdentifier;
            VatNumber = billingData.VatNumber;
            Street = billingData.Street;
            StreetNumber = billingData.StreetNumber;
            City = billingData.City;
            PostalCode = billingData.PostalCode;
            Country = FindCountry(billingData.Country);
        }

        ValidationsEnabled = true;
    }

    private async Task SetProperties()
    {
        Request.Payment = Payment;

        // Reuses the request's existing organization and address objects when present, otherwise
        // creates them, so values not edited here are kept.
        var organization = Request.OrganizationInfo ?? new LegalEntity();
        organization.Name = FirmName!;
        organization.CinNumber = OrganizationIdentifier;
        organization.VatNumber = VatNumber;
        // The chosen country is converted with an explicit string cast and written to both the
        // organization and its address.
        organization.Country = (string)Country!;
        Request.OrganizationInfo = organization;

        var address = organization.Address ?? new Address();
        address.Street = Street;
        address.HouseNumber = StreetNumber;
        address.City = City;
        address.Country = (string)Country!;
        address.PostalCode = PostalCode;
        organization.Address = address;

        await _requestService.UpdateRequestAsync(Request);
    }

    /// <summary>
    /// Linear search by Value; a null or unmatched code falls back to the first country, and an
    /// empty country list would throw IndexOutOfRangeException.
    /// </summary>
    private LocalizableValue<string> FindCountry(string? code)
    {
        if (code is not null)
        {
            for (int i = 0; i < Countries.Length; i++)
            {
                var localizable = Countries[i];
                if (localizable.Value == code)
                {
                    return localizable;
                }
            }
        }

        return Countries[0];
    }

    /// <summary>
    /// A null property name returns no errors, so no entity-level errors are reported; otherwise
    /// the result holds at most one message.
    /// </summary>
    public IEnumerable GetErrors(string? propertyName)
    {
        if (propertyName == null || !HasErrors)
        {
            return Array.Empty<string>();
        }

        if (!_errors.TryGetValue(propertyName, out var error))
        {
            return Array.Empty<string>();
        }

        return new[] { error };
    }

    /// <summary>
    /// Checks all seven text fields again, so an error appears even for a field the user never
    /// touched; if validation is off this returns true.
    /// </summary>
    public bool IsValid()
    {
        Validate(FirmName, nameof(FirmName));
        Validate(OrganizationIdentifier, nameof(OrganizationIdentifier));
        Validate(VatNumber, nameof(VatNumber));

        Validate(Street, nameof(Street));
        Validate(StreetNumber, nameof(StreetNumber));
        Validate(City, nameof(City));
        Validate(PostalCode, nameof(PostalCode));

        return !HasErrors;
    }

    /// <summary>
    /// For every field a null or empty value counts as valid and clears any earlier error; only
    /// non-empty values go to the matching validator method. An unknown property name also yields
    /// no error.
    /// </summary>
    private void Validate(string? value, [CallerMemberName] string property = "")
    {
        if (!ValidationsEnabled)
        {
            return;
        }

        string? error = null;

        switch (property)
        {
            case nameof(FirmName):
                if (value.IsNullOrEmpty())
                {
                    break;
                }
                error = _validator.ValidateOrgName(value);
                break;
            case nameof(OrganizationIdentifier):
                if (value.IsNullOrEmpty())
                {
                    break;
                }
                error = _validator.ValidateOrgCinNumber(value);
                break;
            case nameof(VatNumber):
                if (value.IsNullOrEmpty())
                {
                    break;
                }
                error = _validator.ValidateOrgVatNumber(value);
                break;
            case nameof(Street):
                if (value.IsNullOrEmpty())
                {
                    break;
                }
                error = _validator.ValidateStreet(value);
                break;
            case nameof(StreetNumber):
                if (value.IsNullOrEmpty())
                {
                    break;
                }
                error = _validator.ValidateHouseNumber(value);
                break;
            case nameof(City):
                if (value.IsNullOrEmpty())
                {
                    break;
                }
                error = _validator.ValidateCity(value);
                break;
            case nameof(PostalCode):
                if (!value.IsNullOrEmpty())
                {
                    error = _validator.ValidatePostalCode(value);
                }
                break;
        }

        // Example: Street set to "" gives error null, so any stored Street error is removed; a
        // validator message replaces the previous one.
        if (error is null)
        {
            _errors.Remove(property);
        }
        else
        {
            _errors[property] = error;
        }

        // Raised after every check, even when the error state did not change.
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(property));
    }

    /// <summary>
    /// Validates after storing whether or not SetProperty reported a change, and returns that
    /// change flag.
    /// </summary>
    private bool SetPropertyWithValidation<T>(ref T field, T newValue, [CallerMemberName] string? propertyName = null)
    {
        bool succ = SetProperty(ref field, newValue, propertyName);

        // A LocalizableValue is validated through its string conversion; every other value is
        // validated through ToString, with null staying null.
        if (field is LocalizableValue<string> localizable)
        {
            Validate((string)localizable, propertyName!);
            return succ;
        }

        Validate(newValue?.ToString(), propertyName!);
        return succ;
    }
}
