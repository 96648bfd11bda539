/*
 * Holds references to a GuiWindow and its CarouselSelector; Reset fills in the GuiWindow from the
 * same object if it is unset.
 */
using UnityEngine;
using TMPro;

namespace ValdaNo.UI
{
    public class CarouselWindow : MonoBehaviour
    {
        public GuiWindow guiWindow;

        [Space]
        public CarouselSelector selector;

        private void Reset()
        {
            if (guiWindow is null)
                guiWindow = GetComponent<GuiWindow>();
        }
    }
}
