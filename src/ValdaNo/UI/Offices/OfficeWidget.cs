/*
 * Toggle-backed card for one office, filled from OfficeSvc: name, photo, seats, price and rent,
 * plus whichever lock reason applies. Marking it current shows the active label, disables
 * selection and hides every lock text.
 */
using UnityEngine;
using UnityEngine.UI;
using Coffee.UIExtensions;
using ValdaNo.Services;
using ValdaNo.Data;
using UnityEngine.Events;
using ValdaNo.Localization;

namespace ValdaNo.UI {
    public class OfficeWidget : MonoBehaviour, IInteractable, IToggleBacked {
        
        [Header("Controls")]
        public Toggle toggle;
        public NullableWidget nullable;
        public RectTransform active;

        [Header("Fields")]
        public IconWidget status;
        public LocTextWidget officeName;
        public IconWidget photo;
        public NumberWidget seats;
        public CurrencyWidget price;
        public CurrencyWidget rent;

        [Header("Locks")]
        public LocTextWidget lockPriceText;
        public LocTextWidget lockTechText;
        public LocTextWidget lockLevelText;

        private UnityEngine.Events.UnityAction<bool> callback;

        private string theme;

        private void Awake() {
            toggle?.onValueChanged.AddListener((v) => {
                callback?.Invoke(v);
            });
        }
        
        public void Set(string id, bool isCurrent=false) {
            if (nullable!=null && nullable.CheckForNull(id)) return;

            // Show "active location" label?
            if(active != null) {
                active.gameObject.SetActive(isCurrent);
            }

            // Is selectable?
            if(toggle != null) {
                // The &= can only clear interactable and never re-enables it, so a widget once set
                // as current stays non-interactable until interactable is set to true elsewhere.
                toggle.interactable &= !isCurrent;
            }
            // With a toggle, interactable means no icon, otherwise active if current or lock if
            // not; for example, not current but already disabled gives lock. Without a toggle,
            // current gives active and not current gives no icon.
            status?.Set((toggle?.interactable ?? !isCurrent)?null:(isCurrent?"markers.generic.active":"markers.generic.lock"));
 
            // Fields
            var locks = OfficeSvc.I.GetLocks(id);
            // Each lock text shows only when the office is not current and GetLocks returns its
            // value, so at most one of them shows.
            lockPriceText?.gameObject.SetActive(!isCurrent && locks == OfficeLocks.PRICE);
            lockTechText?.gameObject.SetActive(!isCurrent && locks == OfficeLocks.TECH);
            lockLevelText?.gameObject.SetActive(!isCurrent && locks == OfficeLocks.LEVEL);
            var node = OfficeSvc.I[id];
            officeName?.Set(id, OfficeSvc.I);
            // The photo id gets a .On or .Off suffix depending on isCurrent.
            photo?.Set(id+(isCurrent ? ".On" : ".Off"), OfficeSvc.I);
            seats?.Set((float)node["seats"]);
            price?.Set((float)node["price"]);
            rent?.Set((float)node["rent"]);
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

        public void ForceToggled(bool state) {
            toggle.SetIsOnWithoutNotify(state);
        }

        #endregion
    }
}
