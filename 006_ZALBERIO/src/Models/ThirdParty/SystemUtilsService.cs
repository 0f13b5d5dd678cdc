/*
 * Copies text to the clipboard of the desktop main window on the Avalonia UI thread, and the
 * returned task completes after the copy.
 */
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Threading;
using ZALBERIO.Abstractions.Services.ThirdParty;

namespace ZALBERIO.Models.ThirdParty;

/// <summary>
/// System services through the main window: the clipboard.
/// </summary>
public class SystemUtilsService : ISystemUtilsService
{
    public Task CopyTextToClipboardAsync(string text)
    {
        return Dispatcher.UIThread.InvokeAsync(async () =>
        {
            var clipboard = (Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.MainWindow?.Clipboard;
            // Without a classic desktop lifetime, a main window or a clipboard, nothing is copied
            // and no error is raised.
            if (clipboard is not null)
            {
                await clipboard.SetTextAsync(text);
            }
        });
    }
}
