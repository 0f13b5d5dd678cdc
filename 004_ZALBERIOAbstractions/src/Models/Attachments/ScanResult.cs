/*
 * Immutable outcome of a scan. The byte constructor sets success with data, and the message
 * constructor sets failure with an error text and type, leaving the other fields null.
 */
namespace ZALBERIO.Abstractions.Models.Attachments;

public record ScanResult
{
    public ScanResult(byte[] data)
    {
        Success = true;
        Data = data;
    }
    
    public ScanResult(string errorMessage, ScanErrorType errorType)
    {
        Success = false;
        ErrorMessage = errorMessage;
        ErrorType = errorType;
    }

    public bool Success { get; }
    public byte[]? Data { get; }
    public string? ErrorMessage { get; }
    public ScanErrorType? ErrorType { get; }
}
