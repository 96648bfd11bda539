/*
 * Reads one entry-type record through typed properties. A JsonNode converts implicitly into an
 * EntryType, and each property reads its key again on every access.
 */
namespace ValdaNo.Data
{
    // A kind of franchise entry (sequel, spin-off, reboot…): what it takes from its IP and how it changes the franchise.
    public class EntryType
    {
        JsonNode root;

        /// <summary>
        /// Keeps a reference to the node, so later merges into that node show through the
        /// properties.
        /// </summary>
        public static implicit operator EntryType(JsonNode n) => new EntryType { root = n };

        /// <summary>
        /// A flag missing from the record reads false, because a null node converts to false.
        /// </summary>
        public bool useIpGenre => root["use-ip-genre"];
        public bool useIpTheme => root["use-ip-theme"];
        public bool useIpRating => root["use-ip-rating"];
        public bool useIpSize => root["use-ip-size"];
        public bool useFranchiseActor => root["use-franchise-actor"];
        public bool suppToLead => root["supp-to-lead"];
        public bool hasSuppActor => root["has-supp-actor"];
        public bool createFranchise => root["create-franchise"];
        /// <summary>
        /// A count absent from the record defaults to -1; the two mods default to 1.
        /// </summary>
        public int minMovieCount => root.Get("min-movie-count", -1);
        public int maxMovieCount => root.Get("max-movie-count", -1);
        public int minTypeCount => root.Get("min-type-count", -1);
        public int maxTypeCount => root.Get("max-type-count", -1);
        public float popularityMod => root.Get("popularity-mod", 1f);
        public float fatigueMod => root.Get("fatigue-mod", 1f);
    }
}
