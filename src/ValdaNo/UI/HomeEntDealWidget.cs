/*
 * Shows a deal chosen by id as a toggleable option with its name, time left until expiration,
 * timeout, breakage fee, duration and attribute rows. Set looks the deal up through AncillariesSvc
 * and pushes each value to an optional child widget. Set passes one deal attribute to each row in
 * the attributes list by index. Through IToggleBacked, an owner supplies a callback via
 * onToggleChange. Awake forwards the toggle's value changes to that callback, while ForceToggled
 * changes the state silently.
 */
using System.Collections.Generic;
using ValdaNo.Data;
using ValdaNo.Services;
using ValdaNo.Localization;
using ValdaNo.UI.UStyles;
using TMPro;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaNo.UI {
    public class HomeEntDealWidget : MonoBehaviour, IToggleBacked, IInteractable {
        /*============================================================================*/
        #region COMPONENTS
        /*============================================================================*/
        [Header("Components")]
        public Toggle toggle;
        public NullableWidget nullable;
        [Header("Attributes")]
        public List<HomeEntDealAttributeWidget> attributes = new List<HomeEntDealAttributeWidget>();

        /*============================================================================*/
        #endregion
        #region FIELDS
        /*============================================================================*/
        [Header("Fields")]
        public LocTextWidget dealName;
        public DurationWidget expiration;
        public DurationWidget duration;
        public RangeFillerWidget timeout;
        public CurrencyWidget breakageFee;

        /*============================================================================*/
        #endregion
        #region UNITY
        /*============================================================================*/
        private void Reset() {
            // Unity calls Reset in the editor when the component is added or reset, so the toggle
            // is pre-filled from the same GameObject.
            toggle = GetComponent<Toggle>();
        }
        private void Awake() {
            // The lambda reads callback when it fires rather than when it is registered, so a
            // callback assigned through onToggleChange after Awake still receives changes, and a
            // null callback is skipped.
            toggle?.onValueChanged.AddListener(v => callback?.Invoke(v));
        }
        /*============================================================================*/
        #endregion
        #region EVENTS
        /*============================================================================*/
        private UnityAction<bool> callback;

        /*============================================================================*/
        #endregion
        #region METHODS
        /*============================================================================*/
        public void Set(string id) {
            if (nullable != null && nullable.CheckForNull(id))
                return;

            var deal = AncillariesSvc.I.GetHomeEntDeal(id);
            dealName?.Set(deal?.nameKey, DB.ancillaries);
            // When no deal is found, the span runs from the current game time to Date.MaxValue
            // instead of failing.
            expiration?.Set((deal?.expiration ?? Date.MaxValue) - GameTimeSvc.I.current);
            timeout?.Set(deal?.timeout);
            breakageFee?.Set(deal?.breakageFee);
            duration?.Set(deal?.duration);
            // Row i gets the deal's attribute at index i, or null once the deal runs out of
            // attributes. For example, 4 rows and 2 attributes give null to rows 2 and 3. Any deal
            // attributes beyond the row count are not shown.
            for (int i = 0; i < attributes.Count; i++) 
                attributes[i].Set(i < (deal?.attributes.Count ?? 0) ? deal?.attributes[i] : null);
        }

        /*============================================================================*/
        #endregion
        #region INTERFACE
        /*============================================================================*/
        public bool interactable { get => toggle.interactable; set => toggle.interactable = value; }
        public ToggleGroup group { set => toggle.group = value; }
        /// <summary>
        /// This is an explicit interface member, so the callback can only be assigned through an
        /// IToggleBacked reference.
        /// </summary>
        UnityAction<bool> IToggleBacked.onToggleChange { 
            set => callback = value; 
        }
        bool IToggleBacked.isOn => toggle.isOn;
        /// <summary>
        /// SetIsOnWithoutNotify skips onValueChanged, so the callback is not invoked for this
        /// change.
        /// </summary>
        public void ForceToggled(bool state) {
            toggle.SetIsOnWithoutNotify(state);
        }

        /*============================================================================*/
        #endregion
    }

}
