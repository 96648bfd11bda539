/*
 * Sizes this layout group to the bounding box of its children in root-canvas space, so a parent
 * layout can reserve room for freely placed content. On each layout pass, GetContentRect folds
 * every counted child into one rect through Encapsulate. The preferred size equals that minimum,
 * and the flexible size is -1. Each frame, Update passes the group's own rect and the element list
 * to the base class's trackers and then processes them.
 */
using System.Collections.Generic;
using WelraNix.UI;
using UnityEngine;
using UnityEngine.UI;

namespace WelraNix.UI
{
    [ExecuteAlways]
    [RequireComponent(typeof(RectTransform))]
    public class FreeformLayoutGroup : CustomLayoutBehaviour, ILayoutElement, ILayoutGroup
    {
        /// <summary>
        /// When this list is null or empty, the direct children of the transform are measured
        /// instead.
        /// </summary>
        public new List<RectTransform> elements;

        public float minWidth { get; private set; }
        public float preferredWidth => minWidth;
        public float flexibleWidth => -1;

        public float minHeight { get; private set; }
        public float preferredHeight => minHeight;
        public float flexibleHeight => -1;

        public int layoutPriority => 0;

        private Rect Encapsulate(object child, Rect current)
        {
            var c = child as RectTransform;
            var layout = c?.gameObject.GetComponent<LayoutElement>();

            // Skipped here: children that are not RectTransforms, objects whose own active flag is
            // off, and objects with a LayoutElement set to ignore layout.
            if (c == null || c.gameObject.activeSelf == false || (layout != null && layout.ignoreLayout))
            {
                return current;
            }

            return WelraNix.UI.RectTransformUtils.Encapsulate(current, c.GetRootSpaceRect());
        }

        private Rect GetContentRect()
        {
            var reference = rectTransform.GetRootSpacePosition();
            // The box starts as a zero-size rect at this group's own root-space position, so that
            // point is always inside it. For example, a start of (100,50) and a child spanning x
            // 120–180 and y 40–70 give width 80 and height 30.
            var contentRect = new Rect(reference.x, reference.y, 0, 0);
            if (elements == null || elements.Count == 0)
            {
                foreach (var child in transform)
                {
                    contentRect = Encapsulate(child, contentRect);
                }
            }
            else
            {
                foreach (var child in elements)
                {
                    contentRect = Encapsulate(child, contentRect);
                }
            }

            return contentRect;
        }

        private void Update()
        {
            Track(rectTransform);
            Track(elements);
            ProcessTrackers();
        }

        public void CalculateLayoutInputHorizontal()
        {
            minWidth = GetContentRect().width;
        }

        public void CalculateLayoutInputVertical()
        {
            minHeight = GetContentRect().height;
        }
    }
}
