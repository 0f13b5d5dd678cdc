// Stand-in for ValleTra.AvaloniaUI.Dialogs.DialogManagerOptions: settings of the dialog manager.
namespace ValleTra.AvaloniaUI.Dialogs;

public class DialogManagerOptions
{
    /// <summary>Widest a dialog frame gets when the application has no ContentDialogMaxWidth resource.</summary>
    public double MaxWidth { get; set; } = 1008;
}
