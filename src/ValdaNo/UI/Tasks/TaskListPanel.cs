/*
 * Runs in Update and keeps the list in step with the studio's tasks each frame. Visible tasks not
 * yet shown get a widget in their group, creating the group on first use. Shown tasks that TaskSvc
 * no longer returns are removed, and a group left empty is hidden.
 */
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Tasks;
using UnityEngine;

namespace ValdaNo.UI
{
    // The HUD's running-task list: a group per RunningTask.groupId (a movie's tasks share one), a widget per visible task.
    public class TaskListPanel : MonoBehaviour
    {
        public RectTransform        container;
        public TaskGroupWidgetMovie groupPrefab;
        public TaskWidgetBase       taskPrefab;

        /// <summary>
        /// Groups by groupId, kept after they empty.
        /// </summary>
        private readonly Dictionary<string, TaskGroupWidgetBase> groups = new();
        /// <summary>
        /// Shown task ids mapped to the group holding their widget.
        /// </summary>
        private readonly Dictionary<string, TaskGroupWidgetBase> shown  = new();

        void Update()
        {
            if (Game.studio == null) return;

            foreach (RunningTask task in Game.studio.tasks.Where(t => t.isVisible && !shown.ContainsKey(t.id)))
            {
                if (!groups.TryGetValue(task.groupId, out var group))
                {
                    groups.Add(task.groupId, group = Instantiate(groupPrefab, container));
                    group.Set(task.groupId, true);
                }
                group.AddTask(task.id, taskPrefab);
                shown.Add(task.id, group);
            }

            // ToList copies the ids first, because the loop removes entries from shown.
            foreach (string taskId in shown.Keys.Where(id => TaskSvc.I[id] == null).ToList())
            {
                shown[taskId].RemoveTask(taskId);
                // An emptied group is deactivated but stays in groups.
                shown[taskId].gameObject.SetActive(shown[taskId].Count > 0);
                shown.Remove(taskId);
            }
        }
    }
}
