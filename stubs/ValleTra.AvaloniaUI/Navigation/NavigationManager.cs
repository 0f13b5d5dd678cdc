// Stand-in for ValleTra.AvaloniaUI.Navigation.NavigationManager: navigation over ValleTra.Routing. Its
// templates are the [Route] attributes of the views registered with AddView; navigating to a route builds
// the matching view from the container, fills its [FromRoute]/[FromQuery] properties, calls
// IRoutable.OnParametersSet and shows it as CurrentControl. Earlier views are kept on a back stack, and
// NavigateUp shows them again as they were.
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Avalonia.Controls;
using Avalonia.Threading;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using ValleTra.Abstractions.Navigation;
using ValleTra.AvaloniaUI.Services.Navigation;
using ValleTra.Routing;

namespace ValleTra.AvaloniaUI.Navigation;

public class NavigationManager : Router, INavigator, INotifyPropertyChanged
{
    protected readonly IServiceProvider _serviceProvider;
    protected readonly Stack<NavigatableObject> _backStack = new();
    private readonly RouteCollection _routeTemplates = new();
    private readonly Dictionary<Route, Type> _viewTypes = new(ReferenceEqualityComparer.Instance);
    private UserControl? _currentControl;
    private bool _lastNavigationSucceeded;

    public NavigationManager(ILoggerFactory loggerFactory, IServiceProvider serviceProvider)
        : base(loggerFactory)
    {
        _serviceProvider = serviceProvider;
        foreach (var registration in serviceProvider.GetServices<ViewRegistration>())
        {
            var attribute = registration.ViewType.GetCustomAttribute<RouteAttribute>(false);
            if (attribute is null)
            {
                continue;
            }

            var template = _routeParser.ParseRoute(attribute.Route);
            _routeTemplates.Add(template);
            _viewTypes[template] = registration.ViewType;
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    protected override RouteCollection RouteTemplates => _routeTemplates;

    /// <summary>The view shown now; null before the first navigation or after clearing.</summary>
    public UserControl? CurrentControl
    {
        get => _currentControl;
        set
        {
            if (ReferenceEquals(_currentControl, value))
            {
                return;
            }

            // A view that leaves for good (not kept on the back stack) lets go of its data context, so that its bindings
            // to a navigator that outlives it (a screen's to the shared view navigator) don't take the views shown later.
            if (_currentControl is { } left && !_backStack.Any(x => ReferenceEquals(x.Control, left)))
            {
                OnUiThread(() =>
                {
                    left.DataContext = null;
                    return true;
                });
            }

            _currentControl = value;
            OnPropertyChanged();
        }
    }

    /// <summary>The history entry of the view shown now (a <see cref="NavigatableObject" />), or null.</summary>
    protected object? CurrentNavigatableObject { get; private set; }

    public bool CanNavigateUp => _backStack.Count > 0;

    /// <summary>Navigates to the route, pushing the current view to the back stack.</summary>
    public virtual void NavigateTo(string route) => NavigateTo(route, false);

    public virtual void NavigateTo(string route, bool skipBackStackPush)
    {
        _lastNavigationSucceeded = OnUiThread(() => Navigate(route, skipBackStackPush));
    }

    bool INavigator.NavigateTo(string route)
    {
        NavigateTo(route);
        return _lastNavigationSucceeded;
    }

    bool INavigator.NavigateTo(string route, bool skipBackStackPush)
    {
        NavigateTo(route, skipBackStackPush);
        return _lastNavigationSucceeded;
    }

    /// <summary>Shows the view on top of the back stack again.</summary>
    public virtual void NavigateUp()
    {
        OnUiThread(() =>
        {
            if (!_backStack.TryPop(out var previous))
            {
                return false;
            }

            Show(previous);
            return true;
        });
    }

    /// <summary>
    /// Shows the given view (e.g. an in-place dialog) without a route lookup. Its history entry uses
    /// the view's [Route] template, or "/{type name}" for a view without one.
    /// </summary>
    public virtual void NavigateToView(object view, bool skipPushToBackStack = false)
    {
        OnUiThread(() =>
        {
            var control = view as UserControl ?? new UserControl { Content = view };
            var route = view.GetType().GetCustomAttribute<RouteAttribute>(false)?.Route ?? "/" + view.GetType().Name;
            if (!skipPushToBackStack && CurrentNavigatableObject is NavigatableObject current)
            {
                _backStack.Push(current);
            }

            Show(new NavigatableObject(route, _routeParser.ParseRoute(route), control));
            return true;
        });
    }

    /// <summary>The entry on top of the back stack (a boxed <see cref="NavigatableObject" />), or null.</summary>
    public object? PeekBackStack() => _backStack.TryPeek(out var entry) ? entry : null;

    public void PopBackStack() => _backStack.TryPop(out _);

    public void ClearBackStack() => _backStack.Clear();

    /// <summary>Whether the current route equals the given one (by tokens, and by query unless ignored).</summary>
    public virtual bool MatchesCurrentRoute(string routeToCheck, bool ignoreQuery = true)
    {
        if (CurrentNavigatableObject is not NavigatableObject current
            || !Route.TryParse(current.Route, out var currentRoute)
            || !Route.TryParse(routeToCheck, out var other))
        {
            return false;
        }

        return currentRoute.Equals(other) && (ignoreQuery || currentRoute.ToString(true) == other.ToString(true));
    }

    public virtual bool MatchesCurrentRoute(object routeToCheck, bool ignoreQuery = true) => routeToCheck switch
    {
        NavigatableObject entry => MatchesCurrentRoute(entry.Route, ignoreQuery),
        Route route => MatchesCurrentRoute(route.ToString(!ignoreQuery), ignoreQuery),
        null => false,
        _ => MatchesCurrentRoute(routeToCheck.ToString() ?? "", ignoreQuery),
    };

    /// <summary>Called after a view was shown for a route; derived navigators raise their events here.</summary>
    protected virtual void OnNavigated(string route, string routeWithoutQuery)
    {
    }

    protected void OnPropertyChanged([CallerMemberName] string? propertyName = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    private bool Navigate(string route, bool skipBackStackPush)
    {
        Route parsed;
        Route template;
        IReadOnlyList<(string tokenName, object? tokenValue)> parameters;
        try
        {
            parsed = ParseRoute(route);
            template = MatchRouteToTemplate(parsed, out parameters);
        }
        catch (Exception e) when (e is ArgumentException or InvalidRouteTokenException or FormatException)
        {
            _logger.LogError(e, "Cannot navigate to '{Route}'", route);
            return false;
        }

        var viewType = _viewTypes[template];
        var view = (UserControl)ActivatorUtilities.GetServiceOrCreateInstance(_serviceProvider, viewType);
        PopulateObject(view, parameters, parsed.QueryParameters);

        if (!skipBackStackPush && CurrentNavigatableObject is NavigatableObject current)
        {
            _backStack.Push(current);
        }

        (view as IRoutable)?.OnParametersSet();
        Show(new NavigatableObject(route, template, view));
        return true;
    }

    private void Show(NavigatableObject entry)
    {
        CurrentNavigatableObject = entry;
        CurrentControl = entry.Control;
        _logger.LogDebug("Navigated to '{Route}'", entry.Route);
        var withoutQuery = entry.Route.Split('?')[0];
        OnNavigated(entry.Route, withoutQuery);
    }

    private static bool OnUiThread(Func<bool> action) =>
        Dispatcher.UIThread.CheckAccess() ? action() : Dispatcher.UIThread.Invoke(action);
}
