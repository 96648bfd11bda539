/*
 * Selector over release windows that fills each MonthWidget and wires its details button to raise
 * onDetails with that widget's window.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ValdaNo.UI {
    [RequireComponent(typeof(MovieBinder))]
    public class MonthSelector : RichSelector<ReleaseWindow, MonthWidget> {
        public MovieBinder contextBinder;

        public DetailsEvent onDetails;

        private void Reset() {
            contextBinder = GetComponent<MovieBinder>();
        }

        public override bool hasSelection { get { return single != null; } }
        
        protected override void SetupElement(ReleaseWindow data, MonthWidget widget) {
            widget.Set(data);
            // The lambda captures this element's data, so each widget reports its own window.
            widget.detailsCallback = () => {
                onDetails?.Invoke(data);
            };
        }

        /// <summary>
        /// A concrete non-generic subclass, so that Unity can serialize the event and show it in
        /// the inspector.
        /// </summary>
        [System.Serializable]
        public class DetailsEvent : UnityEvent<ReleaseWindow> { }
    }
}
