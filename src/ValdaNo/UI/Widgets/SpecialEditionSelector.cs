/*
 * Selects among special edition ids, each shown through a SpecialEditionWidget; hasSelection holds
 * once single is non-null.
 */
namespace ValdaNo.UI
{
    public class SpecialEditionSelector : RichSelector<string, SpecialEditionWidget>
    {
        public override bool hasSelection => single != null;

        protected override void SetupElement(string specialEditionId, SpecialEditionWidget widget) => widget.Set(specialEditionId);
    }
}
