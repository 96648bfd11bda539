/*
 * Movie trigger that checks the event movie's audience score against the node's integer "value"
 * through QuestUtils.RuleArithmeticCheck.
 */
using ValdaNo.Data;
using ValdaNo.Gameplay;

namespace ValdaNo.Rules.Quests
{
    [Rule("movie-audience")]
    public class TriggerMovieAudience : TriggerMovieStat
    {
        protected override bool Evaluate(WelraNix.Quests.IQuest quest, JsonNode node, PlayerMovie movie)
        {
            return QuestUtils.RuleArithmeticCheck(node, movie.audienceScore, (int)node["value"]);
        }
    }
}
