/*
 * Prints attachments by loading each one into a WebView2 inside a hidden, zero-sized WinForms form
 * and calling its PrintAsync with settings taken from a WinForms print dialog. A print call shows
 * the dialog, builds the form and web view, and derives the WebView2 print settings from the
 * dialog. For each file it then writes a temporary copy and navigates to it, and the
 * NavigationCompleted handler prints and completes a TaskCompletionSource that the caller awaits.
 * Dialog, form, web view, settings and completion source are fields replaced on each call, so
 * these steps must run in this order, and Dispose then deletes the temporary files and tears
 * everything down.
 */
using Avalonia.Controls;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Abstractions.Services.Attachments;
using ZALBERIO.Guard;
using Microsoft.Extensions.Logging;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Printing;
using System.Runtime.Versioning;
using WinForms = System.Windows.Forms;

namespace ZALBERIO.Models;

#pragma warning disable CA1416 // Validate platform compatibility

/// <summary>
/// Marked unsupported on browser, Android and iOS because it depends on WinForms, WebView2 and
/// System.Drawing printing.
/// </summary>
[UnsupportedOSPlatform("browser"), UnsupportedOSPlatform("android"), UnsupportedOSPlatform("ios")]
public class PrintingService : NativeControlHost, IPrintingService
{
    private readonly ILogger<PrintingService> _logger;
    private readonly IStringLocalizer _stringLocalizer;
    private readonly IFileProvider _fileProvider;
    private WinForms.PrintDialog? _printDialog;
    private WinForms.Form? _hiddenForm;
    private WebView2? _webView;
    private CoreWebView2PrintSettings? _printSettings;

    public PrintingService(ILogger<PrintingService> logger, IStringLocalizer stringLocalizer, IFileProvider fileProvider)
    {
        _logger = logger;
        _stringLocalizer = stringLocalizer;
        _fileProvider = fileProvider;
    }

    public async Task<PrintResult> PrintAttachmentsAsync(short copies, params Attachment[] attachments)
    {
        // An empty call returns NoDataToPrint without opening any dialog.
        if (attachments.Length == 0)
        {
            _logger.LogWarning("PrintAttachmentsAsync was called with none attachments to be printed");
            return PrintResult.NoDataToPrint;
        }

        // Several attachments use a localized dialog title, while a single one uses its own file
        // name.
        var printDialogTitle = _stringLocalizer["PrintingService_PrintAttachmentsAsync_MultipleAttachments"];
        if (attachments.Length == 1)
        {
            printDialogTitle = attachments[0].File.Name;
        }

        var opened = ShowPrintDialog(printDialogTitle, copies);
        if (!opened)
        {
            _logger.LogInformation("User canceled print");
            return PrintResult.NoDataToPrint;
        }
        await CreateForms();
        CreatePrinterConfiguration();
        // The initial OtherError is always overwritten, because a non-empty array makes the loop
        // run at least once.
        CoreWebView2PrintStatus? printStatus = CoreWebView2PrintStatus.OtherError;

        var files = new FileInfo[attachments.Length];
        for (int i = 0; i < attachments.Length; i++)
        {
            var file = WriteTemporaryFile(attachments[i]);
            files[i] = file;
            StartPrinting(file);
            // Each file waits for its own print to finish before the next one is navigated to, so
            // only one completion source is pending at a time.
            printStatus = await _navigationTaskCompletionSource.Task;
            if (printStatus is not CoreWebView2PrintStatus.Succeeded)
            {
                // Files not yet written are still null here; with three attachments failing on the
                // second, for example, files[2] is null and Dispose skips it.
                Dispose(files);
                return EvaluatePrintResult(printStatus);
            }
        }
        Dispose(files);
        return EvaluatePrintResult(printStatus);
    }

