/*
 * Registers the "mod-movie-bo" rule, which adds the node's "value" to the "box-office" modifier of
 * the quest's "#movie" movie.
 */
using System.Linq;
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
	[Rule("mod-movie-bo")]
	public class ActionModMovieBO : IQuestActionRule {
		public void Execute(IQuest quest, JsonNode node) {
			var movieId = QuestUtils.Get<string>(quest, "#movie");
			// LINQ First throws InvalidOperationException if no studio movie has this id.
			var playerMovie = Game.studio.Movies()
			.First(m => m.id == movieId);
			playerMovie.mods["box-office"] += node["value"];
		}

		public string Tooltip(IQuest quest, JsonNode node) {
			return LocSvc.I.Get("MovieBO", "TT.Quests.Action.", null, (long)node["value"]);
		}
	}
}
