/*
 * Locks or unlocks a control. It stores the state, makes the optional Selectable non-interactable
 * while locked, and shows either the locked visuals or the unlocked ones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class LockableWidget : MonoBehaviour
    {
        public Selectable selectable;
        public List<RectTransform> lockedVisuals = new();
        public List<RectTransform> unlockedVisuals = new();

        public bool locked { get; private set; }

        public void SetLocked(bool locked)
        {
            this.locked = locked;
            if (selectable != null) selectable.interactable = !locked;
            foreach (var v in lockedVisuals) v.gameObject.SetActive(locked);
            foreach (var v in unlockedVisuals) v.gameObject.SetActive(!locked);
        }
    }
}
