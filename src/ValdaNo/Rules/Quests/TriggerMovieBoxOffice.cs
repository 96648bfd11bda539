/*
 * Movie trigger that adds up the Value of every boxOffice entry of the movie and checks that total
 * against the node's integer "value".
 */
using System.Linq;
using ValdaNo.Data;
using ValdaNo.Gameplay;

namespace ValdaNo.Rules.Quests
{
    [Rule("movie-boxoffice")]
    public class TriggerMovieBoxOffice : TriggerMovieStat
    {
        protected override bool Evaluate(WelraNix.Quests.IQuest quest, JsonNode node, PlayerMovie movie)
        {
            return QuestUtils.RuleArithmeticCheck(node, movie.boxOffice.Sum(b => b.Value), (int)node["value"]);
        }
    }
}
