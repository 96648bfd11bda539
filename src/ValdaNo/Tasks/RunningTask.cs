/*
 * Serializable state of one task instance: its template, group, target and assigned staff, its
 * start hour in total game hours, elapsed hours against duration, and suspended/done flags.
 * Template-derived properties fetch the template from TaskSvc again on every read.
 */
using ValdaNo.Rules;
using ValdaNo.Services;
using ValdaNo.Tasks;
using System;
using UnityEngine;

namespace ValdaNo.Tasks
{
    [Serializable]
    public class RunningTask
    {
        public string id = Guid.NewGuid().ToString();
        public string templateId, groupId, targetId;
        public System.Collections.Generic.List<string> staffIds = new();
        public bool suspended, done;

        public int start;
        public float elapsed, duration;
        public ValdaNo.Data.FloatRecords mods = new ();

        public string type => TaskSvc.I.Template(templateId).type;
        public string set => TaskSvc.I.Template(templateId).set;
        public string ruleId => TaskSvc.I.Template(templateId).ruleId;

        /// <summary>
        /// Elapsed over duration, e.g. 6 of 24 hours gives 0.25; elapsed keeps growing after
        /// completion, so this can exceed 1.
        /// </summary>
        public float progress => elapsed / duration;
        public bool isStarted => Game.time.current.TotalHours >= start;
        public bool isVisible => isStarted && !template.hidden;

        public virtual ValdaNo.Data.TaskTemplate template => TaskSvc.I.Template(templateId);
        public bool IsAssigned(string staffId) => staffIds.Contains(staffId);
    }
}
