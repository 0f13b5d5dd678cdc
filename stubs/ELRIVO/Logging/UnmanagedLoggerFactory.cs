// Stand-in for ELRIVO.Logging.MicrosoftExtensionsLogging (outside base library): loggers handed to
// the PKI layer as a handle. Here the handle is a GCHandle of an ILogger of the program's factory.
using System.Runtime.InteropServices;
using Microsoft.Extensions.Logging;

namespace ELRIVO.Logging.MicrosoftExtensionsLogging;

public class UnmanagedLoggerFactory
{
    private readonly ILoggerFactory _loggerFactory;

    public UnmanagedLoggerFactory(ILoggerFactory loggerFactory)
    {
        _loggerFactory = loggerFactory;
    }

    public UnmanagedLogger CreateLogger(string? categoryName)
        => new(_loggerFactory.CreateLogger(categoryName ?? nameof(UnmanagedLogger)));
}

public sealed class UnmanagedLogger
{
    internal UnmanagedLogger(ILogger logger)
    {
        Handle = GCHandle.ToIntPtr(GCHandle.Alloc(logger));
    }

    public nint Handle { get; }

    /// <summary>The logger behind a handle made by <see cref="UnmanagedLoggerFactory"/>.</summary>
    public static ILogger FromHandle(nint handle)
        => (ILogger)GCHandle.FromIntPtr(handle).Target!;
}
