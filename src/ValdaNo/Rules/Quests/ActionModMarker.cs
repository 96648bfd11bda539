/*
 * Quest action that passes the node's "name" and its "value" (1 when absent) to
 * MarkerSvc.I.Modify, and offers no tooltip.
 */
using WelraNix;
using WelraNix.Quests;
using ValdaNo.Data;
using ValdaNo.Gameplay;

namespace ValdaNo.Rules.Quests
{
    [Rule("mod-marker")]
    public class ActionModMarker : IQuestActionRule
    {
        public void Execute(IQuest quest, JsonNode node)
        {
            MarkerSvc.I.Modify(node["name"], node.Get("value", 1));
        }

        public string Tooltip(IQuest quest, JsonNode node)
        {
            return null;
        }
    }
}
