// Stand-in for the settings and profile of Microsoft.Web.WebView2.Core (WebView2): values kept, as
// nothing is shown.
namespace Microsoft.Web.WebView2.Core;

public class CoreWebView2Settings
{
    public CoreWebView2PdfToolbarItems HiddenPdfToolbarItems { get; set; }

    public bool AreDefaultContextMenusEnabled { get; set; } = true;

    public bool AreBrowserAcceleratorKeysEnabled { get; set; } = true;
}

public class CoreWebView2Profile
{
    public CoreWebView2PreferredColorScheme PreferredColorScheme { get; set; }
}

public class CoreWebView2PrintSettings
{
    public string? PrinterName { get; set; }

    public int Copies { get; set; } = 1;

    /// <summary>
    /// Page ranges and margins are only stored: this stub's printing and PDF output ignore them,
    /// while WebView2 applies them.
    /// </summary>
    public string? PageRanges { get; set; }

    public CoreWebView2PrintOrientation Orientation { get; set; }

    /// <summary>In inches, as the margins.</summary>
    public double PageWidth { get; set; } = 8.5;

    public double PageHeight { get; set; } = 11;

    public double MarginTop { get; set; } = 1;

    public double MarginBottom { get; set; } = 1;

    public double MarginLeft { get; set; } = 1;

    public double MarginRight { get; set; } = 1;
}
