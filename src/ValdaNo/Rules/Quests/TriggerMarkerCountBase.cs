/*
 * Base for quest triggers that check one studio marker, chosen by the subclass through the marker
 * property, against the node's "value" (0 when absent) via RuleArithmeticCheck.
 */
using WelraNix.Quests;
using ValdaNo.Data;
using ValdaNo.Gameplay;

namespace ValdaNo.Rules.Quests
{
    public abstract class TriggerMarkerCountBase : IQuestTriggerRule
    {
        protected abstract string marker { get; }

        public bool Evaluate(IQuest quest, JsonNode node)
        {
            int value = Game.studio.markers[marker];
            int threshold = node.Get("value", 0);

            return QuestUtils.RuleArithmeticCheck(node, value, threshold);
        }
    }
}
