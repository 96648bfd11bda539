/*
 * Scores how well pairs of game attributes fit together, using tables in DB.affinities. A key pair
 * is classified by which DB collections hold each key; if neither order matches, the pair is
 * Undefined. The type then picks the table, or SeasonsSvc for season keys. The indexers expose a
 * world trend, the raw affinity, or a player value offset by it, and script affinity averages a
 * talent's genre and theme scores.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using ValdaNo.Data;
using ValdaNo.Localization;

namespace ValdaNo.Services
{
    public class AffinitySvc : MonoBehaviour, ILocalizationScope, IIconsScope
    {
        string ILocalizationScope.prefix =>  (string) root["loc-prefix"];
        string IIconsScope.prefix => (string) root["icon-prefix"];
        static JsonNode root => DB.affinities;

        public static AffinitySvc I { get; private set; }

        void Awake()
        {
            I = this;
        }

        public const string GENRE_VS_GENRE = "genre-vs-genre";
        public const string GENRE_VS_RATING = "genre-vs-rating";
        public const string GENRE_VS_PLANNING = "genre-vs-planning";
        public const string GENRE_VS_THEME = "genre-vs-theme";

        public int this[string id]
        {
            get { return (int)Game.world.GetTrend(id, 0); }
        }

        public int this[string key1, string key2]
        {
            get { return GetAffinity(LookupKey(key1, key2)); }
        }

        public int this[string key1, string key2, int playerSetValue]
        {
            // Gives the gap between the player's value and the table affinity; for example, 5
            // against an affinity of 3 gives 2.
            get { return playerSetValue - GetAffinity(LookupKey(key1, key2)); }
        }

        int GetAffinity((string keyA, string keyB, InsightTypes type) key)
        {
            // An unclassifiable pair gives 1, while a type that no case handles falls through to
            // 0.
            switch (key.type)
            {
                case InsightTypes.Undefined: return 1;
                case InsightTypes.GenreVsGenre:
                    return (int)DB.affinities[GENRE_VS_GENRE].TableLookup(key.keyA, key.keyB);
                case InsightTypes.RatingVsGenre:
                    return (int)DB.affinities[GENRE_VS_RATING].TableLookup(key.keyA, key.keyB);
                case InsightTypes.ThemeVsGenre:
                    return (int)DB.affinities[GENRE_VS_THEME].TableLookup(key.keyA, key.keyB);
                case InsightTypes.PlanningVsGenre:
                    return (int)DB.affinities[GENRE_VS_PLANNING].TableLookup(key.keyA, key.keyB);
                case InsightTypes.EventVsGenre:
                    return (int)SeasonsSvc.I.GetAffinity(key.keyA, key.keyB);
            }
            return 0;
        }

        public float GetScriptAffinity(Talent talent, string genre01, string genre02, string theme)
        {
            // Averages the genre and theme scores over 3 with a second genre, or over 2 without
            // one, then scales by 1/100; for example, 80, 60 and 70 give 0.7, and 80 and 70 alone
            // give 0.75.
            return ((int)talent.genreScore[genre01] + (genre02.IsFilled() ? (int)talent.genreScore[genre02] : 0) + (int)talent.themeScore[theme]) / (float)(genre02.IsFilled() ? 3 : 2) / 100f;
        }

        public float GetScriptAffinityMod (Talent talent, string genre01, string genre02, string theme)
        {
            var value = GetScriptAffinity(talent, genre01, genre02, theme);
            // Remaps linearly with the table's multiplier and offset, and the clamp keeps the
            // result within 0 to 1.
            value = (float)DB.affinities["script-affinity-mod-mult"] * value + (float)DB.affinities["script-affinity-mod-offset"];
            return Mathf.Clamp01(value);
        }

        public InsightTypes GetType(string keyA, string keyB)
        {
            return LookupKey(keyA, keyB).type;
        }

        (string keyA, string keyB, InsightTypes type) LookupKey(string keyA, string keyB)
        {
            var type = InferType(keyA, keyB);
            switch (type)
            {
                case InsightTypes.Undefined:
                    // The tables are keyed genre first, so a pair given in the other order is
                    // retried swapped, and the returned tuple carries the swapped keys.
                    type = InferType(keyB, keyA);
                    if (type != InsightTypes.Undefined)
                        return (keyB, keyA, type);
                    break;
            }
            return (keyA, keyB, type);
        }

        InsightTypes InferType(string keyA, string keyB)
        {
            // A null or empty key is always Undefined.
            if (!keyA.IsFilled() || !keyB.IsFilled())
                return InsightTypes.Undefined;
            // The checks run in order and the first match wins, so two genres always count as
            // GenreVsGenre.
            if (DB.genres.Contains(keyA) && DB.genres.Contains(keyB))
                return InsightTypes.GenreVsGenre;

            if (DB.genres.Contains(keyA) && DB.themes.Contains(keyB))
                return InsightTypes.ThemeVsGenre;

            if (DB.genres.Contains(keyA) && DB.ratings.Contains(keyB))
                return InsightTypes.RatingVsGenre;

            if (DB.genres.keys.Contains(keyA) && DB.planning.keys.Contains(keyB))
                return InsightTypes.PlanningVsGenre;

            if (DB.genres.Contains(keyA) && DB.seasons.Contains(keyB))
                return InsightTypes.EventVsGenre;

            return InsightTypes.Undefined;
        }
    }
}
