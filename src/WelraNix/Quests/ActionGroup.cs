/*
 * Registers the "group" rule, which runs each child action in the node's "items" array through the
 * quest engine in array order. Its tooltip joins every child's tooltip, each followed by a
 * newline.
 */
using ValdaNo.Data;
using ValdaNo.Extensions;
using ValdaNo.Gameplay;
using ValdaNo.Rules;
using ValdaNo.Services;

namespace WelraNix.Quests {
	[Rule("group")]
	public class ActionGroup : IQuestActionRule {
		public void Execute(IQuest quest, JsonNode node) {
			foreach (JsonNode item in node["items"]) {
				QuestSvc.I.engine.RunAction(quest, item);
			}
		}

		public string Tooltip(IQuest quest, JsonNode node) {
			var result = "";
			// A child tooltip of null still adds "\n", so two null children give "\n\n"; empty
			// items give "".
			foreach (JsonNode item in node["items"]) {
				result += QuestSvc.I.engine.BuildTooltip(quest, item) + "\n";
			}

			return result;
		}
	}
}
