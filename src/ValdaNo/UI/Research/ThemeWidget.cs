/*
 * Shows one theme, with icon and localized title from DB.themes, a tech lock check and a list of
 * affinity indicators pairing insight keys with the theme. The row is a toggle driven through
 * IToggleBacked. Set must come before SetInsights because the indicators use the stored theme id.
 */
using System.Collections.Generic;
using ValdaNo.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class ThemeWidget : MonoBehaviour, IToggleBacked, ILockableWidget
    {
        public Toggle toggle;
        public LockableWidget lockable;
        public TechLockableWidget techLockable;

        [Space]
        public IconWidget icon;
        public LocTextWidget title;
        public List<AffinityWidget> insights = new();

        private string id;
        private UnityAction<bool> callback;

        private void Awake()
        {
            toggle?.onValueChanged.AddListener(v => callback?.Invoke(v));
        }

        public void Set(string themeId)
        {
            id = themeId;
            icon?.Set(themeId, null, DB.themes);
            title?.Set(themeId, DB.themes);
            // The tech lock is checked for the theme against DB.themes, with false as its flag
            // argument.
            techLockable?.CheckForLock(themeId, false, DB.themes);
        }

        public void SetInsights(string[] keys)
        {
            // Indicator i gets key i and the theme id. Indicators past the keys get null, so 3
            // indicators and 2 keys leave the third with null.
            for (var i = 0; i < insights.Count; i++) insights[i].Set(i < keys.Length ? keys[i] : null, id);
        }

        /// <summary>
        /// Locked can only be set here. Without a LockableWidget it has no effect.
        /// </summary>
        public bool locked { set => lockable?.SetLocked(value); }

        public bool interactable { get => toggle.interactable; set => toggle.interactable = value; }
        public ToggleGroup group { set => toggle.group = value; }
        UnityAction<bool> IToggleBacked.onToggleChange { set => callback = value; }
        bool IToggleBacked.isOn => toggle.isOn;
        public void ForceToggled(bool state) => toggle.SetIsOnWithoutNotify(state);
    }
}
