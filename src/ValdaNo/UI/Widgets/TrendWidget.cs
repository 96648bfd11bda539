/*
 * Fills a trend row from its id. The title and icon are looked up by that id in the given scopes,
 * each point widget gets the studio's insight for the same id, and the optional tech lock is
 * checked last.
 */
using System.Collections.Generic;
using ValdaNo.Data;
using ValdaNo.Localization;
using UnityEngine;
using UnityEngine.Serialization;

namespace ValdaNo.UI
{
    public class TrendWidget : MonoBehaviour
    {
        public TechLockableWidget           techLockable;
        public LocTextWidget                title;
        public IconWidget                   icon;
        public List<TrendPointWidget>       points;

        public void Set(string id, ILocalizationScope txtScope = null, IIconsScope imgScope = null,
            ITechScope techScope = null, bool forceUnlock = false)
        {
            title?.Set(id, txtScope);
            icon?.Set(id, imgScope);
            
            // Point i asks for insight index i, so the order of the points list sets which insight
            // each point shows; null entries are skipped.
            for (int i = 0; i < points.Count; i++) points[i]?.Set(Game.studio.GetTrendInsight(id, i));

            if (techLockable != null)
            {
                techLockable.CheckForLock(id, forceUnlock, techScope);
            }
        }
    }
}
