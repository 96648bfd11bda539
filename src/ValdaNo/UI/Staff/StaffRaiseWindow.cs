/*
 * Shows the dialog for a raise request. staffId must be set before the window is enabled. It shows
 * the current salary next to the salary computed at the next market rate. Rejecting keeps the
 * salary and lowers the staffer's happiness modifier by the "raise-rejection-happiness-mod" value
 * from the staff data.
 */
using FuseBox;
using ValdaNo.Data;
using ValdaNo.Services;
using UnityEngine;
using UnityEngine.Serialization;
using DB=ValdaNo.Data.DB;

namespace ValdaNo.UI
{
    public class StaffRaiseWindow : MonoBehaviour
    {
        public GuiWindow guiWindow;

        public string staffId { get; set; }
        
        public LocTextWidget desc;
        
        public StaffWidget       staff;
        public CurrencyWidget currentSalary;
        public CurrencyWidget raiseSalary;

        void OnEnable()
        {
            var staff = StaffSvc.I[staffId];
            desc?.SetArgs(staff.name);
            
            // The local "staff" hides the widget field, so "this." is needed to reach the widget.
            this.staff?.Set(staffId);
            currentSalary?.Set(staff.salary);
            var newSalary = StaffSvc.I.ComputeSalary(staffId, StaffSvc.I.GetNextMarketRate(staff.marketRate));
            raiseSalary?.Set(newSalary);
        }
        
        public void OnAcceptCmd()
        {
            StaffSvc.I.GrantRaise(staffId);
        }

        public void OnRejectCmd()
        {
            StaffSvc.I[staffId].happinessMod -= (float)DB.staff["raise-rejection-happiness-mod"];
        }
    }
}
