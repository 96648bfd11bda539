/*
 * Shows one entry type, with icon and localized title from DB.entryTypes, in a toggle row a
 * selector drives through IToggleBacked. Value changes reach the callback assigned through
 * onToggleChange. Awake must run before changes are forwarded.
 */
using ValdaNo.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class EntryTypeWidget : MonoBehaviour, IToggleBacked
    {
        public Toggle toggle;
        public NullableWidget nullable;

        [Space]
        public IconWidget icon;
        public LocTextWidget title;

        private UnityAction<bool> callback;

        private void Awake()
        {
            toggle?.onValueChanged.AddListener(v => callback?.Invoke(v));
        }

        public void Set(string entryTypeId)
        {
            // A null id is handled by the NullableWidget, and nothing else is set.
            if (nullable != null && nullable.CheckForNull(entryTypeId)) return;

            icon?.Set(entryTypeId, DB.entryTypes, DB.entryTypes);
            title?.Set(entryTypeId, DB.entryTypes);
        }

        public bool interactable { get => toggle.interactable; set => toggle.interactable = value; }
        public ToggleGroup group { set => toggle.group = value; }
        UnityAction<bool> IToggleBacked.onToggleChange { set => callback = value; }
        bool IToggleBacked.isOn => toggle.isOn;
        /// <summary>
        /// The toggle changes without raising onValueChanged, so the callback is not invoked.
        /// </summary>
        public void ForceToggled(bool state) => toggle.SetIsOnWithoutNotify(state);
    }
}
