/*
 * Registers the "mod-residuals-tv" rule, which subtracts the node's "value" from the world's
 * "residuals-tv" modifier.
 */
using ValdaNo;
using ValdaNo.Data;
using ValdaNo.Rules;

namespace WelraNix.Quests {
	[Rule("mod-residuals-tv")]
	public class ActionModResidualsTv : IQuestActionRule {
		public void Execute(IQuest quest, JsonNode node) {
			// A value of 3 lowers the modifier by 3, and the value is truncated to int first.
			World.I.mods["residuals-tv"] += -1 * (int)node["value"];
		}

		public string Tooltip(IQuest quest, JsonNode node) {
			return LocSvc.I.Get("TvResiduals", "TT.Quests.Action.", null, (long)node["value"]);
		}
	}
}
