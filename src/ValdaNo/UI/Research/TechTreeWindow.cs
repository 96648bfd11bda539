/*
 * The research tree window. Changes in the selector cause a Refresh, which copies the selection
 * into the details pane and redraws the widgets and the theme unlock area. Unlocking a single tech
 * goes straight to TechSvc. Unlocking themes opens a carousel of shuffled unlockable themes, and
 * its confirm callback unlocks the chosen ones.
 */
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Research;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaNo.UI
{
	public class TechTreeWindow : MonoBehaviour
	{
		public GuiWindow guiWindow;

		[Space]
		public TechSelector techSelector;
		public TechDetailsWidget techDetails;

		[Space]
		public TechUnlockWidget themeUnlock;
		public ThemeWidget themePrefab;

		/// <summary>
		/// The carousel reports its choice as indices into this list, so the list must stay the
		/// same from UnlockThemesCmd until UnlockThemes runs.
		/// </summary>
		private readonly List<string> themeCandidates = new List<string>();

		private void Awake()
		{
			techSelector.onChange.AddListener(Refresh);
			techDetails.unlockButton.onClick.AddListener(UnlockCmd);
			themeUnlock.unlockButton.onClick.AddListener(UnlockThemesCmd);
		}

		private void OnEnable()
		{
			Refresh();
		}

		public void Refresh()
		{
			techDetails.selected = techSelector.selected;
			techDetails.Refresh();
			techSelector.Refresh();
			// FirstOrDefault returns null when no theme is unlockable, which switches the unlock
			// widget to its no-items state.
			themeUnlock.Refresh(DB.themes.keys.FirstOrDefault(t => TechSvc.I.GetState(t, DB.themes) == TechStates.UNLOCKABLE), DB.themes);
		}

		public void UnlockCmd()
		{
			TechSvc.I.Unlock(techSelector.selected);
			Refresh();
		}

		public void UnlockThemesCmd()
		{
			themeCandidates.ForceFill(DB.themes.keys.Where(t => TechSvc.I.GetState(t, DB.themes) == TechStates.UNLOCKABLE));
			themeCandidates.Shuffle();
			// Both limits depend on the candidate count. With 5 candidates, a carousel size of 3
			// and a pick of 1, the carousel shows 3 themes and 1 can be chosen. With only 2
			// candidates it shows 2.
			var count = Mathf.Min(themeCandidates.Count, (int)TechSvc.I[TechSvc.TECH_CAROUSEL_SIZE]);
			var pick = Mathf.Min(count, (int)TechSvc.I[TechSvc.TECH_CAROUSEL_PICK]);
			InGameUiManager.I.ShowCarouselSelector(themePrefab.gameObject, count, pick, count, (item, i) => item.GetComponent<ThemeWidget>().Set(themeCandidates[i]), UnlockThemes);
		}

		/// <summary>
		/// Unlocks the theme at each selected index, closes the carousel window and redraws.
		/// </summary>
		private void UnlockThemes()
		{
			foreach (var i in InGameUiManager.I.GetCarouselSelection())
				TechSvc.I.Unlock(themeCandidates[i], DB.themes);
			InGameUiManager.I.carousel.guiWindow.Destack();
			Refresh();
		}
	}
}
