/*
 * Lists marketing campaign templates, setting each widget up with the template id and the id of
 * the movie in the MovieBinding on the same object.
 */
using UnityEngine;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(MovieBinding))]
    public class CampaignSelector : RichSelector<string, MarketingCampaignWidget>
    {
        public MovieBinding binding;

        private void Reset() => binding = GetComponent<MovieBinding>();

        public override bool hasSelection => single != null;

        protected override void SetupElement(string templateId, MarketingCampaignWidget widget) => widget.Set(templateId, binding.movie.id);
    }
}
