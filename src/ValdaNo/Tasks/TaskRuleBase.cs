using System;
using ValdaNo.Rules;
using UnityEngine;
using ValdaNo.Data;
using ValdaNo.Messaging;
using ValdaNo.UI;
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Extensions;
using ValdaNo.Services;

namespace ValdaNo.Tasks
{
    /// <summary>
    /// Every phase is a no-op by default except per-day and completion XP/RP and chaining; rules
    /// override the phases they need.
    /// </summary>
    public abstract class TaskRuleBase : ITaskRule
    {
        protected TaskRuleBase()
        {
        }

        public virtual void Preview(string templateId, IEnumerable<string> staffIds, string movieId)
        {
        }

        public virtual void Initialize(RunningTask task)
        {
            // Defaults to a preview with the task's own staff and target.
            Preview(task.templateId, task.staffIds, task.targetId);
        }

        public virtual void Start(RunningTask task, bool interactive = true)
        {
        }

        public virtual void UpdateDay(RunningTask task, bool interactive = true)
        {
            (JsonNode template, PlayerMovie movie, IEnumerable<string> staffIds) = TaskSvc.GetContext(task);
            foreach (string staffId in staffIds)
            {
                //Apply XP: this is update per day and not full value
                float staffXp = TaskSvc.GetStaffXp(task.templateId, movie) / Date.DaysPerMonth;
                string targetSkill = template.Get<string>("xp-spread", "any");
                StaffSvc.I.AddXp(staffId, targetSkill, staffXp);

                //Apply RP: this is update per day and not full value
                float researchRp = TaskSvc.GetStaffRp(task.templateId, staffId) / Date.DaysPerMonth;
                Game.studio.AddResearchPoints(researchRp);
            }
        }

        public virtual void UpdateMonth(RunningTask task, bool interactive = true)
        {
        }

        public virtual void Complete(RunningTask task, bool interactive = true)
        {
            (JsonNode template, PlayerMovie movie, IEnumerable<string> staffIds) = TaskSvc.GetContext(task);

            //Apply group XP
            foreach (string staffId in staffIds)
            {
                // Each staff member gets the full task XP; it is not split between them.
                float staffXp = TaskSvc.GetTaskXp(task.templateId, movie);
                string targetSkill = template.Get<string>("xp-spread", "any");
                StaffSvc.I.AddXp(staffId, targetSkill, staffXp);
            }

            //Apply group RP
            float researchRp = TaskSvc.GetTaskRp(task.templateId, movie);
            Game.studio.AddResearchPoints(researchRp);

            //Apply finalization actions
            if (template.Contains("end-actions"))
                RuleOps.RunActions(task, template["end-actions"], movie);

            //Call any optional window
            if (interactive && template.Contains("end-gui-window"))
            {
                InGameUiManager.I.Open((string)template["end-gui-window"], movie); //By default uses the movie as data object
            }
        }

        public virtual void ChainNext(RunningTask task)
        {
            //Cache local variables (template field is calculated every hit)
            (JsonNode template, PlayerMovie movie, IEnumerable<string> staffIds) = TaskSvc.GetContext(task);

            //Start a chained task attached to the same staff
            foreach (string chainedTaskId in template.TryAsArray<string>("chained-tasks"))
                TaskSvc.I.Create(chainedTaskId, staffIds, movie.id);

            //Start a chained task with no staff attach
            foreach (string spawnedTaskId in template.TryAsArray<string>("spawned-tasks"))
                TaskSvc.I.Create(spawnedTaskId, null, movie.id);
        }

        public virtual void Abort(RunningTask task)
        {
        }

        public virtual string GetDescArg(RunningTask task, int idx)
        {
            // null means this rule supplies no description argument.
            return null;
        }
    }
}
