/*
 * Movie trigger that counts one actor, or two when actorSuppId is filled, and checks that count
 * against the node's integer "value" through RuleArithmeticCheck.
 */
using WelraNix.Quests;
using ValdaNo.Data;
using ValdaNo.Gameplay;

namespace ValdaNo.Rules.Quests
{
    [Rule("movie-actor-count")]
    public class TriggerMovieActorCount : TriggerMovieStat
    {
        protected override bool Evaluate(IQuest quest, JsonNode node, PlayerMovie movie)
        {
            var value = movie.actorSuppId.IsFilled() ? 2 : 1;
            var threshold = (int)node["value"];

            return QuestUtils.RuleArithmeticCheck(node, value, threshold);
        }
    }
}
