/*
 * Registers the "mod-rp" rule, which passes the node's "value" to the studio as research points.
 */
using ValdaNo;
using ValdaNo.Data;
using ValdaNo.Rules;

namespace WelraNix.Quests {
	[Rule("mod-rp")]
	public class ActionModRp : IQuestActionRule {
		public void Execute(IQuest quest, JsonNode node) {
			Game.studio.AddResearchPoints(node["value"]);
		}

		public string Tooltip(IQuest quest, JsonNode node) {
			return LocSvc.I.Get("RP", "TT.Quests.Action.", null, (long)node["value"]);
		}
	}
}
