/*
 * Exception type with the three usual constructors: none, a message, or a message with an inner
 * exception.
 */
namespace ZALBERIO.Abstractions.Services.CA;

public class CaRequestIdException : Exception
{
    public CaRequestIdException()
    {
    }

    public CaRequestIdException(string message) : base(message)
    {
    }

    public CaRequestIdException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
