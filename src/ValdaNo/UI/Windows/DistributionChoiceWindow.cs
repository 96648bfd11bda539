/*
 * Lets the player pick a distribution template and staff it through a TaskConfigPanel, then starts
 * distribution for the bound movie. Each change to the panel re-runs Refresh, which enables Submit
 * only while the configuration is valid. Opening the window clears the template choice.
 */
using ValdaNo.Data;
using ValdaNo.Rules;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class DistributionChoiceWindow : MonoBehaviour
    {
        public GuiWindow guiWindow;
        public MovieBinder binder;

        [Space]
        public TaskConfigPanel taskConfig;
        public Button submitButton;

        private PlayerMovie movie => binder.movie;

        private void Awake()
        {
            // Registered in Awake rather than OnEnable, so reopening the window adds no second
            // listener.
            taskConfig.onChange.AddListener(Refresh);
        }

        private void OnEnable() => Choose(null);

        public void Bind(PlayerMovie movie)
        {
            binder.Bind(movie);
        }

        public void Choose(string templateId)
        {
            taskConfig.AttachToTemplate(templateId);
            Refresh();
        }

        public void Refresh()
        {
            submitButton.interactable = taskConfig.isValid;
        }

        public void Submit()
        {
            movie.distributionStaffIds.ForceFill(taskConfig.slots.selected);
            ProductionRules.StartDistribution(movie, taskConfig.templateId);
            guiWindow.Destack();
        }
    }
}
