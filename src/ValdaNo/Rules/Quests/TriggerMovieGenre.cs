/*
 * Movie trigger that passes when the node's "scope" contains either genre in lower case; a null
 * genre02 sends null to that lookup.
 */
using ValdaNo.Data;

namespace ValdaNo.Rules.Quests
{
    [Rule("movie-genre")]
    public class TriggerMovieGenre : TriggerMovieStat
    {
        protected override bool Evaluate(WelraNix.Quests.IQuest quest, JsonNode node, PlayerMovie movie)
        {
            return node["scope"].Contains(movie.genre01.ToLowerInvariant()) || node["scope"].Contains(movie.genre02?.ToLowerInvariant());
        }
    }
}
