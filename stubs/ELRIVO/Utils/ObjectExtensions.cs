// Stand-in for ELRIVO.Utils (outside base library): the lazy-fill helper that the parts call.
namespace ELRIVO.Utils;

public static class ObjectExtensions
{
    /// <summary>Returns the value; when it is null, runs fill first and returns what get gives then.</summary>
    public static T WhenNull<T>(this T value, Action fill, Func<T> get)
    {
        if (value is not null)
            return value;
        fill();
        return get();
    }
}
