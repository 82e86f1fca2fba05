// PLACEHOLDER from the gap surface: to be replaced by the real implementation.
using System.Collections.Generic;

public class BetterList<T>   // NGUI-style list; only Add and foreach (pattern-based GetEnumerator) are used
{
    public void Add(T item) { }
    public IEnumerator<T> GetEnumerator() { throw null; }
}
