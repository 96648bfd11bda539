/*
 * Lists the feature sets of one category for the movie in the MovieBinding. On enable the source
 * is rebuilt from FeatureSvc and sets that are not available are disabled. Each widget shows the
 * set's count for the movie and is marked invalid when the set holds an invalid feature.
 */
using System.Linq;
using ValdaNo.Data;
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(MovieBinding))]
    public class FeatureSetSelector : RichSelector<string, FeatureWidget>
    {
        public MovieBinding binding;
        public string category;

        private void Reset() => binding = GetComponent<MovieBinding>();

        private void OnEnable()
        {
            // Nothing is listed while a game is loading.
            if (Game.isLoading) return;

            SetSource(FeatureSvc.I.GetSets(category).ToList());
            // Disabling runs over the source just set, so it covers exactly the listed sets.
            SetDisabled(source.Where(id => !FeatureSvc.I.IsSetAvailable(id)));
        }

        public override bool hasSelection => single != null;

        protected override void SetupElement(string setId, FeatureWidget widget)
        {
            // Set data lives under the "sets" node of the features table.
            var node = DB.features["sets"][setId];
            var movieId = binding.movie.id;
            widget.Set(node[FeatureSvc.NAME_KEY], node[FeatureSvc.ICON_KEY], FeatureSvc.I.ComputeSetCount(setId, movieId),
                !FeatureSvc.I.HasInvalidFeature(setId, movieId));
        }
    }
}
