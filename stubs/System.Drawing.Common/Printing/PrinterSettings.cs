// Stand-in for System.Drawing.Printing.PrinterSettings (System.Drawing.Common): a printer is not
// rebuilt. The one installed printer is the print output folder, and its name is that folder's path;
// a print (see the WebView2 stand-in) writes the document into the folder named by PrinterName.
namespace System.Drawing.Printing;

public class PrinterSettings
{
    public const string EnvironmentVariable = "PRINT_OUTPUT_FOLDER";

    private static string? _outputFolder;

    /// <summary>The print output folder: set by the program, else the environment variable, else LocalApplicationData/PrintOutput.</summary>
    public static string OutputFolder
    {
        get => _outputFolder ??= Environment.GetEnvironmentVariable(EnvironmentVariable) is { Length: > 0 } path
            ? path
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PrintOutput");
        set => _outputFolder = value;
    }

    /// <summary>The installed printers: the print output folder.</summary>
    public static IReadOnlyList<string> InstalledPrinters => [OutputFolder];

    /// <summary>The chosen printer; the default printer (the output folder) until set.</summary>
    public string PrinterName { get; set; } = OutputFolder;

    public string? PrintFileName { get; set; }

    public short Copies { get; set; } = 1;

    public PrintRange PrintRange { get; set; } = PrintRange.AllPages;

    public int FromPage { get; set; }

    public int ToPage { get; set; }

    public PageSettings DefaultPageSettings { get; } = new();
}

public class PageSettings
{
    public bool Landscape { get; set; }
}

public enum PrintRange
{
    AllPages = 0,
    SomePages = 2,
}
