/*
 * Drives the staff tab. A selector lists the studio's staff sorted by name, and RefreshActions
 * recomputes the fire, assign-training and stop-training buttons and the passive-work warning each
 * time the selection changes. Assigning training opens a sub-panel whose selector lists the task
 * templates of type "training". Picking one moves the selected staffer off any current task and
 * onto that template's singleton task. The panel registers with the game-state bus so that a
 * HUD_RESET message points both selectors at fresh sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FuseBox;
using ValdaNo.Data;
using ValdaNo.Messaging;
using ValdaNo.Rules;
using ValdaNo.Services;
using ValdaNo.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class StaffManagementPanel : MonoBehaviour, IMessageSubscriber<Messages>
    {
        public GuiPanel      guiPanel;
        public StaffSelector staffSelector;
        public StaffTrainingPanel trainingPanel;
        public Button        assignTraining;
        public Button        stopTraining;
        public Button        fireStaff;
        public RectTransform passiveWarning;

        void Awake()
        {
            GameStateBus.I.Register(this);
            
            // Both listeners are added once in Awake, so enabling the panel again does not add
            // duplicate handlers.
            staffSelector.onSelected.AddListener(RefreshActions);
            trainingPanel.selector.onSelected.AddListener(OnTrainingSelected);
        }

        void OnEnable()
        {
            // While a game is loading, no sources are bound.
            if (Game.isLoading) return;
            
            staffSelector.SetSource(Game.studio.staffIds);
            staffSelector.SetSorter(StaffSorter);
            trainingPanel.selector.SetSource(DB.tasks.keys.Where(id => TaskSvc.I.Template(id).type == "training"));
            
            RefreshActions();
        }

        void OnDisable()
        {
            trainingPanel.panel.InstantClose();
        }

        /// <summary>
        /// Ordinal comparison of display names, so uppercase sorts before lowercase ("Zed" comes
        /// before "adam").
        /// </summary>
        int StaffSorter(string a, string b) => string.Compare(StaffSvc.I[a].name, StaffSvc.I[b].name, StringComparison.Ordinal);
        
        public void Select(string staffId)
        {
            // Select may run before this panel's OnEnable has given the selector a source, as
            // StaffWindow does when preselecting a staffer.
            if (staffSelector.source == null)
                staffSelector.SetSource(Game.studio.staffIds);
            staffSelector.Select(staffId);
        }
        
        public void RefreshStaffList()
        {
            staffSelector.Refresh(fillContent: true);
            RefreshActions();
        }

        public void RefreshActions()
        {
            string staffId        = staffSelector.single;
            // Firing stays blocked while the training sub-panel is in any state other than CLOSED.
            fireStaff.interactable = StaffSvc.I.CanBeFired(staffId) && trainingPanel.panel.state == GuiPanel.States.CLOSED;
            assignTraining.interactable = staffId != null;
            stopTraining.interactable   = staffId != null;
            
            // Only one of assign and stop is shown: assign when nothing is selected or the staffer
            // is not training, stop otherwise.
            assignTraining.gameObject.SetActive(staffId == null || !StaffSvc.I.IsInTraining(staffId));
            stopTraining.gameObject.SetActive(staffId != null && StaffSvc.I.IsInTraining(staffId));
            
            var entry = StaffSvc.I.GetTask(staffId);
            // Warns when the selected staffer has a task that is not training.
            passiveWarning.gameObject.SetActive(staffId != null
                                             && entry != null
                                             && !StaffSvc.I.IsInTraining(staffId));
        }

        public void AssignTraining()
        {
            trainingPanel.selector.Select(null);
            trainingPanel.panel.Open();
        }

        public void StopTraining()
        {
            trainingPanel.selector.Select(null);
            string staffId = staffSelector.single;
            // The stop button is only visible while IsInTraining is true for the selected staffer,
            // which is when a task is expected here.
            var task = StaffSvc.I.GetTask(staffId);
            task.staffIds.Remove(staffId);
            RefreshStaffList();
        }

        void OnTrainingSelected()
        {
            string templateId = trainingPanel.selector.single;
            string staffId    = staffSelector.single;

            // Removing the staffer from the current task first keeps them on at most one task; the
            // null-conditional covers staffers with no task.
            StaffSvc.I.GetTask(staffId)?.staffIds.Remove(staffId);
            TaskSvc.I.GetSingleton(templateId).staffIds.Add(staffId);
            
            trainingPanel.panel.Close();
            RefreshStaffList();
        }

        public void Fire()
        {
            string staffId = staffSelector.single;
            
            StaffSvc.I.FireStaff(staffId);
            
            RefreshStaffList();
        }

        public void Process(Messages message)
        {
            switch (message)
            {
                // Rebinds both selectors to the current studio data after a HUD reset.
                case Messages.HUD_RESET:
                    staffSelector.SetSource(Game.studio.staffIds);
                    trainingPanel.selector.SetSource(DB.tasks.keys.Where(id => TaskSvc.I.Template(id).type == "training"));
                    break;
            }
        }
    }
}
