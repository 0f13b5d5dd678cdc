using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

#nullable enable

namespace ValleTra.Routing;

/// <summary>
///     Represents route matcher.
/// </summary>
public class RouteMatcher
{
    /// <summary>
    ///     Logger.
    /// </summary>
    protected readonly ILogger<RouteMatcher> _logger;

    /// <summary>
    ///     Creates an instance of <see cref="RouteMatcher" />.
    /// </summary>
    /// <param name="loggerFactory">Logger factory.</param>
    public RouteMatcher(ILoggerFactory? loggerFactory)
    {
        loggerFactory ??= NullLoggerFactory.Instance;
        _logger = loggerFactory.CreateLogger<RouteMatcher>();
    }

    /// <summary>
    ///     Creates an instance of <see cref="RouteMatcher" />.
    /// </summary>
    public RouteMatcher() : this(null)
    {
    }

    /// <summary>
    ///     Matches the specified route to one of route templates.
    /// </summary>
    /// <param name="templates">Templates to match the route to.</param>
    /// <param name="route">Route to match.</param>
    /// <param name="routeParamsValues">Values of parameters of the matched route.</param>
    /// <returns>Route from the collection of templates matching specified route.</returns>
    public virtual Route Match(RouteCollection templates,
        Route route,
        out IReadOnlyList<(string tokenName, object? tokenValue)> routeParamsValues)
    {
        // Stays empty when no template matches and the method throws.
        routeParamsValues = Array.Empty<(string, object?)>();
        _logger.LogDebug("Matching route {route}", route);
        _logger.LogPossibleRouteMatches("templates parameter", templates);
        var currentParamValues = new List<(string tokenName, object? tokenValue)>();
        // Templates are tried in collection order and the first one that fits wins, so a template
        // with a string parameter in some position also takes routes meant for later templates
        // with a literal there.
        foreach (var template in templates)
        {
            // The list is reused across templates. It is handed out only for the matching
            // template, after which the loop ends.
            currentParamValues.Clear();
            // Query parameters of the route play no part in matching. Only the token count and the
            // tokens are compared.
            if (template.Length != route.Length)
            {
                _logger.LogTrace("Route template '{template}' is not considered for matching because it has different length", template);
                continue;
            }

            _logger.LogTrace("Trying to match the route to template '{template}'", template);
            var templateMatchesRoute = true;
            for (var i = 0; i < route.Length; i++)
            {
                var templateToken = template.Tokens[i];
                var routeToken = route.Tokens[i];
                if (templateToken.IsParameter)
                {
                    if (!IsTokenCompatibleWithParameter(templateToken, routeToken, out var paramValue))
                    {
                        templateMatchesRoute = false;
                        break;
                    }

                    currentParamValues.Add((templateToken.Token, paramValue));
                }
                else
                {
                    // Literal tokens are compared with ordinal, case-sensitive string equality.
                    if (templateToken.Token != routeToken.Token)
                    {
                        templateMatchesRoute = false;
                        break;
                    }
                }
            }

            if (!templateMatchesRoute)
            {
                continue;
            }

            // Values come in template token order and are named by the template's parameter names.
            routeParamsValues = currentParamValues;
            _logger.LogDebug("Route '{route}' matched to template '{template}' with these parameters:",
                route,
                template);

            return template;
        }

        _logger.LogError("Route '{route}' does not match any template", route);

        throw new ArgumentException("Route does not match any template", nameof(route));
    }

    /// <summary>
    ///     Checks if the route token is compatible with the parameter (i.e. the route token can be parsed to the type of
    ///     parameter).
    /// </summary>
    /// <param name="parameterToken">The parameter token from route template.</param>
    /// <param name="routeToken">The token of actual route.</param>
    /// <param name="paramValue">Parsed parameter value.</param>
    /// <returns>
    ///     <c>true</c>
    ///     if the route token can be parsed to the type of parameter; otherwise <c>false</c>
    /// </returns>
    protected virtual bool IsTokenCompatibleWithParameter(RouteToken parameterToken,
        RouteToken routeToken,
        out object? paramValue)
    {
        paramValue = null;

        // This throws instead of returning false, so a malformed template aborts Match rather than
        // being skipped.
        if (parameterToken.Parameter == null)
        {
            throw new InvalidRouteTokenException(
                "'parameterToken' cannot have null value for property Parameter when property IsParameter is 'true'");
        }

        try
        {
            var paramType = parameterToken.Parameter.Type;
            // A string parameter accepts any token, so it matches whatever literal stands in that
            // position.
            if (paramType == typeof(string))
            {
                _logger.LogParsingTokenToType(routeToken.Token, paramType);
                paramValue = routeToken.Token;
            }
            else if (paramType == typeof(Guid))
            {
                _logger.LogParsingTokenToType(routeToken.Token, paramType);
                paramValue = Guid.Parse(routeToken.Token);
            }
            else if (paramType == typeof(int))
            {
                _logger.LogParsingTokenToType(routeToken.Token, paramType);
                // A value out of range, such as "99999999999" for int, raises OverflowException,
                // which is caught below, so the template does not match.
                paramValue = int.Parse(routeToken.Token);
            }
            else if (paramType == typeof(float))
            {
                _logger.LogParsingTokenToType(routeToken.Token, paramType);
                // Parsing uses the current culture, so which decimal separator is accepted, as in
                // "1.5" or "1,5", depends on it.
                paramValue = float.Parse(routeToken.Token);
            }
            else if (paramType == typeof(double))
            {
                _logger.LogParsingTokenToType(routeToken.Token, paramType);
                paramValue = double.Parse(routeToken.Token);
            }
            else
            {
                // Any other parameter type never matches, so a template using one always fails
                // here.
                return false;
            }

            return true;
        }
        catch (FormatException)
        {
            return false;
        }
        catch (OverflowException)
        {
            return false;
        }
    }
}
