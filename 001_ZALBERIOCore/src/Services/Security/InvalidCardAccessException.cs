/*
 * Exception for refused card access, with the usual constructors that pass a message and an inner
 * exception on to Exception.
 */
namespace ZALBERIO.Core.Services.Security;

public class InvalidCardAccessException : Exception
{
    public InvalidCardAccessException()
    {
    }

    public InvalidCardAccessException(string? message) : base(message)
    {
    }

    public InvalidCardAccessException(string? message, Exception? innerException) : base(message, innerException)
    {
    }
}
