using ValleTra.Abstractions.Navigation;

namespace ZALBERIO.Abstractions.UI;

public interface IViewNavigator : INavigator
{
    object CurrentControl { get; set; }
    void Clear();
    /// <summary>
    /// ignoreQuery defaults to true on both MatchesCurrentRoute overloads below, so pass false
    /// explicitly to compare queries as their comments advise.
    /// </summary>
    event EventHandler<NavigationEventArgs> Navigated;

    // do not ignore the query for our navigation routes if at all possible.
    bool MatchesCurrentRoute(string routeToCheck, bool ignoreQuery = true);

    // do not ignore the query for our navigation routes if at all possible.
    bool MatchesCurrentRoute(object routeToCheck, bool ignoreQuery = true);

    /// <summary>
    ///     Test method which does not get rid of the current view, just shows the passed object
    /// </summary>
    /// <param name="view">Object with knowledge, how to draw a control.</param>
    /// <param name="skipPushToBackStack">
    ///     Whether to push the NavigationInfo of the current screen to the back
    ///     stack.
    /// </param>
    void NavigateToView(object view, bool skipPushToBackStack = false);

    /// <summary>
    ///     Retrieves the route on top on the back stack
    ///     and returns it without removing it.
    /// </summary>
    /// <returns>Route, or null if no route exists</returns>
    object PeekBackStack();

    string BuildGraphString();
}
