/*
 * Stores a single float hour count; the constructor folds larger calendar units into hours using
 * Date's constants, and every operator compares or adds that count. Parse and the JsonNode
 * conversion read durations from data, and Random draws a span between two bounds.
 */
using System;
using System.Globalization;
using ValdaNo.Data;
using UnityEngine;

namespace ValdaNo
{
    // A span of game time in hours, counted in the game calendar (4-week months, 12-month years).
    [Serializable]
    public struct Duration
    {
        [SerializeField] private float hours;

        public static readonly Duration MinValue = new Duration(0, 0, 0, 0, 0f);
        public static readonly Duration MaxValue = new Duration(0, 0, 0, 0, int.MaxValue);

        public Duration(int years = 0, int months = 0, int weeks = 0, int days = 0, float hours = 0f)
        {
            // Nests from the largest unit inward; for example, 1 month and 2 days gives
            // HoursPerDay * (2 + DaysPerWeek * (0 + WeeksPerMonth * 1)) hours.
            this.hours = hours + Date.HoursPerDay * (days + Date.DaysPerWeek * (weeks + Date.WeeksPerMonth * (months + Date.MonthsPerYear * years)));
        }

        public float TotalHours => hours;
        /// <summary>
        /// Fractional, so 1.5 months of hours gives 1.5 rather than a whole count.
        /// </summary>
        public float TotalMonths => hours / (Date.HoursPerDay * Date.DaysPerMonth);
        // The whole weeks and days left over past the whole months.
        public int Week => (int)(hours / Date.HoursPerDay) % Date.DaysPerMonth / Date.DaysPerWeek;
        public int Day => (int)(hours / Date.HoursPerDay) % Date.DaysPerWeek;

        // "Y/M/W/D/H", missing trailing pieces count as 0.
        public static Duration Parse(string s)
        {
            int[] v = new int[4];
            string[] parts = s.Split('/');
            // TryParse leaves a missing or unreadable piece at 0, so "1/x/2" reads as 1 year, 0
            // months and 2 weeks.
            for (int i = 0; i < Math.Min(4, parts.Length); i++)
                int.TryParse(parts[i], out v[i]);
            // Hours are the only fractional piece and parse with the invariant culture, so
            // "0/0/0/1/6.5" is one day and 6.5 hours whatever the system locale.
            float.TryParse(parts.Length > 4 ? parts[4] : "0", NumberStyles.Float, CultureInfo.InvariantCulture, out float h);
            return new Duration(v[0], v[1], v[2], v[3], h);
        }

        /// <summary>
        /// This is a float draw, so the result can land anywhere between the two hour counts, not
        /// just on whole days.
        /// </summary>
        public static Duration Random(Duration min, Duration max) => new Duration(0, 0, 0, 0, UnityEngine.Random.Range(min.hours, max.hours));

        /// <summary>
        /// A missing or JSON-null node becomes a zero duration instead of being parsed.
        /// </summary>
        public static implicit operator Duration(JsonNode n) => n == null || n.isNull ? default : Parse(n);

        public override bool Equals(object obj) => obj is Duration d && d.hours == hours;
        public override int GetHashCode() => hours.GetHashCode();

        public static Duration operator +(Duration a, Duration b) => new Duration(0, 0, 0, 0, a.hours + b.hours);
        public static bool operator ==(Duration a, Duration b) => a.hours == b.hours;
        public static bool operator !=(Duration a, Duration b) => a.hours != b.hours;
        public static bool operator <(Duration a, Duration b) => a.hours < b.hours;
        public static bool operator >(Duration a, Duration b) => a.hours > b.hours;
        public static bool operator <=(Duration a, Duration b) => a.hours <= b.hours;
        public static bool operator >=(Duration a, Duration b) => a.hours >= b.hours;
    }
}
