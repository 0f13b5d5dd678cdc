// Stand-in for ValleTra.Abstractions.Dialogs IDialog and CloseDialogCallback (outside MVVM
// framework): content shown by the dialog manager, closed through the callback the host assigns.
namespace ValleTra.Abstractions.Dialogs;

/// <summary>Closes the dialog that shows the content, handing over its result.</summary>
public delegate void CloseDialogCallback(object? result);

public interface IDialog
{
    /// <summary>Assigned by the dialog manager before the content is shown.</summary>
    CloseDialogCallback Close { get; set; }
}
