/*
 * Shows one trend insight level as an icon over a colored background. When nullable is set and
 * CheckForNull returns true, the call ends there. Otherwise a null level hides the icon. A
 * non-null level uses its enum name as the icon key in the trends service, and each of the four
 * levels maps to its own swatch. Any other value leaves the background color as it was.
 */
using ValdaNo.Data;
using ValdaNo.Rules;
using ValdaNo.UI.UStyles;
using UnityEngine;

namespace ValdaNo.UI
{
    public class TrendPointWidget : MonoBehaviour
    {
        public IconWidget       icon;
        
        [Header("Background")]
        public ColorSwatch      iconBad;
        public ColorSwatch      iconNeutral;
        public ColorSwatch      iconGood;
        public ColorSwatch      iconExcellent;
        public RawIconWidgetOLD background;

        public NullableWidget nullable;

        public void Set(AffinityLevels? level)
        {
            if (nullable != null && nullable.CheckForNull(level)) return;
            // For a null level this is an empty string, but it is only used when level has a
            // value.
            var txt = level.ToString();
            icon?.gameObject.SetActive(level != null);
            if (level != null)
            {
                icon?.Set(txt, TrendsSvc.I, TrendsSvc.I);

                switch (level)
                {
                    case AffinityLevels.Bad:
                        background?.SetColor(iconBad);
                        break;
                    case AffinityLevels.Neutral:
                        background?.SetColor(iconNeutral);
                        break;
                    case AffinityLevels.Good:
                        background?.SetColor(iconGood);
                        break;
                    case AffinityLevels.Excellent:
                        background?.SetColor(iconExcellent);
                        break;
                }
            }
        }
    }
}
