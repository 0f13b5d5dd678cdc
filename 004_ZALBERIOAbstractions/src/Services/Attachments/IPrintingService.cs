/*
 * Prints attachments or a protocol pair, lists printers, and reports outcomes as a PrintResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using ZALBERIO.Abstractions.Models.Attachments;

namespace ZALBERIO.Abstractions.Services.Attachments;
public enum PrintResult
{
    SUCCEEDED,
    CANCELED,
    PRINTER_UNAVAILABLE,
    OTHER_ERROR,
    Success = SUCCEEDED,
    Canceled = CANCELED,
    PrinterUnavailable = PRINTER_UNAVAILABLE,
    PrinterNotAvailable = PRINTER_UNAVAILABLE,
    InvalidPrinter = PRINTER_UNAVAILABLE,
    OtherError = OTHER_ERROR,
    /// <summary>
    /// PartialSuccess (4) and NoDataToPrint (5) follow the four upper-case results.
    /// </summary>
    PartialSuccess = 4,
    NoDataToPrint = 5
}

public interface IPrintingService
{
    /// <summary>
    /// copies comes first so that any number of attachments can follow as params.
    /// </summary>
    Task<PrintResult> PrintAttachmentsAsync(short copies, params Attachment[] attachments);
    Task<PrintResult> PrintProtocolAsync(Attachment protocol, Attachment noSensitiveProtocol, short copies);
    List<string> GetPrinters();
}
