/*
 * Holds the Image on its own object, found on Reset, and lets callers tint it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(Image))]
    public class RawIconWidgetOLD : MonoBehaviour
    {
        public Image image;

        private void Reset()
        {
            image = GetComponent<Image>();
        }

        public void SetColor(Color color)
        {
            image.color = color;
        }
    }
}
