/*
 * Maps signals from a live control to lists of MicroFx effects and runs those effects on the
 * control. Every Signal method first lets the control's state look up its owner, then picks a
 * list. While the owner is showing or hiding, SignalState runs only the owner intercept lists, and
 * SignalValue and SignalEvent run nothing. Otherwise the list follows the signalled state, value
 * change or pointer event. SignalValue also advances the state's old/new value pair before
 * choosing, and it can derive the kind of change from that pair.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelraNix.UI.LiveControls
{
    /// <summary>
    /// This can be constructed with any number of live controls
    /// Animations can be reused
    /// Animations(?) can also be linked
    /// </summary>
    [CreateAssetMenu(fileName = "Profile", menuName = "WelraNix/LiveControls/Profile")]
    public class LiveControlProfile : ScriptableObject
    {
        /// <summary>
        /// These run in place of onShow/onHide whenever the owner is showing or hiding, whatever
        /// state is signalled.
        /// </summary>
        [Header("Intercepts")]
        public List<MicroFxBase> onOwnerShow;
        public List<MicroFxBase> onOwnerHide;

        [Header("States")]
        public List<MicroFxBase> onShow;
        public List<MicroFxBase> onHide;

        [Header("Value Change")]
        public List<MicroFxBase> onSetup;
        public List<MicroFxBase> onClear;
        public List<MicroFxBase> onValue; // Same Setup but != Clear

        public List<MicroFxBase> onTouch; // Same value change but extra

        [Header("Events")]
        public List<MicroFxBase> onHover;
        public List<MicroFxBase> onLeave;
        // Events beyond this point must be interactable and can't be owned
        public List<MicroFxBase> onClick;

        public void SignalState(ILiveControl control, LcStates controlState)
        {
            // Initialize
            control.state.Init(control);

            // The owner's state takes precedence over the control's own state. An unlisted
            // controlState on an idle owner runs nothing.
            switch (control.state.owner)
            {
                case OwnerStates.SHOWING:
                    Run(control, onOwnerShow);
                    break;
                case OwnerStates.HIDING:
                    Run(control, onOwnerHide);
                    break;
                case OwnerStates.IDLE:
                default:
                    switch (controlState)
                    {
                        case LcStates.VISIBLE:
                            Run(control, onShow);
                            break;
                        case LcStates.HIDDEN:
                            Run(control, onHide);
                            break;
                        default:
                            return;
                    }

                    break;
            }
        }

        public void SignalValue<T>(ILiveControl<T> control, LcChange change = LcChange.AUTO)
        {
            // Initialize
            control.state.Init(control);

            // Attempt validify
            if (control.state is not ILiveControlState<T> state)
            {
                return;
            }

            // The value is recorded even when the owner is busy, so a later signal compares
            // against the latest value rather than one from before the owner's animation.
            state.UpdateValue(control);

            // These don't play while animating out or are non-visual
            if (control.state.owner != OwnerStates.IDLE)
            {
                return;
            }

            if (change == LcChange.AUTO)
            {
                change = GuessValueChange(state);
            }

            switch (change)
            {
                case LcChange.SETUP:
                    Run(control, onSetup);
                    break;
                case LcChange.CLEAR:
                    Run(control, onClear);
                    break;
                case LcChange.VALUE:
                    Run(control, onValue);
                    break;
                case LcChange.TOUCH:
                    Run(control, onTouch);
                    break;
                default:
                    return;
            }
        }

        public void SignalEvent(ILiveControl control, LcEvents controlEvent)
        {
            control.state.Init(control);

            // Pointer events are dropped while the owner is showing or hiding, and events not
            // listed in the switch do nothing.
            if (control.state.owner != OwnerStates.IDLE)
                return;

            switch (controlEvent)
            {
                case LcEvents.HOVER:
                    Run(control, onHover);
                    break;
                case LcEvents.LEAVE:
                    Run(control, onLeave);
                    break;
                case LcEvents.CLICK:
                    Run(control, onClick);
                    break;
            }
        }

        /// <summary>
        /// Effects run in list order, and each receives the same control.
        /// </summary>
        void Run(ILiveControl control, List<MicroFxBase> list)
        {
            foreach (var fx in list) fx.Run(control);
        }

        /// <summary>
        /// Clear is tested before setup, and an unchanged value then counts as TOUCH. For example:
        /// null then 5 gives SETUP, 5 then null gives CLEAR, 5 then 5 gives TOUCH, and 5 then 7
        /// gives VALUE.
        /// </summary>
        LcChange GuessValueChange<T>(ILiveControlState<T> state)
        {
            if (state.clear)
            {
                return LcChange.CLEAR;
            }

            if (state.setup)
            {
                return LcChange.SETUP;
            }

            if (state.change == false)
            {
                return LcChange.TOUCH;
            }

            return LcChange.VALUE;
        }
    }
}
