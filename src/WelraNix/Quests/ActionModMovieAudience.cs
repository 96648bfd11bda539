/*
 * Registers the "mod-movie-audience" rule, which adds the node's "value" to the "audience"
 * modifier of the movie whose id is stored in the quest under "#movie".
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
	[Rule("mod-movie-audience")]
	public class ActionModMovieAudience : IQuestActionRule {
		public void Execute(IQuest quest, JsonNode node) {
			// The movie id comes from the quest, not the node, so the quest must have "#movie"
			// set.
			var movieId = QuestUtils.Get<string>(quest, "#movie");
			var movie = Game.studio.Movie(movieId);
			movie.mods["audience"] += node["value"];
		}

		public string Tooltip(IQuest quest, JsonNode node) {
			return LocSvc.I.Get("Audience", "TT.Quests.Action.", null, (long)node["value"]);
		}
	}
}
