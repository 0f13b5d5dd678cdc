// Stand-in for ValleTra.AvaloniaUI.Services.Navigation's view registry: each view added with AddView is
// recorded here, so the navigators find the views whose [Route] templates they match routes against.
namespace ValleTra.AvaloniaUI.Services.Navigation;

/// <param name="ViewType">The view (a control, usually with a [Route] attribute).</param>
/// <param name="ViewModelType">Its view model.</param>
public sealed record ViewRegistration(Type ViewType, Type ViewModelType);
