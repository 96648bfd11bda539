/*
 * Registers the "mod-task-cost" rule, which adds the node's "value" to the per-task cost modifier
 * of the quest's movie. If the task is a production task of that movie, the resulting cost change
 * is also booked.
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
	[Rule("mod-task-cost")]
	public class ActionModTaskCost : IQuestActionRule {
		public void Execute(IQuest quest, JsonNode node) {
			var movieId = QuestUtils.Get<string>(quest, "#movie");
			var taskId = (string)node["id"];
			// Missing movie or task id ends the action with no change.
			if (!movieId.IsFilled() || !taskId.IsFilled()) return;

			var movie = Game.studio.Movie(movieId);
			var isProduction = TaskSvc.I.GetProductionTask(movieId, node["id"]) != null;
			if (isProduction) {
				// Cost is sampled before and after the modifier so only the difference is booked.
				// For example, old 1000 and new 1200 debits 200 to the production book, and a
				// negative difference debits a negative amount.
				var oldCost = TaskSvc.GetCost(taskId, movieId);
				movie.mods["task-cost-by-id-" + taskId] += node["value"];
				var newCost = TaskSvc.GetCost(taskId, movieId);
				// account for change in final movie cost
				var book = movie.books["production"][GlobalAccounts.Production];
				book.Debit(newCost - oldCost);
			}
			else {
				movie.mods["task-cost-by-id-" + taskId] += node["value"];
			}
		}

		public string Tooltip(IQuest quest, JsonNode node) {
			return LocSvc.I.Get("Task Cost", "TT.Quests.Action.", null, (long)node["value"]);
		}
	}
}
