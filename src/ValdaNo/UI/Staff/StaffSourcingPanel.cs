/*
 * Lists the task templates in the "staff-sourcing" set and starts the selected one as a task,
 * debiting its cost from the studio's Misc ledger account. Refresh shows the free sourcing slots
 * and the free office seats, and enables Start only when something is selected and at least one
 * slot is free.
 */
using System.Linq;
using ValdaNo.Accounting;
using ValdaNo.Services;
using ValdaNo.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class StaffSourcingPanel : MonoBehaviour
    {
        public SourcingSelector selector;
        public IdWidget         roles;
        public Button           buttonStart;
        public NumberWidget     leftoverSlots;
        public NumberWidget     leftoverSeats;

        private void OnEnable()
        {
            if (Game.isLoading) return;

            selector.SetSource(Data.DB.tasks.keys.Where(id => TaskSvc.I.Template(id).set == "staff-sourcing"));
            // Removing the listener before adding it keeps a single Refresh listener across
            // repeated enables.
            selector.onSelected.RemoveListener(Refresh);
            selector.onSelected.AddListener(Refresh);

            Refresh();
        }

        public void Refresh()
        {
            selector.Refresh(fillContent: true);
            // Free slots are the cap minus the running sourcing tasks, floored at zero. With a cap
            // of 3 and 5 running, the result is 0, not -2.
            var freeSlots = Mathf.Max(0, Game.studio.staffSourcingJobsCap - TaskSvc.I.GetSetRunningCount("staff-sourcing"));
            leftoverSlots.Set(freeSlots);
            // Free seats are the current office's seat count minus the staff headcount, also
            // floored at zero.
            var freeSeats = Mathf.Max(0, (int)OfficeSvc.I.current["seats"] - Game.studio.staffIds.Count);
            leftoverSeats.Set(freeSeats);
            
            buttonStart.interactable = selector.single != null && freeSlots > 0;
        }

        public void Submit()
        {
            var templateId = selector.single;
            var cost = TaskSvc.GetCost(templateId);
            Game.studio.ledger[CompanyAccounts.Misc].Debit(cost);
            TaskSvc.I.Create(templateId, null, roles.last);
            Refresh();
        }
    }
}
