/*
 * Registers the "mod-residuals-hv" rule, which subtracts the node's "value" from the world's
 * "residuals-hv" modifier.
 */
using ValdaNo;
using ValdaNo.Data;
using ValdaNo.Rules;

namespace WelraNix.Quests {
	[Rule("mod-residuals-hv")]
	public class ActionModResidualsHv : IQuestActionRule {
		public void Execute(IQuest quest, JsonNode node) {
			// Sign is flipped: a value of 5 lowers the modifier by 5, while the tooltip shows 5.
			World.I.mods["residuals-hv"] += -1 * (int)node["value"];
		}

		public string Tooltip(IQuest quest, JsonNode node) {
			return LocSvc.I.Get("HvResiduals", "TT.Quests.Action.", null, (long)node["value"]);
		}
	}
}
