/*
 * Adds extension methods that pick one element at random using Unity's generator, optionally
 * skipping every element equal to a given value.
 */
using System.Collections.Generic;
using System.Linq;

namespace ValdaNo.Extensions
{
    public static class RandomX
    {
        // A random item, or default when there is none.
        public static T Random<T>(this IEnumerable<T> items)
        {
            // Lists are indexed in place; any other sequence is materialized once so that counting
            // and indexing do not enumerate it twice.
            var list = items as IList<T> ?? items.ToList();
            return list.Count == 0 ? default : list[UnityEngine.Random.Range(0, list.Count)];
        }

        public static T Random<T>(this IEnumerable<T> items, T excluded) => items.Where(i => !EqualityComparer<T>.Default.Equals(i, excluded)).Random();
    }
}
