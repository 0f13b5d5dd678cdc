/*
 * Turns a route string into a Route by checking its shape, splitting off the query string into a
 * key/value dictionary, and cutting the path on '/' into literal or parameter tokens. A parameter
 * written as "{name:type}" gets its type from RouteTypeHelper. Otherwise its type is string. Every
 * rejected input ends in an exception.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

#nullable enable

namespace ValleTra.Routing;
using ValleTra.Routing;
/// <summary>
///     Parser for route strings.
/// </summary>
public class RouteParser
{
    /// <summary>
    ///     Logger.
    /// </summary>
    protected readonly ILogger<RouteParser> _logger;

    /// <summary>
    ///     Creates an instance of <see cref="RouteParser" />.
    /// </summary>
    /// <param name="loggerFactory">Logger factory.</param>
    public RouteParser(ILoggerFactory? loggerFactory)
    {
        loggerFactory ??= NullLoggerFactory.Instance;
        _logger = loggerFactory.CreateLogger<RouteParser>();
    }

    /// <summary>
    ///     Creates an instance of <see cref="RouteParser" />.
    /// </summary>
    public RouteParser() : this(null)
    {
    }

    /// <summary>
    ///     Parses the route string into object <see cref="Route" />.
    /// </summary>
    /// <param name="route">String to parse.</param>
    /// <returns>Parsed <see cref="Route" />.</returns>
    /// <exception cref="ArgumentException">When <paramref name="route" /> is not a valid route.</exception>
    public virtual Route ParseRoute(string route)
    {
        _logger.LogDebug("Parsing route of '{template}'", route);
        // The leading '/' is required because the path split below relies on it.
        if (string.IsNullOrWhiteSpace(route) || route[0] != '/')
        {
            _logger.LogError("Invalid route {template}", route);
            throw new ArgumentException("Route cannot be null or empty and must start with '/'!", nameof(route));
        }

        // Checked on the whole string, query included, so "//" anywhere is refused rather than
        // producing an empty segment.
        if (route.Contains("//"))
        {
            _logger.LogError(
                "Invalid route because it contains empty token (\"//\")! The template: {template}", route);
            throw new ArgumentException(
                "Invalid route template because it contains empty token (\"//\")!", nameof(route));
        }

        Dictionary<string, string>? queryParameters = null;
        var queryStartIndex = route.IndexOf('?');
        if (queryStartIndex != -1)
        {
            queryParameters = new Dictionary<string, string>();

            // For "/a?x=1&y", this gives "x=1&y" and leaves route as "/a".
            var querySpan = route.AsSpan().Slice(queryStartIndex!).TrimStart('?');
            var queryStringParams = querySpan.ToString().Split('&');
            route = route.AsSpan().Slice(0, queryStartIndex).ToString();

            foreach (var querySpanStr in queryStringParams)
            {
                var queryItemSpan = querySpanStr.AsSpan();
                var pivotIndex = queryItemSpan.IndexOf('=');
                if (pivotIndex == -1)
                {
                    // A key without '=' maps to an empty value, and a repeated key makes
                    // Dictionary.Add throw.
                    queryParameters.Add(querySpanStr, "");
                }
                else
                {
                    // "x=1" splits into key "x" and value "1", and "x=" gives an empty value.
                    queryParameters.Add(
                        queryItemSpan.Slice(0, pivotIndex).ToString(),
                        queryItemSpan.Slice(pivotIndex + 1, queryItemSpan.Length - 1 - pivotIndex).ToString()
                    );
                }
            }
        }

        // The leading '/' makes the first part empty: "/a/b/" becomes ["", "a", "b"], and "/"
        // becomes [""]. Each of these is an empty literal token.
        var routeParts = route.TrimEnd('/').Split('/');
        var tokens = new List<RouteToken>(routeParts.Length);

        _logger.LogTrace("Route has {tokens} tokens", routeParts.Length);
        foreach (var routePart in routeParts)
        {
            _logger.LogTrace("Parsing token: '{token}'", routePart);
            // The empty check comes first so indexing [0] cannot fail.
            if (routePart == "" || routePart[0] != '{' || routePart[routePart.Length - 1] != '}')
            {
                _logger.LogTrace("Token '{token}' is literal", routePart);
                tokens.Add(new RouteToken(routePart));
                continue;
            }

            _logger.LogTrace("Token '{token}' is parameter", routePart);
            var token = routePart.Trim('{', '}');
            var tokenType = typeof(string);
            var pivotIndex = token.IndexOf(':');
            if (pivotIndex != -1)
            {
                token = token.Substring(0, pivotIndex);
                // For "{id:int}", token "id:int" has ':' at 2. In routePart the type starts at 4,
                // with length 8 - 2 - 3 = 3, giving "int". The 3 counts '{', ':' and '}'.
                tokenType = RouteTypeHelper.FromString(routePart.Substring(pivotIndex + 2,
                    routePart.Length - token.Length - 3));
            }

            _logger.LogTrace("Token '{token}' was parsed as parameter of name '{name}' and type '{type}'",
                routePart, token, tokenType);
            tokens.Add(new RouteToken(token, tokenType));
        }

        return new Route(tokens, queryParameters);
    }
}
