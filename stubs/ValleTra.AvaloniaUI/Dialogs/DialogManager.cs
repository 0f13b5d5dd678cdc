// Stand-in for ValleTra.AvaloniaUI.Dialogs.DialogManager: the IDialogManager of the UI framework. Message,
// question, input and wait dialogs and custom content dialogs are shown over the main window
// (DialogOverlay); file and folder dialogs go through the window's storage provider. Every call may come
// from any thread; the work is done on the UI thread.
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Documents;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using Microsoft.Extensions.Options;
using ValleTra.Abstractions;
using ValleTra.Abstractions.Dialogs;

namespace ValleTra.AvaloniaUI.Dialogs;

public class DialogManager : IDialogManager
{
    private readonly DialogManagerOptions _options;
    private WaitDialog? _waitDialog;

    public DialogManager(IOptions<DialogManagerOptions> options)
    {
        _options = options.Value;
    }

    /// <summary>The application's main window, which the dialogs are shown over.</summary>
    protected Window MainWindow =>
        (Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.MainWindow!;

    /// <summary>
    /// Shows the content as a dialog and returns the result it closes with. Content that is an
    /// <see cref="IDialog" /> gets its Close callback from here.
    /// </summary>
    public Task<object?> ShowCustomDialogAsync<T>(T content) => OnUi(() =>
    {
        var tcs = new TaskCompletionSource<object?>();
        var overlay = new DialogOverlay(content!);
        if (content is IDialog dialog)
        {
            dialog.Close = result => Dispatcher.UIThread.Post(() =>
            {
                overlay.Hide();
                tcs.TrySetResult(result);
            });
        }

        Show(overlay);
        return tcs.Task;
    });

    public Task<bool> ShowErrorDialogAsync(string title, string message, string buttonText) =>
        ShowMessageAsync(title, new StyleableString[] { message }, buttonText, null);

    public Task<bool> ShowErrorDialogAsync(string title, string buttonText, params StyleableString[] strings) =>
        ShowMessageAsync(title, strings, buttonText, null);

    public Task<bool> ShowInfoDialogAsync(string title, string message, string? buttonText = null) =>
        ShowMessageAsync(title, new StyleableString[] { message }, buttonText ?? "OK", null);

    public Task<bool> ShowInfoDialogAsync(string title, string buttonText, params StyleableString[] strings) =>
        ShowMessageAsync(title, strings, buttonText, null);

    public Task<bool> ShowQuestionDialogAsync(string title, string message, string primaryButtonText, string closeButtonText) =>
        ShowMessageAsync(title, new StyleableString[] { message }, primaryButtonText, closeButtonText);

    public Task<bool> ShowQuestionDialogAsync(string title, string primaryButtonText, string closeButtonText, params StyleableString[] strings) =>
        ShowMessageAsync(title, strings, primaryButtonText, closeButtonText);

    public Task<string?> ShowSimpleInputDialogAsync(string title, string message, string watermark, string defaultText,
        string primaryButtonText, string closeButtonText, InputValidator? validator = null) => OnUi(() =>
    {
        var tcs = new TaskCompletionSource<string?>();
        var input = new TextBox { Text = defaultText, Watermark = watermark, Margin = new Thickness(0, 12, 0, 0) };
        var error = new TextBlock { Classes = { "error" }, TextWrapping = TextWrapping.Wrap, IsVisible = false };
        var confirm = MakeButton(primaryButtonText, true);
        var cancel = MakeButton(closeButtonText, false);

        void Validate()
        {
            if (validator is null)
            {
                return;
            }

            var text = input.Text ?? "";
            var enable = true;
            var msg = validator(ref text, ref enable);
            if (text != (input.Text ?? ""))
            {
                input.Text = text;
            }

            error.Text = msg;
            error.IsVisible = !string.IsNullOrEmpty(msg);
            confirm.IsEnabled = enable;
        }

        input.TextChanged += (_, _) => Validate();
        Validate();

        var body = Layout(title, new Control[] { MakeText(new StyleableString[] { message }), input, error }, confirm, cancel);
        var overlay = new DialogOverlay(body);
        confirm.Click += (_, _) =>
        {
            overlay.Hide();
            tcs.TrySetResult(input.Text ?? "");
        };
        cancel.Click += (_, _) =>
        {
            overlay.Hide();
            tcs.TrySetResult(null);
        };
        Show(overlay);
        return tcs.Task;
    });

    public async Task ShowWaitDialogAsync(string title, string message)
    {
        HideWaitDialog();
        _waitDialog = await OpenWaitDialogAsync(title, message, null);
    }

    public void HideWaitDialog()
    {
        var dialog = _waitDialog;
        _waitDialog = null;
        dialog?.Dispose();
    }

    public async Task<IWaitDialog> ShowDisposableWaitDialogAsync(Action<WaitDialogOptions> configure)
    {
        var options = new WaitDialogOptions();
        configure(options);
        return await OpenWaitDialogAsync(options.Title, options.Message, null);
    }

    public async Task<IWaitDialog> ShowDisposableWaitDialogAsync(string title, string message, Action? cancelAction = null) =>
        await OpenWaitDialogAsync(title, message, cancelAction);

    public Task<string?> ShowOpenFileDialogAsync(OpenFileDialogOptions options) => OnUi(async () =>
    {
        var storage = MainWindow.StorageProvider;
        var files = await storage.OpenFilePickerAsync(new FilePickerOpenOptions
        {
            Title = options.Title,
            AllowMultiple = options.AllowMultiple,
            FileTypeFilter = ToFileTypes(options.Filter),
        });
        return files.Count > 0 ? files[0].TryGetLocalPath() : null;
    });

    public Task<string?> ShowSaveFileDialogAsync(SaveFileDialogOptions options) => OnUi(async () =>
    {
        var storage = MainWindow.StorageProvider;
        var file = await storage.SaveFilePickerAsync(new FilePickerSaveOptions
        {
            Title = options.Title,
            FileTypeChoices = ToFileTypes(options.Filter),
        });
        return file?.TryGetLocalPath();
    });

    public Task<string?> ShowFolderPickerDialogAsync(Action<FolderPickerDialogOptions> configure) => OnUi(async () =>
    {
        var options = new FolderPickerDialogOptions();
        configure(options);
        var storage = MainWindow.StorageProvider;
        var folders = await storage.OpenFolderPickerAsync(new FolderPickerOpenOptions
        {
            Title = options.Title,
        });
        return folders.Count > 0 ? folders[0].TryGetLocalPath() : null;
    });

    private Task<WaitDialog> OpenWaitDialogAsync(string? title, string? message, Action? cancelAction) => OnUi(() =>
    {
        var dialog = new WaitDialog(this, title, message, cancelAction);
        dialog.Open();
        return Task.FromResult(dialog);
    });

    /// <summary>Returns true for the primary button, false for the close button.</summary>
    private Task<bool> ShowMessageAsync(string title, StyleableString[] message, string primaryButtonText, string? closeButtonText) => OnUi(() =>
    {
        var tcs = new TaskCompletionSource<bool>();
        var primary = MakeButton(primaryButtonText, true);
        var close = closeButtonText is null ? null : MakeButton(closeButtonText, false);
        var overlay = new DialogOverlay(Layout(title, new Control[] { MakeText(message) }, primary, close));
        primary.Click += (_, _) =>
        {
            overlay.Hide();
            tcs.TrySetResult(true);
        };
        if (close is not null)
        {
            close.Click += (_, _) =>
            {
                overlay.Hide();
                tcs.TrySetResult(false);
            };
        }

        Show(overlay);
        return tcs.Task;
    });

    internal void Show(DialogOverlay overlay)
    {
        if (double.IsNaN(overlay.Frame.MaxWidth) || double.IsInfinity(overlay.Frame.MaxWidth))
        {
            overlay.Frame.MaxWidth = _options.MaxWidth;
        }

        overlay.Show(MainWindow);
    }

    internal static Control Layout(string? title, IEnumerable<Control> body, Button? primary, Button? close)
    {
        var panel = new StackPanel { Spacing = 12 };
        if (!string.IsNullOrEmpty(title))
        {
            panel.Children.Add(new TextBlock { Text = title, Classes = { "h3" }, TextWrapping = TextWrapping.Wrap });
        }

        panel.Children.AddRange(body);
        var buttons = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Right,
            Spacing = 12,
            Margin = new Thickness(0, 12, 0, 0),
        };
        if (close is not null)
        {
            buttons.Children.Add(close);
        }

        if (primary is not null)
        {
            buttons.Children.Add(primary);
        }

        if (buttons.Children.Count > 0)
        {
            panel.Children.Add(buttons);
        }

        return panel;
    }

