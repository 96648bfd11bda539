/*
 * Shows one task's description and icon from its template and updates its progress bar every
 * frame. The bar runs from 0 to 1 while TaskSvc still returns the task.
 */
using ValdaNo.Tasks;
using UnityEngine;

namespace ValdaNo.UI
{
    public class TaskWidgetBase : MonoBehaviour
    {
        public GuiPanel          guiPanel;

        [Space]
        public LocTextWidget     desc;
        public IconWidget        icon;
        public ProgressBarWidget progress;

        protected string taskId;

        public virtual void Set(string taskId)
        {
            this.taskId = taskId;
            var template = TaskSvc.I[taskId].template;
            desc?.Set(template.taskListKey, TaskSvc.I);
            icon?.Set(template.iconKey, TaskSvc.I, TaskSvc.I);
        }

        protected virtual void Update()
        {
            // The update is skipped until Set gives an id, and after the task is gone.
            if (taskId.IsFilled() && TaskSvc.I[taskId] is { } task) progress?.Set(0, 1, task.progress);
        }
    }
}
