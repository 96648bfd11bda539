// Stand-in for UnityEngine.UI (Unity's uGUI module): ScrollRect (scroll position as plain state).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private float m_Horizontal;
        [SerializeField] private float m_Vertical;

        public float horizontalNormalizedPosition { get => m_Horizontal; set => m_Horizontal = Mathf.Clamp01(value); }

        public Vector2 normalizedPosition
        {
            get => new Vector2(m_Horizontal, m_Vertical);
            set
            {
                horizontalNormalizedPosition = value.x;
                m_Vertical = Mathf.Clamp01(value.y);
            }
        }
    }
}
