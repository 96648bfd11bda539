using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WelraNix.UI
{
    // A slider that also tells when the player lets go of it.
    public class BetterSlider : Slider, IPointerUpHandler
    {
        public SliderEvent onEndEdit = new SliderEvent();

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            // Raised once per release, with the value at that moment.
            onEndEdit.Invoke(value);
        }
    }
}
