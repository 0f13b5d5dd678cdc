// Stand-in for the ValleTra.Abstractions collection helper the view models call (FirstOrNull).
namespace ValleTra.Abstractions;

public static class EnumerableExtensions
{
    /// <summary>The first item, or null when the sequence is empty.</summary>
    public static T? FirstOrNull<T>(this IEnumerable<T> source) where T : class => source.FirstOrDefault();
}
