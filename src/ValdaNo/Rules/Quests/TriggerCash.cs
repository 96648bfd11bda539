/*
 * Quest trigger that compares the studio's current cash with the node's integer "value" by handing
 * both, and the node, to QuestUtils.RuleArithmeticCheck.
 */
using WelraNix.Quests;
using ValdaNo.Data;
using ValdaNo.Gameplay;

namespace ValdaNo.Rules.Quests
{
    [Rule("cash")]
    public class TriggerCash : IQuestTriggerRule
    {
        public bool Evaluate(IQuest quest, JsonNode node)
        {
            var value = Game.studio.cash;
            var threshold = (int)node["value"];

            return QuestUtils.RuleArithmeticCheck(node, value, threshold);
        }
    }
}
