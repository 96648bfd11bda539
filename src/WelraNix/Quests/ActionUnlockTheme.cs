/*
 * Registers the "unlock-theme" rule, which unlocks "value" random entries (default 1), always
 * scoped to "themes".
 */
using ValdaNo.Data;
using ValdaNo.Research;
using ValdaNo.Rules;
using ValdaNo.Services;

namespace WelraNix.Quests {
	[Rule("unlock-theme")]
	public class ActionUnlockTheme : IQuestActionRule {
		public void Execute(IQuest quest, JsonNode node) {
			// Same call as the "unlock-tech" rule but with a fixed scope instead of one read from
			// the node.
			TechSvc.I.UnlockRandom(node.Get("value", 1), true, new[] { "themes" });
		}

		public string Tooltip(IQuest quest, JsonNode node) {
			return LocSvc.I.Get("FreeThemes", "TT.Quests.Action.", null, node.Get("value", 1));
		}
	}
}
