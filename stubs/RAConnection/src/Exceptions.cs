// Stand-in for the RAConnection CA client: the errors its calls throw.
namespace RAConnection.Exceptions;

/// <summary>An error answer of a CA server (code and text as the server gave them).</summary>
public class RAConnectionException : Exception
{
    public RAConnectionException(string message, string? errorCode = null, Exception? inner = null) : base(message, inner)
    {
        ErrorCode = errorCode;
    }

    public string? ErrorCode { get; }
}

/// <summary>The identity provider did not confirm the applicant; NewData holds what it knows instead.</summary>
public class IdPIdentificationException : RAConnectionException
{
    public IdPIdentificationException(string message, string? newData = null) : base(message, "IDP")
    {
        NewData = newData;
    }

    public string? NewData { get; }
}
