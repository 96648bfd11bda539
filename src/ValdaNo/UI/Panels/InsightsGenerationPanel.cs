/*
 * Lets the player pick a post-release movie that has no report yet and submit an analysis task for
 * it with the slots chosen in the task config. The generate button is usable only while a movie is
 * selected and the config is valid.
 */
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;

using ValdaNo.Data;
using ValdaNo.Services;
using ValdaNo.Tasks;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(CompanyBinding))]
    public class InsightsGenerationPanel : MonoBehaviour
    {
        public CompanyBinding binding;

        [Space]
        public string templateId;
        public TaskConfigPanel taskConfig;

        [Space]
        public MovieSelector movieSelector;
        public Button generateButton;

        private void Reset()
        {
            binding = GetComponent<CompanyBinding>();
        }

        private void OnEnable()
        {
            // The candidate list is built once per enable as a copy, excluding movies whose report
            // is unlocked or already in progress.
            movieSelector.SetSource(binding.company.Movies(MovieStates.POST_RELEASE).Where(m => !m.reportUnlocked && !m.reportInProgress).ToList());
            taskConfig.AttachToTemplate(templateId);
            Refresh();
        }

        private void Refresh()
        {
            movieSelector.Refresh(true);
            generateButton.interactable = movieSelector.single != null && taskConfig.isValid;
        }

        public void SignalChange()
        {
            generateButton.interactable = movieSelector.single != null && taskConfig.isValid;
        }

        public void Submit()
        {
            // Ignores the submit if the task config has been attached to a different template
            // since OnEnable.
            if (taskConfig.templateId != templateId) return;

            // Creates the "analyze-movie" task with the selected slots and the movie id, then
            // clears the config.
            TaskSvc.I.Create("analyze-movie", taskConfig.slots.selected, movieSelector.single.id);

            taskConfig.Clear();
        }
    }
}
