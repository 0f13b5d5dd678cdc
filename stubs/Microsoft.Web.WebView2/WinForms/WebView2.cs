// Stand-in for Microsoft.Web.WebView2.WinForms.WebView2 (WebView2): the Windows Forms control over
// CoreWebView2 (see there: nothing is rendered).
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms;

public class WebView2 : System.Windows.Forms.Control
{
    /// <summary>Null until EnsureCoreWebView2Async has finished.</summary>
    public CoreWebView2? CoreWebView2 { get; private set; }

    /// <summary>Raised after each navigation of CoreWebView2, after its own event.</summary>
    public event EventHandler<CoreWebView2NavigationCompletedEventArgs>? NavigationCompleted;

    /// <summary>Makes CoreWebView2 in the given environment, or a default one; once.</summary>
    public async Task EnsureCoreWebView2Async(CoreWebView2Environment? environment = null)
    {
        if (CoreWebView2 is not null)
            return;
        environment ??= await CoreWebView2Environment.CreateAsync();
        CoreWebView2 = new CoreWebView2(environment);
        CoreWebView2.NavigationCompletedForHost += (_, e) => NavigationCompleted?.Invoke(this, e);
    }

    public Task<string> ExecuteScriptAsync(string script)
        => (CoreWebView2 ?? throw new InvalidOperationException("CoreWebView2 is not initialized.")).ExecuteScriptAsync(script);
}
