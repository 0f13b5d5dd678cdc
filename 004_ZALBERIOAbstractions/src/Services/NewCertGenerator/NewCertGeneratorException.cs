/*
 * Exception that carries a NewCertResultStatus code, which every constructor sets; ToString puts
 * that code before the standard exception text.
 */
namespace ZALBERIO.Abstractions.Services.NewCertGenerator;

public class NewCertGeneratorException : Exception
{
    public NewCertGeneratorException(NewCertResultStatus newCertResultStatus)
    {
        ErrorCode = newCertResultStatus;
    }

    public NewCertGeneratorException(NewCertResultStatus newCertResultStatus, string message) : base(message)
    {
        ErrorCode = newCertResultStatus;
    }

    public NewCertGeneratorException(NewCertResultStatus newCertResultStatus, string message, Exception innerException)
        : base(message, innerException)
    {
        ErrorCode = newCertResultStatus;
    }

    public NewCertResultStatus ErrorCode { get; init; }

    public override string ToString()
    {
        // The code goes on its own first line, followed by the usual type, message and stack
        // trace.
        return $"NewCertErrorCode: {ErrorCode}{Environment.NewLine}{base.ToString()}";
    }
}
