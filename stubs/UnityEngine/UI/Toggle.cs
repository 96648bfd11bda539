// Stand-in for UnityEngine.UI (Unity's uGUI module): Toggle, ToggleGroup.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] private bool on;
        private ToggleGroup toggleGroup;

        public bool isOn { get => on; set => Set(value, true); }

        public ToggleGroup group
        {
            get => toggleGroup;
            set
            {
                toggleGroup?.UnregisterToggle(this);
                toggleGroup = value;
                if (toggleGroup != null && isActiveAndEnabled) Register();
            }
        }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        private void Set(bool value, bool notify)
        {
            if (on == value) return;
            // Switching off the last toggle on, with switch-off barred, is dropped here with no
            // callback; Unity keeps it on and still sends onValueChanged(true).
            if (!value && InGroup() && !toggleGroup.allowSwitchOff && !toggleGroup.ActiveToggles().Any(t => t != this)) return;
            on = value;
            if (value && InGroup()) toggleGroup.NotifyToggleOn(this, notify);
            if (notify) onValueChanged.Invoke(on);
        }

        private bool InGroup() => toggleGroup != null && toggleGroup.isActiveAndEnabled && isActiveAndEnabled;

        private void Register()
        {
            toggleGroup.RegisterToggle(this);
            if (on && InGroup()) toggleGroup.NotifyToggleOn(this, true);
        }

        protected override void OnEnable()
        {
            if (toggleGroup != null) Register();
        }

        protected override void OnDisable() => toggleGroup?.UnregisterToggle(this);
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        private readonly List<Toggle> toggles = new List<Toggle>();

        public void RegisterToggle(Toggle toggle)
        {
            if (!toggles.Contains(toggle)) toggles.Add(toggle);
        }

        public void UnregisterToggle(Toggle toggle) => toggles.Remove(toggle);

        /// <summary>
        /// Unity throws for a toggle outside the group; this stub accepts it.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (var t in toggles.ToArray())
            {
                if (t == toggle || !t.isOn) continue;
                if (sendCallback) t.isOn = false;
                else t.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn() => toggles.Any(t => t.isOn);

        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn);

        private void Start()
        {
            // Unity also turns off all but the first toggle that is on.
            if (!allowSwitchOff && !AnyTogglesOn() && toggles.Count > 0) toggles[0].isOn = true;
        }
    }
}
