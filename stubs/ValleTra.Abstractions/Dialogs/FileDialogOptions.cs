// Stand-in for ValleTra.Abstractions.Dialogs file dialog options (outside MVVM framework).
namespace ValleTra.Abstractions.Dialogs;

/// <summary>A named file type filter; Pattern holds one or more globs separated by ';' ("*.jpg;*.png").</summary>
public record FileFilter(string Name, string Pattern);

public abstract class FileDialogOptionsBase
{
    public string? Title { get; set; }

    /// <summary>Identifies the dialog, so it can reopen in the folder it was last used in.</summary>
    public string? DialogId { get; set; }
}

public class OpenFileDialogOptions : FileDialogOptionsBase
{
    public IEnumerable<FileFilter>? Filter { get; set; }

    public bool AllowMultiple { get; set; }
}

public class SaveFileDialogOptions : FileDialogOptionsBase
{
    public IEnumerable<FileFilter>? Filter { get; set; }
}

public class FolderPickerDialogOptions : FileDialogOptionsBase
{
}
