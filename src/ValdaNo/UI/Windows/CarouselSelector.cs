/*
 * Shows up to windowSize of itemCount prefab items at a time, filled by the caller's setWidget,
 * and lets the player toggle items by index until selectionCount are picked, then calls
 * onSelected. Run resets offset and selection, and every change rebuilds the visible widgets from
 * scratch in Refresh.
 */
using System;
using System.Collections.Generic;
using FuseBox;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class CarouselSelector : MonoBehaviour
    {
        public RectTransform content;

        public readonly List<int> selection = new();

        private GameObject prefab;
        private int itemCount;
        private int selectionCount;
        private int windowSize;
        private int offset;
        private Action<GameObject, int> setWidget;
        private Action onSelected;

        public void Run(GameObject prefab, int itemCount, int selectionCount, int windowSize, Action<GameObject, int> setWidget, Action onSelected)
        {
            this.prefab = prefab;
            this.itemCount = itemCount;
            this.selectionCount = selectionCount;
            this.windowSize = windowSize;
            this.setWidget = setWidget;
            this.onSelected = onSelected;
            offset = 0;
            selection.Clear();
            Refresh();
        }

        public void Next()
        {
            // The last valid offset is itemCount - windowSize, floored at 0: with 7 items and a
            // window of 3, offset stops at 4, which shows items 4 to 6.
            offset = Mathf.Min(offset + 1, Mathf.Max(0, itemCount - windowSize));
            Refresh();
        }

        public void Prev()
        {
            offset = Mathf.Max(0, offset - 1);
            Refresh();
        }

        public void Select(int index)
        {
            if (!selection.Remove(index)) selection.Add(index);

            if (selection.Count == selectionCount)
                onSelected?.Invoke();
            else
                Refresh();
        }

        private void Refresh()
        {
            content.DestroyChildren();

            for (var i = offset; i < Mathf.Min(itemCount, offset + windowSize); i++)
            {
                // Copied because the for variable is shared across iterations, so each listener
                // captures its own index.
                var index = i;
                var item = Instantiate(prefab, content);
                setWidget(item, index);

                var toggle = item.GetComponentInChildren<Toggle>(true);
                if (toggle == null) continue;
                // Set without notify so that restoring the shown state doesn't call Select and
                // flip the selection back.
                toggle.SetIsOnWithoutNotify(selection.Contains(index));
                toggle.onValueChanged.AddListener(_ => Select(index));
            }
        }
    }
}
