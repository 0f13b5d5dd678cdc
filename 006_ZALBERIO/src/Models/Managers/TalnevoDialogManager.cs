/*
 * Adds the application's own dialogs on top of the inherited dialog manager. Most methods build a
 * view or dialog content, often on the Avalonia UI thread through the Dispatcher, and show it
 * through the base ShowCustomDialogAsync or as a modal window over MainWindow. They then turn the
 * untyped result into a typed one such as a bool, a tuple, a model or null on cancel. The
 * overloads for document preview and for errors all end in one core method or base call. In-place
 * dialogs go through the view navigator instead, and the tools window is kept in a field so that
 * only one is open at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media.Imaging;
using Avalonia.Rendering;
using Avalonia.Threading;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Core;
using ZALBERIO.Infrastructure;
using ZALBERIO.Resx;
using ZALBERIO.ViewModels;
using ZALBERIO.ViewModels.Dialogs.LoadApplicantFromCa;
using ZALBERIO.Views.Dialogs;
using ZALBERIO.Views.Dialogs.LoadApplicantFromCa;
using ZALBERIO.Views.Dialogs.SelectCertificateForRenewal;
using ValleTra.Abstractions;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ValleTra.Abstractions.Navigation;
using ValleTra.AvaloniaUI.Dialogs;
using Microsoft.Extensions.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using NLog.LayoutRenderers;

namespace ZALBERIO.Models.Managers;

/// <summary>
/// Uses MainWindow, ShowCustomDialogAsync, ShowErrorDialogAsync and ShowWaitDialogAsync from the
/// base class; this class calls them but does not define them.
/// </summary>
public class TalnevoDialogManager : DialogManager, ITalnevoDialogManager
{
    private readonly ILogger<TalnevoDialogManager> _logger;
    private readonly IViewNavigator _viewNavigator;
    private readonly IStringLocalizer _stringLocalizer;
    /// <summary>
    /// Used to resolve FillDataView and ToolsWindow, so those views come from the container rather
    /// than being constructed here.
    /// </summary>
    private readonly IServiceProvider _serviceProvider;

    /// <summary>
    /// Non-null only while a tools window is open; ShowToolsWindowAsync reuses it and
    /// ToolsWindow_Closed resets it to null.
    /// </summary>
    private Window? _toolsWindow;

    public TalnevoDialogManager(IOptions<DialogManagerOptions> options, ILogger<TalnevoDialogManager> logger, IViewNavigator viewNavigator,
        IServiceProvider serviceProvider, IStringLocalizer stringLocalizer)
        : base(options)
    {
        _logger = logger;
        _viewNavigator = viewNavigator;
        _stringLocalizer = stringLocalizer;
        _serviceProvider = serviceProvider;
    }

    /// <summary>
    /// The whole dialog is created and awaited on the UI thread; only a boxed true counts as
    /// success, so null, false or any other result gives false.
    /// </summary>
    public async Task<bool> ShowLoginWithCertificateDialogAsync(CertificatePair cert)
    {
        return await Dispatcher.UIThread.InvokeAsync(async () =>
        {
            LoginWithCertificateDialogContent content = new LoginWithCertificateDialogContent(cert);
            object? result = await ShowCustomDialogAsync(content);
            return result is true;
        });
    }

    /// <summary>
    /// Preview with just a cancel button; the print and confirm flags from the core overload are
    /// discarded.
    /// </summary>
    public async Task ShowDocumentPreviewDialogAsync(string title, string cancelButtonContent, FileInfo attachment)
        => await ShowDocumentPreviewDialogAsync(title, message: null, printButtonContent: null, confirmButtonContent: null,
            rejectButtonContent: null, cancelButtonContent, attachment);

    /// <summary>
    /// Same as the core overload with no cancel button text.
    /// </summary>
    public async Task<(bool Print, bool Confirm)> ShowDocumentPreviewDialogAsync(string title, string message, string printButtonContent,
        string confirmButtonContent, string rejectButtonContent, FileInfo attachment)
        => await ShowDocumentPreviewDialogAsync(title, message, printButtonContent, confirmButtonContent, rejectButtonContent, cancelButtonContent: null, attachment);

    /// <summary>
    /// Shows print and cancel buttons only, and returns just the Print flag.
    /// </summary>
    public async Task<bool> ShowDocumentPreviewDialogAsync(string title, string printButtonContent, string cancelButtonContent, FileInfo attachment)
        => (await ShowDocumentPreviewDialogAsync(title, message: null, printButtonContent, confirmButtonContent: null,
            rejectButtonContent: null, cancelButtonContent, attachment)).Print;

    /// <summary>
    /// Core overload that the other three call: the preview screen is shown modally over
    /// MainWindow, and its Printed and Confirmed properties are read after it closes; null button
    /// texts are passed through unchanged.
    /// </summary>
    public async Task<(bool Print, bool Confirm)> ShowDocumentPreviewDialogAsync(string title, string message, string printButtonContent,
        string confirmButtonContent, string rejectButtonContent, string cancelButtonContent, FileInfo attachment)
    {
        return await Dispatcher.UIThread.InvokeAsync(async () =>
        {
            DocumentPreviewScreen window = new DocumentPreviewScreen(title, message, printButtonContent,
                confirmButtonContent, rejectButtonContent, cancelButtonContent, attachment);

            await window.ShowDialog(MainWindow);

            return (window.Printed, window.Confirmed);
        });
    }

    public async Task<PersonalIdentificationDocument?> ShowFillPidDataForLoadingApplicantDataFromCaAsync(
        PersonalIdentificationDocument? pid)
    {
        // When a document is passed in, the form is pre-filled from it; otherwise it opens with
        // the view model's own defaults.
        _logger.LogInformation("Showing dialog for filling PID data for loading applicant data from CA");

        FillDataView content = _serviceProvider.GetRequiredService<FillDataView>();
        if (pid is not null)
        {
            // Validation is off while the fields are assigned and is turned back on once they are
            // all set.
            content.Vm.ValidationsEnabled = false;

            content.Vm.DocumentNumber = pid.Value;
            // The second argument is a resource key made from the type, in the form
            // "PersonalIdentificationDocumentType_" plus the type; the issuer below uses
            // "Country_" plus the country in the same way.
            content.Vm.DocumentType = new(pid.Type, $"PersonalIdentificationDocumentType_{pid.Type}");
            // With no issuing country, the issuer is left as the view model already had it.
            if (pid.IssuingCountry is not null)
            {
                content.Vm.DocumentIssuer = new(pid.IssuingCountry, "Country_" + pid.IssuingCountry);
            }

            content.Vm.ValidationsEnabled = true;
        }

        object? result = await ShowCustomDialogAsync<FillDataView>(content);
        // A null result means the operator cancelled.
        if (result is null)
        {
            _logger.LogInformation("Dialog for filling PID data for loading applicant data from CA was cancelled");
            return null;
        }

        // A non-null result that is not a PersonalIdentificationDocument also ends up as null
        // here.
        PersonalIdentificationDocument? pidm = result as PersonalIdentificationDocument;
        _logger.LogInformation("Dialog for filling PID data for loading applicant data from CA was confirmed");
        _logger.LogDebug("PID data: {Data}", pidm.ToPrettyString());

        return pidm;
    }

    /// <summary>
    /// Three outcomes: (applicant, false) when one is picked, (null, false) on cancel, and (null,
    /// true) when the operator goes back to change the PID.
    /// </summary>
    public async Task<(Applicant? Applicant, bool DeletePid)> ShowSelectDownloadedApplicantDataSetAsync(
        IReadOnlyList<Applicant> downloadedItems, PersonalIdentificationDocument? pid)
    {
        List<ApplicantItemViewModel> dataSetL = downloadedItems.Select(x => new ApplicantItemViewModel(x)).ToList();

        // Close is replaced by ShowCustomDialogAsync; ConfirmCommand is set right below.
        var content = new SelectApplicantDataSetView(new SelectApplicantDataSetViewModel(_stringLocalizer) { Items = new(dataSetL), ConfirmCommand = null! }) { Close = _ => { } };
        // Stays null when no PID was given.
        content.Vm.PidDataInfo = pid?.ToPrettyString();

        // Without a selection the dialog stays open and the view model is told to show that
        // nothing is selected.
        content.Vm.ConfirmCommand = new RelayCommand(() =>
        {
            // Selection to SearchTab: with or without PID
            if (content.Vm.SelectedItem is null)
            {
                content.Vm.NotifyItemNotSelected();
                return;
            }

            // All Ok
            content.Close(( content.Vm.SelectedItem.Item, false ));
        });

        content.Vm.CancelCommand = new RelayCommand(() =>
        {
            // Continue in creating request without autocomplete
            content.Close(( (Applicant?)null, false ));
        });

        content.Vm.BackToSearchCommand = new RelayCommand(() =>
        {
            // Back to search for change PID
            content.Close(( (Applicant?)null, true ));
        });

        // FOCUS
        content.AttachedToVisualTree += (c, e) =>
        {
            // Focusable is turned on just long enough to move focus into the view when it is
            // attached, then turned off again.
            content.Focusable = true;
            content.Focus();
            content.Focusable = false;
        };

        // Any result that is not a ValueTuple<Applicant, bool>, such as null, is treated as (null,
        // false). Nullable annotations are not part of the runtime type, so the (null, true) tuple
        // from back-to-search still matches.
        object? result = await ShowCustomDialogAsync(content);
        (Applicant? applicant, bool backToSearch) = result is ValueTuple<Applicant, bool> selection ? selection : (null, false);

        if (applicant is null && !backToSearch)
        {
            _logger.LogInformation("Dialog was cancelled");
        }
        else if (applicant is null && backToSearch)
        {
            _logger.LogInformation("Operator wants to changed the PID data - go back to search");
        }
        else
        {
            _logger.LogInformation("Applicant data set selected");
            _logger.LogDebugJson("Applicant data: {Data}", applicant);
        }

        return (applicant, backToSearch);
    }

    /// <summary>
    /// Returns to the caller at once because it is async void. The wait dialog appears only if the
    /// delay runs out before cancellation. A cancel during the delay throws
    /// OperationCanceledException, which is swallowed, and the IsCancellationRequested check
    /// catches a cancel that arrives just as the delay ends. Once the dialog is shown, this method
    /// no longer watches the token.
    /// </summary>
    public async void ShowDelayedWaitDialog(string title, string message, TimeSpan delay, CancellationToken cancellationToken)
    {
        try
        {
            await Task.Delay(delay, cancellationToken);
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            await ShowWaitDialogAsync(title, message);
        }
        catch (OperationCanceledException)
        {
        }
    }

    /// <summary>
    /// Passes the message, a newline, the localized "ErrorsDetail" label and then the exception
    /// message in bold as the parts of one styled error text.
    /// </summary>
    public Task ShowErrorDetailDialogAsync(Exception exception, string message)
    {
        return ShowErrorDialogAsync(_stringLocalizer["Error"],
            _stringLocalizer["OK"],
            message,
            Environment.NewLine,
            _stringLocalizer["ErrorsDetail"],
            new StyleableString(exception.Message, StyleableString.FontWeight.Bold));
    }

    /// <summary>
    /// Compiles only because a string converts implicitly to StyleableString, so the single string
    /// becomes a one-element params array.
    /// </summary>
    public Task ShowErrorDialogAsync(string message)
    {
        return ShowStyleableErrorDialogAsync(message);
    }

    public Task ShowStyleableErrorDialogAsync(params StyleableString[] message)
    {
        return ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["OK"], message);
    }

    public async Task ShowRequestNotFoundDialogAsync(int id)
    {
        _logger.LogError("Request with ID '{RequestId}' not found", id);
        await ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["ShowRequestNotFoundDialogAsync_RequestNotFoundInAppDb"], _stringLocalizer["OK"]);
    }

    /// <summary>
    /// Windows only; Task.Run keeps the blocking native certificate viewer off the calling thread
    /// until the user closes it.
    /// </summary>
    [SupportedOSPlatform("Windows")]
    public async Task ShowCertificateDetailsAsync(System.Security.Cryptography.X509Certificates.X509Certificate2 cert, nint hwnd = default)
    {
        await Task.Run(() =>
        {
            System.Security.Cryptography.X509Certificates.X509Certificate2UI.DisplayCertificate(cert, hwnd);
        });
    }

    public async Task<NamedSmartCard?> ShowSelectSmartCardDialogAsync(IReadOnlyList<NamedSmartCard> smartCards,
        string title, string message, string cancelButtonText, string confirmButtonText)
    {
        // The content is built synchronously on the UI thread, and the Close given here does
        // nothing. A null result gives null, while a non-null result of another type would make
        // the cast throw InvalidCastException.
        var content = Dispatcher.UIThread.Invoke(() =>
        {
            var content = new SelectSmartCardDialogContent(smartCards, title, message, cancelButtonText, confirmButtonText)
            {
                Close = (r) =>
                {
                }
            };
            return content;
        });
        return (NamedSmartCard?)await ShowCustomDialogAsync(content);
    }

    public async Task<RequestModel?> ShowSelectRequestDialog(IEnumerable<RequestModel> requests, string cardNumber, string cancelButtonText, string confirmButtonText)
    {
        // Same pattern as the smart card dialog, with a RequestModel result.
        var content = Dispatcher.UIThread.Invoke(() =>
        {
            var content = new SelectRequestFromCardDialogContent(requests, cardNumber, cancelButtonText, confirmButtonText)
            {
                Close = (r) =>
                {
                }
            };
            return content;
        });
        return (RequestModel?)await ShowCustomDialogAsync(content);
    }

    /// <summary>
    /// Shown as a navigated view rather than an overlay. Close completes the task with its result,
    /// after which the navigator goes back up. ForceCloseDialog cancels the task instead, so
    /// awaiting it throws TaskCanceledException, which is logged and turned into null without
    /// calling NavigateUp.
    /// </summary>
    public async Task<object?> ShowInPlaceDialogAsync(IInPlaceDialog inPlaceDialogView)
    {
        var tcs = new TaskCompletionSource<object?>();
        inPlaceDialogView.Close = (r) => { tcs.SetResult(r); };
        inPlaceDialogView.ForceCloseDialog = (r) => { tcs.SetCanceled(); };

        _viewNavigator.NavigateToView(inPlaceDialogView, false);
        try
        {
            object? result = await tcs.Task;
            _viewNavigator.NavigateUp();
            return result;
        }
        catch (TaskCanceledException e)
        {
            _logger.LogWarning(e, "InPlace dialog was force closed - TaskCancelledException was thrown!");
            return null;
        }
    }

    public async Task<CertificateRenewalDialogResult> ShowSelectCertificateForRenewalAsync(IEnumerable<(TalnevoCertificate Certificate, TalnevoCertificate CertificateOriginallyIssuedAtRAforRenewal)> certificates, string title, string message, string renewButtonText, string initialRequestButtonText)
    {
        // OVERRIDE Max width
        double prevWidth = double.NaN;
        var app = Application.Current;
        if (app is not null)
        {
            // If the resource is missing or is not a double, the as cast gives null and prevWidth
            // stays NaN.
            prevWidth = app.Resources["ContentDialogMaxWidth"] as double? ?? double.NaN;
            // Sets the maximum width to 1008.0 * 0.75 = 756 for this dialog only.
            app.Resources["ContentDialogMaxWidth"] = 1008.0 * 0.75; // 75% width
        }

        SelectCertificateForRenewalDialogContent content = Dispatcher.UIThread.Invoke(() =>
        {
            return new SelectCertificateForRenewalDialogContent(certificates, title, message, renewButtonText, initialRequestButtonText)
            {
                Close = r =>
                {
                }
            };
        });

        object? result = await ShowCustomDialogAsync(content);

        // Restores the old width only if one was read; if prevWidth is still NaN, the 756 stays in
        // the resources.
        if (app is not null && !double.IsNaN(prevWidth))
        {
            app.Resources["ContentDialogMaxWidth"] = prevWidth;
        }

        // Null or any other result type is reported as Cancelled.
        return (result as CertificateRenewalDialogResult) ?? new CertificateRenewalDialogResult.Cancelled();
    }

    public async Task<bool?> ShowSelectIssueMethodDialogAsync()
    {
        var content = new SelectIssueMethodDialog()
        {
            Close = r =>
            {
            }
        };

        // The returned object is ignored; the outcome is read from the content's DialogResult,
        // which may be null.
        await ShowCustomDialogAsync(content);

        return content.DialogResult;
    }

    /// <summary>
    /// When blocking is true the call waits until the tools window closes; otherwise it returns
    /// once the window is shown, owned by MainWindow.
    /// </summary>
    public async Task ShowToolsWindowAsync(bool blocking = false)
    {
        _logger.LogDebug("Showing tools window");

        // A second call never creates a second window; it restores or brings forward the one
        // already open.
        if (_toolsWindow is not null)
        {
            ShowExistingWindow();
            return;
        }

        this._toolsWindow = _serviceProvider.GetRequiredService<ToolsWindow>();
        // Takes the main window's theme so that both windows look the same.
        this._toolsWindow.Theme = MainWindow.Theme;
        this._toolsWindow.ZIndex = 1;
        this._toolsWindow.ShowActivated = true;
        this._toolsWindow.ShowInTaskbar = true;

        // Subscribes to Closing, so the field is cleared as the window starts to close and the
        // next call builds a new window.
        this._toolsWindow.Closing += ToolsWindow_Closed;

        if (blocking)
        {
            await this._toolsWindow.ShowDialog(MainWindow);
        }
        else
        {
            this._toolsWindow.Show(MainWindow);
        }
    }

    private void ShowExistingWindow()
    {
        // A minimized window is only restored; one that is not minimized is activated and focused
        // instead.
        if (this._toolsWindow!.WindowState == WindowState.Minimized)
        {
            this._toolsWindow.WindowState = WindowState.Normal;
        }
        else
        {
            this._toolsWindow.Activate();
            this._toolsWindow.Focus();
        }
    }

    private void ToolsWindow_Closed(object? sender, System.EventArgs e)
    {
        // Returns early when the field is already null, so handling the event again does nothing.
        if (_toolsWindow is null)
        {
            return;
        }

        // Unsubscribes and drops the reference before forcing a collection and waiting for pending
        // finalizers.
        _toolsWindow.Closing -= ToolsWindow_Closed;
        _toolsWindow = null;
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }
}
