/*
 * Window for releasing a movie through the studio's own distribution. Bind must set the movie
 * before the window is enabled, because OnEnable reads it to fill the metrics, the summary and a
 * month selector. The selector holds Date.MonthsPerYear release windows starting from the current
 * date, and OnEnable then shows the marketing analysis panel. The player steps through the months,
 * and SetDateAndSubmit or Submit starts self-promotion and closes the window. OnDisable clears the
 * selection and the panels.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using ValdaNo.Rules;
using ValdaNo.UI;

namespace ValdaNo.UI
{
    public class DistributionSelfWindow : MonoBehaviour
    {
        public GuiWindow guiWindow;
        public MovieBinder binder;

        [Space]
        public GuiPanelSwapper panelSwapper;
        public GuiPanel marketingAnalysis;
        public GuiPanel marketingFocus;
        public MovieSummaryPanel movieSummary;
        public MonthSelector monthSelector;
        public ReleaseMonthPanel monthDetails;
        public MovieWidget movieMetrics;
        private readonly List<ReleaseWindow> months = new List<ReleaseWindow>();

        private PlayerMovie movie => binder?.movie;

        public void Bind(PlayerMovie movie)
        {
            binder.Bind(movie);
        }

        private void OnEnable()
        {
            movieMetrics.Set(movie.id, null);
            movieSummary.Refresh();

            // Detaches the selector from the shared months list before that list is cleared and
            // refilled.
            monthSelector.SetSource(null, true);

            var d = Game.time.current;
            months.Clear();
            months.AddRange(Game.calendar.Get(d, Date.MonthsPerYear));

            monthSelector.contextBinder.Bind(movie);
            monthSelector.SetSource(months, true);

            panelSwapper.SwapTo(marketingAnalysis);
        }

        private void OnDisable()
        {
            monthSelector.Select(null, true);
            panelSwapper.InstantSwapTo(null);
        }

        public void ShowMonthDetails(ReleaseWindow window)
        {
            monthDetails.binder.Bind(window);
            monthSelector.Select(window, true);
            panelSwapper.SwapTo(monthDetails.panel);
        }

        public void SelectPrevMonth()
        {
            // Wraps around: with 12 months, index 0 steps back to 11. With no selection IndexOf
            // gives -1, so the result is -2 and also lands on the last month.
            int idx = months.IndexOf(monthSelector.single) - 1;
            idx = idx < 0 ? months.Count - 1 : idx;
            monthSelector.Select(months[idx], true);
            monthDetails.binder.Bind(months[idx]);
            monthDetails.Refresh();
        }

        public void SelectNextMonth()
        {
            // With 12 months, index 11 moves to 12 and wraps to 0. With no selection, -1 becomes
            // 0, the first month.
            int idx = months.IndexOf(monthSelector.single) + 1;
            idx = idx >= months.Count ? 0 : idx;
            monthSelector.Select(months[idx], true);
            monthDetails.binder.Bind(months[idx]);
            monthDetails.Refresh();
        }

        public void SetDateAndSubmit()
        {
            binder.movie.SetReleaseDate(monthSelector.single.date);
            Submit();
        }

        public void Submit()
        {
            ProductionRules.StartSelfPromotion(movie);
            guiWindow.Destack();
        }
    }
}
