/*
 * Tracks one selected index, with -1 meaning none, without holding any data. Select sets the index
 * directly and fires both the public onSelected and the ISingleSelector callback, but only when
 * notify is true and the index changed. Update builds a table of toggle widgets in a ToggleGroup
 * and wires each one to set or clear the index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class SimpleSelector : ISingleSelector
    {
        public int selectedIdx { get; private set; } = -1;
        public Action onSelected;
        System.Action ISingleSelector.onSelected { get; set; }

        public bool hasSelection => selectedIdx != -1;

        public void Select(int idx, bool notify = true)
        {
            var old = selectedIdx;
            selectedIdx = idx;
            if (notify && old != selectedIdx)
            {
                onSelected?.Invoke();
                (this as ISingleSelector).onSelected?.Invoke();
            }
        }

        public void Update<T>(RectTransform contents, T prefab, int count,
                              ToggleGroup group, Action<int, T> setup)
            where T : MonoBehaviour, IToggleBacked
        {
            contents.UpdateTable<T>(prefab, count, (i, w) => Setup(i, w, group, setup));
        }

        private void Setup<T>(int idx, T widget, ToggleGroup group, Action<int, T> setup)
        {
            ((IToggleBacked) widget).onToggleChange = on =>
            {
                // Unlike Select, this fires the callbacks on every toggle event, including an off
                // event that resets the index to -1.
                selectedIdx = on ? idx : -1;
                onSelected?.Invoke();
                (this as ISingleSelector).onSelected?.Invoke();
            };
            ((IToggleBacked)widget).group = group;
            setup(idx, widget);
        }
    }
}
