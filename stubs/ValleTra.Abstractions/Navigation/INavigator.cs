// Stand-in for ValleTra.Abstractions.Navigation.INavigator (outside MVVM framework): navigation by
// route string over ValleTra.Routing, with a back stack.
namespace ValleTra.Abstractions.Navigation;

public interface INavigator
{
    /// <summary>Navigates to the route and pushes the current one to the back stack; false when no route template matches.</summary>
    bool NavigateTo(string route);

    bool NavigateTo(string route, bool skipBackStackPush);

    /// <summary>Goes back to the route on top of the back stack.</summary>
    void NavigateUp();

    /// <summary>Drops the route on top of the back stack without navigating.</summary>
    void PopBackStack();

    void ClearBackStack();
}
