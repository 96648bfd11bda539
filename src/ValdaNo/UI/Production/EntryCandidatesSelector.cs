/*
 * Lists entry candidates, each shown by an EntryCandidateWidget set from the candidate id.
 */
namespace ValdaNo.UI
{
    public class EntryCandidatesSelector : RichSelector<string, EntryCandidateWidget>
    {
        public override bool hasSelection => single != null;

        protected override void SetupElement(string candidateId, EntryCandidateWidget widget) => widget.Set(candidateId);
    }
}
