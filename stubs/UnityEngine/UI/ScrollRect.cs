// Stand-in for UnityEngine.UI (Unity's uGUI module): ScrollRect (scroll position as plain state).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private float horizontalPosition;
        [SerializeField] private float verticalPosition;

        public float horizontalNormalizedPosition { get => horizontalPosition; set => horizontalPosition = Mathf.Clamp01(value); }

        /// <summary>
        /// Unity derives this from where its content sits in the viewport.
        /// </summary>
        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalPosition, verticalPosition);
            set
            {
                horizontalNormalizedPosition = value.x;
                verticalPosition = Mathf.Clamp01(value.y);
            }
        }
    }
}
