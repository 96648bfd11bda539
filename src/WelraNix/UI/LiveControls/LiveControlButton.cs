using UnityEngine;

namespace WelraNix.UI.LiveControls
{
    /// <summary>
    /// Use for anything that doesn't use an existing value
    /// </summary>
    public class LiveControlButton : MonoBehaviour, ILiveControl
    {
        public LiveControlProfile fxProfile;

        public LiveControlProfile profile => fxProfile;
        /// <summary>
        /// Non-generic state: this button goes through SignalState and SignalEvent only, since
        /// SignalValue needs an ILiveControl&lt;T&gt;.
        /// </summary>
        public ILiveControlState state { get; } = new LiveControlState();
        Transform ILiveControl.transform => transform;
    }
}
