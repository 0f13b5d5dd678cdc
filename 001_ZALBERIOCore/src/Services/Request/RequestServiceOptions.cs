namespace ZALBERIO.Core.Services.Request;

/// <summary>
/// Switches for how much raw request input the request service writes to the log.
/// </summary>
public class RequestServiceOptions
{
    /// <summary>
    /// If true, the request service will log the raw input in the data object if the parsing fails.
    /// </summary>
    public bool LogRaInDataObjectOnParsingError { get; set; }

    /// <summary>
    /// If true, the request service will log the raw input for parsing.
    /// </summary>
    public bool LogRequestInputParsing { get; set; }
}
