/*
 * Dictionary and collection helpers: lookups that insert what they return, replace-all fills,
 * resizing, duplicate-free adds, and random picks and shuffles using Unity's random generator.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValdaNo.Data
{
    public static class CollectionX
    {
        public static V ForceAdd<K, V>(this IDictionary<K, V> dict, K key, V value) => dict[key] = value;

        /// <summary>
        /// On a miss the default is stored under the key before being returned, so the next lookup
        /// finds that same value.
        /// </summary>
        public static V ForceGet<K, V>(this IDictionary<K, V> dict, K key, V defaultValue = default) =>
            dict.TryGetValue(key, out V value) ? value : dict[key] = defaultValue;

        /// <summary>
        /// The factory runs only on a miss, so no object is built when the key exists.
        /// </summary>
        public static V ForceGet<K, V>(this IDictionary<K, V> dict, K key, Func<V> create) =>
            dict.TryGetValue(key, out V value) ? value : dict[key] = create();

        public static List<V> ForceGet<K, V>(this Dictionary<K, List<V>> dict, K key) => dict.ForceGet(key, () => new List<V>());

        public static void ForceFill<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            collection.Clear();
            // A null source leaves the collection cleared and empty.
            foreach (T item in items ?? Enumerable.Empty<T>())
                collection.Add(item);
        }

        /// <summary>
        /// Each node is converted with As&lt;T&gt; before the replace-all fill.
        /// </summary>
        public static void ForceFill<T>(this ICollection<T> collection, JsonNode items) => collection.ForceFill(items.Select(n => n.As<T>()));

        public static void FillFromRange<T>(this List<T> list, IEnumerable<T> items) => list.ForceFill(items);

        /// <summary>
        /// Trims items from the end or pads with default values; size 3 turns [a,b,c,d,e] into
        /// [a,b,c] and [a] into [a, default, default].
        /// </summary>
        public static void ForceSize<T>(this List<T> list, int size)
        {
            if (list.Count > size)
                list.RemoveRange(size, list.Count - size);
            while (list.Count < size)
                list.Add(default);
        }

        public static bool AddUnique<T>(this ICollection<T> collection, T item)
        {
            // Returns false and adds nothing when an equal item is already present.
            if (collection.Contains(item))
                return false;
            collection.Add(item);
            return true;
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
                action(item);
        }

        public static void Shuffle<T>(this IList<T> list)
        {
            // Fisher–Yates shuffle: the integer Range excludes its upper bound, so j runs from 0
            // to i inclusive.
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
        }

        // Picks one of the items at random; false when there are none.
        public static bool Select<T>(this IEnumerable<T> items, out T item)
        {
            // Materializes the sequence once so the count and the picked index refer to the same
            // items.
            var list = items.ToList();
            item = list.Count == 0 ? default : list[UnityEngine.Random.Range(0, list.Count)];
            return list.Count > 0;
        }
    }
}
