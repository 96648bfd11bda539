/*
 * Foldable group of task widgets, keyed by task id. The first AddTask calls Configure with that
 * task and restores the remembered fold state. Every AddTask creates the prefab under contents and
 * opens it. Removing the last task saves the current fold state and folds the group. Set seeds the
 * remembered state.
 */
using System.Collections.Generic;
using FuseBox;
using ValdaNo.Data;
using ValdaNo.Tasks;
using UnityEngine;

namespace ValdaNo.UI
{
    public class TaskGroupWidgetBase : MonoBehaviour
    {
        public GuiPanel        guiPanel;
        
        [Space]
        public RectTransform   contents;
        public FoldablePanel   foldable;

        private readonly Dictionary<string, TaskWidgetBase> widgets = new();
        private          bool                               unfolded;

        protected virtual void Awake()
        {
            // Clears any placeholder children so the group starts with no task widgets.
            contents.DestroyChildren();
        }

        public int Count => widgets.Count;

        /// <summary>
        /// Hook for subclasses, called once with the first task added while the group is empty.
        /// </summary>
        protected virtual void Configure(string taskId)
        {
        }

        public virtual void Set(string groupId, bool startUnfolded)
        {
            unfolded        = startUnfolded;
            foldable.unfolded = startUnfolded;
        }

        public TaskWidgetBase AddTask(string taskId, TaskWidgetBase prefab)
        {
            if (Count == 0)
            {
                Configure(taskId);
                foldable.unfolded = unfolded;
            }
            
            var instance = Instantiate(prefab, contents);
            // Activates the group whenever a task is added.
            gameObject.SetActive(true);
            instance.guiPanel.Open();
            instance.Set(taskId);
            
            // Dictionary.Add throws on a task id that is already present, and the indexer in
            // RemoveTask throws on an unknown one.
            widgets.Add(taskId, instance);

            return instance;
        }

        public void RemoveTask(string taskId)
        {
            var widget = widgets[taskId];
            widgets.Remove(taskId);
            
            if (Count == 0)
            {
                // The fold state is kept for the next time the group fills, then the empty group
                // is folded.
                unfolded        = foldable.unfolded;
                foldable.unfolded = false;
            }
            
            Destroy(widget.gameObject);
        }
    }
}
