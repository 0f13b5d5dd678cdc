namespace ELRIVO.CAforRA;

/// <summary>
/// Exception with _trace_ information from OpenSSL.
/// </summary>
public class CaForRaException(string message) : Exception(message)
{
    public CaForRaException(string message, string trace) : this(message)
    {
        Trace = trace;
    }

    /// <summary>
    /// OpenSSL trace.
    /// Represent OpenSSL Bio function output (human readable output).
    /// </summary>
    public string? Trace { get; }

    public override string ToString()
    {
        if (string.IsNullOrEmpty(Trace))
        {
            return base.ToString();
        }
        // With a trace, the text is the message, then the trace on a new line. The type name and
        // stack trace are left out.
        return Message + Environment.NewLine + Trace;
    }
}
