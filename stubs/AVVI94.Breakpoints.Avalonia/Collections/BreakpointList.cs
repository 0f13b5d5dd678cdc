// Stand-in for AVVI94.Breakpoints.Avalonia.Collections.BreakpointList: named widths in ascending order.
using System.Collections;

namespace AVVI94.Breakpoints.Avalonia.Collections;

/// <summary>
/// Breakpoint names with their upper widths, kept in the order they were added (ascending width).
/// </summary>
public class BreakpointList : IEnumerable<(string Name, double Value)>
{
    private readonly List<(string Name, double Value)> _items = new();

    public int Count => _items.Count;

    public void Add((string Name, double Value) breakpoint) => _items.Add(breakpoint);

    public void Add(string name, double value) => _items.Add((name, value));

    public bool TryGetValue(string name, out double value)
    {
        foreach (var item in _items)
        {
            if (item.Name == name)
            {
                value = item.Value;
                return true;
            }
        }

        value = 0;
        return false;
    }

    /// <summary>
    /// The first breakpoint whose width is not below the given width; past the last one, the last one.
    /// </summary>
    public string? Resolve(double width)
    {
        if (_items.Count == 0)
        {
            return null;
        }

        foreach (var item in _items)
        {
            if (width <= item.Value)
            {
                return item.Name;
            }
        }

        return _items[^1].Name;
    }

    public IEnumerator<(string Name, double Value)> GetEnumerator() => _items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
