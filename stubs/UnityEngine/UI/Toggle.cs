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
        [SerializeField] private bool m_IsOn;
        private ToggleGroup m_Group;

        public bool isOn { get => m_IsOn; set => Set(value, true); }

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                m_Group?.UnregisterToggle(this);
                m_Group = value;
                if (m_Group != null && isActiveAndEnabled) Register();
            }
        }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        private void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            if (!value && InGroup() && !m_Group.allowSwitchOff && !m_Group.ActiveToggles().Any(t => t != this)) return;
            m_IsOn = value;
            if (value && InGroup()) m_Group.NotifyToggleOn(this, notify);
            if (notify) onValueChanged.Invoke(m_IsOn);
        }

        private bool InGroup() => m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled;

        private void Register()
        {
            m_Group.RegisterToggle(this);
            if (m_IsOn && InGroup()) m_Group.NotifyToggleOn(this, true);
        }

        protected override void OnEnable()
        {
            if (m_Group != null) Register();
        }

        protected override void OnDisable() => m_Group?.UnregisterToggle(this);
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
            if (!allowSwitchOff && !AnyTogglesOn() && toggles.Count > 0) toggles[0].isOn = true;
        }
    }
}
