/*
 * Returns every repeat of a list value after its first occurrence, compared by equality grouping.
 */
using System.Collections.Generic;
using System.Linq;

public static class Extensions
{
    public static List<T> Duplicates<T>(this List<T> source)
    {
        return source.GroupBy(x => x).SelectMany(grp => grp.Skip(1)).ToList();
    }
}
