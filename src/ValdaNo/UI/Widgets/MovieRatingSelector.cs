/*
 * Selector of rating ids that fills each MovieRatingWidget and exposes a lock through an optional
 * LockableWidget.
 */
using ValdaNo.Data; 
using  UnityEngine; 

namespace ValdaNo.UI {
    public class MovieRatingSelector : RichSelector<string, MovieRatingWidget>, ILockableWidget {
        [Header("Custom")]
        public LockableWidget lockable;

        public override bool hasSelection { get { return single != null; } }

        protected override void SetupElement(string id, MovieRatingWidget widget) {
            widget.Set(id);
        }

        /// <summary>
        /// Has the same effect as setting locked, and does nothing when no LockableWidget is
        /// assigned.
        /// </summary>
        public void Lock(bool state) {
            lockable?.SetLocked(state);
        }

        public bool locked {
            get { return lockable?.locked ?? false; }
            set { lockable?.SetLocked(value); }
        }
    }
}
