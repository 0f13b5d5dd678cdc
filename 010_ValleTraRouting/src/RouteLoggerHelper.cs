/*
 * Declares Trace-level logging extensions on ILogger whose bodies the LoggerMessage source
 * generator writes, so routing code can log with named placeholders.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace ValleTra.Routing;

internal static partial class RouteLoggerHelper
{
    /// <summary>
    /// Generated code skips formatting unless Trace is enabled.
    /// </summary>
    [LoggerMessage(LogLevel.Trace, "Possible route templates based on {basedOn}: {routes}")]
    public static partial void LogPossibleRouteMatches(this ILogger logger,
        string basedOn,
        IEnumerable<Route> routes);

    [LoggerMessage(LogLevel.Trace,
        "Parsing route token with value '{tokenValue}' as parameter of type '{paramType}'")]
    public static partial void LogParsingTokenToType(this ILogger logger,
        string tokenValue,
        Type paramType);
}
