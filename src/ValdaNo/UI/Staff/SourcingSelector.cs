/*
 * Lists staff sourcing templates, each widget set from the template id with a null second
 * argument.
 */
namespace ValdaNo.UI
{
    public class SourcingSelector : RichSelector<string, StaffSourcingWidget>
    {
        public override bool hasSelection => single != null;

        protected override void SetupElement(string templateId, StaffSourcingWidget widget) => widget.Set(templateId, null);
    }
}
