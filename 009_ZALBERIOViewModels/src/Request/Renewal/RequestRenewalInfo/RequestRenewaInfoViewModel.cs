/*
 * View model for the renewal-details step of a certificate request. InitAsync loads the request by
 * id, marks it as being corrected and persists it. If the CA request id or pay parent is missing,
 * it fetches them behind one wait dialog. It then copies the stored renewal values into bindable
 * properties. Every property setter goes through the overridden SetProperty, which only acts once
 * ValidationsEnabled is set at the end of loading: it then resets the request's State to Step207
 * and validates four of the fields. GoNextAsync refuses to continue while errors exist, writes the
 * edited values back when the request is earlier than Step208, and navigates to the route the
 * request service returns.
 */
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.Models;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Guard;
using Microsoft.Extensions.Logging;
using ZALBERIO.Abstractions.UI;
using ValleTra.Abstractions.Localization;
using ValleTra.Abstractions.Dialogs;

namespace ZALBERIO.ViewModels.Request.Renewal.RequestRenewalInfo;

public class RequestRenewaInfoViewModel : ObservableObject, INotifyDataErrorInfo
{
    private readonly ILogger<RequestRenewaInfoViewModel> _logger;
    private readonly IRequestService _requestService;
    private readonly IViewNavigator _viewNavigator;
    private readonly DorteLorService _caService;
    private readonly ITalnevoDialogManager _dialogManager;
    private readonly IOperatorEnteredValuesValidator _validator;
    private readonly IStringLocalizer _stringLocalizer;

    /// <summary>
    /// Holds at most one message per property name. HasErrors is true while any entry exists, which
    /// blocks GoNextAsync.
    /// </summary>
    private readonly Dictionary<string, string> _errors = new();

    private RequestModel? _request;
    private string? _challengePasswrod;
    private string? _previousMasterCertSn;
    private string? _previousSlaveCertSn;

    private bool _canEditSerialNumbers;
    private string? _signingCertSn;
    private DateTime _requestAcceptanceTime;
    /// <summary>
    /// The hour, minute and second are edited separately from the date. GoNextAsync recombines them
    /// with the date part of RequestAcceptanceTime.
    /// </summary>
    private int _requestAcceptanceTime_hh;
    private int _requestAcceptanceTime_mm;
    private int _requestAcceptanceTime_ss;
    private string? _phoneNumber;
    private LocalizableValue<bool?>? _requestIkMpsv;

    private bool _sendZip;

    private bool _payParentNotFound;
    private string? _payParentError;

    /// <summary>
    /// Designer-only constructor. It wires no services or commands.
    /// </summary>
    public RequestRenewaInfoViewModel()
    {
        ThrowHelper.EnsureDesignTime();
    }

    public RequestRenewaInfoViewModel(
        ILogger<RequestRenewaInfoViewModel> logger,
        IRequestService requestService,
        IViewNavigator viewNavigator,
        DorteLorService caService,
        ITalnevoDialogManager dialogManager,
        IOperatorEnteredValuesValidator validator,
        IStringLocalizer stringLocalizer)
    {
        _logger = logger;
        _requestService = requestService;
        _viewNavigator = viewNavigator;
        _caService = caService;
        _dialogManager = dialogManager;
        _validator = validator;
        _stringLocalizer = stringLocalizer;

        GoNextCommand = new AsyncRelayCommand(GoNextAsync);
        GoBackCommand = new RelayCommand(GoBack);

        // The MPSV choice starts at the first entry of MpsvValues; InitUnsafeAsync replaces it with
        // the stored choice when the request has one.
        MpsvValues = LocalizableValue.FromNullableBool(LocalizableValue.RESX_PREFIX_MPSV);
        // MpsvValues is built before this line, so index 0 exists whenever FromNullableBool
        // returns at least one entry.
        _requestIkMpsv = MpsvValues[0];
    }

    public RequestModel? Request { get => _request; set => SetProperty(ref _request, value); }
    public string? ChallengePassword { get => _challengePasswrod; set => SetProperty(ref _challengePasswrod, value); }

