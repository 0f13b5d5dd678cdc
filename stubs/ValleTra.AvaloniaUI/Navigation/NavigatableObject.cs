// Stand-in for ValleTra.AvaloniaUI.Navigation.NavigatableObject: one entry of a navigator's history, the
// route navigated to, the template it matched and the control shown for it.
using Avalonia.Controls;
using ValleTra.Routing;

namespace ValleTra.AvaloniaUI.Navigation;

public readonly struct NavigatableObject
{
    public NavigatableObject(string route, Route routeTemplate, UserControl control)
    {
        Route = route;
        RouteTemplate = routeTemplate;
        Control = control;
    }

    /// <summary>The route as navigated to, with its query.</summary>
    public string Route { get; }

    /// <summary>The route template the route matched.</summary>
    public Route RouteTemplate { get; }

    public UserControl Control { get; }

    public override string ToString() => Route;
}
