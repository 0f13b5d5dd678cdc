/*
 * Exception type with the usual three constructors: no arguments, a message, or a message plus an
 * inner exception.
 */
using System;

namespace ZALBERIO.Abstractions.Services.Plugins;

public class NoSuitablePluginVersionException : Exception
{
    public NoSuitablePluginVersionException()
    {
    }

    public NoSuitablePluginVersionException(string message) : base(message)
    {
    }

    public NoSuitablePluginVersionException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
