/*
 * Hosts a WinForms WebView2 browser inside an Avalonia layout as a native child window. The native
 * control exists only after CreateNativeControlCore runs. InitWebView must then complete before
 * Navigate or any print, PDF, menu, shortcut or theme method is called, since they all go through
 * CoreWebView2. Browser data is kept in a WebView2_Cache folder under the application temp
 * directory.
 */
using System.IO;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Platform;
using ELRIVO.IO;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using WV2 = Microsoft.Web.WebView2.WinForms.WebView2;


namespace ZALBERIO.CustomControls;

public class WebView2Avalonia: NativeControlHost
{
    private WV2 _webView2;

    protected override IPlatformHandle CreateNativeControlCore(IPlatformHandle parent)
    {
        // The handle of the WinForms control is handed to Avalonia to parent into the window.
        _webView2 = new WV2();
        return new PlatformHandle(_webView2.Handle, "");
    }

    protected override void DestroyNativeControlCore(IPlatformHandle control)
    {
        _webView2?.Dispose();
    }
    public async Task InitWebView()
    {
        if (_webView2 == null)
        {
            // When called before the native control is created, initialisation does nothing.
            return;
        }
       
        string tempDir = Path.Combine(DortelorDirectory.GetApplicationTempDirectory(true), "WebView2_Cache");

        // Tạo môi trường WebView2 với tempDir làm userDataFolder
        CoreWebView2Environment env = await CoreWebView2Environment.CreateAsync(null, tempDir);
        await _webView2.EnsureCoreWebView2Async(env);
    }
    public void Navigate(string url)
    {
        _webView2.CoreWebView2.Navigate(url);
    }
    public void Print()
    {
        _webView2.CoreWebView2.ShowPrintUI(CoreWebView2PrintDialogKind.System);
    }
    public Task<string> PrintWithScript()
    {
        return _webView2.ExecuteScriptAsync("window.print();");
    }
    public async Task<bool> PrintSilent()
    {
        var result = await _webView2.CoreWebView2.PrintAsync(null);
        // Any other print status gives false.
        return result == CoreWebView2PrintStatus.Succeeded;
    }

    public void HidePdfItems(CoreWebView2PdfToolbarItems items)
    {
        // Assigning replaces the whole hidden set, so items hidden by an earlier call reappear
        // unless they are included again.
        _webView2.CoreWebView2.Settings.HiddenPdfToolbarItems = items;
    }

    public void HidePdfPrintItems()
    {
        // Print, Save and SaveAs are combined as flags and hidden in one assignment.
        HidePdfItems(CoreWebView2PdfToolbarItems.Print |
                     CoreWebView2PdfToolbarItems.Save |
                     CoreWebView2PdfToolbarItems.SaveAs);
    }

    public void DisableContextMenu()
    {
        _webView2.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
    }

    public void DisableKeyShortCuts()
    {
        _webView2.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
    }

    public void SetTheme(bool useDarkTheme)
    {
        _webView2.CoreWebView2.Profile.PreferredColorScheme = useDarkTheme ? CoreWebView2PreferredColorScheme.Dark : CoreWebView2PreferredColorScheme.Light;
    }
}
