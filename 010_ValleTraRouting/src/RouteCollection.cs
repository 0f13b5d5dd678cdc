using System.Collections.Generic;

namespace ValleTra.Routing;

/// <summary>
///     Represents list of <see cref="Route" />
/// </summary>
public class RouteCollection : List<Route>
{
    /// <summary>
    ///     Creates an instance of <see cref="RouteCollection" />.
    /// </summary>
    public RouteCollection()
    {
    }

    /// <summary>
    ///     Creates an instance of <see cref="RouteCollection" />.
    /// </summary>
    /// <param name="collection">Collection to populate <see cref="RouteCollection" /> with</param>
    public RouteCollection(IEnumerable<Route> collection) : base(collection)
    {
    }

    /// <summary>
    ///     Creates an instance of <see cref="RouteCollection" />.
    /// </summary>
    /// <param name="capacity">Initial capacity</param>
    public RouteCollection(int capacity) : base(capacity)
    {
    }

    /// <summary>
    ///     Converts the value of this collection to its equivalent string representation.
    /// </summary>
    /// <returns>String representation of the value of this collection.</returns>
    public override string ToString()
    {
        // Each route renders through Route.ToString(), one per line and without query parameters.
        // The order matters because RouteMatcher returns the first template that fits.
        return string.Join("\n", this);
    }
}
