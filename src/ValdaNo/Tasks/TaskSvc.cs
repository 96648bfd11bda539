/*
 * Keeps the studio's running tasks and the task templates read from DB.tasks. Create builds a
 * RunningTask from a template, adds it to Game.studio.tasks and runs its INIT event. Run later
 * sends each lifecycle event to the rule named by the template's "rule" key, or to DefaultRule.
 * Cost, duration, xp and rp come from the template, picked by the movie's size where the template
 * keys them so, and cost and duration are scaled by the movie's mods. Instance members such as
 * Template are reached through I, which Awake sets.
 */
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Rules;
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.Tasks
{
    public class TaskSvc : MonoBehaviour, ILocalizationScope, IIconsScope
    {
        public static TaskSvc I { get; private set; }

        static JsonNode root => DB.tasks;
        static readonly ITaskRule defaultRule = new DefaultRule();

        string ILocalizationScope.prefix => (string)root["loc-prefix"];
        string IIconsScope.prefix => (string)root["icon-prefix"];

        /// <summary>
        /// Linear search by id over the studio's tasks; null when no task has that id.
        /// </summary>
        public RunningTask this[string id] => Game.studio.tasks.FirstOrDefault(t => t.id == id);

        private void Awake()
        {
            I = this;
        }

        public TaskTemplate Template(string templateId) => root[templateId];

        public RunningTask Create(string templateId, IEnumerable<string> staffIds, string targetId = null)
        {
            // A task without a target is grouped by its template's type; start and duration are
            // both game hours, and the duration is already scaled by the target movie's mods.
            var task = new RunningTask
            {
                templateId = templateId,
                targetId = targetId,
                groupId = targetId ?? Template(templateId).type,
                start = Game.time.current.TotalHours,
                duration = GetDuration(templateId, targetId).TotalHours
            };
            if (staffIds != null)
                task.staffIds.AddRange(staffIds);
            // The task is in the studio's list before its rule's Initialize runs; Create sends no
            // START event.
            Game.studio.tasks.Add(task);
            Run(task, TaskEvents.INIT);
            return task;
        }

        /// <summary>
        /// Returns the first task of this template, or creates one with no staff and no target.
        /// </summary>
        public RunningTask GetSingleton(string templateId) => Game.studio.tasks.FirstOrDefault(t => t.templateId == templateId) ?? Create(templateId, null);

        public bool IsRunning(string templateId) => Game.studio.tasks.Any(t => t.templateId == templateId);

        public int GetSetRunningCount(string set) => Game.studio.tasks.Count(t => t.set == set);

        public RunningTask GetProductionTask(string movieId, string templateId) => Game.studio.tasks.FirstOrDefault(t => t.targetId == movieId && t.templateId == templateId);

        public void Preview(string templateId, IEnumerable<string> staffIds, string movieId) => Rule(templateId).Preview(templateId, staffIds, movieId);

        public IEnumerable<string> GetSkillReqs(string templateId) => Template(templateId).root["skill-reqs"].keys;

        /// <summary>
        /// Uses the skill's single value when it has no entry for the movie's size.
        /// </summary>
        public float GetSkillLevelReq(string skillId, string templateId, string size) => BySize(Template(templateId).root["skill-reqs"][skillId], size);

        public static IEnumerable<(string role, int count)> GetStaffReqs(string templateId)
        {
            JsonNode reqs = root[templateId]["staff-reqs"];
            return reqs.keys.Select(role => (role, (int)reqs[role]));
        }

        public static (JsonNode template, PlayerMovie movie, IEnumerable<string> staffIds) GetContext(RunningTask task) =>
            (root[task.templateId], Movie(task.targetId), task.staffIds);

        /// <summary>
        /// Maps each event to one rule call; CHAIN and ABORT take no interactive flag, and an
        /// unlisted event does nothing.
        /// </summary>
        public static void Run(RunningTask task, TaskEvents e, bool interactive = true)
        {
            ITaskRule rule = Rule(task.templateId);
            switch (e)
            {
                case TaskEvents.INIT: rule.Initialize(task); break;
                case TaskEvents.START: rule.Start(task, interactive); break;
                case TaskEvents.UPDATE_DAY: rule.UpdateDay(task, interactive); break;
                case TaskEvents.UPDATE_MONTH: rule.UpdateMonth(task, interactive); break;
                case TaskEvents.COMPLETE: rule.Complete(task, interactive); break;
                case TaskEvents.CHAIN: rule.ChainNext(task); break;
                case TaskEvents.ABORT: rule.Abort(task); break;
            }
        }

        public static void UnregisterTask(RunningTask task) => Game.studio.tasks.Remove(task);

        /// <summary>
        /// Each pass re-queries the list, so tasks that CHAIN adds for the same movie are completed
        /// too. The loop ends only when no task targets the movie, which relies on UnregisterTask
        /// removing each finished task; otherwise the same task would be picked again.
        /// </summary>
        public static void ForceChainComplete(PlayerMovie movie)
        {
            RunningTask task;
            while ((task = Game.studio.tasks.FirstOrDefault(t => t.targetId == movie.id)) != null)
            {
                task.done = true;
                Run(task, TaskEvents.COMPLETE, false);
                Run(task, TaskEvents.CHAIN, false);
                UnregisterTask(task);
            }
        }

        public static long GetCost(string templateId, string movieId = null) => GetCost(templateId, Movie(movieId));

        public static long GetCost(string templateId, PlayerMovie movie, bool ignoreMods = false)
        {
            TaskTemplate template = root[templateId];
            float cost = BySize(template.root["cost"], movie?.size);
            if (!ignoreMods && movie != null)
            {
                // Mods add up, then scale the base. A base of 1000 with an id mod of 0.1, a type
                // mod of 0.05 and, for a production task, a production cost mod of 0.1 gives 1000
                // × 1.25 = 1250; the long cast drops any fraction.
                float mod = movie.mods[Mods.PREFIX_TASK_COST_BY_ID + templateId] + movie.mods[Mods.PREFIX_TASK_COST_BY_TYPE + template.type];
                mod += template.type == "production" ? movie.mods[Mods.PROD_COST] : template.type == "marketing" ? movie.mods[Mods.MARKETING_CAMPAIGN_COST] : 0f;
                cost *= 1f + mod;
            }
            return (long)cost;
        }

        public static Duration GetDuration(string templateId, string movieId) => GetDuration(templateId, Movie(movieId));

        public static Duration GetDuration(string templateId, PlayerMovie movie)
        {
            TaskTemplate template = root[templateId];
            Duration duration = BySize(template.root["duration"], movie?.size);
            // Only the per-id and per-type duration mods apply; with no movie the template
            // duration is used unchanged.
            float mod = movie == null ? 0f : movie.mods[Mods.PREFIX_TASK_DURATION_BY_ID + templateId] + movie.mods[Mods.PREFIX_TASK_DURATION_BY_TYPE + template.type];
            return new Duration(hours: duration.TotalHours * (1f + mod));
        }

        /// <summary>
        /// Training templates give 0 here and their xp only through GetTrainingXp, so for a given
        /// template at most one of the two is non-zero.
        /// </summary>
        public static float GetStaffXp(string templateId, PlayerMovie movie) => IsTraining(templateId) ? 0f : BySize(root[templateId]["xp-per-month"], movie?.size);

        public static float GetTrainingXp(string templateId, PlayerMovie movie) => IsTraining(templateId) ? BySize(root[templateId]["xp-per-month"], movie?.size) : 0f;

        public static float GetStaffRp(string templateId, string staffId) => root[templateId]["rp-per-month"];

        public static float GetTaskXp(string templateId, PlayerMovie movie) => BySize(root[templateId]["xp"], movie?.size);

        public static float GetTaskRp(string templateId, PlayerMovie movie) => BySize(root[templateId]["rp"], movie?.size);

        static bool IsTraining(string templateId) => (string)root[templateId]["type"] == LK.training;

        /// <summary>
        /// Takes the child keyed by the size when there is one, else the node itself, so a template
        /// can give one value for every size.
        /// </summary>
        static JsonNode BySize(JsonNode node, string size) => size != null && node.Contains(size) ? node[size] : node;

        static PlayerMovie Movie(string movieId) => movieId.IsFilled() ? Game.studio.Movie(movieId) : null;

        static ITaskRule Rule(string templateId)
        {
            string ruleId = root[templateId]["rule"];
            // An empty rule name, or one that RulesRepository does not find, falls back to the
            // shared DefaultRule.
            return ruleId.IsFilled() && RulesRepository.TryGet(ruleId, out ITaskRule rule) ? rule : defaultRule;
        }

        // Tasks whose template names no rule: the base task behaviour, with training paying its xp to the staff daily.
        class DefaultRule : TaskRuleBase
        {
            public override void UpdateDay(RunningTask task, bool interactive = true)
            {
                // Base behaviour first. Each staff member then gets a day's share of the monthly
                // training xp, spread by the template's "xp-spread" or "any"; with 300 xp a month
                // and 30-day months that is 10 a day. Non-training templates add 0.
                base.UpdateDay(task, interactive);
                (JsonNode template, PlayerMovie movie, IEnumerable<string> staffIds) = GetContext(task);
                foreach (string staffId in staffIds)
                    StaffSvc.I.AddXp(staffId, template.Get<string>("xp-spread", "any"), GetTrainingXp(task.templateId, movie) / Date.DaysPerMonth);
            }
        }
    }
}
