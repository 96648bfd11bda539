/*
 * Draws one task slot. While its toggle is on, only the selecting marker shows. Otherwise it shows
 * the empty marker when there is no staff id, or the staffer with the assigned marker for ordinary
 * tasks. For passive tasks it shows the suspended marker when the staffer's status is ACTIVE.
 */
using ValdaNo.Services;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class TaskSlotWidget : MonoBehaviour
    {
        public Toggle      toggle;
        public Button      clear;
        public StaffWidget staff;
        
        [HideInInspector]
        public bool passiveTask;
        
        public RectTransform empty;
        public RectTransform assigned;
        public RectTransform suspended;
        
        public RectTransform selecting;
        
        string staffId;
        bool allowClear;

        void Awake()
        {
            toggle.onValueChanged.AddListener(OnValueChanged);
        }

        void OnValueChanged(bool state)
        {
            Refresh();
        }
        
        public void Set(string staffId)
        {
            this.staffId = staffId;
            Refresh();
        }

        public void AllowClear(bool allow)
        {
            allowClear = allow;
            Refresh();
        }

        void Refresh()
        {
            var status = StaffSvc.I.GetStatus(staffId);
            staff.Set(staffId);
            
            // The clear button also needs allowClear, which the selector turns off while any slot
            // is being picked.
            clear.gameObject.SetActive(!toggle.isOn && staffId.IsFilled() && allowClear);
            staff.gameObject.SetActive(!toggle.isOn && staffId.IsFilled());
            empty.gameObject.SetActive(!toggle.isOn && !staffId.IsFilled());
            assigned.gameObject.SetActive(!toggle.isOn && staffId.IsFilled() && !passiveTask);
            // For example, on a passive task an ACTIVE staffer shows staff plus suspended, but not
            // assigned.
            suspended.gameObject.SetActive(!toggle.isOn && staffId.IsFilled() && passiveTask && status == StaffStatus.ACTIVE);
            
            selecting.gameObject.SetActive(toggle.isOn);
        }
    }
}
