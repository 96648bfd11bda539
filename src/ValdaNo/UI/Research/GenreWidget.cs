/*
 * Shows one genre, with icon and localized title from DB.genres, plus two affinity indicators
 * pairing the genre with up to two keys. The row is a toggle driven through IToggleBacked. Set
 * must come before SetInsights because the indicators use the genre id Set stores.
 */
using ValdaNo.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class GenreWidget : MonoBehaviour, IToggleBacked, ILockableWidget
    {
        public Toggle toggle;
        public LockableWidget lockable;

        [Space]
        public IconWidget icon;
        public LocTextWidget title;
        public AffinityWidget affinity01;
        public AffinityWidget affinity02;

        private string id;
        private UnityAction<bool> callback;

        private void Awake()
        {
            toggle?.onValueChanged.AddListener(v => callback?.Invoke(v));
        }

        public void Set(string genreId)
        {
            // Kept so SetInsights can pair this genre with each key.
            id = genreId;
            icon?.Set(genreId, null, DB.genres);
            title?.Set(genreId, DB.genres);
        }

        public void SetInsights(string[] keys)
        {
            // The first two keys are used, and a missing key passes null. With one key, affinity02
            // gets null.
            affinity01?.Set(id, keys.Length > 0 ? keys[0] : null);
            affinity02?.Set(id, keys.Length > 1 ? keys[1] : null);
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
