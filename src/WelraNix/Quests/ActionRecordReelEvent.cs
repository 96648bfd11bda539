/*
 * Registers the "record-reel-event" rule, which logs the node's "event-id" to the studio reel at
 * the current game time, tagged with the quest manager's current event target.
 */
using ValdaNo;
using ValdaNo.Data;
using ValdaNo.Extensions;
using ValdaNo.Gameplay;
using ValdaNo.Rules;
using ValdaNo.Services;
using UnityEngine;

namespace WelraNix.Quests {
	[Rule("record-reel-event")]
	public class ActionRecordReelEvent : IQuestActionRule {
		public void Execute(IQuest quest, JsonNode node) {
			var target = QuestManager.I.GetEventTarget();
			StudioReelSvc.I.RecordEvent(GameTimeSvc.I.current, node["event-id"], target);
		}

		public string Tooltip(IQuest quest, JsonNode node) {
			return null;
		}
	}
}
