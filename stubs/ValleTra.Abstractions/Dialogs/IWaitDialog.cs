// Stand-in for ValleTra.Abstractions.Dialogs wait dialog types (outside MVVM framework): a
// dialog that stays open while work runs and closes when disposed.
namespace ValleTra.Abstractions.Dialogs;

public interface IDisposableDialog : IDisposable
{
}

public interface IWaitDialog : IDisposableDialog
{
    string? Message { get; set; }

    bool IsOpened { get; }

    /// <summary>Shows the dialog again if it was closed meanwhile (for example by another dialog).</summary>
    Task TryReopenAsync();
}

/// <summary>Settings a caller fills in before a wait dialog opens.</summary>
public class WaitDialogOptions
{
    public string? Title { get; set; }

    public string? Message { get; set; }
}
