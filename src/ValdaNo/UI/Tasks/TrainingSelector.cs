/*
 * Selector for training task templates, sorted by ascending sortPriority. Each widget is set up
 * with its template id and the bound movie's id, or null when the binding holds no movie.
 */
using FuseBox;
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Services;
using ValdaNo.Tasks;
using ValdaNo.UI;
using UnityEngine;
using DB=ValdaNo.Data.DB;

namespace ValdaNo.UI
{
    public class TrainingSelector : RichSelector<string, TrainingWidget>
    {
        public MovieBinding binding;
        public PlayerMovie movie => binding.movie;

        public override bool hasSelection => single != null;
        
        void OnEnable()
        {
            SetSorter(Sorter);
        }

        private int Sorter(string templateId1, string templateId2)
        {
            var task1 = TaskSvc.I.Template(templateId1);
            var task2 = TaskSvc.I.Template(templateId2);
            // Templates with equal priority compare as 0, which leaves their order to the
            // selector's own sort.
            return task1.sortPriority.CompareTo(task2.sortPriority);
        }

        protected override void SetupElement(string key, TrainingWidget widget)
        {
            widget.Set(key, movie?.id);
        }
    }
}
