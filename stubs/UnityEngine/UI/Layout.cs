// Stand-in for UnityEngine.UI (Unity's uGUI module): layout interfaces, VerticalLayoutGroup, LayoutElement, LayoutRebuilder.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
    }

    public interface ILayoutGroup
    {
    }

    public class VerticalLayoutGroup : UIBehaviour
    {
    }

    public class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout;
        public float minWidth = -1;
        public float minHeight = -1;
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Only the calculate-input calls run here, while Unity also applies the sizes through its
        /// layout controllers.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            foreach (Transform child in layoutRoot)
            {
                if (child is RectTransform rt) ForceRebuildLayoutImmediate(rt);
            }
            foreach (var e in layoutRoot.GetComponents<ILayoutElement>())
            {
                if (e is Behaviour b && !b.isActiveAndEnabled) continue;
                e.CalculateLayoutInputHorizontal();
                e.CalculateLayoutInputVertical();
            }
        }
    }
}
