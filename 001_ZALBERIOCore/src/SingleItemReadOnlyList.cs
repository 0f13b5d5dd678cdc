using System.Collections;

namespace ZALBERIO.Core;

/// <summary>
/// A read-only list of exactly one item, which may be null.
/// </summary>
public sealed class SingleItemReadOnlyList<T>(T item) : IReadOnlyList<T>
{
    public T this[int index] => index == 0 ? item : throw new ArgumentOutOfRangeException(nameof(index));

    public int Count => 1;

    public IEnumerator<T> GetEnumerator()
    {
        yield return item;
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
