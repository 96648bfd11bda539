/*
 * Shows the sprite IconsSvc gives for an id and, as a tooltip source, uses the id's localized text
 * as the header.
 */
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Services;
using ValdaNo.UI.Tooltips;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(Image))]
    public class IconWidget : MonoBehaviour, ITooltipSource
    {
        public IconSizes size = IconSizes.SMALL_24;
        public Image image;
        public NullableWidget nullable;

        private string id;
        private ILocalizationScope locScope;

        private void Reset()
        {
            image = GetComponent<Image>();
        }

        public void Set(string id, IIconsScope icoScope = null, ILocalizationScope locScope = null)
        {
            this.id = id;
            // Stored before the null check, so the tooltip follows the latest id even when no
            // sprite is set.
            this.locScope = locScope;

            // With a NullableWidget attached, a null or empty id leaves the current sprite in
            // place.
            if (nullable != null && nullable.CheckForNull(id)) return;

            image.sprite = id.IsFilled() ? IconsSvc.I.Get(id, icoScope, size) : null;
        }

        public void SetColor(Color color)
        {
            image.color = color;
        }

        /// <summary>
        /// No tooltip without both an id and a localization scope.
        /// </summary>
        bool ITooltipSource.isActive => id.IsFilled() && locScope != null;
        string ITooltipSource.GetHeader() => LocSvc.I.Get(id, locScope);
        string ITooltipSource.GetContent() => null;
    }
}
