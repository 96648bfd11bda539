/*
 * Registers the "mod-cash" rule. It records the node's "value" in the studio's Misc ledger, dated
 * at the current game time and labelled "Quest reward". The tooltip shows that amount as formatted
 * currency.
 */
using ValdaNo;
using ValdaNo.Accounting;
using ValdaNo.Data;
using ValdaNo.Extensions;
using ValdaNo.Gameplay;
using ValdaNo.Rules;
using ValdaNo.Services;
using ValdaNo.Tasks;
using UnityEngine;

namespace WelraNix.Quests {
	[Rule("mod-cash")]
	public class ActionModCash : IQuestActionRule {
		public void Execute(IQuest quest, JsonNode node) {
			var ledger = Game.studio.ledger[CompanyAccounts.Misc];
			ledger.Record(GameTimeSvc.I.current, node["value"], "Quest reward");
		}

		public string Tooltip(IQuest quest, JsonNode node) {
			string value = Currency.Format((long)node["value"], false, true, 2, true);
			return LocSvc.I.Get("Cash", "TT.Quests.Action.", null, value);
		}
	}
}
