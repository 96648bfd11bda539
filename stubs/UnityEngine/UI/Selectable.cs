// Stand-in for UnityEngine.UI (Unity's uGUI module): Selectable (with its pressed state), Button.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable = true;

        protected bool isPointerDown { get; set; }

        /// <summary>
        /// Any mouse button sets it here; Unity ignores all but the left.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) => isPointerDown = true;

        public virtual void OnPointerUp(PointerEventData eventData) => isPointerDown = false;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
