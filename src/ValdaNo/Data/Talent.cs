/*
 * Wraps a talent JsonNode so that each property reads one named key, converted by JsonNode's
 * implicit conversions to bool, string, Date, float or long. Genre and theme scores stay raw nodes
 * for keyed lookup. An instance is built only through the implicit conversion, and nothing is
 * cached, so every read goes back to the node.
 */
namespace ValdaNo.Data
{
    // A director or actor record, its yearly values merged in (see TalentsSvc).
    public class Talent
    {
        JsonNode root;

        public static implicit operator Talent(JsonNode n) => new Talent { root = n };

        public bool isNull => root.isNull;
        public bool selectable => root["selectable"];
        public string gender => root["gender"];
        public Date birthDate => root["date-of-birth"];
        public Date deathDate => root["date-of-death"];

        public float domPopularity => root["dom-popularity"];
        public float itlPopularity => root["itl-popularity"];
        public float criticsScore => root["critics-score"];
        public float audienceScore => root["audience-score"];
        public float domBoScore => root["dom-bo-score"];
        public float itlBoScore => root["itl-bo-score"];

        public long leadCost => root["lead-cost"];
        public long suppCost => root["supp-cost"];
        public float leadParticipation => root["lead-participation"];
        public float suppParticipation => root["supp-participation"];

        public JsonNode genreScore => root["genre-score"];
        public JsonNode themeScore => root["theme-score"];
    }
}
