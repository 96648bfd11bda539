/*
 * Lists franchises, each shown by an EntryCandidateWidget set from the franchise id.
 */
namespace ValdaNo.UI
{
    public class FranchiseSelector : RichSelector<string, EntryCandidateWidget>
    {
        public override bool hasSelection => single != null;

        protected override void SetupElement(string franchiseId, EntryCandidateWidget widget) => widget.Set(franchiseId);
    }
}
