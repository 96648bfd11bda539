/*
 * Lists single features, each widget getting name, icon, complexity and whether the feature is
 * valid for the movie given through SetMovie.
 */
using ValdaNo.Data;
using ValdaNo.Services;

namespace ValdaNo.UI
{
    public class FeatureSelector : RichSelector<string, FeatureWidget>
    {
        private PlayerMovie movie;

        public override bool hasSelection => single != null;

        public void SetMovie(PlayerMovie movie) => this.movie = movie;

        protected override void SetupElement(string featureId, FeatureWidget widget)
        {
            var node = DB.features[featureId];
            // With no movie set, a null movie id is passed to the validity check.
            widget.Set(node[FeatureSvc.NAME_KEY], node[FeatureSvc.ICON_KEY], FeatureSvc.I[featureId].complexity,
                FeatureSvc.I.IsValidFor(featureId, movie?.id));
        }
    }
}
