/*
 * Holds optional scanner settings for resolution, start position, extent, brightness, contrast and
 * rotation. Each value stays null unless given, so callers can set only what they need.
 */
namespace ZALBERIO.Abstractions.Models.Attachments;

public record ScannerProperties(
    int? HorizontalResolution = null,
    int? VerticalResolution = null,
    int? HorizontalStartPosition = null,
    int? VerticalStartPosition = null,
    int? HorizontalExtent = null,
    int? VerticalExtent = null,
    int? Brightness = null,
    int? Contrast = null,
    int? Rotation = null
)
{
    /// <summary>
    /// Default scanner properties, every value left unset
    /// </summary>
    public static ScannerProperties Default { get; } = new ScannerProperties();
}
