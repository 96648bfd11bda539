using ValdaNo.Data;
using ValdaNo.Rules;
using ValdaNo.Services;

namespace ValdaNo.Tasks
{
    // A finished sourcing task brings the template's candidates, in the role the player chose (the task's target).
    [Rule("staff-sourcing")]
    public class StaffSourcingRule : TaskRuleBase
    {
        public override void Complete(RunningTask task, bool interactive = true)
        {
            foreach (JsonNode candidates in TaskSvc.I.Template(task.templateId).root["candidates"])
                for (int i = UnityEngine.Random.Range((int)candidates["count"][0], (int)candidates["count"][1] + 1); i > 0; i--)
                    StaffSvc.I.AddCandidate(task.targetId, candidates["seniority"]);
            // Runs after the candidates exist, so XP, end actions and the end window come after
            // them.
            base.Complete(task, interactive);
        }
    }
}
