/*
 * Finds which seasonal events are active for a date and the genre affinity of a season, all from
 * the seasons table, and exposes the table's localization and icon prefixes.
 */
using System;
using ValdaNo.Data;
using UnityEngine;
using ValdaNo.Localization;
using UnityEngine.UI;
using static ValdaNo.Data.DB;

namespace ValdaNo.Services
{

    public class SeasonsSvc : MonoBehaviour, ILocalizationScope, IIconsScope
    {
        public static SeasonsSvc I { get; private set; }

        private static JsonNode root => DB.seasons;

        public JsonNode this[string id] => root[id];

        string ILocalizationScope.prefix => (string)root["loc-prefix"];
        string IIconsScope.prefix => (string)root["icon-prefix"];

        private void Awake() => I = this;
        public System.Collections.Generic.List<string> GetEventsForMonth(Date date)
        {
            var events = new System.Collections.Generic.List<string>();

            foreach (var key in root.keys)
            {
                var season = (Season)root[key];

                // Steps forward by recurrence until the next occurrence lies after date, e.g.
                // first 3, recurrence 12, date 16 moves time to 15.
                var time = season.firstOccurence;
                var nextOccurence = season.firstOccurence + season.recurrence;
                while (nextOccurence <= date)
                {
                    time = nextOccurence;
                    nextOccurence = nextOccurence + season.recurrence;
                }

                // Active on [time, time + duration): with duration 2, date 16 falls inside 15 to
                // 17; a date before the first occurrence never matches.
                if (date >= time && date < time + season.duration)
                {
                    events.Add(key);
                }
            }

            return events;
        }

        public AffinityLevels GetAffinity(string seasonId, string genreId)
        {
            // Arguments work in either order: when seasonId is not a season key, genreId is used
            // as the season and seasonId as the genre.
            if (DB.seasons.Contains(seasonId))
            {
                return (AffinityLevels)(int)DB.seasons[seasonId]["genre-bonus"][genreId];
            }

            return (AffinityLevels)(int)DB.seasons[genreId]["genre-bonus"][seasonId];
        }
    }
}
