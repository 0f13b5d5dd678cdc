/*
 * Extends ObservableCollection with bulk and silent operations. Changes made through the protected
 * Items list raise no change events, while base.Add, base.Remove and RemoveAt raise one event per
 * call. The one-argument AddRange pairs silent adds with a single Reset event, and ReplaceAll
 * builds on it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading;

namespace ZALBERIO.Abstractions.Collections;

public class ObservableCollectionEx<T> : ObservableCollection<T>
{
    public ObservableCollectionEx() { }

    public ObservableCollectionEx(IEnumerable<T> collection) : base(collection) { }

    public ObservableCollectionEx(List<T> list) : base(list) { }

    public void AddRange(IEnumerable<T> items)
    {
        foreach (var item in items)
        {
            Items.Add(item);
        }
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    /// <summary>
    /// Unlike the one-argument overload, each item raises its own event, and when sleepTime is set
    /// the loop pauses after every item unless the current managed thread id is 1.
    /// </summary>
    public void AddRange(IEnumerable<T> items, TimeSpan? sleepTime = null)
    {
        foreach (var item in items)
        {
            base.Add(item);

            if (sleepTime.HasValue && Environment.CurrentManagedThreadId != 1)
            {
                Thread.Sleep(sleepTime.Value);
            }
        }
    }

    public void ReplaceAll(IEnumerable<T> items)
    {
        Items.Clear();
        // Resolves to the one-argument overload, so the clear and the refill reach listeners as
        // one Reset.
        AddRange(items);
    }

    /// <summary>
    /// With notify false, listeners are not told of the change.
    /// </summary>
    public void Add(T item, bool notify)
    {
        if (notify)
        {
            base.Add(item);
        }
        else
        {
            Items.Add(item);
        }
    }

    public void Remove(T item, bool notify)
    {
        if (notify)
        {
            base.Remove(item);
        }
        else
        {
            Items.Remove(item);
        }
    }

    public void Remove(Func<T, bool> predicate)
    {
        lock (Items)
        {
            // i advances only when an item is kept, because RemoveAt shifts the next item into
            // slot i; each removal raises its own event.
            for (var i = 0; i < Items.Count;)
            {
                var item = Items[i];

                if (predicate(item))
                {
                    RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }
    }
}
