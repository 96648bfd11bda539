/*
 * Turns pointer enter, exit and click on this object into HOVER, LEAVE and CLICK signals. These go
 * to the object's own live control profile and, when passthrough is on, to each live control
 * beneath it that is active when the event arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace WelraNix.UI.LiveControls
{
    public class LiveControlTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        public bool passthrough;

        ILiveControl control;

        List<ILiveControl> children = new();

        void Awake()
        {
            // get self
            control = GetComponent<ILiveControl>();
            
            // get all child controls
            children.AddRange(GetComponentsInChildren<ILiveControl>(true));
            // GetComponentsInChildren includes this object's own components, so the own control is
            // removed here to avoid signalling it twice. Inactive children are collected too, and
            // their activity is checked per event.
            children.Remove(control);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            control?.profile?.SignalEvent(control, LcEvents.HOVER);
            Passthrough(LcEvents.HOVER);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            control?.profile?.SignalEvent(control, LcEvents.LEAVE);
            Passthrough(LcEvents.LEAVE);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            control?.profile?.SignalEvent(control, LcEvents.CLICK);
            Passthrough(LcEvents.CLICK);
        }

        void Passthrough(LcEvents lcEvent)
        {
            if(passthrough == false) return;
            
            foreach (var c in children)
            {
                if (c.transform.gameObject.activeInHierarchy == false) continue;
                c.profile?.SignalEvent(c, lcEvent);
            }
        }
    }
}