    public string? PreviousMasterCertSn { get => _previousMasterCertSn; set => SetProperty(ref _previousMasterCertSn, value); }
    public string? PreviousSlaveCertSn { get => _previousSlaveCertSn; set => SetProperty(ref _previousSlaveCertSn, value); }
    public bool CanEditSerialNumbers { get => _canEditSerialNumbers; set => SetProperty(ref _canEditSerialNumbers, value); }
    public string? SigningCertSn { get => _signingCertSn; set => SetProperty(ref _signingCertSn, value); }
    public DateTime RequestAcceptanceTime { get => _requestAcceptanceTime; set => SetProperty(ref _requestAcceptanceTime, value); }
    public int RequestAcceptanceTime_hh { get => _requestAcceptanceTime_hh; set => SetProperty(ref _requestAcceptanceTime_hh, value); }
    public int RequestAcceptanceTime_mm { get => _requestAcceptanceTime_mm; set => SetProperty(ref _requestAcceptanceTime_mm, value); }
    public int RequestAcceptanceTime_ss { get => _requestAcceptanceTime_ss; set => SetProperty(ref _requestAcceptanceTime_ss, value); }
    public string? PhoneNumber { get => _phoneNumber; set => SetProperty(ref _phoneNumber, value); }
    public LocalizableValue<bool?>[] MpsvValues { get; set; }
    public LocalizableValue<bool?>? RequestIkMpsv { get => _requestIkMpsv; set => SetProperty(ref _requestIkMpsv, value); }
    public bool SendZip { get => _sendZip; set => SetProperty(ref _sendZip, value); }
    public bool PayParentNotFound { get => _payParentNotFound; set => SetProperty(ref _payParentNotFound, value); }
    public string? PayParentError { get => _payParentError; set => SetProperty(ref _payParentError, value); }

    public ICommand GoNextCommand { get; set; }
    public ICommand GoBackCommand { get; set; }

    /// <summary>
    /// Stays false during construction and loading, so the initial assignments neither validate nor
    /// touch Request.State.
    /// </summary>
    public bool ValidationsEnabled { get; set; }

    public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;
    public bool HasErrors => _errors.Count > 0;

