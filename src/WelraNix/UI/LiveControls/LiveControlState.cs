/*
 * Holds per-control runtime state for live controls. It finds the nearest owner once and reports
 * that owner's state. The generic form also keeps the previous and current value, so a profile can
 * tell setup, clear, touch and plain value changes apart. The closed subclasses fix the value type
 * to float, int, string, object or a float pair.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelraNix.UI.LiveControls
{
    [System.Serializable]
    public class LiveControlStateFlt : LiveControlState<float>
    {

    }

    [System.Serializable]
    public class LiveControlStateInt : LiveControlState<int>
    {

    }

    [System.Serializable]
    public class LiveControlStateStr : LiveControlState<string>
    {

    }

    [System.Serializable]
    public class LiveControlStateObj : LiveControlState<object>
    {

    }

    [System.Serializable]
    public class LiveControlStateRng : LiveControlState<(float, float)>
    {

    }

    [System.Serializable]
    public class LiveControlState : ILiveControlState
    {
        private bool initialized;
        private ILiveControlOwner container;

        public void Init(ILiveControl control)
        {
            // The owner is looked up on the first call only, and later calls keep it.
            // GetComponentInParent also checks the control's own object.
            if (initialized) return;

            container = control.transform.GetComponentInParent<ILiveControlOwner>();
            initialized = true;
        }

        /// <summary>
        /// When no owner was found, the control reports IDLE.
        /// </summary>
        public OwnerStates owner => container?.state ?? OwnerStates.IDLE;
    }

    public class LiveControlState<T> : ILiveControlState<T>
    {
        private bool initialized;
        private ILiveControlOwner container;

        private T oldValue;
        private T newValue;
        private bool oldIsNull;
        private bool newIsNull;

        public void Init(ILiveControl control)
        {
            if (initialized) return;

            container = control.transform.GetComponentInParent<ILiveControlOwner>();
            initialized = true;
        }

        public OwnerStates owner => container?.state ?? OwnerStates.IDLE;

        /// <summary>
        /// Setup and clear exclude each other: setup means null before and non-null now, and clear
        /// means the reverse.
        /// </summary>
        public bool setup => oldIsNull && newIsNull == false;
        public bool clear => oldIsNull == false && newIsNull;
        public bool change => Equals(oldValue, newValue) == false;

        private bool Equals(T value1, T value2)
        {
            return EqualityComparer<T>.Default.Equals(value1, value2);
        }

        public T display { get; set; }

        /// <summary>
        /// Each call shifts the current pair into the old pair, so the flags compare only the last
        /// two recorded values.
        /// </summary>
        public void UpdateValue(ILiveControl<T> control)
        {
            // Old values
            oldValue = newValue;
            oldIsNull = newIsNull;

            // New value
            newValue = control.value;
            newIsNull = control.isNull;
        }

        public void UpdateDisplay(bool reset)
        {
            display = reset ? default : oldValue;
        }
    }
}
