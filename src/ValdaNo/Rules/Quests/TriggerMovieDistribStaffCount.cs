/*
 * Movie trigger that fails for any movie whose state is not above MARKETING_CAMPAIGN; past that
 * state it checks the count of distributionStaffIds against the node's integer "value".
 */
using WelraNix.Quests;
using ValdaNo.Data;
using ValdaNo.Gameplay;

namespace ValdaNo.Rules.Quests
{
    [Rule("movie-distrib-staff-count")]
    public class TriggerMovieDistribStaffCount : TriggerMovieStat
    {
        protected override bool Evaluate(IQuest quest, JsonNode node, PlayerMovie movie)
        {
            var threshold = (int)node["value"];

            return movie.state > MovieStates.MARKETING_CAMPAIGN && QuestUtils.RuleArithmeticCheck(node, movie.distributionStaffIds.Count, threshold);
        }
    }
}
