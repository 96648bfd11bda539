/*
 * Puts the sprite that ImagesSvc gives for a key and scope into the Image; with a NullableWidget
 * attached, a null or empty key leaves the sprite as it was.
 */
using ValdaNo.Data;
using ValdaNo.Services;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(Image))]
    public class ImageWidget : MonoBehaviour
    {
        public Image image;
        public NullableWidget nullable;

        private void Reset()
        {
            image = GetComponent<Image>();
        }

        public void Set(string key, IImageScope scope)
        {
            if (nullable != null && nullable.CheckForNull(key)) return;

            image.sprite = ImagesSvc.I.Get(key, scope);
        }
    }
}
