/*
 * Movie trigger that fails before POST_RELEASE and afterwards passes, unless the node has
 * "equals"; then the movie's markets must have the same count as that list and each market id must
 * appear in it.
 */
using System.Linq;
using ValdaNo.Data;

namespace ValdaNo.Rules.Quests
{
    [Rule("movie-markets-all")]
    public class TriggerMovieMarketsAll : TriggerMovieStat
    {
        protected override bool Evaluate(WelraNix.Quests.IQuest quest, JsonNode node, PlayerMovie movie)
        {
            if (movie.state >= MovieStates.POST_RELEASE)
            {
                return node.Contains("equals")
                    // ReSharper disable once PossibleMultipleEnumeration
                    ? movie.markets.Count == node["equals"].Count && movie.markets.Aggregate(true, (b, id) => b && node["equals"].Contains(id!))
                    : true;
            }

            return false;
        }
    }
}
