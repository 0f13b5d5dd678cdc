using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

#nullable enable

namespace ValleTra.Routing;

/// <summary>
///     De-facto router that also ties <see cref="RouteParser" /> and <see cref="RouteMatcher" /> together.
/// </summary>
public abstract class Router
{
    /// <summary>
    ///     Route parser.
    /// </summary>
    protected readonly RouteParser _routeParser;

    /// <summary>
    ///     Route matcher.
    /// </summary>
    protected readonly RouteMatcher _routeMatcher;

    /// <summary>
    ///     Logger.
    /// </summary>
    protected readonly ILogger<Router> _logger;

    /// <summary>
    ///     Creates an instance of <see cref="Router" />.
    /// </summary>
    /// <param name="loggerFactory">Logger factory.</param>
    /// <param name="routeParser">Route parser.</param>
    /// <param name="routeMatcher">Route matcher.</param>
    protected Router(ILoggerFactory? loggerFactory, RouteParser routeParser, RouteMatcher routeMatcher)
    {
        _routeParser = routeParser;
        _routeMatcher = routeMatcher;
        FromRouteAttrType = typeof(FromRouteAttribute);
        FromQueryAttrType = typeof(FromQueryAttribute);
        // A null factory gives a no-op logger. The parser and matcher keep whatever loggers they
        // were built with.
        loggerFactory ??= NullLoggerFactory.Instance;
        _logger = loggerFactory.CreateLogger<Router>();
    }

    /// <summary>
    ///     Collection of route templates (route to be matched against it).
    /// </summary>
    protected abstract RouteCollection RouteTemplates { get; }

    /// <summary>
    ///     <see cref="Type" /> of <see cref="FromRouteAttribute" />.
    /// </summary>
    protected Type FromRouteAttrType { get; }

    /// <summary>
    ///     <see cref="Type" /> of <see cref="FromQueryAttribute" />.
    /// </summary>
    protected Type FromQueryAttrType { get; }

    /// <summary>
    ///     Creates an instance of <see cref="Router" />.
    /// </summary>
    /// <param name="routeParser">Route parser.</param>
    /// <param name="routeMatcher">Route matcher.</param>
    public Router(RouteParser routeParser, RouteMatcher routeMatcher) : this(null, routeParser, routeMatcher)
    {
    }

    /// <summary>
    ///     Creates an instance of <see cref="Router" />.
    /// </summary>
    /// <param name="loggerFactory">Logger factory.</param>
    public Router(ILoggerFactory loggerFactory) : this(loggerFactory, new RouteParser(loggerFactory),
        new RouteMatcher(loggerFactory))
    {
    }

    /// <summary>
    ///     Creates an instance of <see cref="Router" />.
    /// </summary>
    public Router() : this(new RouteParser(), new RouteMatcher())
    {
    }

    /// <summary>
    ///     Takes string as route and parses it (<see cref="RouteParser" />) to <see cref="Route" />.
    /// </summary>
    /// <param name="route">Route in string to parse</param>
    /// <returns>Parsed <see cref="Route" />.</returns>
    protected virtual Route ParseRoute(string route)
    {
        // Overriding this does not change MatchRouteToTemplate(string), which calls the parser
        // field directly.
        return _routeParser.ParseRoute(route);
    }

    /// <summary>
    ///     Matches route (<see cref="Route" />) to one of route <see cref="Route" /> templates.
    /// </summary>
    /// <param name="route">Route to match templates to.</param>
    /// <param name="routeParamsValues">Values of parameters of the route (matched template route clause tokens to route tokens)</param>
    /// <returns>Route matched template.</returns>
    public virtual Route MatchRouteToTemplate(Route route,
        out IReadOnlyList<(string tokenName, object? tokenValue)> routeParamsValues)
    {
        // RouteTemplates is read on every call, so a derived class can change the templates
        // between calls.
        return _routeMatcher.Match(RouteTemplates, route, out routeParamsValues);
    }

    /// <summary>
    ///     Matches route (<see cref="System.String" />) to one of route <see cref="Route" /> templates.
    /// </summary>
    /// <param name="route">Route to match templates to.</param>
    /// <param name="routeParamsValues">Values of parameters of the route (matched template route clause tokens to route tokens)</param>
    /// <returns>Route matched template.</returns>
    public Route MatchRouteToTemplate(string route,
        out IReadOnlyList<(string tokenName, object? tokenValue)> routeParamsValues)
    {
        return MatchRouteToTemplate(_routeParser.ParseRoute(route), out routeParamsValues);
    }

