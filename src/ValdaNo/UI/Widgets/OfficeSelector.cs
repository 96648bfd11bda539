/*
 * Selector of office ids that marks as current the office whose id matches the bound company's
 * officeId, which disables selecting that office.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI {
    [RequireComponent(typeof(CompanyBinding))]
    public class OfficeSelector : RichSelector<string, OfficeWidget> {

        public CompanyBinding binding;

        private string nameFilter;

        private void Reset() {
            binding = GetComponent<CompanyBinding>();
        }

        public override bool hasSelection { get { return single != null; } }

        protected override void SetupElement(string id, OfficeWidget widget) {
            // Reads binding.company each time an element is set up, so the binding must hold a
            // company by then.
            widget.Set(id, id == binding.company.officeId);
        }
    }
}
