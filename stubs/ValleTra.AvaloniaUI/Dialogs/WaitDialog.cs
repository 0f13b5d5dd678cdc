// Stand-in for ValleTra.AvaloniaUI's wait dialog: title, message and a running progress bar over the main
// window until disposed; with a cancel action it offers a cancel button that runs it and closes.
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Threading;
using ValleTra.Abstractions.Dialogs;

namespace ValleTra.AvaloniaUI.Dialogs;

internal sealed class WaitDialog : IWaitDialog
{
    private readonly DialogManager _manager;
    private readonly Action? _cancelAction;
    private readonly TextBlock _title = new() { Classes = { "h3" }, TextWrapping = TextWrapping.Wrap };
    private readonly TextBlock _message = new() { TextWrapping = TextWrapping.Wrap };
    private DialogOverlay? _overlay;
    private string? _titleText;
    private string? _messageText;
    private bool _disposed;

    public WaitDialog(DialogManager manager, string? title, string? message, Action? cancelAction)
    {
        _manager = manager;
        _cancelAction = cancelAction;
        _titleText = title;
        _messageText = message;
    }

    public string? Title
    {
        get => _titleText;
        set
        {
            _titleText = value;
            Dispatcher.UIThread.Post(Refresh);
        }
    }

    public string? Message
    {
        get => _messageText;
        set
        {
            _messageText = value;
            Dispatcher.UIThread.Post(Refresh);
        }
    }

    public bool IsOpened => _overlay?.IsShown == true;

    /// <summary>Shows the dialog; call on the UI thread.</summary>
    public void Open()
    {
        Refresh();
        var body = new StackPanel { Spacing = 12, MinWidth = 360 };
        body.Children.Add(_title);
        body.Children.Add(_message);
        body.Children.Add(new ProgressBar { IsIndeterminate = true, Height = 6 });
        if (_cancelAction is not null)
        {
            var cancel = DialogManager.MakeButton("Cancel", false);
            cancel.HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Right;
            cancel.Click += (_, _) =>
            {
                _cancelAction();
                Dispose();
            };
            body.Children.Add(cancel);
        }

        _overlay = new DialogOverlay(body);
        _manager.Show(_overlay);
    }

    public Task TryReopenAsync()
    {
        if (_disposed || IsOpened)
        {
            return Task.CompletedTask;
        }

        return Dispatcher.UIThread.InvokeAsync(Open).GetTask();
    }

    public void Dispose()
    {
        _disposed = true;
        if (Dispatcher.UIThread.CheckAccess())
        {
            _overlay?.Hide();
        }
        else
        {
            Dispatcher.UIThread.Post(() => _overlay?.Hide());
        }
    }

    private void Refresh()
    {
        _title.Text = _titleText;
        _title.IsVisible = !string.IsNullOrEmpty(_titleText);
        _message.Text = _messageText;
    }
}
