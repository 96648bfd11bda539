/*
 * Registers the "unlock-achievement" rule. It logs the node's "id" and asks the platform service
 * to unlock that achievement only when the service exists and is running.
 */
using ValdaNo.Accounting;
using ValdaNo.Data;
using ValdaNo.Extensions;
using ValdaNo.Gameplay;
using ValdaNo.Rules;
using ValdaNo.Services;
using ValdaNo.Tasks;
using UnityEngine;

namespace WelraNix.Quests {
	[Rule("unlock-achievement")]
	public class ActionUnlockAchievement : IQuestActionRule {
		public void Execute(IQuest quest, JsonNode node) {
			Debug.Log("Unlocked achievement " + (string)node["id"]);
			// Without a running service the call is skipped, but the log line above is still
			// written.
			if (SteamSvc.I != null && SteamSvc.I.isRunning) {
				SteamSvc.I.UnlockAchievement(node["id"]);
			}
		}

		public string Tooltip(IQuest quest, JsonNode node) {
			return null;
		}
	}
}