    /// <summary>
    /// Any exception from loading is logged without the exception object, shown in a detail dialog,
    /// and followed by navigation home.
    /// </summary>
    public async Task InitAsync(int requestId)
    {
        try
        {
            await InitUnsafeAsync(requestId);
        }
        catch (System.Exception ex)
        {
            _logger.LogError(
                "Error initializing view model for request with internal id {RequestId}",
                requestId
            );

            await _dialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["RequestRenewaInfoViewModel_InitAsync_InitError"]);
            NavHome();
        }
    }

    private async Task InitUnsafeAsync(int requestId)
    {
        _logger.LogInformation(
            "Initializing view model for request with internal id {RequestId}",
            requestId
        );

        Request = await _requestService.GetRequestAsync(requestId);
        // This early return happens before the try/finally, so ValidationsEnabled stays false in
        // the not-found case.
        if (Request == null)
        {
            _logger.LogError(
                "Request with internal id {RequestId} not found",
                requestId
            );

            await _dialogManager.ShowRequestNotFoundDialogAsync(requestId);
            NavHome();

            return;
        }

        // The correction state is persisted before any CA call, so it is saved even if the later
        // steps throw.
        Request.ActualState = RequestStep.Step207_Correction;
        await _requestService.UpdateRequestAsync(Request);

        // The wait dialog is created lazily and shared by the CA-id and pay-parent phases. The
        // finally block disposes it.
        IWaitDialog? dialog = null;
        try
        {
            // The CA request id is obtained only when missing, and the QSCD auto-detection runs
            // only in that same case, after the id call.
            if (Request.MasterRequestCaId.IsNullOrEmpty())
            {
                dialog = await _dialogManager.ShowDisposableWaitDialogAsync(x =>
                {
                    x.Title = _stringLocalizer["PleaseWait"];
                    x.Message = _stringLocalizer["CertificateRequestValidationViewModel_InitAsync_RequestingCaRequestId"];
                });

                await _caService.ObtainRequestIdAsync(Request);

                await _caService.TryAutoSpecifyQscdAsync(Request);
            }

            // The pay parent is looked up only when none is selected yet, so re-entering the step
            // keeps an earlier choice.
            if (Request.SelectedPayParent == null)
            {
                if (dialog == null)
                {
                    dialog = await _dialogManager.ShowDisposableWaitDialogAsync(x => x.Title = _stringLocalizer["PleaseWait"]);
                }

                dialog.Message = _stringLocalizer["RequestRenewaInfoViewModel_InitUnsafeAsync_DownloadingPayParentDetails"];
                var payParents = await _caService.GetPayParentsAsync(Request);
                // When nothing is available, the request is flagged and an error text is built. If
                // the previous certificate's pay parent is in the unavailable list, the text
                // includes its id, name, error code and message. Otherwise it is a generic text,
                // with "0" used when the stored id is null.
                if (payParents.AvailablePayParents.Count == 0)
                {
                    _logger.LogError(
                        "Request {CaRequestId} | Could not get pay parent for renewal request",
                        Request.MasterRequestCaId
                    );

                    PayParentNotFound = true;

                    var unavailablePayParent = payParents.UnavailablePayParents.FirstOrDefault(x => x.PayParentId == Request.PayParentIdFromRequest);
                    if (unavailablePayParent != null)
                    {
                        _logger.LogError(
                            "Request {CaRequestId} | PayParent from previous certificate cannot be used for renewal, PP detail: {PayParent}",
                            Request.MasterRequestCaId,
                            unavailablePayParent.ToJson()
                        );

                        PayParentError = _stringLocalizer["RequestRenewaInfoViewModel_InitUnsafeAsync_RenewalRequestCannotBeIssuedOnPayParentWithId", unavailablePayParent.PayParentId, unavailablePayParent.Name, unavailablePayParent.ErrorCode, unavailablePayParent.ErrorMessage];
                    }
                    else
                    {
                        PayParentError = _stringLocalizer["RequestRenewaInfoViewModel_InitUnsafeAsync_CouldNotFindPayParentWithId", Request.PayParentIdFromRequest ?? "0"];
                    }
                }
                // Several candidates only cause a warning. DefaultPayParent wins when present;
                // otherwise the first available one is used.
                if (payParents.AvailablePayParents.Count > 1)
                {
                    _logger.LogWarning(
                        "Request {CaRequestId} | More than one payparent available for renewal request, selecting first available pay parent ({PayParentId})",
                        Request.MasterRequestCaId,
                        payParents.DefaultPayParent ?? payParents.AvailablePayParents.First()
                    );
                }
                // When the lookup failed, SelectedPayParent stays null.
                if (!PayParentNotFound)
                {
                    Request.SelectedPayParent = payParents.DefaultPayParent ?? payParents.AvailablePayParents.First();
                }

            }

            // Ensures renewal data exists, so the reads below and the null check in GoNextAsync
            // find an object.
            Request.CertificateRenewal ??= new();

            ChallengePassword = Request.AdditionalCertificateInfo?.RevocationPassword;
            PreviousMasterCertSn = Request.CertificateRenewal.RenewingCertificateSerialNumber;
            PreviousSlaveCertSn = Request.CertificateRenewal.RenewingCertificateSerialNumber2;
            SigningCertSn = Request.CertificateRenewal.SigningCertificateSerialNumber;
            // A missing stored time falls back to the current local time. For example, 14:05:09
            // splits into hh 14, mm 5 and ss 9.
            RequestAcceptanceTime = Request.CertificateRenewal.RequestAcceptanceTime ?? DateTime.Now;
            RequestAcceptanceTime_hh = RequestAcceptanceTime.Hour;
            RequestAcceptanceTime_mm = RequestAcceptanceTime.Minute;
            RequestAcceptanceTime_ss = RequestAcceptanceTime.Second;
            PhoneNumber = Request.ApplicantInfo?.Phone;
            if (Request.AdditionalCertificateInfo is { } storedInfo)
            {
                // First throws if the stored value matches no entry in MpsvValues. InitAsync
                // catches that, shows the error and navigates home.
                RequestIkMpsv = MpsvValues.First(x => x.Value == storedInfo.ActualRequestMpsv);
            }

            // AsZip and AsZipEncrypted map to true and any other stored type maps to false. With
            // no stored type, zip delivery defaults to true.
            if (Request.AdditionalCertificateInfo?.CertSendType is { } certSendType)
            {
                SendZip = certSendType is CertSend.AsZip or CertSend.AsZipEncrypted;
            }
            else
            {
                SendZip = true;
            }
        }
        finally
        {
            // Validation is enabled in the finally block, even when loading throws part way.
            ValidationsEnabled = true;
            dialog?.Dispose();
        }
    }

    private async Task GoNextAsync()
    {
        // Only properties set after validation was enabled are in _errors, so values loaded during
        // init do not block until they are edited.
        if (HasErrors)
        {
            return;
        }

        try
        {
            // Request! assumes InitAsync found the request.
            if (Request!.CertificateRenewal is not {} cr)
            {
                _logger.LogError(
                    "Request {CaRequestId} | Certificate renewal data not found",
                    Request.MasterRequestCaId
                );

                await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["RequestRenewaInfoViewModel_GoNextAsync_CouldNotLoadRenewalRequestDetails"]);
                NavHome();

                return;
            }

            string? nextRoute = null;
            // Any edit resets State to Step207 through SetProperty, so an edited form always lands
            // in this branch. At Step208 or later with no edits, nothing is written and the
            // step-300 route is used.
            if ((int)Request.State < (int)RequestStep.Step208_RenewalInfo_Checked)
            {
                Request.ActualState = RequestStep.Step208_RenewalInfo_Checked;
                cr.RenewingCertificateSerialNumber = PreviousMasterCertSn;
                cr.RenewingCertificateSerialNumber2 = PreviousSlaveCertSn;
                cr.SigningCertificateSerialNumber = SigningCertSn;
                // Recombines the date with the separate time parts: hh 9, mm 30 and ss 0 give
                // 09:30:00 on the stored day. A part out of range, such as hh 24, makes the
                // DateTime constructor throw, and the catch below shows the error.
                cr.RequestAcceptanceTime = new DateTime(RequestAcceptanceTime.Year, RequestAcceptanceTime.Month, RequestAcceptanceTime.Day, RequestAcceptanceTime_hh, RequestAcceptanceTime_mm, RequestAcceptanceTime_ss);
                // Creates AdditionalCertificateInfo and attaches it to the request when absent.
                var eInfo = Request.AdditionalCertificateInfo ?? (Request.AdditionalCertificateInfo = new AdditionalCertificateInfo());
                eInfo.RevocationPassword = ChallengePassword;
                eInfo.ActualRequestMpsv = RequestIkMpsv?.Value;
                // A stored AsZipEncrypted value is kept while zip delivery stays selected.
                eInfo.CertSendType = SendZip
                    ? (eInfo.CertSendType == CertSend.AsZipEncrypted ? CertSend.AsZipEncrypted : CertSend.AsZip)
                    : CertSend.AsPlain;
                Request.ActualState = RequestStep.Step208_RenewalInfo_Checked;

                // A null route from AdvanceRequestAsync falls through to the fallback below.
                nextRoute = await _requestService.AdvanceRequestAsync(Request);
            }

            if (nextRoute == null)
            {
                // Falls back to the route of Step300, then to the request home page.
                nextRoute = _requestService.GetStepRoute(Request, RequestStep.Step300_IkRequestToCaSent) ?? Routes.Request.Home();
            }

            _viewNavigator.NavigateTo(nextRoute);
        }
        catch (System.Exception ex)
        {
            _logger.LogError(
                ex,
                "Request {CaRequestId} | Error advancing request",
                Request!.MasterRequestCaId
            );

            await _dialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["RequestRenewaInfoViewModel_GoNextAsync_ErrorWhileGoingToNextStep"]);
        }
    }

    /// <summary>
    /// async void so the method fits RelayCommand's Action. Errors from route lookup and navigation
    /// are caught and shown in a dialog.
    /// </summary>
    private async void GoBack()
    {
        try
        {
            _logger.LogInformation(
                "Request {CaRequestId} | Going back",
                Request!.MasterRequestCaId
            );

            var route = _requestService.GetPreviousRoute(Request) ?? Routes.Request.Home();
            _viewNavigator.NavigateTo(route);
        }
        catch (System.Exception ex)
        {
            _logger.LogError(
                ex,
                "Request {CaRequestId} | Error going back",
                Request!.MasterRequestCaId
            );

            await _dialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["RequestRenewaInfoViewModel_GoBack_ErrorWhileGoingBack"]);
        }
    }

    private void NavHome()
    {
        _viewNavigator.NavigateTo(Routes.Request.Home());
    }

    /// <summary>
    /// Returns a one-element array with the stored message, or an empty sequence for a null or
    /// unknown name.
    /// </summary>
    public IEnumerable GetErrors(string? propertyName) => (propertyName != null && _errors.TryGetValue(propertyName, out var error))
        ? new[] { error }
        : Enumerable.Empty<string>();

    /// <summary>
    /// Only four property names are validated; any other returns before ErrorsChanged is raised.
    /// The hour, minute and second fields are not checked here.
    /// </summary>
    private void ValidateProperty<T>(T value, string? propertyName)
    {
        string? error;

        switch (propertyName)
        {
            case nameof(ChallengePassword):
                error = _validator.ValidateChallengePassword(value as string, false);
                break;
            case nameof(PreviousMasterCertSn):
                error = _validator.ValidateCertificateSerialNumber(value as string, true);
                break;
            case nameof(PreviousSlaveCertSn):
                // The flag passed for the slave serial number is true only while the request has
                // slave requests. It is false when Request is null.
                error = _validator.ValidateCertificateSerialNumber(value as string, Request?.SlaveRequests.Count > 0);
                break;
            case nameof(RequestAcceptanceTime):
                error = _validator.ValidateRequestAcceptanceTime(value as DateTime?);
                break;
            default:
                return;
        }

        if (error != null)
        {
            // A new message replaces the previous one. ErrorsChanged is raised even when the
            // message is unchanged.
            _errors[propertyName!] = error;
        }
        else
        {
            _errors.Remove(propertyName!);
        }

        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Hides the toolkit's SetProperty for every setter in this class, including Request and
    /// PayParentNotFound. When enabled, each set resets State to Step207, even one with an
    /// unchanged value. Validation runs on newValue before the field is assigned.
    /// </summary>
    protected new bool SetProperty<T>([NotNullIfNotNull(nameof(newValue))] ref T field, T newValue, [CallerMemberName] string? propertyName = null)
    {
        if (ValidationsEnabled)
        {
            if (Request is { } r)
            {
                r.State = RequestStep.Step207_Correction;
            }
            ValidateProperty(newValue, propertyName);
        }

        return base.SetProperty(ref field, newValue, propertyName);
    }
}
