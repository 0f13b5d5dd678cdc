// Stand-in for Microsoft.Web.WebView2.Core.CoreWebView2 (WebView2): no page is rendered or shown.
// Navigate loads a local file (path or file: URI) as the document; other addresses fail, as there is
// no network renderer. Printing writes the document, as it is, into the folder of the printer.
using System.Drawing.Printing;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Web.WebView2.Core;

public class CoreWebView2
{
    private string? _documentPath;

    internal CoreWebView2(CoreWebView2Environment environment) => Environment = environment;

    public CoreWebView2Environment Environment { get; }

    public CoreWebView2Settings Settings { get; } = new();

    public CoreWebView2Profile Profile { get; } = new();

    public event EventHandler<CoreWebView2NavigationCompletedEventArgs>? NavigationCompleted;

    internal event EventHandler<CoreWebView2NavigationCompletedEventArgs>? NavigationCompletedForHost;

    /// <summary>Loads the file; NavigationCompleted is raised afterwards, on the caller's synchronization context if it has one.</summary>
    public void Navigate(string uri)
    {
        var path = Uri.TryCreate(uri, UriKind.Absolute, out var parsed) && parsed.IsFile ? parsed.LocalPath : uri;
        var success = Path.IsPathRooted(path) && File.Exists(path);
        _documentPath = success ? path : null;

        var args = new CoreWebView2NavigationCompletedEventArgs(success);
        void Raise()
        {
            NavigationCompleted?.Invoke(this, args);
            NavigationCompletedForHost?.Invoke(this, args);
        }
        if (SynchronizationContext.Current is { } context)
            context.Post(_ => Raise(), null);
        else
            Task.Run(Raise);
    }

    /// <summary>The print dialog is not shown: the document is printed with the default settings.</summary>
    public void ShowPrintUI(CoreWebView2PrintDialogKind printDialogKind) => _ = PrintAsync(null);

    /// <summary>
    /// Writes the loaded document into the folder named by the printer (default: the print output
    /// folder), one file per copy. A printer name that is not a folder path is unavailable.
    /// </summary>
    public Task<CoreWebView2PrintStatus> PrintAsync(CoreWebView2PrintSettings? printSettings)
    {
        var document = _documentPath;
        return Task.Run(() =>
        {
            if (document is null)
                return CoreWebView2PrintStatus.OtherError;
            var printer = string.IsNullOrEmpty(printSettings?.PrinterName) ? PrinterSettings.OutputFolder : printSettings.PrinterName;
            if (!Path.IsPathRooted(printer))
                return CoreWebView2PrintStatus.PrinterUnavailable;
            try
            {
                Directory.CreateDirectory(printer);
            }
            catch (IOException)
            {
                return CoreWebView2PrintStatus.PrinterUnavailable;
            }
            catch (UnauthorizedAccessException)
            {
                return CoreWebView2PrintStatus.PrinterUnavailable;
            }

            var stamp = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff");
            var copies = Math.Max(1, printSettings?.Copies ?? 1);
            for (var copy = 1; copy <= copies; copy++)
                File.Copy(document, Path.Combine(printer, $"{stamp}-{copy}-{Path.GetFileName(document)}"));
            return CoreWebView2PrintStatus.Succeeded;
        });
    }

    /// <summary>The page is not rendered: the PDF has blank pages, one, of the settings' page size in inches.</summary>
    public Task<Stream> PrintToPdfStreamAsync(CoreWebView2PrintSettings? printSettings)
    {
        var settings = printSettings ?? new CoreWebView2PrintSettings();
        var (width, height) = settings.Orientation == CoreWebView2PrintOrientation.Landscape
            ? (settings.PageHeight, settings.PageWidth)
            : (settings.PageWidth, settings.PageHeight);
        return Task.FromResult<Stream>(new MemoryStream(BlankPdf(width * 72, height * 72)));
    }

    /// <summary>Scripts are not run, except window.print(), which prints as ShowPrintUI does. Returns the JSON "null".</summary>
    internal async Task<string> ExecuteScriptAsync(string javaScript)
    {
        if (Regex.IsMatch(javaScript, @"^\s*window\.print\(\)\s*;?\s*$"))
            await PrintAsync(null);
        return "null";
    }

    private static byte[] BlankPdf(double width, double height)
    {
        var w = width.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
        var h = height.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
        string[] objects =
        [
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            $"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {w} {h}] /Resources << >> >>",
        ];
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (var i = 0; i < objects.Length; i++)
        {
            offsets.Add(pdf.Length);
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        var xref = pdf.Length;
        pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
        foreach (var offset in offsets)
            pdf.Append($"{offset:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.ASCII.GetBytes(pdf.ToString());
    }
}

public class CoreWebView2NavigationCompletedEventArgs(bool isSuccess) : EventArgs
{
    public bool IsSuccess { get; } = isSuccess;
}