    public async Task<PrintResult> PrintProtocolAsync(Attachment protocol, Attachment noSensitiveProtocol, short copies)
    {

        var opened = ShowPrintDialog(protocol.File.Name, copies);
        if (!opened)
        {
            _logger.LogInformation("User canceled print");
            return PrintResult.NoDataToPrint;
        }
        var sensProtFileInfo = WriteTemporaryFile(protocol);
        await CreateForms();
        
        // The full protocol is printed once, whatever copy count was chosen in the dialog.
        CreatePrinterConfiguration(1); // record has always 1 copy
        StartPrinting(sensProtFileInfo);
        var printStatus = await _navigationTaskCompletionSource.Task;
        // Printing stops after the full protocol if it failed or fewer than two copies were
        // chosen; choosing 3 copies, for example, yields 1 full protocol and 2 copies of the
        // no-sensitive version.
        if (printStatus is not CoreWebView2PrintStatus.Succeeded || _printDialog.PrinterSettings.Copies < 2)
        {
            Dispose(sensProtFileInfo);
            return EvaluatePrintResult(printStatus);
        }

        // The settings object built earlier is reused, with only its copy count changed to the
        // remaining copies.
        _printSettings.Copies = _printDialog.PrinterSettings.Copies - 1;
        var noSensProtFileInfo = WriteTemporaryFile(noSensitiveProtocol.OrThrow());
        StartPrinting(noSensProtFileInfo);

        printStatus = await _navigationTaskCompletionSource.Task;
        Dispose(sensProtFileInfo, noSensProtFileInfo);
        return EvaluatePrintResult(printStatus);
    }

    public List<string> GetPrinters()
    {
        return PrinterSettings.InstalledPrinters
            .Cast<string>()
            .ToList();
    }

    private async void CoreWebView2_NavigationCompleted(object? sender, CoreWebView2NavigationCompletedEventArgs e)
    {
        // StartPrinting subscribes anew for every file, so the handler unsubscribes first to run
        // once per navigation and not print a later file repeatedly.
        _webView.CoreWebView2.NavigationCompleted -= CoreWebView2_NavigationCompleted;

        CoreWebView2PrintStatus? printStatus = null;
        if (e.IsSuccess)
        {
            // Prints the loaded page with the settings from CreatePrinterConfiguration, which must
            // have run before the navigation.
            var status = await _webView.CoreWebView2.PrintAsync(_printSettings);
            printStatus = status;
            _logger.LogInformation("Print done with status: {status}", printStatus);

            _navigationTaskCompletionSource.TrySetResult(printStatus);
        }
        else
        {
            // A failed navigation is reported as OtherError, which EvaluatePrintResult maps to
            // PrintResult.OtherError.
            _navigationTaskCompletionSource.TrySetResult(CoreWebView2PrintStatus.OtherError);
        }
    }

    /// <summary>
    /// Replaced by every StartPrinting call; the print methods await the current instance, and the
    /// navigation handler completes it.
    /// </summary>
    private TaskCompletionSource<CoreWebView2PrintStatus?> _navigationTaskCompletionSource = default!;

    [MemberNotNull(nameof(_navigationTaskCompletionSource))]
    private void StartPrinting(FileInfo printedFile)
    {
        // RunContinuationsAsynchronously keeps the awaiting print method from resuming inline
        // inside the handler's TrySetResult call.
        _navigationTaskCompletionSource = new TaskCompletionSource<CoreWebView2PrintStatus?>(TaskCreationOptions.RunContinuationsAsynchronously);
        _webView.CoreWebView2.NavigationCompleted += CoreWebView2_NavigationCompleted;
        _webView.CoreWebView2.Navigate(printedFile.FullName);
        _logger.LogInformation("Print preparations for file \"{PrintedFile}\" are done", printedFile.FullName);

    }

    [MemberNotNull(nameof(_printDialog))]
    private bool ShowPrintDialog(string fileName, short copies)
    {

        _logger.LogInformation("Opening print dialog");
        _printDialog = new WinForms.PrintDialog();
        _printDialog.PrinterSettings.PrintFileName = fileName;
        _printDialog.PrinterSettings.Copies = copies;
        var result = _printDialog.ShowDialog();
        // OK, Yes and Continue count as accepted; any other dialog result is treated as a cancel.
        return result is WinForms.DialogResult.OK or WinForms.DialogResult.Yes or WinForms.DialogResult.Continue;
    }

