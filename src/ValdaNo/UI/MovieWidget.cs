/*
 * Shows a movie as a selectable card: Set stores the movie and comparison ids, and Refresh updates
 * ownership and catalog markers, the background tint and each child MoviePropertyWidget, then
 * RefreshVisual reports any genre overlap with the comparison movie through onConflict. The
 * Toggle's changes are forwarded to a callback supplied through IToggleBacked, and locking goes to
 * an optional LockableWidget.
 */
using System.Collections.Generic;
using DG.Tweening;
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Services;
using ValdaNo.UI.UStyles;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class MovieWidget : MonoBehaviour, IToggleBacked, IInteractable, ILockableWidget
    {
        [System.Serializable]
        public class OnConflict : UnityEvent<bool>
        {
        }

        [Header("Controls")]
        public NullableWidget nullable;

        public LockableWidget lockable;
        public Toggle toggle;

        [Header("Special")]
        public OnConflict onConflict;

        [Space]
        public CurrencyWidget price;

        public GameObject isPlayerMovieMarker;
        public GameObject isLiveCatalogMarker;
        public GameObject isSpecialEditionMarker;

        [Space]
        public Image background;
        public ColorSwatch liveCatalogColor;
        public ColorSwatch backCatalogColor;
        public ColorSwatch deadCatalogColor;

        [Header("Properties")]
        public List<MoviePropertyWidget> properties;

        private string id;
        private string contextId;
        /// <summary>
        /// Set by IToggleBacked.onToggleChange; it may be null, so the listener invokes it
        /// conditionally.
        /// </summary>
        private UnityAction<bool> callback;

        public void Awake()
        {
            toggle?.onValueChanged.AddListener(v => callback?.Invoke(v));
        }

        public void Set(string movieId, string contextId = null)
        {
            id = movieId;
            this.contextId = contextId;
            Refresh();
        }

        public void SetPrice(float? price) => this.price?.Set(price);

        public void SetBkgColor(Color color)
        {
            background.color = color;
        }

        /// <summary>
        /// When the nullable widget reports the id as null, nothing else is refreshed.
        /// </summary>
        public void Refresh()
        {
            if (nullable != null && nullable.CheckForNull(id))
                return;
            if (isPlayerMovieMarker != null)
                isPlayerMovieMarker.SetActive(Game.studio.Movie(id) != null);
            if (isLiveCatalogMarker != null)
                isLiveCatalogMarker.SetActive(AncillariesSvc.I.IsLive(id) && !AncillariesSvc.I.IsSpecialEdition(id));
            if (isSpecialEditionMarker != null)
                isSpecialEditionMarker.SetActive(AncillariesSvc.I.IsSpecialEdition(id));
            if (background != null)
            {
                // The checks run in order, so if several states hold, dead overrides back, which
                // overrides live; with none, the color is left as it was.
                if (AncillariesSvc.I.IsLive(id))
                    background.color = liveCatalogColor;
                if (AncillariesSvc.I.IsBack(id))
                    background.color = backCatalogColor;
                if (AncillariesSvc.I.IsDead(id))
                    background.color = deadCatalogColor;
            }

            foreach (var p in properties)
                p.Set(id, contextId);
            RefreshVisual();
        }

        public void RefreshVisual()
        {
            var conflict = false;
            var movie = MoviesSvc.I[id];
            var context = MoviesSvc.I[contextId];
            // Any shared genre between the two movies counts as a conflict; genre02 against
            // genre02 counts only when the comparison movie's genre02 IsFilled. Without both
            // movies, false is reported.
            if (context != null && movie != null)
            {
                conflict |= context.genre01 == movie.genre01;
                conflict |= context.genre01 == movie.genre02;
                conflict |= context.genre02 == movie.genre01;
                conflict |= context.genre02.IsFilled() && context.genre02 == movie.genre02;
            }

            onConflict?.Invoke(conflict);
        }

        public bool interactable
        {
            get => toggle.interactable;
            set => toggle.interactable = value;
        }

        public ToggleGroup group
        {
            set => toggle.group = value;
        }

        UnityAction<bool> IToggleBacked.onToggleChange
        {
            set => callback = value;
        }

        bool IToggleBacked.isOn => toggle.isOn;

        public void ForceToggled(bool state)
        {
            // Changes the toggle state without firing onValueChanged, so the callback is not
            // invoked.
            toggle.SetIsOnWithoutNotify(state);
        }

        public bool locked
        {
            // Reads as unlocked when no LockableWidget is assigned.
            get => lockable?.locked ?? false;
            set => lockable?.SetLocked(value);
        }
    }
}
