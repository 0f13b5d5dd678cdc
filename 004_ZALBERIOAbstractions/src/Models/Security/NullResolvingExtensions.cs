namespace ZALBERIO.Abstractions.Models.Security;

/// <summary>
/// Returns object itself after previously resolving null values.
/// </summary>
internal static class NullResolvingExtensions
{
    /// <summary>
    /// The action runs only when obj is null.
    /// </summary>
    public static T WhenNull<T>(this T obj, Action action, Func<T> returnFactory)
    {
        if (obj is null)
        {
            action();
            // The factory runs after the action, so it sees the freshly filled value.
            return returnFactory();
        }

        return obj;
    }
}
