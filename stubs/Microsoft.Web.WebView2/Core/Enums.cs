// Stand-in for the enums of Microsoft.Web.WebView2.Core (WebView2) that the program names.
namespace Microsoft.Web.WebView2.Core;

public enum CoreWebView2PrintStatus
{
    Succeeded,
    PrinterUnavailable,
    OtherError,
}

public enum CoreWebView2PrintDialogKind
{
    Browser,
    System,
}

public enum CoreWebView2PrintOrientation
{
    Portrait,
    Landscape,
}

public enum CoreWebView2PreferredColorScheme
{
    Auto,
    Light,
    Dark,
}

[Flags]
public enum CoreWebView2PdfToolbarItems
{
    None = 0,
    Save = 1,
    Print = 2,
    SaveAs = 4,
}
