// Stand-in for UnityEngine.UI (Unity's uGUI module): Slider.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] private float min;
        [SerializeField] private float max = 1f;
        [SerializeField] private float current;

        /// <summary>
        /// Both bounds are read-only here, while Unity's Slider lets code set them.
        /// </summary>
        public float minValue => min;
        public float maxValue => max;
        public float value { get => current; set => Set(value, true); }

        public void SetValueWithoutNotify(float input) => Set(input, false);

        private void Set(float input, bool sendCallback)
        {
            var v = Mathf.Clamp(input, min, max);
            if (v == current) return;
            current = v;
            if (sendCallback) onValueChanged.Invoke(v);
        }
    }
}
