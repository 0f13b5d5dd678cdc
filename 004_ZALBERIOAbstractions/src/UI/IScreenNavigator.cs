/*
 * Extends INavigator with a current control, clearing, and a graph string.
 */
using ValleTra.Abstractions.Navigation;

namespace ZALBERIO.Abstractions.UI;

public interface IScreenNavigator : INavigator
{
    object CurrentControl { get; set; }

    void Clear();

    string BuildGraphString();
}
