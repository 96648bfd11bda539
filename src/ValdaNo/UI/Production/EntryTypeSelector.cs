/*
 * Lists entry types, each shown by an EntryTypeWidget set from the entry type id.
 */
namespace ValdaNo.UI
{
    public class EntryTypeSelector : RichSelector<string, EntryTypeWidget>
    {
        public override bool hasSelection => single != null;

        protected override void SetupElement(string entryTypeId, EntryTypeWidget widget) => widget.Set(entryTypeId);
    }
}
