// Stand-in for ValleTra.Abstractions.Navigation.IRoutable (outside MVVM framework): a view reached
// through a [Route]; the navigator fills its [FromRoute]/[FromQuery] properties, then calls
// OnParametersSet.
namespace ValleTra.Abstractions.Navigation;

public interface IRoutable
{
    /// <summary>Called after navigation has set the route and query properties.</summary>
    void OnParametersSet();
}
