// Stand-in for Microsoft.Web.WebView2.Core.CoreWebView2Environment (WebView2): the browser
// environment; it only keeps its user data folder and makes print settings.
namespace Microsoft.Web.WebView2.Core;

public class CoreWebView2Environment
{
    private CoreWebView2Environment(string userDataFolder) => UserDataFolder = userDataFolder;

    public string UserDataFolder { get; }

    /// <summary>No browser is looked for; the user data folder (default: WebView2 under the temp folder) is created.</summary>
    public static Task<CoreWebView2Environment> CreateAsync(string? browserExecutableFolder = null, string? userDataFolder = null)
    {
        var folder = string.IsNullOrEmpty(userDataFolder) ? Path.Combine(Path.GetTempPath(), "WebView2") : userDataFolder;
        Directory.CreateDirectory(folder);
        return Task.FromResult(new CoreWebView2Environment(folder));
    }

    public CoreWebView2PrintSettings CreatePrintSettings() => new();
}
