/*
 * Keeps world trend levels for genres and themes over a window of advanceSpan periods, and tracks
 * which of them the studio knows. NewGameSetup fills every period of the window. Advance shifts
 * the window and recomputes only the last period. Each period starts as a copy of the one before,
 * applies configured random changes, then is pulled back until its entropy fits a cap.
 * DiscoverGenres and DiscoverThemes reveal trends to the studio by chance, period by period. The
 * static shuffled list is scratch space that every helper refills before use.
 */
using System.Collections.Generic;
using System.Linq;


using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Research;

using UnityEngine;

namespace ValdaNo.Rules
{
    /// <summary>
    /// Logic for processing the changes in the world, independent of any future.
    /// </summary>
    public class TrendsSvc : MonoBehaviour, ILocalizationScope, IIconsScope
    {
        /// <summary>
        /// Index scratch list shared by all helpers. Each helper clears or refills it first, so its
        /// content never carries over between calls.
        /// </summary>
        private static readonly List<int> shuffled = new List<int>();
        private const string GENRES_START_OFFSETS = "genres-start-offsets";
        private const string GENRES_CHANGE_OFFSETS = "genres-change-offsets";
        private const string THEMES_START_OFFSETS = "themes-start-offsets";
        private const string THEMES_CHANGE_OFFSETS = "themes-change-offsets";
        private const string GENRES_MAX_ENTROPY = "genres-max-entropy";
        private const string THEMES_MAX_ENTROPY = "themes-max-entropy";
        
        public static TrendsSvc I { get; private set; }
        
        /// <summary>
        /// Number of periods in the trend window, so period indices run from 0 to advanceSpan - 1.
        /// </summary>
        public static int advanceSpan => (int)DB.trends["advance-span"];

        private void Awake()
        {
            I = this;
        }

        /// <summary>
        /// Rounds the current month down to the start of its advance period, then counts whole
        /// periods from there to at, truncating toward zero. With a period of 6 and current month
        /// 9, the start is month (8/6)*6+1 = 7. A date 8 months after that start gives 8/6, which
        /// becomes 1.
        /// </summary>
        public int GetPeriod(Date at)
        {
            int semesterMonth = (GameTimeSvc.I.current.Month - 1) / (int)DB.trends["advance-period"] * (int)DB.trends["advance-period"] + 1;
            Date semester = new Date(GameTimeSvc.I.current.Year, semesterMonth, 1, 1 ,0);
            return (int)((at - semester).TotalMonths / (float)DB.trends["advance-period"]);
        }

        public void NewGameSetup()
        {
            // Period 0 uses the start offsets and later periods use the change offsets. Each
            // period is built from the one before, so the order matters.
            for (int i = 0; i < advanceSpan; i++)
            {
                ComputeTrendsAt(DB.genres.keys, i, (int)DB.trends[GENRES_MAX_ENTROPY],
                    i == 0 ? DB.trends[GENRES_START_OFFSETS] : DB.trends[GENRES_CHANGE_OFFSETS]);
                ComputeTrendsAt(DB.themes.keys, i, (int)DB.trends[THEMES_MAX_ENTROPY],
                    i == 0 ? DB.trends[THEMES_START_OFFSETS] : DB.trends[THEMES_CHANGE_OFFSETS]);
            }
        }

        public void Advance()
        {
            Game.world.AdvanceTrends();
            // The insight list can be empty, so the oldest entry is dropped only when one exists.
            if (Game.studio.trendInsights.Count > 0)
            {
                Game.studio.trendInsights.RemoveAt(0);
            }

            // After the shift, only the newest period is computed, from the one before it.
            ComputeTrendsAt(DB.genres.keys, advanceSpan - 1, (int)DB.trends[GENRES_MAX_ENTROPY],
                DB.trends[GENRES_CHANGE_OFFSETS]);
            ComputeTrendsAt(DB.themes.keys, advanceSpan - 1, (int)DB.trends[THEMES_MAX_ENTROPY],
                DB.trends[THEMES_CHANGE_OFFSETS]);
        }

        public void DiscoverThemes()
        {
            // A mod of 25 gives a 0.25 chance. Breadth covers period 0, and the "depth-(i-1)" mod
            // covers period i. Themes must be unlocked in tech, while genres ignore tech.
            RevealByChance(Game.studio, DB.themes.keys, 0, Game.studio.mods["themes-breadth"] / 100f, false,
                DB.themes);
            // Periods go in increasing order, so a theme revealed at period i in this call can
            // already be revealed at i+1.
            for (int i = 1; i < advanceSpan; i++)
            {
                RevealByChance(Game.studio, DB.themes.keys, i, Game.studio.mods["themes-depth-" + (i - 1)] / 100f,
                    false, DB.themes);
            }
        }

        public void DiscoverGenres()
        {
            RevealByChance(Game.studio, DB.genres.keys, 0, Game.studio.mods["genres-breadth"] / 100f, true);
            for (int i = 1; i < advanceSpan; i++)
            {
                RevealByChance(Game.studio, DB.genres.keys, i, Game.studio.mods["genres-depth-" + (i - 1)] / 100f, true);
            }
        }

        /// <summary>
        /// Sums over every insight period, so a theme known in three periods counts three times.
        /// </summary>
        public int KnownThemesCount() =>
            Game.studio.trendInsights.Sum(semester =>
                semester.Count(kvp => DB.themes.keys.Contains(kvp.Key) && kvp.Value));

        public int AvailableThemesCount() =>
            Game.studio.trendInsights.Sum(semester =>
                semester.Count(kvp => DB.themes.keys.Contains(kvp.Key) && TechSvc.I.IsUnlocked(kvp.Key, DB.themes)));

