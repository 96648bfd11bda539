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
	[Rule("mod-task-duration")]
	public class ActionModTaskDuration : IQuestActionRule {
		/// <summary>
		/// Registers the "mod-task-duration" rule. It adds the node's "value" to the movie's
		/// per-task duration modifier and, when the task is a production task, recomputes its
		/// stored duration in hours from the updated modifier.
		/// </summary>
		public void Execute(IQuest quest, JsonNode node) {
			var movieId = QuestUtils.Get<string>(quest, "#movie");
			var taskId = (string)node["id"];
			if (!movieId.IsFilled() || !taskId.IsFilled()) return;

			var movie = Game.studio.Movie(movieId);
			// Looked up before the modifier changes; null means no production task, and then only
			// the modifier is stored.
			var task = TaskSvc.I.GetProductionTask(movieId, node["id"]);
			movie.mods["task-duration-by-id-" + taskId] += node["value"];
			if (task != null) {
				// Needed because the task keeps its own duration copy, which would otherwise stay
				// at the old length.
				task.duration = TaskSvc.GetDuration(taskId, movieId).TotalHours;
			}
		}

		public string Tooltip(IQuest quest, JsonNode node) {
			return LocSvc.I.Get("Task Duration", "TT.Quests.Action.", null, (long)node["value"]);
		}
	}
}
