/*
 * Gives a typed view of one season record: when it first occurs, how often it recurs and how long
 * it lasts, plus its market data as a raw node and an integer bonus.
 */
namespace ValdaNo.Data
{
    public class Season
    {
        JsonNode root;

        public static implicit operator Season(JsonNode n) => new Season { root = n };

        public Date firstOccurence => root["first-occurence"];
        public Duration recurrence => root["recurrence"];
        public Duration duration => root["duration"];
        public JsonNode markets => root["markets"];
        public int xlFilmBonus => root["xl-film-bonus"];
    }
}
