/*
 * A theme list built on RichSelector. Awake sets the sorter with SortingOrder.DESCENDING and
 * passes localised theme names. SetAffinities stores a list of keys and rebuilds the list, so
 * every widget gets those keys as insights through SetupElement.
 */
using System;
using ValdaNo.Data;
using ValdaNo.UI.Tooltips;
using TMPro;
using UnityEngine;

namespace ValdaNo.UI {
	public class ThemeSelector : RichSelector<string, ThemeWidget> {
		private void Awake() {
			SetSorter(x => x, DB.themes, x => LocSvc.I.Get(x, DB.themes), SortingOrder.DESCENDING);
		}
		
		public override bool hasSelection => single != null;

		protected override void SetupElement(string theme, ThemeWidget widget) {
			widget.Set(theme);
			widget.SetInsights(affinities);
		}

		/// <summary>
		/// Starts as an empty array, so widgets built before SetAffinities receive no insights
		/// rather than null.
		/// </summary>
		private string[] affinities = Array.Empty<string>();
		public void SetAffinities(params string[] affinities) {
			this.affinities = affinities;
			Rebuild();
		}
	}
}
