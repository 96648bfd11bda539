/*
 * Registers the "trigger-quest" rule, which starts the quest named by the node's "id" and passes
 * along the current quest's context.
 */
using WelraNix.Quests;
using ValdaNo.Accounting;
using ValdaNo.Data;
using ValdaNo.Extensions;
using ValdaNo.Gameplay;
using ValdaNo.Rules;
using ValdaNo.Services;
using ValdaNo.Tasks;
using UnityEngine;

namespace WelraNix.Rules.Quests {
	[Rule("trigger-quest")]
	public class ActionTriggerQuest : IQuestActionRule {
		public void Execute(IQuest quest, JsonNode node) {
			// Passing quest.context lets the started quest share the same context, such as its
			// "#movie" entry.
			QuestSvc.I.StartQuest(node["id"], quest.context);
		}

		public string Tooltip(IQuest quest, JsonNode node) {
			return null;
		}
	}
}
