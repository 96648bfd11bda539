/*
 * Selector of size ids; each MovieSizeWidget is filled from its id, and a selection exists when
 * single is not null.
 */
using ValdaNo.Data; 
using  UnityEngine; 

namespace ValdaNo.UI {
    public class MovieSizeSelector : RichSelector<string, MovieSizeWidget> {
        public override bool hasSelection { get { return single != null; } }

        protected override void SetupElement(string id, MovieSizeWidget widget) {
            widget.Set(id);
        }
    }
}
