using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Microsoft.Extensions.Logging;

#nullable enable

namespace ValleTra.Routing;

/// <summary>
///     Represents route clause or route skeleton.
/// </summary>
[DebuggerDisplay("{DebuggerDisplay,nq}")]
public class Route
{
    /// <summary>
    ///     Property <see cref="_parser" />  that is used when parsing route string to <see cref="Route" /> object.
    /// </summary>
    private static readonly RouteParser _parser = new RouteParser();

    /// <summary>
    /// Filled on the first debugger view and then kept. It shows the path only, never the query.
    /// </summary>
    private string? _debuggerDisplay;

    /// <summary>
    ///     Creates an instance of <see cref="Route" /> with collection of tokens it is consists of.
    /// </summary>
    /// <param name="tokens"><see
    ///     cref="IReadOnlyList{T}" />
    ///     collection of <see cref="RouteToken" /> in <see
    ///     cref="Route" /> (in the same order)
    /// </param>
    public Route(IReadOnlyList<RouteToken> tokens, IReadOnlyDictionary<string, string>? queryParameters = null)
    {
        // Routes built by RouteParser begin with an empty literal token for the text before the
        // first '/', so "/a/{id}" has three tokens and Length 3.
        Tokens = tokens;
        QueryParameters = queryParameters;
    }

    /// <summary>
    ///     Gets list of tokens.
    /// </summary>
    public IReadOnlyList<RouteToken> Tokens { get; }

    /// <summary>
    ///     Gets query parameters,
    /// </summary>
    public IReadOnlyDictionary<string, string>? QueryParameters { get; private set; }

    /// <summary>
    ///     Gets flag indicating whether route has any query parameter.
    /// </summary>
    public bool HasQueryParameters
    {
        get
        {
            // False for both a null dictionary and an empty one.
            var queryParameters = QueryParameters;
            return queryParameters != null && queryParameters.Count > 0;
        }
    }

    private string DebuggerDisplay => _debuggerDisplay ??= ToString();

    /// <summary>
    ///     Gets length of route.
    /// </summary>
    public int Length => Tokens.Count;

    /// <summary>
    ///     Gets string representation to the <see
    ///     cref="Route" />.
    /// </summary>
    /// <returns>
    ///     A <see
    ///         cref="string" />
    ///     that represents the <see
    ///         cref="Route" />.
    /// </returns>
    public override string ToString()
    {
        return ToString(false);
    }

    /// <summary>
    /// Tokens are joined by '/' and parameters are written as {name:type}, with the type left out
    /// for string. The tokens "", "a" and {id:int} render as "/a/{id:int}", and the root route
    /// renders as an empty string.
    /// </summary>
    public string ToString(bool appendQuery)
    {
        var stringBuilder = new StringBuilder();
        
        var tokenCount = Tokens.Count;
        for (var i = 0; i < tokenCount; i++)
        {
            var token = Tokens[i];
            if (token.IsParameter)
            {
                stringBuilder.Append('{');
            }

            stringBuilder.Append(token.Token);
            if (token.IsParameter)
            {
                var type = token.Parameter?.Type;
                if (type != null)
                {
                    if (type != typeof(string))
                    {
                        stringBuilder.AppendFormat(":{0}", RouteTypeHelper.ToString(token.Parameter.Type));
                    }
                }

                stringBuilder.Append('}');
            }

            stringBuilder.Append('/');
        }

        if (stringBuilder.Length > 0 && stringBuilder[stringBuilder.Length - 1] == '/')
        {
            stringBuilder.Remove(stringBuilder.Length - 1, 1);
        }

        // A non-null but empty dictionary still leaves a lone '?'. A key with an empty value is
        // written without '='.
        if (appendQuery && QueryParameters != null)
        {
            stringBuilder.Append('?');
            foreach (var queryParameter in QueryParameters)
            {
                stringBuilder.Append(queryParameter.Key);

                if (!string.IsNullOrEmpty(queryParameter.Value))
                {
                    stringBuilder.Append('=').Append(queryParameter.Value);
                }

                stringBuilder.Append('&');
            }

            if (QueryParameters.Count > 0)
            {
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
            }
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    ///     Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>
    ///     A <see
    ///         cref="IEnumerator{T}" />
    ///     that can be used to iterate through the collection.
    /// </returns>
    public IEnumerator<RouteToken> GetEnumerator()
    {
        return Tokens.GetEnumerator();
    }

    /// <summary>
    ///     Attempts to parse string to <see cref="Route" />.
    /// </summary>
    /// <param name="routeString">String to parse</param>
    /// <param name="route">Parsed route if parsing was successful; otherwise null</param>
    /// <returns>True if was parsing successful; otherwise false</returns>
    public static bool TryParse(string routeString,
        [NotNullWhen(true)] out Route? route)
    {
        // The shared static parser has no logger factory, so nothing is logged here. Any exception
        // thrown during parsing yields false with route set to null.
        route = null;
        try
        {
            route = _parser.ParseRoute(routeString);
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    ///     Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns>
    ///     <c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        // Only tokens are compared, so query parameters do not affect equality.
        if (obj is not Route objAsRoute)
        {
            return false;
        }

        if (Tokens.Count != objAsRoute.Tokens.Count)
        {
            return false;
        }

        for (var i = 0; i < Tokens.Count; i++)
        {
            if (Tokens[i] != objAsRoute.Tokens[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    ///     Returns a hash code for the current object.
    /// </summary>
    /// <returns>
    ///     A hash code for the current object.
    /// </returns>
    public override int GetHashCode()
    {
        // Built from the tokens that Equals compares, as RouteToken combines its own fields.
        var hash = new HashCode();
        foreach (var token in Tokens)
        {
            hash.Add(token);
        }

        return hash.ToHashCode();
    }
}
