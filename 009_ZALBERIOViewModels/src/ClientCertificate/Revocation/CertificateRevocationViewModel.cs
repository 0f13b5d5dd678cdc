/*
 * Holds the revocation form state and turns it into a navigation. Only the serial number is
 * validated through INotifyDataErrorInfo, and that check stays silent while PreventValidation is
 * true. GetCertificateAsync lifts that suppression, stops on an empty or non-digit serial number,
 * downloads the certificate through DorteLorService behind a wait dialog, checks its validity
 * window against TimeProvider, and passes the PEM, type, password and reason to the info route.
 * Any failure ends in an error dialog and leaves the view where it is.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ValleTra.Abstractions;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Guard;

namespace ZALBERIO.ViewModels.ClientCertificate.Revocation;

/// <summary>
/// View model of <see cref="Routes.ClientCertificate.CertificateRevocation"/>: the operator enters
/// the type and serial number of a client certificate, the revocation reason and the revocation
/// password. The certificate is downloaded from the CA of its type; a certificate that is still
/// valid opens <see cref="Routes.ClientCertificate.CertificateRevocationInfo"/>, where it is revoked.
/// </summary>
public class CertificateRevocationViewModel : ObservableObject, INotifyDataErrorInfo
{
    private readonly ILogger<CertificateRevocationViewModel> _logger;
    private readonly IViewNavigator _viewNavigator;
    private readonly IStringLocalizer _stringLocalizer;
    private readonly ITalnevoDialogManager _dialogManager;
    private readonly DorteLorService _caService;
    private readonly TimeProvider _timeProvider;

    /// <summary>
    /// Commercial is the preselected type until CertificateTypeChangedCommand sets another one.
    /// </summary>
    private CertificateType _certificateType = CertificateType.Commercial;
    private string? _certificateSerialNumber;
    private LocalizableValue<CertificateRevocationReason>? _revocationReason;
    private string? _passwordForRevocation;
    private bool _preventValidation = true;

    /// <summary>
    /// Design-time constructor: services and commands stay null.
    /// </summary>
    public CertificateRevocationViewModel()
    {
        ThrowHelper.EnsureDesignTime();
        InputLimitsOptions = new UserInputMaxLengthLimitOptions();
        RevocationReasons = LocalizableValue.FromEnum<CertificateRevocationReason>();
        // Preselects the first reason that FromEnum returns, the same as the runtime constructor
        // does.
        _revocationReason = RevocationReasons[0];
    }

    public CertificateRevocationViewModel(ILogger<CertificateRevocationViewModel> logger,
        IViewNavigator viewNavigator,
        IStringLocalizer stringLocalizer,
        ITalnevoDialogManager dialogManager,
        DorteLorService caService,
        TimeProvider timeProvider,
        IOptions<UserInputMaxLengthLimitOptions> inputLimitsOptions)
    {
        _logger = logger;
        _viewNavigator = viewNavigator;
        _stringLocalizer = stringLocalizer;
        _dialogManager = dialogManager;
        _caService = caService;
        _timeProvider = timeProvider;
        InputLimitsOptions = inputLimitsOptions.Value;

        // The keys follow the enum member names, e.g. "CertificateRevocationReason_KeyCompromised".
        RevocationReasons = LocalizableValue.FromEnum<CertificateRevocationReason>();
        _revocationReason = RevocationReasons[0];

        // The view passes the chosen CertificateType as the command parameter, and setting it
        // raises PropertyChanged through SetProperty.
        CertificateTypeChangedCommand = new RelayCommand<CertificateType>(x => CertificateType = x);
        GetCertificateCommand = new AsyncRelayCommand(GetCertificateAsync);
    }

    public UserInputMaxLengthLimitOptions InputLimitsOptions { get; }

    public LocalizableValue<CertificateRevocationReason>[] RevocationReasons { get; }

    public CertificateType CertificateType
    {
        get => _certificateType;
        set => SetProperty(ref _certificateType, value);
    }

    public string? CertificateSerialNumber
    {
        get => _certificateSerialNumber;
        set
        {
            SetProperty(ref _certificateSerialNumber, value);
            // ErrorsChanged is raised on every set, even when SetProperty found the value
            // unchanged, so the view asks GetErrors again after each edit.
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(CertificateSerialNumber)));
        }
    }

    public LocalizableValue<CertificateRevocationReason>? RevocationReason
    {
        get => _revocationReason;
        set => SetProperty(ref _revocationReason, value);
    }

    public string? PasswordForRevocation
    {
        get => _passwordForRevocation;
        set => SetProperty(ref _passwordForRevocation, value);
    }

    /// <summary>
    /// True until the view has loaded, so an empty form shows no errors at first.
    /// </summary>
    public bool PreventValidation
    {
        get => _preventValidation;
        set
        {
            SetProperty(ref _preventValidation, value);
            // The event names CertificateSerialNumber because its errors are the ones that depend
            // on this flag.
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(CertificateSerialNumber)));
        }
    }

    public ICommand CertificateTypeChangedCommand { get; }

    public ICommand GetCertificateCommand { get; }

    #region INotifyDataErrorInfo

    /// <summary>
    /// Recomputed from GetErrors on each read, with no cached state.
    /// </summary>
    public bool HasErrors => GetErrors(nameof(CertificateSerialNumber)).Cast<object>().Any();

    public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;

    /// <summary>
    /// Only the serial number is required; its format is checked when the certificate is asked for.
    /// </summary>
    public IEnumerable GetErrors(string? propertyName)
    {
        // With PreventValidation false and a serial number of "   ", one localized message is
        // returned. With the flag true, or for any other property name, the result is empty.
        if (!PreventValidation && propertyName == nameof(CertificateSerialNumber) && string.IsNullOrWhiteSpace(CertificateSerialNumber))
        {
            return new[] { _stringLocalizer["CertificateRevocationViewModel_GetErrors_SerialNumberCannotBeEmpty"] };
        }

        return Array.Empty<string>();
    }

    #endregion

    /// <summary>
    /// The serial number is the certificate's decimal serial number. Nothing is asked for while it
    /// is empty or holds anything but digits.
    /// </summary>
    private async Task GetCertificateAsync()
    {
        // Turning validation on first means a press on an untouched form shows the empty-serial
        // error, because this setter raises ErrorsChanged.
        PreventValidation = false;
        if (HasErrors)
        {
            return;
        }

        // HasErrors has already stopped a null or whitespace value, so the value is non-null here.
        // Surrounding spaces are trimmed before both the digit check and the download.
        var serialNumber = CertificateSerialNumber!.Trim();
        // Only '0' to '9' pass: " 12345 " is accepted as "12345", while "12 345", "-12" or a
        // hexadecimal value such as "1A" show the format error.
        if (!serialNumber.All(char.IsAsciiDigit))
        {
            await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"],
                _stringLocalizer["CertificateRevocationViewModel_GetCertificateAsync_ValueHasInvalidFormat"], _stringLocalizer["OK"]);
            return;
        }

        TalnevoCertificate certificate;
        try
        {
            // The using declaration closes the wait dialog when the try block is left, on success
            // or on an exception, so it is gone before the error dialog or the time check.
            using var waitDialog = await _dialogManager.ShowDisposableWaitDialogAsync(x =>
            {
                x.Title = _stringLocalizer["PleaseWait"];
                x.Message = _stringLocalizer["CertificateRevocationViewModel_GetCertificateAsync_DownloadingCertificateDetails"];
            });

            certificate = await _caService.GetCertificateAsync(serialNumber, CertificateType);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Certificate with serial number {SerialNumber} ({CertificateType}) could not be downloaded", serialNumber, CertificateType);
            // The message is assembled from three localized parts, with the serial number and the
            // type name in bold. The type name key is built from the enum member, e.g.
            // "CertificateRevocationView_CertificateType_Commercial".
            await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["OK"],
                (StyleableString)_stringLocalizer["CertificateRevocationViewModel_GetCertificateAsync_CertificateNotFound_part1"],
                new StyleableString(serialNumber, StyleableString.FontWeight.Bold),
                (StyleableString)_stringLocalizer["CertificateRevocationViewModel_GetCertificateAsync_CertificateNotFound_part2"],
                new StyleableString(_stringLocalizer[$"CertificateRevocationView_CertificateType_{CertificateType}"], StyleableString.FontWeight.Bold),
                (StyleableString)_stringLocalizer["CertificateRevocationViewModel_GetCertificateAsync_CertificateNotFound_part3"]);
            return;
        }

        // An expired certificate, or one not yet valid, cannot be revoked.
        var now = _timeProvider.GetUtcNow();
        // Both bounds are compared in UTC and are inclusive, so a certificate whose NotAfter
        // equals the current time still passes.
        if (certificate.NotAfter.ToUniversalTime() < now || certificate.NotBefore.ToUniversalTime() > now)
        {
            _logger.LogWarning("Certificate with serial number {SerialNumber} is not time valid", serialNumber);
            await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"],
                _stringLocalizer["CertificateRevocationViewModel_GetCertificateAsync_CertificateIsNotTimeValid"], _stringLocalizer["OK"]);
            return;
        }

        // The password is passed even when it is null, and a null reason falls back to
        // NotSpecified.
        _viewNavigator.NavigateTo(Routes.ClientCertificate.CertificateRevocationInfo(
            certificate.ExportCertificatePem(),
            CertificateType,
            PasswordForRevocation,
            RevocationReason?.Value ?? CertificateRevocationReason.NotSpecified));
    }
}
