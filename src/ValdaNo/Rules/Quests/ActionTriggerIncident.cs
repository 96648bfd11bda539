/*
 * Quest action that starts the incident named by the node's "id" with the quest's context, passing
 * the "delayed" flag, which is false when absent; it supplies no tooltip.
 */
using WelraNix;
using WelraNix.Incidents;
using WelraNix.Quests;
using ValdaNo.Data;

namespace ValdaNo.Rules.Quests
{
    [Rule("trigger-incident")]
    public class ActionTriggerIncident : IQuestActionRule
    {
        public void Execute(IQuest quest, JsonNode node)
        {
            bool delayed = node.Get("delayed", false);

            IncidentSvc.I.StartIncident(node["id"], delayed, quest.context);
        }

        public string Tooltip(IQuest quest, JsonNode node)
        {
            return null;
        }
    }
}
