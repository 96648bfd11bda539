/*
 * Movie trigger that counts one genre, or two when genre02 is filled, and checks that count
 * against the node's integer "value" through RuleArithmeticCheck.
 */
using ValdaNo.Data;
using ValdaNo.Gameplay;

namespace ValdaNo.Rules.Quests
{
    [Rule("movie-genre-count")]
    public class TriggerMovieGenreCount : TriggerMovieStat
    {
        protected override bool Evaluate(WelraNix.Quests.IQuest quest, JsonNode node, PlayerMovie movie)
        {
            var value = movie.genre02.IsFilled() ? 2 : 1;
            var threshold = (int)node["value"];

            return QuestUtils.RuleArithmeticCheck(node, value, threshold);
        }
    }
}
