using System;

#nullable enable

namespace ValleTra.Routing;

/// <summary>
///     One part of a <see cref="Route" /> between two '/': a literal, or a parameter with a name and a type.
/// </summary>
public sealed class RouteToken : IEquatable<RouteToken>
{
    /// <summary>
    ///     Creates a literal token.
    /// </summary>
    public RouteToken(string token)
    {
        Token = token;
    }

    /// <summary>
    ///     Creates a parameter token of the given type.
    /// </summary>
    public RouteToken(string token, Type type)
    {
        Token = token;
        Parameter = new RouteParameter(token, type);
    }

    /// <summary>
    ///     The literal text, or the parameter's name.
    /// </summary>
    public string Token { get; }

    /// <summary>
    ///     The parameter, or null for a literal.
    /// </summary>
    public RouteParameter? Parameter { get; }

    public bool IsParameter => Parameter != null;

    public bool Equals(RouteToken? other) =>
        other is not null && Token == other.Token && Parameter?.Type == other.Parameter?.Type;

    public override bool Equals(object? obj) => Equals(obj as RouteToken);

    public override int GetHashCode() => HashCode.Combine(Token, Parameter?.Type);

    public static bool operator ==(RouteToken? left, RouteToken? right) => left?.Equals(right) ?? right is null;

    public static bool operator !=(RouteToken? left, RouteToken? right) => !(left == right);

    public override string ToString() => IsParameter ? $"{{{Token}}}" : Token;
}

/// <summary>
///     The name and type of a parameter token.
/// </summary>
public sealed record RouteParameter(string Name, Type Type);

/// <summary>
///     Maps the type names that route templates use ("{id:int}") to types and back.
/// </summary>
public static class RouteTypeHelper
{
    public static Type FromString(string typeName) => typeName.ToLowerInvariant() switch
    {
        "string" => typeof(string),
        "int" => typeof(int),
        "float" => typeof(float),
        "double" => typeof(double),
        "guid" => typeof(Guid),
        _ => throw new InvalidRouteTokenException($"Unknown route parameter type '{typeName}'")
    };

    public static string ToString(Type type) =>
        type == typeof(int) ? "int" :
        type == typeof(float) ? "float" :
        type == typeof(double) ? "double" :
        type == typeof(Guid) ? "guid" :
        type == typeof(string) ? "string" :
        throw new InvalidRouteTokenException($"Unsupported route parameter type '{type}'");
}
