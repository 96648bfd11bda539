/*
 * Shows one feature or feature set in a toggle row driven through IToggleBacked. Set takes name
 * and icon keys localized through FeatureSvc, a number, and a validity flag that drives an invalid
 * marker. The optional LockableWidget takes the locked state, and value changes reach the callback
 * assigned through onToggleChange.
 */
using ValdaNo.Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class FeatureWidget : MonoBehaviour, IToggleBacked, ILockableWidget
    {
        public Toggle toggle;
        public LockableWidget lockable;

        [Space]
        public LocTextWidget title;
        public IconWidget icon;
        public NumberWidget value;
        public GameObject invalid;

        private UnityAction<bool> callback;

        private void Awake()
        {
            toggle?.onValueChanged.AddListener(v => callback?.Invoke(v));
        }

        public void Set(string nameKey, string iconKey, float value, bool valid)
        {
            title?.Set(nameKey, FeatureSvc.I);
            icon?.Set(iconKey, FeatureSvc.I);
            // this.value is the NumberWidget, and the parameter is the number it shows.
            this.value?.Set(value);
            // The invalid marker is active exactly when valid is false.
            invalid?.SetActive(!valid);
        }

        /// <summary>
        /// Locked can only be set here. Without a LockableWidget it has no effect.
        /// </summary>
        public bool locked { set => lockable?.SetLocked(value); }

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
