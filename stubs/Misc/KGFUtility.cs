// Stands in for KGFUtility from Kolmich's KGF toolkit: the collection helpers src calls.
using System.Collections.Generic;
using System.Linq;

public static class KGFUtility
{
    public static List<T> ToDynList<T>(this IEnumerable<T> items) { return new List<T>(items); }

    public static bool ContainsItem<T>(this IEnumerable<T> items, T item) where T : class { return items.Contains(item); }
}
