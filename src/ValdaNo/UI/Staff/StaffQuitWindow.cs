/*
 * Shows the dialog for a staffer who wants to quit. staffId must be set before the window is
 * enabled, because OnEnable reads it at once. When StaffSvc allows a raise, the raise block
 * compares the current salary with the salary at the next market rate; otherwise only the
 * forced-quit text shows. Accepting grants the raise, and rejecting fires the staffer.
 */
using FuseBox;
using ValdaNo.Messaging;
using ValdaNo.Services;
using UnityEngine;
using UnityEngine.Serialization;

namespace ValdaNo.UI
{
    public class StaffQuitWindow : MonoBehaviour
    {
        public GuiWindow guiWindow;

        public LocTextWidget descWithRaise;
        public LocTextWidget descForceQuit;
        public string        staffId { get; set; }

        public StaffWidget       staff;
        [Space]
        public GameObject        raiseBlock;
        public CurrencyWidget    currentSalary;
        public CurrencyWidget    raiseSalary;

        void OnEnable()
        {
            var staffer  = StaffSvc.I[staffId];
            var canRaise = StaffSvc.I.CanGetRaise(staffId);
            
            // Both texts get the staffer's name, but only the one that matches canRaise is active.
            descWithRaise?.gameObject.SetActive(canRaise);
            descForceQuit?.gameObject.SetActive(!canRaise);

            descWithRaise?.SetArgs(staffer.name);
            descForceQuit?.SetArgs(staffer.name);

            staff?.Set(staffId);

            raiseBlock.gameObject.SetActive(canRaise);
            currentSalary?.Set(staffer.salary);
            var newSalary = StaffSvc.I.ComputeSalary(staffId, StaffSvc.I.GetNextMarketRate(staffer.marketRate));
            raiseSalary?.Set(newSalary);
        }

        public void OnRaiseCmd()
        {
            StaffSvc.I.GrantRaise(staffId);
        }

        public void OnRejectCmd()
        {
            StaffSvc.I.FireStaff(staffId);
        }
    }
}
