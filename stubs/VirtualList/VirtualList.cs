// Stand-in for VirtualList (virtualised list views): IListSource, AbstractVirtualList, VirtualHorizontalList; one view per item, made from a prefab and filled by the source.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace VirtualList
{
    public interface IListSource
    {
        int Count { get; }
        void SetItem(GameObject view, int index);
    }

    public abstract class AbstractVirtualList : MonoBehaviour
    {
        public GameObject prefabCell;
        private readonly List<GameObject> cells = new List<GameObject>();

        public void SetSource(IListSource source)
        {
            var count = source.Count;
            while (cells.Count > count)
            {
                Destroy(cells[cells.Count - 1]);
                cells.RemoveAt(cells.Count - 1);
            }
            while (cells.Count < count)
            {
                var view = Instantiate(prefabCell, transform);
                view.name = prefabCell.name + " " + cells.Count;
                view.SetActive(true);
                cells.Add(view);
            }
            for (var i = 0; i < count; i++) source.SetItem(cells[i], i);
        }

        public void SetSourceAndCenterOn(IListSource source, int index)
        {
            SetSource(source);
            var scroll = GetComponentInParent<ScrollRect>();
            if (scroll != null) scroll.horizontalNormalizedPosition = cells.Count > 1 ? Mathf.Clamp01(index / (cells.Count - 1f)) : 0f;
        }

        public GameObject GetCell(int index) => index >= 0 && index < cells.Count ? cells[index] : null;
    }

    public class VirtualHorizontalList : AbstractVirtualList
    {
    }
}
