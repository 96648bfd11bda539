/*
 * Quest action rule, registered as "trigger-stage", that sets the quest to RUNNING through the
 * shared engine, passing the node's "id" value as a string.
 */
namespace WelraNix.Quests
{
	using System.Collections.Generic;

	using ValdaNo;
	using ValdaNo.Data;
	using ValdaNo.Rules;
	using ValdaNo.Gameplay;
	using UnityEngine;

	[Rule("trigger-stage")]
	public class ActionTriggerStage : IQuestActionRule
	{
		private List<string> candidates;
		public void Execute(IQuest quest, JsonNode node)
		{
			QuestSvc.I.engine.SetState(quest, QuestStates.RUNNING, (string) node["id"]);
		}
		/// <summary>
		/// Returns null for every quest and node, so this action supplies no tooltip text.
		/// </summary>
		public string Tooltip(IQuest quest, JsonNode node)
		{
			return null;
		}

	}
}
