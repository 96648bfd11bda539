// Stand-in for UnityEngine.UI (Unity's uGUI module): layout interfaces, LayoutGroup, VerticalLayoutGroup, LayoutElement, LayoutRebuilder.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }

    public interface ILayoutController
    {
    }

    public interface ILayoutGroup : ILayoutController
    {
    }

    public abstract class LayoutGroup : UIBehaviour, ILayoutGroup
    {
    }

    public class VerticalLayoutGroup : LayoutGroup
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
