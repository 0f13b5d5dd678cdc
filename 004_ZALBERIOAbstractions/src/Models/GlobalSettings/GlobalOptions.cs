/*
 * Global user settings for protocol language and printing, together with matching key names.
 */
namespace ZALBERIO.Abstractions.Models.GlobalSettings;

public class GlobalOptions
{
    public string? ProtocolLanguage { get; set; }
    public string? PrinterName { get; set; }
    public int? PrintCopyCount { get; set; }
    public bool IsDirectPrintEnabled { get; set; }

    /// <summary>
    /// The keys come from nameof, so renaming a property also changes its key string.
    /// </summary>
    public const string KeyProtocolLanguage = nameof(ProtocolLanguage);
    public const string KeyPrinterName = nameof(PrinterName);
    public const string KeyPrintCopyCount = nameof(PrintCopyCount);
    public const string KeyIsDirectPrintEnabled = nameof(IsDirectPrintEnabled);
}
