/*
 * Card for a staff-sourcing task option: Set loads the task template and fills the description,
 * icon, duration, cost, candidate count and seniority, and allows selection only when the
 * template's tech requirements are met. The toggle's changes are forwarded to a callback supplied
 * through IToggleBacked, and a group can be assigned for exclusive choice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using ValdaNo.Data;
using ValdaNo.Entities;
using ValdaNo.UI.Tooltips;
using TMPro;
using ValdaNo.Services;
using ValdaNo.Tasks;
using ValdaNo.Rules;
using ValdaNo.Research;

#pragma warning disable CS0618


namespace ValdaNo.UI {
   public class StaffSourcingWidget : MonoBehaviour, IToggleBacked, IInteractable {
      public Toggle toggle;
      
      [Space]
      public IconWidget icon;
      public LocTextWidget   desc;
      public DurationWidget duration;
      public CurrencyWidget cost;

      [Space]
      public LocTextWidget count;
      public LocTextWidget seniority;
      

      UnityAction<bool> callback;
      TaskTemplate template;

      void Awake() {
         // The lambda reads callback when the event fires, so the callback can be supplied after
         // Awake.
         toggle?.onValueChanged.AddListener((bool v)=> callback?.Invoke(v));
      }

      public void Set(string templateId, string movieId) {
         this.template = TaskSvc.I.Template(templateId);

         desc?.Set(template.cardKey, TaskSvc.I);
         icon?.Set(template.iconKey, TaskSvc.I);
         duration?.Set(TaskSvc.GetDuration(templateId, movieId));
         cost?.Set((float)TaskSvc.GetCost(templateId, movieId));

         // Only the first candidates entry of the template data is shown.
         var root = template.root["candidates"][0];

         // The first two entries of its count array are passed as the text's format arguments.
         count?.SetArgs((int)root["count"][0], (int)root["count"][1]);
         seniority?.Set((string)root["seniority"], DB.seniorities);

         // Overrides any interactable value set earlier through the property.
         this.toggle.interactable = TechSvc.I.CheckReqs(template.techReqs);
      }

      public bool interactable {
         get => toggle.interactable;
         set => toggle.interactable = value;
      }

      public ToggleGroup group { set => toggle.group = value; }

      UnityAction<bool> IToggleBacked.onToggleChange { set => callback = value; }
      bool            IToggleBacked.isOn           { get => toggle.isOn; }

      /// <summary>
      /// Changes the visual state without firing onValueChanged, so the callback is not invoked.
      /// </summary>
      public void ForceToggled(bool state) {
         toggle.SetIsOnWithoutNotify(state);
      }
   }
}