    internal static Button MakeButton(string text, bool primary) => new()
    {
        Content = text,
        Classes = { "btn", primary ? "primary" : "secondary" },
        IsDefault = primary,
        IsCancel = !primary,
    };

    internal static TextBlock MakeText(IEnumerable<StyleableString?> parts)
    {
        var text = new SelectableTextBlock { TextWrapping = TextWrapping.Wrap, Inlines = new InlineCollection() };
        foreach (var part in parts)
        {
            if (part is null)
            {
                continue;
            }

            text.Inlines!.Add(new Run(part.Text)
            {
                FontWeight = part.Weight switch
                {
                    StyleableString.FontWeight.Bold => FontWeight.Bold,
                    StyleableString.FontWeight.SemiBold => FontWeight.SemiBold,
                    _ => FontWeight.Normal,
                },
            });
        }

        return text;
    }

    private static List<FilePickerFileType>? ToFileTypes(IEnumerable<FileFilter>? filters) =>
        filters?.Select(f => new FilePickerFileType(f.Name) { Patterns = f.Pattern.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries) }).ToList();

    private static Task<T> OnUi<T>(Func<Task<T>> action) =>
        Dispatcher.UIThread.CheckAccess() ? action() : Dispatcher.UIThread.InvokeAsync(action);
}
