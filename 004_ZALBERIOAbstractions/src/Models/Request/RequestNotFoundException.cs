/*
 * An exception with the three usual constructors, each passing its message and inner exception to
 * Exception.
 */
namespace ZALBERIO.Abstractions.Models.Request;

public class RequestNotFoundException : Exception
{
    public RequestNotFoundException()
    {
    }

    public RequestNotFoundException(string message) : base(message)
    {
    }

    public RequestNotFoundException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
