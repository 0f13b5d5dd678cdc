/*
 * Drives the email-verification step of a certificate request: it checks each unverified address
 * of the request against the CA service, sends verification requests, and exposes the outcome as
 * bindable flags and texts. InitAsync must run first, because it sets Request, which every later
 * method dereferences. It then runs one check behind a wait dialog and, if anything is still
 * unverified, either sends verifications automatically or leaves the first send to the operator's
 * command. Two thread-pool timers follow: one polls statuses at a configured interval, the other
 * counts down until resending is allowed. A single-slot semaphore keeps polling and
 * operator-triggered sends from running at the same time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Input;

using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;

using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Collections;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Guard;
using ZALBERIO.Core;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace ZALBERIO.ViewModels.Request.Validation;

public partial class CertificateEmailVerificationViewModel : ObservableObject, IDisposable
{
    private readonly ILogger<CertificateEmailVerificationViewModel> _logger;
    private readonly IRequestService _requestService;
    private readonly ITalnevoDialogManager _dialogManager;
    private readonly IStringLocalizer _stringLocalizer;
    private readonly DorteLorService _caService;
    private readonly IOptionsMonitor<AppOptions> _appOptions;
    private readonly IOptionsMonitor<Features> _features;
    /// <summary>
    /// One-slot semaphore taken by CheckEmailsAsync and by OperatorRequestedEmailVerificationAsync,
    /// so a background poll and an operator resend run one after the other on Emails and
    /// Request.EmailVerifications.
    /// </summary>
    private readonly SemaphoreSlim _emailVerificationSemaphore = new(1);
    /// <summary>
    /// Checked before and during sends; once cancellation is requested, SendEmailVerificationsAsync
    /// returns early and the operator command skips restarting the countdown.
    /// </summary>
    private readonly CancellationTokenSource _cts = new();
    /// <summary>
    /// Polling timer started by VerifyEmailsAsync; it is disposed once every address is verified,
    /// after more than ten failed polls, or in Dispose.
    /// </summary>
    private Timer? _emailCheckingTimer;
    /// <summary>
    /// Countdown timer that gates CanResendVerificationEmails; each operator resend replaces it
    /// with a new one starting at that moment.
    /// </summary>
    private Timer? _emailVerificationTimer;
    private bool _disposedValue;


    public CertificateEmailVerificationViewModel(ILogger<CertificateEmailVerificationViewModel> logger, IRequestService requestService, ITalnevoDialogManager dialogManager, IStringLocalizer stringLocalizer, DorteLorService caService, IOptionsMonitor<AppOptions> appOptions, IOptionsMonitor<Features> features)
    {
        _logger = logger;
        _requestService = requestService;
        _dialogManager = dialogManager;
        _stringLocalizer = stringLocalizer;
        _caService = caService;
        _appOptions = appOptions;
        _features = features;
        // The command is created only here, so the designer constructor leaves it null.
        SendEmailVerificationsCommand = new AsyncRelayCommand(OperatorRequestedEmailVerificationAsync);
    }

    /// <summary>
    /// Designer-only constructor; the injected services stay unset, so the verification methods
    /// cannot run on an instance built this way.
    /// </summary>
    public CertificateEmailVerificationViewModel()
    {
        ThrowHelper.EnsureDesignTime();
    }

    private RequestModel? _request;
    public RequestModel? Request
    {
        get => _request;
        set => SetProperty(ref _request, value);
    }

    private bool _canGoNext;
    public bool CanGoNext
    {
        get => _canGoNext;
        set => SetProperty(ref _canGoNext, value);
    }

    private bool _canResendVerificationEmails;
    public bool CanResendVerificationEmails
    {
        get => _canResendVerificationEmails;
        set => SetProperty(ref _canResendVerificationEmails, value);
    }

    private bool _resendVerificationEmailsButtonIsVisible;
    public bool ResendVerificationEmailsButtonIsVisible
    {
        get => _resendVerificationEmailsButtonIsVisible;
        set => SetProperty(ref _resendVerificationEmailsButtonIsVisible, value);
    }

    private bool _allEmailsVerified;
    public bool AllEmailsVerified
    {
        get => _allEmailsVerified;
        set => SetProperty(ref _allEmailsVerified, value);
    }

    private bool _emailsVerificationWarningIsVisible;
    public bool EmailsVerificationWarningIsVisible
    {
        get => _emailsVerificationWarningIsVisible;
        set => SetProperty(ref _emailsVerificationWarningIsVisible, value);
    }

    private string? _emailVerificationTimeoutText;
    public string? EmailVerificationTimeoutText
    {
        get => _emailVerificationTimeoutText;
        set => SetProperty(ref _emailVerificationTimeoutText, value);
    }

    private string? _emailsSectionTitle;
    public string? EmailsSectionTitle
    {
        get => _emailsSectionTitle;
        set => SetProperty(ref _emailsSectionTitle, value);
    }

    private string? _emailsVerificationWarningText;
    public string? EmailsVerificationWarningText
    {
        get => _emailsVerificationWarningText;
        set => SetProperty(ref _emailsVerificationWarningText, value);
    }

    private bool _showSpecialTexts;
    public bool ShowSpecialTexts
    {
        get => _showSpecialTexts;
        set
        {
            // Turning the flag on re-raises the notification for EmailsVerificationWarningText
            // even when the text is unchanged, so bindings that combine both values refresh.
            SetProperty(ref _showSpecialTexts, value);
            if (value)
            {
                OnPropertyChanged(nameof(EmailsVerificationWarningText));
            }
        }
    }

    private ObservableCollectionEx<EmailVerificationViewModel> _emails = [];
    public ObservableCollectionEx<EmailVerificationViewModel> Emails
    {
        get => _emails;
        set => SetProperty(ref _emails, value);
    }

    public ICommand SendEmailVerificationsCommand { get; set; }

    /// <summary>
    /// Inicializuje délky verifikačního procesu
    /// - načte emaily z requestu a jejich existující verifikace
    /// - pokud nejsou všechny emaily ověřeny, pošle verifikační emaily
    /// - spustí timery
    /// </summary>
    /// <param name="request">Certifikátový požadavek</param>
    /// <param name="existingWaitDialog">Aktuálně zobrazený dialog</param>
    /// <returns></returns>
    internal async Task InitAsync(RequestModel request, WaitDialogContainer existingWaitDialog)
    {
        // Must come first: every later step logs through Request!.MasterRequest and reads
        // Request.CommonName.
        Request = request;

        ExtractEmailsFromProperties();

        // Singular and plural keys are chosen by count: 0 or 1 address gives the singular text, 2
        // or more the plural one.
        EmailsSectionTitle = Emails.Count > 1
            ? _stringLocalizer["CertificateRequestValidationView_EmailsForVerification"]
            : _stringLocalizer["CertificateRequestValidationView_EmailForVerification"];

        EmailsVerificationWarningText = Emails.Count > 1
            ? _stringLocalizer["CertificateRequestValidationView_UnverifiedEmailsWarning"]
            : _stringLocalizer["CertificateRequestValidationView_UnverifiedEmailWarning"];

        await VerifyEmailsAsync(existingWaitDialog);
    }

    private async Task VerifyEmailsAsync(WaitDialogContainer existingWaitDialog)
    {
        try
        {
            // Every step below, including the first check and the automatic send, is inside this
            // try, so a failure is logged and shown in a detail dialog, and timers not yet created
            // are never started.
            _logger.LogRequestInformation(Request!.MasterRequest.RequestInfo.CaRequestId, "Verifying emails in requests");

            await CheckEmailsWithWaitDialogAsync(existingWaitDialog);

            // Pokud jsou všechny emaily ověřeny, pokračuji dále
            CanGoNext = Emails.All(x => x.Status == EmailVerificationStatus.Verified);
            // All() is true on an empty list, so a request with no addresses can go on at once
            // with resend hidden and no timers started.
            if (CanGoNext)
            {
                // Všechny emaily ověřeny, není mi pak ani třeba potřeba posílat emaily nebo se zajímat o časy
                CanResendVerificationEmails = false;
                ResendVerificationEmailsButtonIsVisible = false;
                AllEmailsVerified = true;
                EmailsVerificationWarningIsVisible = false;
                return;
            }

            // In manual mode the operator must trigger the first send. Resend is enabled at once,
            // and no countdown is started, but statuses are still polled.
            if (!_features.CurrentValue.QoL.AutoSendVerificationEmail)
            {
                // Manual mode: resend is enabled at once and the special warning text is shown;
                // the next SendEmailVerificationsAsync turns ShowSpecialTexts off again.
                CanResendVerificationEmails = true;
                ShowSpecialTexts = true;
                EmailsVerificationWarningText = Emails.Count > 1
                    ? _stringLocalizer["CertificateEmailVerificationViewModel_VerifyEmailsAsync_CertificateRequestValidationView_UnverifiedEmailsWarning_Special"]
                : _stringLocalizer["CertificateEmailVerificationViewModel_VerifyEmailsAsync_CertificateRequestValidationView_UnverifiedEmailWarning_Special"];
            }
            else
            {
                // With false only addresses still in Unknown status are sent, so ones already
                // marked Send are not mailed again; the countdown then blocks resending for
                // RepeatEmailVerificationInterval from now.
                await SendEmailVerificationsAsync(false);

                // Nastavím čas, kdy jsou emaily naposledy odeslány
                _emailVerificationTimer = CreateVerificationBlockedCountdown(_appOptions.CurrentValue.RepeatEmailVerificationInterval, Stopwatch.GetTimestamp());
            }

            // Nastavím timer na kontrolu zda jsou emaily ověřeny
            var time = _appOptions.CurrentValue.EmailVerificationCheckInterval;
            // Captured by the timer callback and shared by every tick; it is not reset after a
            // successful poll, so failures add up over the timer's life, and the eleventh one
            // stops polling and shows an error dialog.
            var errorCount = 0;
            // First tick at interval plus half a second, then every interval: with 10 s the checks
            // run at 10.5 s, 20.5 s, 30.5 s. The timer does not await the async callback, so a
            // slow check can overlap the next tick, which then waits on the semaphore in
            // CheckEmailsAsync.
            _emailCheckingTimer = new Timer(async _ =>
            {
                try
                {
                    await CheckEmailsAsync();
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "RequestId: {CaRequestId} | Error while checking email verifications in backgorund", Request.MasterRequest.RequestInfo.CaRequestId);
#pragma warning disable CA1508 // Avoid dead conditional code
                    if (++errorCount > 10)
#pragma warning restore CA1508 // Avoid dead conditional code
                    {
                        _emailCheckingTimer?.Dispose();
                        await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["CertificateRequestValidationViewModel_UnexpectedErrorInBackgroundCheckingForEmailVerifications"], _stringLocalizer["IUnderstand"]);
                    }
                }
            }, null, time.Add(TimeSpan.FromSeconds(.5)), time);
        }
        catch (Exception exc)
        {
            _logger.LogError(exc, "RequestId: {CaRequestId} | Error in email verification process", Request!.MasterRequest.RequestInfo.CaRequestId);
            await _dialogManager.ShowErrorDetailDialogAsync(exc, _stringLocalizer["CertificateRequestValidationViewModel_InitAsync_ErrorWhileVerifyingEmails"]);
        }
    }

    /// <summary>
    /// Zobrazí WaitDialog, který informuje uživatele, že probíhá kontrola emailů a po dokončení kontroly emailů jej zavře
    /// </summary>
    /// <returns></returns>
    private async Task CheckEmailsWithWaitDialogAsync(WaitDialogContainer existingWaitDialog)
    {
        // Zjistím kolik emailů má být zpracováno = kolik je jich neověřeno, pokud je to 0, nemá smysl pokračovat dřál
        var emailsCount = Emails.Where(x => x.Status != EmailVerificationStatus.Verified).Count();
        // Counted before any dialog is shown, so it also picks singular or plural for the message;
        // with nothing unverified no dialog is opened and no service call is made.
        if (emailsCount == 0)
        {
            _logger.LogRequestInformation(Request!.MasterRequest.RequestInfo.CaRequestId, "All emails are already verified or requests contains no email adress");
            return;
        }

        // A dialog the caller already shows is reused with a new message; otherwise a new one is
        // stored in the container for the caller to see.
        if (existingWaitDialog.Dialog == null)
        {
            existingWaitDialog.Dialog = await _dialogManager.ShowDisposableWaitDialogAsync(x =>
            {
                x.Title = _stringLocalizer["PleaseWait"];

                x.Message = emailsCount == 1
                ? _stringLocalizer["CertificateRequestValidationViewModel_CheckingSingleEmailVerification"]
                : _stringLocalizer["CertificateRequestValidationViewModel_CheckingMultipleEmailsVerifications"];
            });
        }
        else
        {
            existingWaitDialog.Dialog.Message = emailsCount == 1
                ? _stringLocalizer["CertificateRequestValidationViewModel_CheckingSingleEmailVerification"]
                : _stringLocalizer["CertificateRequestValidationViewModel_CheckingMultipleEmailsVerifications"];
        }

        try
        {
            _logger.LogRequestDebug(Request!.MasterRequest.RequestInfo.CaRequestId, "Checking email verifications with blocked UI (wait dialog)");
            await CheckEmailsAsync();
        }
        finally
        {
            // The dialog is closed even when the check throws, so the exception reaches
            // VerifyEmailsAsync with the UI no longer blocked.
            existingWaitDialog.Dialog?.Dispose();
        }
    }

    private async Task CheckEmailsAsync()
    {
        _logger.LogRequestDebug(Request!.MasterRequest.RequestInfo.CaRequestId, "Checking email verifications in background");

        _logger.LogRequestDebug(Request!.MasterRequest.RequestInfo.CaRequestId, "Taking semaphore scoped lock");
        // Held until the method returns, including the UpdateRequestAsync call, so the save is
        // part of the same serialised step.
        using var lockScope = await _emailVerificationSemaphore.WaitScopeAsync();
        _logger.LogRequestDebug(Request!.MasterRequest.RequestInfo.CaRequestId, "Semaphore scoped lock taken");

        // Snapshot of the unverified addresses only; verified ones are not queried again, and the
        // list cannot change while it is being looped over.
        var toCheckEmails = Emails.Where(x => x.Status != EmailVerificationStatus.Verified).ToList();

        // Starts true, so when no addresses are left to check the verified branch runs.
        var allEmailsAreVerified = true;

        foreach (var email in toCheckEmails)
        {
            _logger.LogRequestEmailVerificationCheck(Request!.MasterRequest.RequestInfo.CaRequestId, email.Email);
            // The returned status goes into both the row view model and
            // Request.EmailVerifications, which is saved at the end of the method.
            email.Status = await _caService.CheckEmailVerificationStatusAsync(email.Email, ThrowHelper.OrThrow(Request.CommonName));
            Request.EmailVerifications[email.Email] = email.Status;
            email.IsVerified = email.Status == EmailVerificationStatus.Verified;

            // A single unverified address keeps the flag false: statuses Verified then Send give
            // true, then false.
            allEmailsAreVerified &= email.IsVerified;
            _logger.LogRequestEmailVerificationStatus(Request!.MasterRequest.RequestInfo.CaRequestId, email.Email, email.Status);
        }

        if (allEmailsAreVerified)
        {
            _logger.LogRequestAllEmailsVerified(Request!.MasterRequest.RequestInfo.CaRequestId);

            // Stops polling once everything is verified; this can run from inside the timer's own
            // callback.
            _emailCheckingTimer?.Dispose();

            CanGoNext = true;

            // Indikátory, že jsou všechny ověřeny a není třeba nic dalšího se zobrazovat
            AllEmailsVerified = true;
            ResendVerificationEmailsButtonIsVisible = false;
            EmailsVerificationWarningIsVisible = false;
        }
        else
        {
            // Any still-unverified address makes the step block progress and show the warning and
            // resend button again, even if an earlier state showed otherwise.
            CanGoNext = false;
            AllEmailsVerified = false;
            EmailsVerificationWarningIsVisible = true;
            // Pokud jsou emaily odeslány, indikátory uvedou že je možné i je nutné emaily znovu odeslat
            ResendVerificationEmailsButtonIsVisible = true;
        }

        // Znovu uložím aktulizovaný požadavek
        await _requestService.UpdateRequestAsync(Request);
    }

    /// <summary>
    /// Fyziocky odešle emaily na dané adresy
    /// </summary>
    /// <param name="ignoreCurrentlySentEmails"></param>
    private async Task SendEmailVerificationsAsync(bool ignoreCurrentlySentEmails)
    {
        // Any send ends the special manual-mode texts, including a send that turns out to have no
        // addresses.
        if (ShowSpecialTexts)
        {
            ShowSpecialTexts = false;
        }

        // Leaves before opening a dialog or choosing addresses when cancellation was already
        // requested.
        if (_cts.IsCancellationRequested)
        {
            _logger.LogInformation("Email verifications were cancelled");
            return;
        }

        List<EmailVerificationViewModel> emails;
        // True (operator resend) takes every address that is not Verified, including ones in Send
        // status; false takes only Unknown ones. With statuses Unknown, Send and Verified, true
        // sends two requests and false sends one.
        if (ignoreCurrentlySentEmails)
        {
            _logger.LogRequestInformation(Request!.MasterRequest.RequestInfo.CaRequestId, "Sending email verifications to all emails, ignoring currently sent emails");
            // Pokud je parametr True, odesílám znovu, tudíž vezmu pouze ty co nejsou ověřeny (mohly by být stále jako Send)
            emails = Emails.Where(x => x.Status != EmailVerificationStatus.Verified).ToList();
        }
        else
        {
            _logger.LogRequestInformation(Request!.MasterRequest.RequestInfo.CaRequestId, "Sending email verifications to all emails, including ones that already recieved the verification request, but excluding the ones that are already verified");
            // Odešli pouze ty co nemají žádný status nebo jsou v unknown stavu, Verified neodesílej, takže ty ponechám být
            emails = Emails.Where(x => x.Status == EmailVerificationStatus.Unknown).ToList();
        }

        // Pokud není co posílat, nemá smysl pokračovat dál
        if (emails.Count == 0)
        {
            // Nothing to send also disables the resend button.
            _logger.LogRequestInformation(Request!.MasterRequest.RequestInfo.CaRequestId, "No emails to send verification to");
            CanResendVerificationEmails = false;
            return;
        }

        // The wait dialog blocks the UI for the whole loop and is closed when the using block is
        // left, including on the cancellation return.
        using (await _dialogManager.ShowDisposableWaitDialogAsync(
            _stringLocalizer["PleaseWait"],
            emails.Count == 1
            ? _stringLocalizer["CertificateRequestValidationViewModel_SendSignleEmailVerification"]
            : _stringLocalizer["CertificateRequestValidationViewModel_SendMultipleEmailsVerifications"]))
        {
            _logger.LogRequestDebug(Request!.MasterRequest.RequestInfo.CaRequestId, "Sending email verifications with blocked UI (wait dialog)");

            foreach (var email in emails)
            {
                // Checked before each address: a cancellation mid-loop returns before
                // UpdateRequestAsync, so addresses already sent are marked Send in memory but not
                // saved here.
                if (_cts.IsCancellationRequested)
                {
                    _logger.LogInformation("Email verifications were cancelled");
                    return;
                }

                _logger.LogRequestEmailVerificationSend(Request!.MasterRequest.RequestInfo.CaRequestId, email.Email);
                await _caService.CreateEmailVerificationRequestAsync(email.Email, ThrowHelper.OrThrow(Request.CommonName));
                // Only the request's dictionary entry becomes Send; the row's Status stays as it
                // was until the next CheckEmailsAsync overwrites it.
                Request.EmailVerifications[email.Email] = EmailVerificationStatus.Send;
            }

            _logger.LogRequestDebug(Request!.MasterRequest.RequestInfo.CaRequestId, "Email verifications sent");

            // Saves the Send markers once after all addresses are processed, not after each one.
            await _requestService.UpdateRequestAsync(Request);
        }
    }

    /// <summary>
    /// The start timestamp travels as the timer state. Ticks begin at once and repeat every 2 ms;
    /// while elapsed time is within the interval, resend stays disabled and the remaining time is
    /// shown as mm:ss. For example, a 5-minute interval with 1:20.4 elapsed leaves 3:39.6, shown as
    /// "03:39". After that, ticks keep setting the flag to true.
    /// </summary>
    private Timer CreateVerificationBlockedCountdown(TimeSpan interval, long start) =>
        new(state =>
        {
            var e = Stopwatch.GetElapsedTime((long)ThrowHelper.OrThrow(state));
            if (e > interval)
            {
                CanResendVerificationEmails = true;
            }
            else
            {
                CanResendVerificationEmails = false;
                EmailVerificationTimeoutText = (interval - e).ToString("mm':'ss");
            }
        }, start, TimeSpan.Zero, TimeSpan.FromMilliseconds(2));

    private async Task OperatorRequestedEmailVerificationAsync()
    {
        // Waits for any poll in progress before sending, and the wait observes _cts.Token.
        using var lockScope = await _emailVerificationSemaphore.WaitScopeAsync(_cts.Token);

        try
        {
            await SendEmailVerificationsAsync(true);
        }
        catch (Exception exc)
        {
            // On failure the countdown is not restarted, so the resend state stays as it was.
            _logger.LogError(exc, "Request {CaRequestId} | Error while sending email verifications", Request!.MasterRequestCaId);
            await _dialogManager.ShowErrorDetailDialogAsync(exc, _stringLocalizer["CertificateRequestValidationViewModel_InitAsync_ErrorWhileVerifyingEmails"]);
            return;
        }

        if (_cts.IsCancellationRequested)
        {
            _logger.LogInformation("Request {CaRequestId} | Email verifications were cancelled", Request!.MasterRequestCaId);
            return;
        }

        var time = _appOptions.CurrentValue.RepeatEmailVerificationInterval;
        var start = Stopwatch.GetTimestamp();
        // The previous countdown is disposed first, so only one timer updates
        // CanResendVerificationEmails.
        _emailVerificationTimer?.Dispose();
        _emailVerificationTimer = CreateVerificationBlockedCountdown(time, start);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Guards against a second Dispose disposing the semaphore and token source twice.
        if (!_disposedValue)
        {
            if (disposing)
            {
                // Timers are disposed before the semaphore and token source they use.
                _emailCheckingTimer?.Dispose();
                _emailVerificationTimer?.Dispose();
                _emailVerificationSemaphore.Dispose();
                _cts.Dispose();
            }

            _disposedValue = true;
        }
    }

    public void Dispose()
    {
        // Nemeňte tento kód. Umístěte kód pro vyčištění do metody Dispose(bool disposing).
        Dispose(disposing: true);
        // Finalization is suppressed because the cleanup has already run here.
        GC.SuppressFinalize(this);
    }
}
