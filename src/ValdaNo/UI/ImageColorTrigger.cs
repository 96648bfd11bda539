/*
 * Polls a Toggle every frame and tints an Image with one of five color swatches, chosen from the
 * toggle's interactable and on state and from pointer press and hover. The pointer handlers only
 * set flags. Evaluate turns the flags and the toggle into a state, and Update repaints only when
 * that state differs from the last one painted. OnEnable evaluates and paints without comparing,
 * so the image is correct on enable even when the evaluated state equals the stored one.
 */
using ValdaNo.UI.UStyles;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    /// <summary>
    /// Colors the image in response to toggle and hover states. The
    /// toggle does not store color settings and I didnt wnat to mess up the existing architecture,
    /// his is the new preferred solution. Once we move away from toggles entirely you can just build
    /// it into ToggleButtonBehaviour.
    /// </summary>
    public class ImageColorTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        public Toggle       toggle;
        [Space]
        public Image        image;
        [FormerlySerializedAs("colorLocked")]
        public ColorSwatch  colorDisabled;
        public ColorSwatch  colorPressed;
        public ColorSwatch  colorHovered;
        public ColorSwatch  colorOn;
        public ColorSwatch  colorOff;

        /// <summary>
        /// Editor Reset fills toggle from a Toggle on the same GameObject.
        /// </summary>
        private void Reset()
        {
            toggle = GetComponent<Toggle>();
        }

        private enum States
        {
            LOCKED,
            PRESSED,
            ON,
            OFF,
            HOVERED
        }
    
        /// <summary>
        /// Last state painted, which Update compares against so it skips repainting when nothing
        /// changed.
        /// </summary>
        private         States          state     = States.ON;
        private         bool            hovered;
        private         bool            pressed;
    
        private void OnEnable()
        {
            state = Evaluate();
            SetColor(state);
        }
        
        /// <summary>
        /// Only records the flag; the color changes on the next Update.
        /// </summary>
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
        /// Checks run in priority order. A non-interactable toggle is LOCKED even when on, and an
        /// on toggle stays ON while pressed or hovered, so PRESSED and HOVERED only show on an off
        /// toggle. Pressed wins over hovered.
        /// </summary>
        private States Evaluate()
        {
            if (!toggle.interactable) return States.LOCKED;
            if (toggle.isOn) return States.ON;
            if (pressed) return States.PRESSED;
            if (hovered) return States.HOVERED;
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
            ColorSwatch swatch = null;
            switch (state)
            {
                case States.LOCKED:
                    // A locked toggle that is on keeps the on color; only a locked, off toggle
                    // uses colorDisabled.
                    swatch = toggle.isOn ? colorOn : colorDisabled;
                    break;
                case States.PRESSED:
                    swatch = colorPressed;
                    break;
                case States.ON:
                    swatch = colorOn;
                    break;
                case States.OFF:
                    swatch = colorOff;
                    break;
                case States.HOVERED:
                    swatch = colorHovered;
                    break;
            }

            // An unassigned swatch leaves the image's current color unchanged.
            if (swatch != null) image.color = swatch.color;
        }
    }
}
