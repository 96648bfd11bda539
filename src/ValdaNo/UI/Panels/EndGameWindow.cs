/*
 * When enabled during a game, resets ten score lines, shows the win or loss marker and the
 * player's ranking, then reveals each line in turn. For each line it shows the raw statistic,
 * waits, opens the line's panel, and converts the value through its PmoBlock into points. Those
 * points are added to a running total shown in finalScore. Every wait is tied to the cancellation
 * source created in OnEnable and cancelled in OnDisable, so closing the window stops the sequence.
 * The two commands close the window and then either end the session or move on.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using Unity.Services.Analytics;
using UnityEngine;

using FuseBox;

using ValdaNo.Data;
using ValdaNo.Entities;
using ValdaNo.Rules;
using ValdaNo.Services;

namespace ValdaNo.UI
{
	public class EndGameWindow : MonoBehaviour
	{
		/// <summary>
		/// Read only in OnEnable, so it must be set before the window is enabled to pick the right
		/// marker.
		/// </summary>
		[HideInInspector] public bool isVictory = false;
		public GuiWindow guiWindow;

		/// <summary>
		/// startDelay runs once before the first line, fieldDelay between a raw value and its
		/// score, and lineDelay after each score.
		/// </summary>
		public float startDelay = 0.5f;
		public float lineDelay = 0.5f;
		public float fieldDelay = 0.5f;

		[Space] public CompanyWidget company;

		public GameObject victoryMarker;
		public GameObject lossMarker;

		[Space] public GuiPanel bookValuePanel;
		public CurrencyWidget bookValue;
		public NumberWidget bookValueScore;
		public PmoBlock bookValuePmo;

		[Space] public GuiPanel prestigePanel;
		public NumberWidget prestige;
		public NumberWidget prestigeScore;
		public PmoBlock prestigePmo;

		[Space] public GuiPanel totalBoPanel;
		public CurrencyWidget totalBo;
		public NumberWidget totalBoScore;
		public PmoBlock totalBoPmo;

		[Space] public GuiPanel smallMovieCountPanel;
		public NumberWidget smallMovieCount;
		public NumberWidget smallMovieCountScore;
		public PmoBlock smallMovieCountPmo;

		[Space] public GuiPanel mediumMovieCountPanel;
		public NumberWidget mediumMovieCount;
		public NumberWidget mediumMovieCountScore;
		public PmoBlock mediumMovieCountPmo;

		[Space] public GuiPanel largeMovieCountPanel;
		public NumberWidget largeMovieCount;
		public NumberWidget largeMovieCountScore;
		public PmoBlock largeMovieCountPmo;

		[Space] public GuiPanel blockbusterMovieCountPanel;
		public NumberWidget blockbusterMovieCount;
		public NumberWidget blockbusterMovieCountScore;
		public PmoBlock blockbusterMovieCountPmo;

		[Space] public GuiPanel awardsCountPanel;
		public NumberWidget awardsCount;
		public NumberWidget awardsCountScore;
		public PmoBlock awardsCountPmo;

		[Space] public GuiPanel cultCountPanel;
		public NumberWidget cultCount;
		public NumberWidget cultCountScore;
		public PmoBlock cultCountPmo;

		[Space] public GuiPanel classicCountPanel;
		public NumberWidget classicCount;
		public NumberWidget classicCountScore;
		public PmoBlock classicCountPmo;

		[Space] public NumberWidget finalScore;
		/// <summary>
		/// Running sum of transformed line values; OnEnable resets it to 0 before any line adds to
		/// it.
		/// </summary>
		private float total;

		/// <summary>
		/// Created by CTS.Src in each OnEnable and cancelled in OnDisable; every awaited step of
		/// the reveal checks it.
		/// </summary>
		private CTS cts;

		private async void OnEnable()
		{
			// Outside a game nothing is reset or shown, and no cancellation source is created.
			if (!Game.isInGame) return;

			// Clearing every line first means a re-enabled window starts from closed, empty panels
			// instead of the previous run's values.
			CleanupLine(bookValuePanel, bookValue, bookValueScore);
			CleanupLine(prestigePanel, prestige, prestigeScore);
			CleanupLine(totalBoPanel, totalBo, totalBoScore);
			CleanupLine(smallMovieCountPanel, smallMovieCount, smallMovieCountScore);
			CleanupLine(mediumMovieCountPanel, mediumMovieCount, mediumMovieCountScore);
			CleanupLine(largeMovieCountPanel, largeMovieCount, largeMovieCountScore);
			CleanupLine(blockbusterMovieCountPanel, blockbusterMovieCount, blockbusterMovieCountScore);
			CleanupLine(awardsCountPanel, awardsCount, awardsCountScore);
			CleanupLine(cultCountPanel, cultCount, cultCountScore);
			CleanupLine(classicCountPanel, classicCount, classicCountScore);

			if (victoryMarker != null) victoryMarker.SetActive(isVictory);
			if (lossMarker != null) lossMarker.SetActive(!isVictory);

			// ComputeRanking returns a 1-based position.
			company.Set("player-studio", ComputeRanking());
			total = 0;

			var movies = Game.studio.movies;
			// Counts award tags, not awarded movies: with award ids A and B, a movie tagged A and
			// B plus another tagged A gives 3.
			var awardsSum = DB.awards.keys.Sum(id => movies.Count(m => m.tags.Contains(id)));

			CTS.Src(out cts);

			await AwaitableX.WaitForRealtimeSecondsAsync(startDelay, cts);

			// Each line is awaited before the next starts, so lines appear strictly in this order.
			await TriggerScoreLine(bookValuePanel, Game.studio.bookValue, bookValue, bookValuePmo, bookValueScore, cts);
			await TriggerScoreLine(prestigePanel, Game.studio.prestige, prestige, prestigePmo, prestigeScore, cts);

			await TriggerScoreLine(totalBoPanel, movies.Sum(m => m.totalBoxOffice), totalBo, totalBoPmo, totalBoScore, cts);

			// Sizes are matched as exact strings, so a movie with any other size value is counted
			// on none of the four size lines.
			await TriggerScoreLine(smallMovieCountPanel, movies.Count(m => m.size == "small"), smallMovieCount, smallMovieCountPmo, smallMovieCountScore, cts);
			await TriggerScoreLine(mediumMovieCountPanel, movies.Count(m => m.size == "medium"), mediumMovieCount, mediumMovieCountPmo, mediumMovieCountScore, cts);
			await TriggerScoreLine(largeMovieCountPanel, movies.Count(m => m.size == "large"), largeMovieCount, largeMovieCountPmo, largeMovieCountScore, cts);
			await TriggerScoreLine(blockbusterMovieCountPanel, movies.Count(m => m.size == "blockbuster"), blockbusterMovieCount, blockbusterMovieCountPmo, blockbusterMovieCountScore, cts);

			await TriggerScoreLine(awardsCountPanel, awardsSum, awardsCount, awardsCountPmo, awardsCountScore, cts);

			await TriggerScoreLine(cultCountPanel, movies.Count(m => m.tags.Contains("cult")), cultCount, cultCountPmo, cultCountScore, cts);
			await TriggerScoreLine(classicCountPanel, movies.Count(m => m.tags.Contains("classic")), classicCount, classicCountPmo, classicCountScore, cts);
		}

		public enum Criterias
        {
			BO,
			PROFIT,
			REVIEWS
        }

		private void OnDisable()
		{
			cts.Cancel();
		}

		/// <summary>
		/// Both overloads differ only in the source widget type; the source and score widgets may
		/// be null, but panel and pmo are used without checks.
		/// </summary>
		private async Awaitable TriggerScoreLine(GuiPanel panel, float value, NumberWidget sourceWidget, PmoBlock pmo, NumberWidget scoreWidget, KillFlag flag)
        {
			if (flag) return;

			sourceWidget?.Set(value);

			await AwaitableX.WaitForRealtimeSecondsAsync(fieldDelay, flag);

			await ComputeScoreLine(panel, value, pmo, scoreWidget, flag);
		}

		private async Awaitable TriggerScoreLine(GuiPanel panel, float value, CurrencyWidget sourceWidget, PmoBlock pmo, NumberWidget scoreWidget, KillFlag flag)
		{
			if (flag) return;

			sourceWidget?.Set(value);

			await AwaitableX.WaitForRealtimeSecondsAsync(fieldDelay, flag);

			await ComputeScoreLine(panel, value, pmo, scoreWidget, flag);
		}

		private async Awaitable ComputeScoreLine(GuiPanel panel, float value, PmoBlock pmo, NumberWidget scoreWidget, KillFlag flag)
		{
			if (flag) return;

			// Polls at each end of frame until the panel reports OPENED, so the score appears only
			// after the panel has finished opening.
			panel.Open();

			while (panel.state != GuiPanel.States.OPENED) await Awaitable.EndOfFrameAsync(flag);

			var regulatedValue = pmo.Transform(value);
			scoreWidget?.Set(regulatedValue);

			// With transformed values 12 and 30 on the first two lines, finalScore shows 12 and
			// then 42.
			total += regulatedValue;
			finalScore?.Set(total);

			await AwaitableX.WaitForRealtimeSecondsAsync(lineDelay, flag);
		}

        private void CleanupLine(GuiPanel panel, NumberWidget sourceWidget, NumberWidget scoreWidget)
        {
			// Set(null) empties the widgets, and InstantClose hides the panel without waiting,
			// ready for ComputeScoreLine to open it again.
			sourceWidget?.Set(null);
			panel.InstantClose();
			scoreWidget?.Set(null);
		}

		private void CleanupLine(GuiPanel panel, CurrencyWidget sourceWidget, NumberWidget scoreWidget)
		{
			sourceWidget?.Set(null);
			panel.InstantClose();
			scoreWidget?.Set(null);
		}

		public void EndSessionCmd()
        {
			guiWindow.Destack();

			// The window is destacked before the session ends.
			GameStateManager.I.EndSession();
		}

		public void NextCmd()
        {
			guiWindow.Destack();

			// After a bankruptcy the session ends instead of moving on to the studio reel.
			if(Game.state.subState == GameStateManager.InGameSubStates.Bankruptcy)
            {
				GameStateManager.I.EndSession();
				return;
			}

			InGameUiManager.I.OpenStudioReel();
		}

		/// <summary>
		/// Puts every distributor and the player's studio in one list and sorts it by global score,
		/// highest first. With distributor scores 50, 30 and 10 and a studio score of 40, the order
		/// is 50, 40, 30, 10 and the method returns 2. List.Sort does not keep the order of equal
		/// scores, so ties can rank either way.
		/// </summary>
		private int ComputeRanking()
        {
			var companies = new List<ICompany>();

			foreach (var dist in DistribSvc.I.DistributorIds().Select(id => DistribSvc.I.Distributor(id)))
				companies.Add(dist);
			companies.Add(Game.studio);

			companies.Sort(Sorter);

			return companies.IndexOf(Game.studio) + 1;
		}

		/// <summary>
		/// Negating the comparison gives descending order; both global scores are recomputed on
		/// every comparison.
		/// </summary>
		private int Sorter(ICompany a, ICompany b)
        {
			return -1 * ScoreSvc.I.ComputeGlobalScore(a).CompareTo(ScoreSvc.I.ComputeGlobalScore(b));
		}
	}
}
