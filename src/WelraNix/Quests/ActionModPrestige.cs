/*
 * Registers the "mod-prestige" rule, which adds the node's "value" straight onto the studio's
 * prestige.
 */
using ValdaNo;
using ValdaNo.Data;
using ValdaNo.Rules;

namespace WelraNix.Quests {
	[Rule("mod-prestige")]
	public class ActionModPrestige : IQuestActionRule {
		public void Execute(IQuest quest, JsonNode node) {
			Game.studio.prestige += node["value"];
		}

		public string Tooltip(IQuest quest, JsonNode node) {
			// Unlike the other rules, the tooltip casts the value to float.
			return LocSvc.I.Get("Prestige", "TT.Quests.Action.", null, (float)node["value"]);
		}
	}
}
