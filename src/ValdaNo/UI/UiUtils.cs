using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public static class UiUtils
    {
        // Waits for the layout of the frame, then scrolls back to the top left.
        public static IEnumerator ResetScrollPos(ScrollRect scrollRect)
        {
            yield return null;
            scrollRect.normalizedPosition = new Vector2(0, 1);
        }

        /// <summary>
        /// One row per index, with no minimum and no filler rows.
        /// </summary>
        public static void UpdateTable<T>(this Transform content, T prefab, int count, Action<int, T> setup) where T : Component
            => content.UpdateTable(prefab, count, 0, setup, null, null);

        // One row per data item, at least minCount rows; rows without data get fillerSetup, else setup with no data.
        public static void UpdateTable<T, TData>(this Transform content, T prefab, int minCount, IEnumerable<TData> data,
            Action<TData, T> setup, Action<int, T> fillerSetup) where T : Component
        {
            var items = data.ToList();
            // data is enumerated once into items, so setup indexes a stable list.
            content.UpdateTable(prefab, items.Count, minCount, (i, w) => setup(items[i], w), fillerSetup ?? ((_, w) => setup(default, w)), null);
        }

        // Keeps max(count, minCount) active rows under content, reusing its children made from prefab and instantiating the
        // missing ones; rows past the end are deactivated. The active rows are listed in widgets when given.
        public static void UpdateTable<T>(this Transform content, T prefab, int count, int minCount, Action<int, T> setup,
            Action<int, T> fillerSetup, List<T> widgets) where T : Component
        {
            // Only children with a T other than the prefab count as rows, and they are reused in
            // child order. Example: count 3, minCount 5 and 7 rows give setup on rows 0 to 2,
            // fillerSetup on 3 and 4, and rows 5 and 6 deactivated. Rows are never destroyed.
            var rows = content.Cast<Transform>().Select(c => c.GetComponent<T>()).Where(w => w != null && w != prefab).ToList();
            var total = Mathf.Max(count, minCount);
            while (rows.Count < total) rows.Add(UnityEngine.Object.Instantiate(prefab, content));

            widgets?.Clear();
            for (var i = 0; i < rows.Count; i++)
            {
                rows[i].gameObject.SetActive(i < total);
                if (i >= total) continue;
                widgets?.Add(rows[i]);
                if (i < count) setup(i, rows[i]);
                else fillerSetup?.Invoke(i, rows[i]);
            }
        }
    }
}