        public int KnownGenresCount() =>
            Game.studio.trendInsights.Sum(semester =>
                semester.Count(kvp => DB.genres.keys.Contains(kvp.Key) && kvp.Value));

        public int AvailableGenresCount() =>
            Game.studio.trendInsights.Sum(semester =>
                semester.Count(kvp => DB.genres.keys.Contains(kvp.Key)));

        /// <summary>
        /// Reveals random unknown, eligible ids at a period until the known share reaches coverage.
        /// With 20 ids, coverage 0.5 and 4 already known, the target is floor(10 - 4) = 6, capped
        /// by the number of candidates. Coverage above 1 is clamped to 1.
        /// </summary>
        private void RevealByCoverage(Studio company, IReadOnlyList<string> ids, int period, float coverage, bool ignoreTech,
            ITechScope techScope = null)
        {
            coverage = Mathf.Min(1, coverage);

            shuffled.Clear();

            int knownSoFar = 0;
            for (int i = 0; i < ids.Count; i++)
            {
                knownSoFar += company.IsTrendInsightKnown(ids[i], period) ? 1 : 0;
                if (!company.IsTrendInsightKnown(ids[i], period))
                {
                    if (ignoreTech || TechSvc.I.IsUnlocked(ids[i], techScope))
                    {
                        shuffled.Add(i);
                    }
                }
            }

            shuffled.Shuffle();

            int target = Mathf.Max(0, Mathf.FloorToInt(ids.Count * coverage - knownSoFar));

            for (int i = 0; i < Mathf.Min(target, shuffled.Count); i++)
            {
                company.SetTrendKnown(ids[shuffled[i]], period);
            }
        }

        /// <summary>
        /// A candidate must be unknown at this period and known at the previous one, unless the
        /// period is 0. It must also be unlocked, unless ignoreTech is set. Each candidate is then
        /// revealed on its own with probability chance, clamped to 1.
        /// </summary>
        private void RevealByChance(Studio company, IReadOnlyList<string> ids, int period, float chance, bool ignoreTech,
            ITechScope techScope = null)
        {
            chance = Mathf.Min(1, chance);

            shuffled.Clear();

            for (int i = 0; i < ids.Count; i++)
            {
                if (!company.IsTrendInsightKnown(ids[i], period))
                {
                    if ((period == 0 || company.IsTrendInsightKnown(ids[i],period - 1)))
                    {
                        if (ignoreTech || TechSvc.I.IsUnlocked(ids[i], techScope))
                        {
                            shuffled.Add(i);
                        }
                    }
                }
            }

            shuffled.Shuffle();

            for (int i = 0; i < shuffled.Count; i++)
            {
                if (UnityEngine.Random.value <= chance)
                {
                    company.SetTrendKnown(ids[shuffled[i]], period);
                }
            }
        }

        /// <summary>
        /// Builds the trend levels for one period from the period before it.
        /// </summary>
        private void ComputeTrendsAt(IReadOnlyList<string> ids, int period, int maxEntropy, JsonNode changes)
        {
            if (period > 0)
            {
                foreach (string id in ids)
                {
                    Game.world.SetTrend(id, period, Game.world.GetTrend(id, period-1));
                }
            }
            
            RandomUtils.Shuffle(ids.Count, shuffled);

            int entropy = 0;

            for (int i = 0; i < changes.Count; i++)
            {
                // Each change entry is [direction, count], so an entry of [1, 3] raises three
                // random ids one level.
                int change = (int)changes[i][1];
                int direction = (int)changes[i][0];
                RandomUtils.Shuffle(ids.Count, shuffled);
                for (int j = 0; j < shuffled.Count; j++)
                {
                    string id = ids[shuffled[j]];
                    // The target is based on the previous period, not on this one, so an id hit by
                    // two entries keeps only the last result instead of a sum.
                    AffinityLevels target = Game.world.GetTrend(id, period - 1) + direction;
                    if (target >= AffinityLevels.Bad && target <= AffinityLevels.Excellent)
                    {
                        Game.world.SetTrend(id, period, target);
                        if (--change <= 0)
                        {
                            break;
                        }
                    }
                }
            }

            foreach (string id in ids)
            {
                // Entropy sums each id's distance from the level whose int value is 1.
                entropy += Mathf.Abs((int)Game.world.GetTrend(id, period) - 1);
            }
            
            shuffled.Shuffle();
            int shuffledIndex = 0;

            // With an entropy of 14 and a cap of 10, four single-level steps are attempted.
            int excessEntropy = Mathf.Max(0, entropy - maxEntropy);
            
            // Each id is visited at most once, so the loop can end with some excess left when too
            // few ids can move.
            while (excessEntropy != 0 && shuffledIndex < shuffled.Count)
            {
                string id = ids[shuffled[shuffledIndex++]];
                AffinityLevels previous = Game.world.GetTrend(id, period);
                // Bad steps up, Good and Excellent step down, and any other level stays as it is.
                int direction = previous switch
                {
                    AffinityLevels.Bad => 1,
                    AffinityLevels.Good => -1,
                    AffinityLevels.Excellent => -1,
                    _ => 0
                };
                AffinityLevels target = previous + direction;
                if (direction != 0 && target >= AffinityLevels.Bad && target <= AffinityLevels.Excellent)
                {
                    // A step is kept only if it stays within one level of the previous period,
                    // which limits the change between periods. Period 0 has no such limit.
                    if ((period <= 0 || Mathf.Abs(Game.world.GetTrend(id, period-1) - target) <= 1))
                    {
                        Game.world.SetTrend(id, period, target);
                        excessEntropy--;
                    }
                }
            }
        }

        /// <summary>
        /// The icon and localization scopes share the same "Trends." prefix.
        /// </summary>
        string IIconsScope.prefix => "Trends.";
        string ILocalizationScope.prefix => "Trends.";
    }
}
