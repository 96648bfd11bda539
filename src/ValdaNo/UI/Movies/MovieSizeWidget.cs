/*
 * Toggle-backed item for one movie size, filled by label and icon lookups in DB.sizes. Toggle
 * changes are forwarded to a callback set through IToggleBacked, and an optional LockableWidget
 * backs the locked state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI {
    public class MovieSizeWidget : MonoBehaviour, IToggleBacked, IInteractable, ILockableWidget {
        public Toggle toggle;
        public NullableWidget nullable;
        public LockableWidget lockable;

        [Space]
        public LocTextWidget label;
        public IconWidget icon;

        private UnityEngine.Events.UnityAction<bool> callback;

        public void Awake() {
            toggle?.onValueChanged.AddListener((v) => {
                callback?.Invoke(v);
            });
        }

        public void Set(string id) {
            // Returns early when the null check reports the id as null; without a NullableWidget
            // every id is shown.
            if (nullable!=null && nullable.CheckForNull(id)) return;

            label?.Set(id, ValdaNo.Data.DB.sizes);
            icon?.Set(id, ValdaNo.Data.DB.sizes);
        }

        #region IInteractable and IToggleBacked

        public bool interactable {
            get { return toggle.interactable; }
            set { toggle.interactable=value; }
        }

        public ToggleGroup group {
            set { toggle.group=value; }
        }

        UnityEngine.Events.UnityAction<bool> IToggleBacked.onToggleChange {
            set { callback=value; }
        }

        bool IToggleBacked.isOn {
            get { return toggle.isOn; }
        }

        void IToggleBacked.ForceToggled(bool state) {
            // Sets the toggle without raising onValueChanged, so the forwarded callback is not
            // invoked.
            toggle.SetIsOnWithoutNotify(state);
        }

        #endregion

        public bool locked {
            // Reads false and ignores writes when no LockableWidget is assigned.
            get { return lockable?.locked ?? false; }
            set { lockable?.SetLocked(value); }
        }
    }
}
