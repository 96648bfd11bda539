/*
 * Gives a typed read-only view of one feature record. The cost, requirement and affinity
 * properties return raw nodes for callers to interpret.
 */
namespace ValdaNo.Data
{
    public class Feature
    {
        JsonNode root;

        public static implicit operator Feature(JsonNode n) => new Feature { root = n };

        public string setId => root["set-id"];
        /// <summary>
        /// A missing complexity reads as 0.
        /// </summary>
        public int complexity => root["complexity"];
        public JsonNode cost => root["cost"];
        public JsonNode techReqs => root["tech-reqs"];
        public JsonNode scoreReqs => root["score-reqs"];
        public JsonNode planningReqs => root["planning-reqs"];
        public JsonNode ratingAffinity => root["rating-affinity"];
        public JsonNode themeAffinity => root["theme-affinity"];
    }
}
