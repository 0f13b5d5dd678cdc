namespace ZALBERIO.Abstractions.Models.Attachments;

/// <summary>
/// Minimal view of a scanner, exposing only its name, as listed by IScanningService.GetScanners.
/// </summary>
public interface IScannerDevice
{
    /// <summary>
    /// Name of the device
    /// </summary>
    string Name { get; }
}
