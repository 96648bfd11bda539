/*
 * Quest trigger that reads the studio marker named by the node's "name" and checks it against
 * "value", 0 when absent, through QuestUtils.RuleArithmeticCheck.
 */
using WelraNix.Quests;
using ValdaNo.Data;
using ValdaNo.Gameplay;

namespace ValdaNo.Rules.Quests
{
    [Rule("check-marker")]
    public class TriggerCheckMarker : IQuestTriggerRule
    {
        public bool Evaluate(IQuest quest, JsonNode node)
        {
            int value = Game.studio.markers[node["name"]];
            int threshold = node.Get("value", 0);

            return QuestUtils.RuleArithmeticCheck(node, value, threshold);
        }
    }
}
