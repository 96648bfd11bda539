/*
 * Movie trigger that passes only for movies with a franchise and, when the node has "entry-type",
 * only if the movie's entryType equals it.
 */
using ValdaNo.Data;

namespace ValdaNo.Rules.Quests
{
    [Rule("movie-franchise")]
    public class TriggerMovieFranchise : TriggerMovieStat
    {
        protected override bool Evaluate(WelraNix.Quests.IQuest quest, JsonNode node, PlayerMovie movie)
        {
            return movie.franchise.IsFilled() && (!node.Contains("entry-type") || movie.entryType == (string)node["entry-type"]);
        }
    }
}
