/*
 * Movie trigger that takes the BALANCE total of the GlobalAccounts.Production account in the
 * movie's "production" book and checks it against the node's integer "value" through
 * RuleArithmeticCheck.
 */
using ValdaNo.Accounting;
using ValdaNo.Data;
using ValdaNo.Gameplay;

namespace ValdaNo.Rules.Quests
{
    [Rule("movie-budget")]
    public class TriggerMovieBudget : TriggerMovieStat
    {
        protected override bool Evaluate(WelraNix.Quests.IQuest quest, JsonNode node, PlayerMovie movie)
        {
            var value = movie.books["production"][GlobalAccounts.Production].Total(Sums.BALANCE);
            var threshold = (int)node["value"];

            return QuestUtils.RuleArithmeticCheck(node, value, threshold);
        }
    }
}
