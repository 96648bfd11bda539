using UnityEngine.UI;

namespace ValdaNo.UI
{
    public static class ToggleX
    {
        // The event of the player's changes: Set below doesn't raise it.
        public static Toggle.ToggleEvent Callback(this Toggle toggle) => toggle.onValueChanged;

        /// <summary>
        /// A null isOn counts as off, and listeners are not notified.
        /// </summary>
        public static void Set(this Toggle toggle, bool? isOn) => toggle.SetIsOnWithoutNotify(isOn ?? false);
    }
}
