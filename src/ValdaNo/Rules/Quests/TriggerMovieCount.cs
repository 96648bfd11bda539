/*
 * Quest trigger that counts the movies Game.studio.Movies returns for MovieStates.POST_RELEASE and
 * checks that number against the node's integer "value" through RuleArithmeticCheck.
 */
using System.Linq;
using WelraNix.Quests;
using ValdaNo.Data;
using ValdaNo.Gameplay;

namespace ValdaNo.Rules.Quests
{
    [Rule("movie-count")]
    public class TriggerMovieCount : IQuestTriggerRule
    {
        public bool Evaluate(IQuest quest, JsonNode node)
        {
            var value = Game.studio.Movies(MovieStates.POST_RELEASE).Count();
            var threshold = (int)node["value"];

            return QuestUtils.RuleArithmeticCheck(node, value, threshold);
        }
    }
}
