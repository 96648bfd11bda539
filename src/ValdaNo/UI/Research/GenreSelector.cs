/*
 * Lists genres sorted by localized name in descending order. Each widget gets the genre and the
 * current affinity keys.
 */
using System;
using ValdaNo.Data;

namespace ValdaNo.UI
{
    public class GenreSelector : RichSelector<string, GenreWidget>
    {
        /// <summary>
        /// Starts empty so widgets built before SetAffinities get no insight keys.
        /// </summary>
        private string[] affinities = Array.Empty<string>();

        private void Awake()
        {
            SetSorter(x => LocSvc.I.Get(x, DB.genres), SortingOrder.DESCENDING);
        }

        public override bool hasSelection => single != null;

        protected override void SetupElement(string genre, GenreWidget widget)
        {
            widget.Set(genre);
            widget.SetInsights(affinities);
        }

        public void SetAffinities(params string[] affinities)
        {
            this.affinities = affinities;
            // Rebuild re-runs SetupElement, so every widget receives the new keys.
            Rebuild();
        }
    }
}
