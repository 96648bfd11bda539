using System.Collections.Generic;
using System.Linq;
using ValdaNo.Accounting;
using ValdaNo.Data;
using ValdaNo.Rules;
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.Tasks
{
    // Tasks on a movie: the task's cost booked to the movie's production book when it starts,
    // the staff's skill score turned into the template's "skill-mods" (RuleOps.ComputeSkillMod).
    [Rule("task")]
    public class TaskRule : TaskRuleBase
    {
        public override void Preview(string templateId, IEnumerable<string> staffIds, string movieId) => ApplySkillMods(templateId, staffIds, movieId, null);

        public override void Initialize(RunningTask task) => ApplySkillMods(task.templateId, task.staffIds, task.targetId, task);

        public override void Start(RunningTask task, bool interactive = true)
        {
            (JsonNode template, PlayerMovie movie, IEnumerable<string> staffIds) = TaskSvc.GetContext(task);
            long cost = TaskSvc.GetCost(task.templateId, movie);
            // Tasks with no movie or zero cost book nothing.
            if (movie != null && cost > 0)
                movie.books["production"][GlobalAccounts.Production].Debit(cost, task.templateId);
        }

        // Score 0: a skill req unmet; 1: all met; 2: all met twice over.
        static void ApplySkillMods(string templateId, IEnumerable<string> staffIds, string movieId, RunningTask task)
        {
            JsonNode template = TaskSvc.I.Template(templateId).root;
            if (!template.Contains("skill-mods"))
                return;
            string size = (MoviesSvc.I[movieId] as PlayerMovie)?.size;
            // The weakest requirement decides. Example: 50/40 = 1.25 and 20/30 = 0.67 give a ratio
            // of 0.67, which the int cast turns into 0. A ratio of 1.9 becomes 1.
            float ratio = TaskSvc.I.GetSkillReqs(templateId).Min(s => StaffSvc.I.GetSkillTotal(s, staffIds) / TaskSvc.I.GetSkillLevelReq(s, templateId, size));
            RuleOps.ComputeSkillMod(template["skill-mods"], (int)Mathf.Min(ratio, 2f), movieId, task);
        }
    }

    // The movie analysis: its report is unlocked when the task ends.
    [Rule("analyze-movie")]
    public class AnalyzeMovieRule : TaskRule
    {
        public override void Complete(RunningTask task, bool interactive = true)
        {
            // base.Complete may open the end window before reportUnlocked is set.
            base.Complete(task, interactive);
            TaskSvc.GetContext(task).movie.reportUnlocked = true;
        }
    }
}
