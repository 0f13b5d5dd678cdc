namespace ZALBERIO.Abstractions.Models.Request;

public static class WithIndexExtensions
{
    /// <summary>
    /// Pairs each item with its zero-based position, e.g. foreach (var (item, index) in list.WithIndex()).
    /// </summary>
    public static IEnumerable<(T Item, int Index)> WithIndex<T>(this IEnumerable<T> source)
        => source.Select((item, index) => (item, index));
}
