using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WelraNix.UI
{
    // A slider that also tells when the player lets go of it.
    public class BetterSlider : Slider, IPointerUpHandler
    {
        public SliderEvent onEndEdit = new SliderEvent();

        public void OnPointerUp(PointerEventData eventData) => onEndEdit.Invoke(value);
    }
}