    /// <summary>
    ///     Populates target object with route values based on properties with attribute <see
    ///     cref="FromRouteAttribute" />.
    /// </summary>
    /// <param name="target">Object to populate with route values.</param>
    /// <param name="parameters">Parameters (name_of_parameter, param_value) to populate properties of <paramref name="target" />.</param>
    /// <param name="queryParams">Value of properties</param>
    /// <exception cref="ArgumentException">
    ///     When
    ///     <paramref name="target" /> has more properties with attribute <see cref="FromRouteAttribute" /> than is number of
    ///     provided <paramref name="parameters" /> to populate from.
    /// </exception>
    /// <exception cref="ArgumentException">
    ///     When
    ///     <paramref name="target" /> has single property with attribute <see cref="FromRouteAttribute" /> with invalid value of
    ///     property <see cref="FromRouteAttribute.Name" />.
    /// </exception>
    public virtual void PopulateObject(object target,
        IReadOnlyList<(string tokenName, object? tokenValue)> parameters,
        IReadOnlyDictionary<string, string>? queryParams = null)
    {
        var objType = target.GetType();
        _logger.LogDebug("Populating object of type '{objectType}' with '{paramCount}' parameter(s)", objType,
            parameters);
        // Non-public instance properties are included, so private properties and private setters
        // can be filled.
        var properties = objType.GetProperties(
            BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

        var propertiesWithFromRouteAttr =
            properties.Where(x => x.CustomAttributes.Any(y => y.AttributeType == FromRouteAttrType));

        // Throws when the number of route parameters and of FromRoute properties differ in either
        // direction. A template without parameters and a class without FromRoute properties pass
        // with nothing set.
        if (parameters.Count != propertiesWithFromRouteAttr.Count())
        {
            _logger.LogError(
                "Object to populate has more properties with attribute FromRoute than is number of provided parameters to populate from!");
            throw new ArgumentException("Object to populate has more properties with attribute FromRoute " +
                                        "than is number of provided parameters to populate from!",
                nameof(parameters));
        }

        // With one parameter the name is ignored: the first FromRoute property whose type equals
        // the value's runtime type gets the value. A null value, or no such property, sets nothing
        // and raises no error. A boxed int has runtime type int, so an int? property is not
        // chosen.
        if (parameters.Count == 1)
        {
            var paramValue = parameters[0].tokenValue;
            propertiesWithFromRouteAttr.FirstOrDefault(x => x.PropertyType == paramValue?.GetType())?.SetValue(
                target, paramValue);
        }
        else
        {
            // Each property takes the parameter named in its attribute. Names are compared
            // ordinally and case-sensitively.
            foreach (var propWithAttr in propertiesWithFromRouteAttr)
            {
                var attrData = propWithAttr.GetCustomAttributesData()
                    .First(x => x.AttributeType == FromRouteAttrType);
                // A FromRoute attribute without a name cannot be mapped here and is skipped after
                // logging. Only the single-parameter path fills such a property.
                if (attrData.ConstructorArguments.Count == 0)
                {
                    _logger.LogError(
                        "Cannot populate '{obj}.{prop}' because applied 'FromRoute' attribute has no name", objType.Name,
                        propWithAttr.Name);

                    continue;
                }

                var name = (string) attrData.ConstructorArguments[0].Value;
                var p = parameters.FirstOrDefault(x => x.tokenName == name);
                // default is (null, null), which is the result when no parameter has the name.
                if (p == default)
                {
                    _logger.LogError(
                        "Cannot populate '{obj}.{prop}' because applied 'FromRoute' attribute has Name value of '{name}' that does not match any parameter from the route",
                        objType.Name, propWithAttr.Name, name);

                    throw new ArgumentException("Object to populate has FromRoute property with name " +
                                                name +
                                                " which is not contained in the route", nameof(target));
                }

                propWithAttr.SetValue(target, p.tokenValue);
            }
        }

        // FromQuery properties are visited for every route. Without a query string each of them
        // takes its declared default.
        queryParams ??= new Dictionary<string, string>();
        _logger
            .LogDebug("Populating properties from query parameters");
        propertiesWithFromRouteAttr = properties.Where(x =>
            x.CustomAttributes.Any(y => y.AttributeType == FromQueryAttrType));

        foreach (var propWithAttr in propertiesWithFromRouteAttr)
        {
            var attrData = propWithAttr.GetCustomAttributesData()
                .First(x => x.AttributeType == FromQueryAttrType);
            // The name and default are read by position from the FromQueryAttribute
            // constructor arguments.
            var name = (string) attrData.ConstructorArguments[0].Value;
            var defaultValue = attrData.ConstructorArguments[1].Value;
            // valueStr stays null for a missing key. A key given without '=' yields an empty
            // string instead.
            queryParams.TryGetValue(name, out var valueStr);

            // Property types without a branch below are left unset, and nothing is logged for
            // them.
            if (propWithAttr.PropertyType == typeof(string))
            {
                propWithAttr.SetValue(target, valueStr ?? defaultValue);
            }
            else if (propWithAttr.PropertyType == typeof(bool))
            {
                // Non-nullable types use the default only when the key is absent. A present
                // value that does not parse, including an empty one, throws FormatException
                // out of this method. When the key is missing and the default is null, Parse
                // receives null and throws ArgumentNullException.
                propWithAttr.SetValue(target, bool.Parse(valueStr ?? defaultValue?.ToString()));
            }
            else if (propWithAttr.PropertyType == typeof(int))
            {
                propWithAttr.SetValue(target, int.Parse(valueStr ?? defaultValue?.ToString()));
            }
            else if (propWithAttr.PropertyType == typeof(float))
            {
                propWithAttr.SetValue(target, float.Parse(valueStr ?? defaultValue?.ToString()));
            }
            else if (propWithAttr.PropertyType == typeof(double))
            {
                propWithAttr.SetValue(target, double.Parse(valueStr ?? defaultValue?.ToString()));
            }
            else if (propWithAttr.PropertyType == typeof(bool?))
            {
                // Nullable types fall back to the default both when the key is absent and when
                // the value does not parse. For example, "?count=abc" leaves an int? at its
                // default.
                propWithAttr.SetValue(target, bool.TryParse(valueStr, out var boolValue)
                    ? boolValue
                    : defaultValue);
            }
            else if (propWithAttr.PropertyType == typeof(int?))
            {
                propWithAttr.SetValue(target, int.TryParse(valueStr, out var intValue)
                    ? intValue
                    : defaultValue);
            }
            else if (propWithAttr.PropertyType == typeof(float?))
            {
                propWithAttr.SetValue(target, float.TryParse(valueStr, out var floatValue)
                    ? floatValue
                    : defaultValue);
            }
            else if (propWithAttr.PropertyType == typeof(double?))
            {
                propWithAttr.SetValue(target, double.TryParse(valueStr, out var doubleValue)
                    ? doubleValue
                    : defaultValue);
            }
            else if (propWithAttr.PropertyType == typeof(Guid))
            {
                propWithAttr.SetValue(target, Guid.Parse(valueStr ?? defaultValue?.ToString()));
            }
            else if (propWithAttr.PropertyType == typeof(Guid?))
            {
                propWithAttr.SetValue(target, Guid.TryParse(valueStr, out var gudValue)
                    ? gudValue
                    : defaultValue);
            }
            else if (propWithAttr.PropertyType.IsEnum || propWithAttr.PropertyType.IsNullableEnum())
            {
                // Enum.Parse accepts a member name or a numeric string and matches names
                // case-sensitively. A missing value makes it throw, which also falls through
                // to the default.
                try
                {
                    if (propWithAttr.PropertyType.IsNullableEnum())
                    {
                        var underlyingType = Nullable.GetUnderlyingType(propWithAttr.PropertyType);
                        propWithAttr.SetValue(target, Enum.Parse(underlyingType, valueStr));
                    }
                    else
                    {
                        propWithAttr.SetValue(target, Enum.Parse(propWithAttr.PropertyType, valueStr));
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Failed to parse enum value for property '{prop}' of type '{type}'",
                        propWithAttr.Name, propWithAttr.PropertyType);
                    propWithAttr.SetValue(target, defaultValue);
                }
            }
        }
    }
}

/// <summary>
///     Extensions for route.
/// </summary>
internal static class RouteTypeExtensions
{
    /// <summary>
    ///     Checks if type is nullable enum.
    /// </summary>
    /// <param name="t">Type to check.</param>
    /// <returns>
    ///     <c>true</c> if <paramref name="t" /> is nullable enum; otherwise <c>false</c>
    /// </returns>
    public static bool IsNullableEnum(this Type t)
    {
        // GetUnderlyingType returns null for any type that is not Nullable<T>, which covers
        // reference types and plain enums.
        var u = Nullable.GetUnderlyingType(t);
        return u != null && u.IsEnum;
    }
}
