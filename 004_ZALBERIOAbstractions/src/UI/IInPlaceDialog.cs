using ValleTra.Abstractions.Dialogs;

namespace ZALBERIO.Abstractions.UI;

/// <summary>
/// ROUTE_INPLACE_DIALOG is a const, so other assemblies compile its value in and need rebuilding if
/// it changes.
/// </summary>
public interface IInPlaceDialog : IDialog
{
    /// <summary>
    ///     String used to navigate to the in place dialog.
    /// </summary>
    public const string ROUTE_INPLACE_DIALOG = "/inPlaceDialog";

    CloseDialogCallback ForceCloseDialog { get; set; }
}
