/*
 * Shows one training task template in a toggle row and exposes that toggle through IToggleBacked
 * and IInteractable so a selector can drive it. Set looks up the template, fills in the
 * description, the per-month rp and xp, and the target skill, and enables the toggle only if the
 * template's tech requirements pass. The Awake listener forwards to whatever callback is set when
 * the event fires, so the handler can be replaced later.
 */
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Research;
using ValdaNo.Tasks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class TrainingWidget : MonoBehaviour, IToggleBacked, IInteractable
    {
        public Toggle toggle;
        [Space] public LocTextWidget desc;

        [Space] public LocTextWidget rpPerMonth;
        public LocTextWidget xpPerMonth;

        public LocTextWidget targetSkill;

        private UnityAction<bool>        callback;
        
        private TaskTemplate template;

        private void Awake()
        {
            toggle?.onValueChanged.AddListener(v => callback?.Invoke(v));
        }

        public void Set(string templateId, string movieId)
        {
            template = TaskSvc.I.Template(templateId);
            desc?.Set( template.cardKey, TaskSvc.I);
            rpPerMonth?.SetArgs((float)template.root["rp-per-month"]);
            xpPerMonth?.SetArgs((float)template.root["xp-per-month"]);
            targetSkill?.Set((string) template.root["xp-spread"], DB.staff);
            toggle.interactable = TechSvc.I.CheckReqs(template.techReqs);
        }
        
        public bool                      interactable { get => toggle.interactable; set => toggle.interactable = value; }
        public ToggleGroup               group        { set => toggle.group = value; }
        UnityAction<bool>                IToggleBacked.onToggleChange { set => callback = value; }
        bool                             IToggleBacked.isOn => toggle.isOn;
        /// <summary>
        /// Sets the toggle without firing onValueChanged, so the forwarded callback is not
        /// re-entered.
        /// </summary>
        public void ForceToggled(bool state) { toggle.SetIsOnWithoutNotify(state); }
    }
}
