/*
 * Holds the saved state outside the studio, with one static current instance that Reset replaces
 * as a whole. Staff get sequential ids from a counter stored in the save. Trends are a list of
 * per-period dictionaries in which index 0 is the current period. Topic use counts and fatigue
 * drive the new-topic research reward and the boring-movie test, using values read from the topics
 * rules node.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValdaNo.Data
{
    // Everything outside the player's studio that a save keeps (see SavesSvc).
    [Serializable]
    public class World
    {
        public static World I { get; private set; }
        public static void Reset() => I = new World();

        public string industryId;
        public string difficultyId;
        public long saveTs;

        public FloatRecords mods = new();
        public List<Staff> staff = new();
        public int nextStaffId;
        public List<HomeEntDeal> homeEntDeals = new();
        public List<AwardTrack> awards = new();
        public List<PDictionary<string, AffinityLevels>> trends = new();
        public PDictionary<string, int> topicUses = new();
        public FloatRecords topicFatigue = new();

        static JsonNode topics => DB.rules["topics"];

        public void RegisterStaff(Staff member)
        {
            // The counter only grows and is saved with the world, so ids stay distinct across
            // loads; for example, nextStaffId 7 gives "staff-00007" and leaves 8.
            member.id = $"staff-{nextStaffId++:00000}";
            staff.Add(member);
        }

        public Staff GetStaff(string id) => staff.FirstOrDefault(s => s.id == id);

        public AwardTrack RegisterAward(string awardId, Date ceremony, IEnumerable<string> nominees)
        {
            var track = new AwardTrack { awardId = awardId, ceremony = ceremony };
            track.nominees.AddRange(nominees);
            awards.Add(track);
            return track;
        }

        /// <summary>
        /// Negative or out-of-range periods, and ids with no entry, read as Neutral instead of
        /// failing.
        /// </summary>
        public AffinityLevels GetTrend(string id, int period) =>
            period >= 0 && period < trends.Count && trends[period].TryGetValue(id, out var level) ? level : AffinityLevels.Neutral;

        public void SetTrend(string id, int period, AffinityLevels level)
        {
            // Pads the list with empty periods, so setting period 3 on a two-period list first
            // adds periods 2 and 3.
            while (trends.Count <= period)
                trends.Add(new PDictionary<string, AffinityLevels>());
            trends[period][id] = level;
        }

        public void AdvanceTrends()
        {
            // Dropping the front moves every later period one index nearer to now; on an empty
            // list it does nothing.
            if (trends.Count > 0)
                trends.RemoveAt(0);
        }

        public void RecordTopicUse(string topicId)
        {
            if (topicId.IsFilled())
                topicUses[topicId] = topicUses.ForceGet(topicId) + 1;
        }

        public void RewardNewTopicsUse(string movieId)
        {
            var movie = Game.studio.Movie(movieId);
            foreach (var topicId in new[] { movie.theme, movie.genre01, movie.genre02 })
            {
                // Only topics absent from topicUses pay, so this must run before RecordTopicUse
                // records the same movie's topics.
                if (topicId.IsFilled() && !topicUses.ContainsKey(topicId))
                    Game.studio.AddResearchPoints(topics["new-topic-rp"]);
            }
        }

        public void IncreaseTopicFatigue(string topicId)
        {
            if (topicId.IsFilled())
                topicFatigue[topicId] += topics["fatigue-per-release"];
        }

        public bool IsBoringMovie(string movieId)
        {
            var movie = Game.studio.Movie(movieId);
            // Only genres are tested, never the theme; genre02 counts only when it is set.
            return topicFatigue[movie.genre01] >= topics["boredom-threshold"] ||
                   movie.genre02.IsFilled() && topicFatigue[movie.genre02] >= topics["boredom-threshold"];
        }
    }
}
