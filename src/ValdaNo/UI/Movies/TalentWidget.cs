/*
 * Shows one director or actor for casting: name, cost for the chosen role, domestic and
 * international popularity, critics score and script affinity. The row is a Toggle that a selector
 * drives through IToggleBacked, with its value changes forwarded to the callback the selector
 * assigns. Setup fetches the talent record by id and role, and the optional LockableWidget
 * supplies the locked state.
 */
using ValdaNo.Research;
using ValdaNo.Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class TalentWidget : MonoBehaviour, IToggleBacked, ILockableWidget
    {
        public Toggle toggle;
        public NullableWidget nullable;
        public LockableWidget lockable;

        [Space]
        public RawTextWidget talentName;
        public CurrencyWidget cost;
        public NumberWidget domPopularity;
        public NumberWidget itlPopularity;
        public NumberWidget criticsScore;
        public NumberWidget scriptAffinity;

        private UnityAction<bool> callback;

        private void Awake()
        {
            // The listener reads callback only when the toggle changes, so a callback assigned
            // after Awake through onToggleChange is still reached, and none assigned means nothing
            // happens.
            toggle?.onValueChanged.AddListener(v => callback?.Invoke(v));
        }

        public void Setup(string id, TalentRoles role, string genre01, string genre02, string theme)
        {
            if (nullable != null && nullable.CheckForNull(id)) return;

            var talent = role == TalentRoles.DIRECTOR ? TalentsSvc.I.Director(id) : TalentsSvc.I.Actor(id);
            talentName?.Set(TalentsSvc.I.Name(id, role));
            // Only SUPPORT uses the supporting cost; every other role, director included, shows
            // the lead cost.
            cost?.Set(role == TalentRoles.SUPPORT ? talent.suppCost : talent.leadCost);
            domPopularity?.Set(talent.domPopularity);
            itlPopularity?.Set(talent.itlPopularity);
            criticsScore?.Set(talent.criticsScore);
            // Affinity is scaled by 100 for display, so 0.42 shows as 42.
            scriptAffinity?.Set(AffinitySvc.I.GetScriptAffinity(talent, genre01, genre02, theme) * 100f);
        }

        /// <summary>
        /// Without a LockableWidget the row reads as unlocked, and setting locked does nothing.
        /// </summary>
        public bool locked { get => lockable?.locked ?? false; set => lockable?.SetLocked(value); }

        public bool interactable { get => toggle.interactable; set => toggle.interactable = value; }
        public ToggleGroup group { set => toggle.group = value; }
        UnityAction<bool> IToggleBacked.onToggleChange { set => callback = value; }
        bool IToggleBacked.isOn => toggle.isOn;
        /// <summary>
        /// The toggle changes without raising onValueChanged, so the selector's callback is not
        /// invoked.
        /// </summary>
        public void ForceToggled(bool state) => toggle.SetIsOnWithoutNotify(state);
    }
}