    /// <summary>
    /// Null and every status other than Succeeded or PrinterUnavailable map to OtherError.
    /// </summary>
    private PrintResult EvaluatePrintResult(CoreWebView2PrintStatus? status)
    {
        if (status == CoreWebView2PrintStatus.Succeeded)
        {
            _logger.LogInformation("Print was successful");
            return PrintResult.Success;
        }
        if (status == CoreWebView2PrintStatus.PrinterUnavailable)
        {
            _logger.LogError("Printer was not available");
            return PrintResult.InvalidPrinter;
        }

        _logger.LogError("Some other error occured while printing");
        return PrintResult.OtherError;
    }

    /// <summary>
    /// Null entries are skipped; the dialog, web view and form must already exist, so this runs
    /// only after CreateForms.
    /// </summary>
    private void Dispose(params FileInfo?[] temporaryFiles)
    {
        foreach (var file in temporaryFiles)
        {
            if (file == null)
            {
                continue;
            }
            _fileProvider.DeleteFile(file.FullName);
        }
        _printDialog!.Dispose();
        _webView!.Dispose();
        _hiddenForm!.Close();
        _hiddenForm!.Dispose();
    }

    [MemberNotNull(nameof(_hiddenForm), nameof(_webView))]
    private async Task CreateForms()
    {

        // A zero-size, fully transparent form with no taskbar entry only hosts the web view, so
        // pages load without being visible.
        _hiddenForm = new WinForms.Form
        {
            TopLevel = true,
            TopMost = true,
            ShowInTaskbar = false,
            FormBorderStyle = WinForms.FormBorderStyle.None,
            StartPosition = WinForms.FormStartPosition.CenterScreen,
            Width = 0,
            Height = 0,
            Opacity = 0,
        };

        _webView = new WebView2()
        {
            Dock = WinForms.DockStyle.Fill,
        };
        _hiddenForm.Controls.Add(_webView);

        // The WebView2 user data folder goes into a WebView2_Cache subfolder of the provider's
        // temp path.
        var webViewCachePath = Path.Combine(_fileProvider.GetTempPath(create: true), "WebView2_Cache");
        var environment = await CoreWebView2Environment.CreateAsync(null, webViewCachePath);


        await _webView.EnsureCoreWebView2Async(environment);
        // The form is shown only after the core web view is ready, so CoreWebView2 is usable when
        // StartPrinting navigates.
        _hiddenForm.Show();
    }

    private FileInfo WriteTemporaryFile(Attachment attachment)
    {
        return _fileProvider.WriteTemporaryFile(attachment.File.Extension, attachment.File.Data.ToArray());
    }

    [MemberNotNull(nameof(_printSettings))]
    private void CreatePrinterConfiguration(short? copies = null)
    {

        _printSettings = _webView.CoreWebView2.Environment.CreatePrintSettings();
        _printSettings.PrinterName = _printDialog.PrinterSettings.PrinterName;
        // An explicit copy count overrides the dialog's, as PrintProtocolAsync does for the single
        // full protocol.
        _printSettings.Copies = copies ?? _printDialog.PrinterSettings.Copies;
        if (_printDialog.PrinterSettings.PrintRange == PrintRange.SomePages)
        {
            // A page range is passed on only for SomePages, as "from-to"; pages 2 to 5, for
            // example, become "2-5".
            _printSettings.PageRanges = $"{_printDialog.PrinterSettings.FromPage}-{_printDialog.PrinterSettings.ToPage}";
        }
        // The orientation follows the Landscape flag of the dialog printer's default page
        // settings.
        _printSettings.Orientation = _printDialog.PrinterSettings.DefaultPageSettings.Landscape ? CoreWebView2PrintOrientation.Landscape : CoreWebView2PrintOrientation.Portrait;
    }


}

#pragma warning restore CA1416 // Validate platform compatibility
