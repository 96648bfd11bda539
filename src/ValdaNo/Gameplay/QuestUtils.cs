/*
 * Reads a quest's string context values as typed values with a default, and compares numbers using
 * an operator taken from a rule node.
 */
using System;
using System.Globalization;
using ValdaNo.Data;
using WelraNix.Quests;

namespace ValdaNo.Gameplay
{
    public static class QuestUtils
    {
        public static string Get(this IQuest quest, string key) => quest.Get(key, (string)null);

        /// <summary>
        /// Converts with the invariant culture, so "1.5" reads as 1.5 for a double; a missing key
        /// or null value gives the default, while unconvertible text throws.
        /// </summary>
        public static T Get<T>(this IQuest quest, string key, T defaultValue = default) =>
            quest.context.TryGetValue(key, out string value) && value != null ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture) : defaultValue;

        // Compares a value with a threshold using the node's "op" (default ">=").
        public static bool RuleArithmeticCheck(JsonNode node, double value, double threshold) => node.Get("op", ">=") switch
        {
            "<" => value < threshold,
            "<=" => value <= threshold,
            "==" => value == threshold,
            "!=" => value != threshold,
            ">" => value > threshold,
            _ => value >= threshold
        };
    }
}
