/*
 * Fills the title with the number of unlocked themes and the total, and opens the themes tab of
 * the analytics window.
 */
using System;
using DG.Tweening;
using ValdaNo.Data;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI {
	public class ThemeSelectorPanel: MonoBehaviour {
		public LocTextWidget titleAndProgress;
		
		private void OnEnable() {
			// Skipped outside a running game, so the title is not filled then.
			if (!Game.isInGame) return;
			titleAndProgress?.SetArgs(Research.TechSvc.I.UnlockCount(DB.themes.keys, DB.themes), DB.themes.keys.Count);
		}

		public void OpenTrendsCmd() {
			InGameUiManager.I.OpenAnalytics(AnalyticsWindow.Tabs.THEMES);
		}
	}
}
