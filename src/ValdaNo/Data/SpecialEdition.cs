namespace ValdaNo.Data
{
    // A home-entertainment special edition that a movie can get: its price by movie size and the tag it aims at.
    public class SpecialEdition
    {
        /// <summary>
        /// Absent modifiers read 0, not 1, like other absent numbers. Absent strings read null.
        /// </summary>
        JsonNode root;

        public static implicit operator SpecialEdition(JsonNode n) => new SpecialEdition { root = n };

        public string nameKey => root["name-key"];
        public string iconKey => root["icon-key"];
        public string tagTarget => root["tag-target"];
        public float baseRevenueMod => root["base-revenue-mod"];
        public float tagChanceMod => root["tag-chance-mod"];
        public JsonNode price => root["price"];
        public string tooltipHeader => root["tooltip-header-key"];
        public string tooltipContent => root["tooltip-content-key"];
    }
}
