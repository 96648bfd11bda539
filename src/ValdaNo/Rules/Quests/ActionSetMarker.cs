/*
 * Quest action that hands the node's "name" and "value" (1 when absent) to MarkerSvc.I.ForceSet,
 * with no tooltip.
 */
using WelraNix;
using WelraNix.Quests;
using ValdaNo.Data;
using ValdaNo.Gameplay;

namespace ValdaNo.Rules.Quests
{
    [Rule("set-marker")]
    public class ActionSetMarker : IQuestActionRule
    {
        public void Execute(IQuest quest, JsonNode node)
        {
            MarkerSvc.I.ForceSet(node["name"], node.Get("value", 1));
        }

        public string Tooltip(IQuest quest, JsonNode node)
        {
            return null;
        }
    }
}
