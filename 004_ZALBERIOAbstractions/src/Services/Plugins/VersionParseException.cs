/*
 * Exception type with the usual no-argument, message, and message-with-inner-exception
 * constructors.
 */
using System;

namespace ZALBERIO.Abstractions.Services.Plugins;

public class VersionParseException : Exception
{
    public VersionParseException()
    {
    }

    public VersionParseException(string message) : base(message)
    {
    }

    public VersionParseException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
