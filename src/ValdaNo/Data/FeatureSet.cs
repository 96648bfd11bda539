/*
 * Gives a typed view of a feature-set record: its category, and its tech requirements as a raw
 * node.
 */
namespace ValdaNo.Data
{
    public class FeatureSet
    {
        JsonNode root;

        public static implicit operator FeatureSet(JsonNode n) => new FeatureSet { root = n };

        public string category => root["category"];
        public JsonNode techReqs => root["tech-reqs"];
    }
}
