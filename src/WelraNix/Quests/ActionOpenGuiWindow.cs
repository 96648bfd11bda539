/*
 * Registers the "open-gui-window" rule, which reads the node's "window" id and has a null tooltip.
 */
using ValdaNo.Data;
using ValdaNo.Extensions;
using ValdaNo.Gameplay;
using ValdaNo.Rules;
using ValdaNo.Services;
using UnityEngine;

namespace WelraNix.Quests {
	[Rule("open-gui-window")]
	public class ActionOpenGuiWindow : IQuestActionRule {
		public void Execute(IQuest quest, JsonNode node) {
			var id = (string)node["window"];
		}

		public string Tooltip(IQuest quest, JsonNode node) {
			return null;
		}
	}
}
