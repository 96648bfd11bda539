/*
 * Analytics window for the bound company, with tabs for movies, insights, and genre and theme
 * trends. Callers queue a tab, an optional movie and a lock flag through PreSelect before the
 * window opens. OnEnable refreshes the movie list, applies the queued choice once and clears it,
 * so later openings keep the current tab unless PreSelect is called again. A HUD_RESET message
 * rebinds the window to the studio.
 */
using ValdaNo.Messaging;
using ValdaNo.UI;
using UnityEngine;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(CompanyBinder))]
    public class AnalyticsWindow : MonoBehaviour, IMessageSubscriber<Messages>
    {
        public enum Tabs
        {
            ANY,
            MOVIES,
            INSIGHTS,
            GENRES,
            THEMES,
        };

        public CompanyBinder binder;

        public GuiWindow guiWindow;

        [Space]
        public TabGroup tabGroup;
        public GuiPanel moviesPanel;
        public GuiPanel insightsPanel;
        public TrendsPanel genreTrendsPanel;
        public TrendsPanel themeTrendsPanel;

        public MovieSelector movieSelector;

        private PlayerMovie preselection;
        private Tabs tabPreselection;
        private bool locked;

        private void Reset()
        {
            binder = GetComponent<CompanyBinder>();
        }

        private void OnEnable()
        {
            movieSelector.SetSource(binder.company.Movies(MovieStates.POST_RELEASE));
            // ANY changes no tab, and only the MOVIES case uses the preselected movie.
            switch (tabPreselection)
            {
                case Tabs.MOVIES:
                    tabGroup.InstantSwapTo(moviesPanel, locked);
                    movieSelector.Select(preselection, true);
                    preselection = null;
                    break;
                case Tabs.INSIGHTS:
                    tabGroup.InstantSwapTo(insightsPanel, locked);
                    break;
                case Tabs.GENRES:
                    tabGroup.InstantSwapTo(genreTrendsPanel.guiPanel, locked);
                    break;
                case Tabs.THEMES:
                    tabGroup.InstantSwapTo(themeTrendsPanel.guiPanel, locked);
                    break;
            }

            tabPreselection = Tabs.ANY;
            locked = false;
            preselection = null;
        }

        /// <summary>
        /// Does not touch locked, so a lock queued by the other overload before this call still
        /// applies to the movies tab.
        /// </summary>
        public void PreSelect(PlayerMovie movie)
        {
            tabPreselection = Tabs.MOVIES;
            preselection = movie;
        }

        public void PreSelect(Tabs tab, bool locked)
        {
            tabPreselection = tab;
            preselection = null;
            this.locked = locked;
        }

        public void Process(Messages message)
        {
            if (message == Messages.HUD_RESET)
                binder.Bind(Game.studio);
        }
    }
}
