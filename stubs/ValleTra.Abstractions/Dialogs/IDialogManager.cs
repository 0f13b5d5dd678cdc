// Stand-in for ValleTra.Abstractions.Dialogs.IDialogManager (outside MVVM framework): message,
// question, wait, input and file dialogs. The overloads with StyleableString[] take the button
// text before the message runs.
namespace ValleTra.Abstractions.Dialogs;

/// <summary>
/// Checks the text of an input dialog on every change; returns the message to show ("" for none)
/// and sets whether the confirm button is enabled. It may change the text.
/// </summary>
public delegate string InputValidator(ref string input, ref bool enableConfirmationButton);

public interface IDialogManager
{
    /// <summary>Returns true when closed through the button.</summary>
    Task<bool> ShowErrorDialogAsync(string title, string message, string buttonText);

    Task<bool> ShowErrorDialogAsync(string title, string buttonText, params StyleableString[] strings);

    Task<bool> ShowInfoDialogAsync(string title, string message, string? buttonText = null);

    Task<bool> ShowInfoDialogAsync(string title, string buttonText, params StyleableString[] strings);

    /// <summary>Returns true for the primary button, false for the close button.</summary>
    Task<bool> ShowQuestionDialogAsync(string title, string message, string primaryButtonText, string closeButtonText);

    Task<bool> ShowQuestionDialogAsync(string title, string primaryButtonText, string closeButtonText, params StyleableString[] strings);

    /// <summary>Returns the entered text, or null when cancelled.</summary>
    Task<string?> ShowSimpleInputDialogAsync(string title, string message, string watermark, string defaultText,
        string primaryButtonText, string closeButtonText, InputValidator? validator = null);

    /// <summary>Opens the shared wait dialog; HideWaitDialog closes it.</summary>
    Task ShowWaitDialogAsync(string title, string message);

    void HideWaitDialog();

    /// <summary>Opens a wait dialog that closes when the returned object is disposed.</summary>
    Task<IWaitDialog> ShowDisposableWaitDialogAsync(Action<WaitDialogOptions> configure);

    Task<IWaitDialog> ShowDisposableWaitDialogAsync(string title, string message, Action? cancelAction = null);

    /// <summary>Returns the chosen path, or null when cancelled.</summary>
    Task<string?> ShowOpenFileDialogAsync(OpenFileDialogOptions options);

    Task<string?> ShowSaveFileDialogAsync(SaveFileDialogOptions options);

    Task<string?> ShowFolderPickerDialogAsync(Action<FolderPickerDialogOptions> configure);
}
