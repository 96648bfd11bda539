/*
 * Shows the month of the WindowBinder's window in a MonthWidget on enable and on each Refresh.
 */
using UnityEngine;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(WindowBinder))]
    public class ReleaseMonthPanel : MonoBehaviour
    {
        public WindowBinder binder;
        public GuiPanel panel;

        [Space]
        public MonthWidget month;

        private void Reset() => binder = GetComponent<WindowBinder>();

        private void OnEnable() => Refresh();

        public void Refresh() => month.Set(binder.window);
    }
}
