using ValdaNo.Data;
using ValdaNo.Rules;

namespace ValdaNo.Tasks
{
    // The release tasks (theatrical run, distribution): each month, each market of the movie books its share of
    // the movie's results through the market's ruleset named after the task (spread over the months, credited
    // to the ruleset's accounts).
    [Rule("release-revenue")]
    public class ReleaseRevenueRule : TaskRuleBase
    {
        public override void UpdateMonth(RunningTask task, bool interactive = true)
        {
            PlayerMovie movie = Game.studio.Movie(task.targetId);
            // The ruleset is chosen by the task's template id. A movie with no markets books
            // nothing.
            foreach (string marketId in movie.markets)
                RulesUtils.Compute(DB.markets[marketId], task.templateId, movie.id, marketId);
        }
    }
}
