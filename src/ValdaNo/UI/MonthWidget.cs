/*
 * Displays one release window: its date, the movies in it, one season widget per slot, and trend
 * levels for the bound movie's genres and theme, read at the period of that date. Toggle and
 * details button events are forwarded to callbacks that selectors assign later.
 */
using System.Collections.Generic;
using ValdaNo.Data;
using ValdaNo.Rules;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI {
    [RequireComponent(typeof(MovieBinding))]
    public class MonthWidget : MonoBehaviour, IInteractable, IToggleBacked {
        public MovieBinding contextBinding;
        public Toggle toggle;
        
        [Space]
        public DateWidget date;
        public RectTransform moviesContent;
        public MovieWidget moviesPrefab;
        public List<SeasonWidget> eventWidgets;
        public TrendPointWidget genre01Trend;
        public TrendPointWidget genre02Trend;
        public TrendPointWidget themeTrend;
        public Button details;

        public System.Action detailsCallback;

        private UnityEngine.Events.UnityAction<bool> callback;

        /// <summary>
        /// Null when there is no binding or the binding holds no movie; the season and trend setups
        /// then receive nulls.
        /// </summary>
        private PlayerMovie movie { get { return contextBinding?.movie; } }

        private void Reset() {
            contextBinding = GetComponent<MovieBinding>();
        }

        public void Awake() {
            // Listeners forward through the callback fields, so callbacks assigned after Awake
            // still receive the events.
            toggle?.onValueChanged.AddListener((v) => {
                callback?.Invoke(v);
            });
            details?.onClick.AddListener(() => {
                detailsCallback?.Invoke();
            });
        }

        public void Set(ReleaseWindow window) {
            // A null window returns early and leaves the previous content in place.
            if (window == null) return;

            date.Set(window.date);
            if(moviesContent != null) {
                moviesContent.UpdateTable<MovieWidget, string>(moviesPrefab, 6, window.movieIds, SetupMovie, null);
            }

            int period;

            // Widget i gets the i-th season id, or null once the ids run out; with 3 widgets and 1
            // id, widgets 1 and 2 get null. Ids beyond the widget count are not shown.
            for (int i=0; i<eventWidgets.Count; i++) {
                eventWidgets[i].Set(i < window.seasonIds.Count ? window.seasonIds[i] : null, movie?.genre01, movie?.genre02, movie?.size);
            }

            period = TrendsSvc.I.GetPeriod(window.date);
            // The casts to AffinityLevels? give both branches of each conditional a common
            // nullable type; genre02 also shows nothing when it is not filled.
            genre01Trend?.Set(movie==null?null:(AffinityLevels?)Game.studio.GetTrendInsight(movie.genre01, period));
            genre02Trend?.Set(movie==null || !movie.genre02.IsFilled()?null:(AffinityLevels?)Game.studio.GetTrendInsight(movie.genre02, period));
            themeTrend?.Set(movie==null?null:(AffinityLevels?)Game.studio.GetTrendInsight(movie.theme, period));
        }

        private void SetupMovie(string movieId, MovieWidget widget) {
            // Passes the bound movie's id as the second argument, or null when there is no bound
            // movie.
            widget.Set(movieId, contextBinding?.movie?.id);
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
