/*
 * Keeps one staff id per slot widget in a list sized to the slot count, with null for an empty
 * slot; selected yields only the filled ids. Turning a slot's toggle on or off raises onSelected
 * with its index, or with -1 when off. Allocate and ClearSlot change one entry, raise onChange and
 * redraw every slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FuseBox;
using ValdaNo.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class TaskSlotSelector : MonoBehaviour
    {
        public bool passiveTask;
        public List<TaskSlotWidget> slots;
        public AllocatorEvent onSelected;
        public UnityEvent     onChange;

        readonly List<string> staffIds = new();
        
        public IEnumerable<string> selected => staffIds.Where(staffId => staffId != null);

        private void Awake()
        {
            // The id list is sized to match the widgets, so index i always refers to slots[i].
            staffIds.ForceSize(slots.Count);
            for (int i = 0; i < slots.Count; i++)
            {
                // A copy of the loop variable, so that each lambda captures its own index.
                var idx = i;
                slots[i].passiveTask = passiveTask;
                slots[i].staff.Set(null);
                slots[i].clear?.onClick.AddListener(() => ClearSlot(idx));
                slots[i].clear?.gameObject.SetActive(false);
                slots[i].toggle.onValueChanged.AddListener(v => Select(idx, v));
            }
        }

        void ClearSlot(int idx)
        {
            // Clearing nulls the entry instead of removing it, so the other slots keep their
            // indexes.
            staffIds[idx] = null;
            Refresh();
            onChange.Invoke();
        }

        void Select(int idx, bool value)
        {
            // Turning slot 2 on sends 2, and turning it off sends -1. Clear buttons stay hidden
            // while a slot is on.
            onSelected?.Invoke(value ? idx : -1);
            
            for (int i = 0; i < slots.Count; i++) 
                slots[i].AllowClear(!value);
        }

        public void Deselect()
        {
            for (int i = 0; i < slots.Count; i++)
                slots[i].toggle.SetIsOnWithoutNotify(false);
            for (int i = 0; i < slots.Count; i++) 
                slots[i].AllowClear(true);
        }
        
        /// <summary>
        /// With notify false, onChange is not raised, but the slots are still redrawn.
        /// </summary>
        public void Allocate(int idx, string staffId, bool notify = true)
        {
            staffIds[idx] = staffId;
            if (notify) onChange.Invoke();
            
            // The toggle is reset without notification, so this does not raise onSelected again.
            slots[idx].toggle.SetIsOnWithoutNotify(false);
            
            for (int i = 0; i < slots.Count; i++)
                slots[i].AllowClear(true);
            
            Refresh();
        }
        
        public string Get(int idx) => staffIds[idx];

        public void Clear()
        {
            // The list is emptied and then resized to the slot count, so every slot is empty and
            // Get stays in range.
            staffIds.Clear();
            staffIds.ForceSize(slots.Count);
            
            foreach (var slotWidget in slots)
            {
                slotWidget.toggle.SetIsOnWithoutNotify(false);
                slotWidget.Set(null);
                slotWidget.AllowClear(true);
            }
            
            Refresh();
        }

        private void Refresh()
        {
            for (int i = 0; i < slots.Count; i++)
            {
                slots[i].Set(staffIds[i]);
            }
        }
        
        [Serializable]
        public class AllocatorEvent : UnityEvent<int> {}
    }
}
