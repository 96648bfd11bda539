/*
 * Registers the "one-off-movie-cost" rule. It records the node's "value" in the quest movie's
 * production book under the Production account, dated now and labelled "Incident cost".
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
	[Rule("one-off-movie-cost")]
	public class ActionOneOffMovieCost : IQuestActionRule {
		public void Execute(IQuest quest, JsonNode node) {
			var movieId = QuestUtils.Get<string>(quest, "#movie");
			var movie = Game.studio.Movie(movieId);
			var book = movie.books["production"][GlobalAccounts.Production];
			// A single entry is recorded, with no change to task modifiers, so later cost
			// recalculations do not include it.
			book.Record(GameTimeSvc.I.current, node["value"], "Incident cost");
		}

		public string Tooltip(IQuest quest, JsonNode node) {
			return LocSvc.I.Get("OneOffMovieCost", "TT.Quests.Action.", null, (long)node["value"]);
		}
	}
}
