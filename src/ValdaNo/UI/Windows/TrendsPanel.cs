/*
 * Lists a trend widget for every genre or theme id, as topic picks, and shows how many are known
 * out of how many are available. The table is rebuilt each time the panel is enabled, except while
 * the game is loading.
 */
using ValdaNo.Data;
using ValdaNo.Rules;
using UnityEngine;

namespace ValdaNo.UI
{
    public class TrendsPanel : MonoBehaviour
    {
        public enum Topics
        {
            GENRES,
            THEMES
        }

        public GuiPanel guiPanel;
        public Topics topic;

        [Space]
        public LocTextWidget progress;
        public RectTransform trends;
        public TrendWidget trendPrefab;

        private void OnEnable()
        {
            if (Game.isLoading) return;

            var genres = topic == Topics.GENRES;
            var scope = genres ? DB.genres : DB.themes;
            var ids = scope.keys;

            UiUtils.UpdateTable(trends, trendPrefab, ids.Count, (i, w) => w.Set(ids[i], scope, scope, scope, genres));
            progress?.SetArgs(genres ? TrendsSvc.I.KnownGenresCount() : TrendsSvc.I.KnownThemesCount(),
                genres ? TrendsSvc.I.AvailableGenresCount() : TrendsSvc.I.AvailableThemesCount());
        }
    }
}
