/*
 * Registers the "unlock-tech" rule, which unlocks "value" random techs (default 1), limited to the
 * node's optional "scope" array.
 */
using ValdaNo.Data;
using ValdaNo.Research;
using ValdaNo.Rules;
using ValdaNo.Services;

namespace WelraNix.Quests {
	[Rule("unlock-tech")]
	public class ActionUnlockTech : IQuestActionRule {
		public void Execute(IQuest quest, JsonNode node) {
			TechSvc.I.UnlockRandom(node.Get("value", 1), true, node.TryAsArray<string>("scope"));
		}

		public string Tooltip(IQuest quest, JsonNode node) {
			// Uses the same default of 1, so the shown count matches what Execute unlocks.
			return LocSvc.I.Get("FreeTech", "TT.Quests.Action.", null, node.Get("value", 1));
		}
	}
}
