// Stands in for NGUI's BetterList<T>: a growing list that is filled with Add and read with foreach.
using System.Collections.Generic;

public class BetterList<T>
{
    readonly List<T> items = new List<T>();

    public void Add(T item) { items.Add(item); }
    public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
}
