/*
 * Scan failure kinds; the PascalCase names alias the upper-case members, which run from 0 to 7.
 */
namespace ZALBERIO.Abstractions.Models.Attachments;

public enum ScanErrorType
{
    UNEXPECTED_ERROR,
    SCANNER_IS_BUSY,
    PAPER_EMPTY,
    ERROR_DEVICE_COMMUNICATION,
    WIA_EXCEPTION_IN_DRIVER,
    WIA_GENERAL_ERROR,
    WIA_NO_DEVICE_AVAILABLE,
    OPERATION_CANCELED,
    UnexpectedError = UNEXPECTED_ERROR,
    ScanningInProgress = SCANNER_IS_BUSY,
    NoPaper = PAPER_EMPTY,
    CannotCommunicate = ERROR_DEVICE_COMMUNICATION,
    ConnectionFailed = WIA_GENERAL_ERROR,
    DeviceOffline = WIA_NO_DEVICE_AVAILABLE,
    /// <summary>
    /// Explicit values 8 and 9 follow the last upper-case member, so these two don't collide with
    /// any alias.
    /// </summary>
    PaperJam = 8,
    ColorProblem = 9
}
