/*
 * Tints a TextMeshPro label to follow the state of a Toggle and the pointer. The pointer handlers
 * only record hover and press flags. Update re-evaluates the state every frame and repaints the
 * text only when the state changes, while OnEnable paints it once unconditionally so the label is
 * right as soon as it appears. A swatch left empty means the text keeps whatever color it already
 * had.
 */
using ValdaNo.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class TextColorTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        public Toggle toggle;

        [Space]
        public TMPro.TMP_Text text;
        [FormerlySerializedAs("colorLocked")] public UStyles.ColorSwatch colorDisabled;
        public UStyles.ColorSwatch colorPressed;
        public UStyles.ColorSwatch colorHovered;
        public UStyles.ColorSwatch colorOn;
        public UStyles.ColorSwatch colorOff;

        private bool hovered;
        private bool pressed;

        private enum States
        {
            LOCKED,
            PRESSED,
            ON,
            OFF,
            HOVERED,
        }

        private States state;

        private void Reset()
        {
            toggle = GetComponent<Toggle>();
        }

        private void OnEnable()
        {
            state = Evaluate();
            SetColor(state);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            hovered = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            hovered = false;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            pressed = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            pressed = false;
        }

        /// <summary>
        /// The order sets the priority: a non-interactable toggle wins over everything, and a
        /// toggle that is on ignores press and hover. Pressed and hovered are reported only when
        /// their swatch is assigned, so an unassigned one falls through to OFF rather than to a
        /// state that would paint nothing.
        /// </summary>
        private States Evaluate()
        {
            if (!toggle.interactable)
                return States.LOCKED;

            if (toggle.isOn)
                return States.ON;

            if (pressed && colorPressed != null)
                return States.PRESSED;

            if (hovered && colorHovered != null)
                return States.HOVERED;

            return States.OFF;
        }

        private void Update()
        {
            var newState = Evaluate();
            if (newState != state)
            {
                state = newState;
                SetColor(state);
            }
        }

        private void SetColor(States state)
        {
            UStyles.ColorSwatch swatch = null;
            switch (state)
            {
                case States.PRESSED:
                    swatch = colorPressed;
                    break;
                case States.ON:
                    swatch = colorOn;
                    break;
                case States.OFF:
                    swatch = colorOff;
                    break;
                case States.LOCKED:
                    // A locked toggle that is on keeps the on color; only a locked toggle that is
                    // off shows the disabled swatch.
                    swatch = toggle.isOn ? colorOn : colorDisabled;
                    break;
                case States.HOVERED:
                    swatch = colorHovered;
                    break;
            }

            if (swatch != null)
                text.color = swatch.color;
        }
    }
}
