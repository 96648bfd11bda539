/*
 * Staff window with sourcing, candidates and staff tabs. Callers use PreSelect before opening to
 * choose a tab and, for the staff tab, a staffer. OnEnable applies that choice and then resets it
 * to ANY, so a later plain open does not switch tabs.
 */
using FuseBox;

namespace ValdaNo.UI
{
    using UnityEngine;

    public class StaffWindow : MonoBehaviour
    {
        public GuiWindow guiWindow;
        
        [Space]
        public TabGroup tabGroup;
        public GuiPanel sourcingPanel;
        public GuiPanel candidatesPanel;
        public StaffManagementPanel staffPanel;
        
        private Tabs tabPreselection;
        private string staffPreselection;

        void OnEnable()
        {
            switch (tabPreselection)
            {
                case Tabs.SOURCING: tabGroup.InstantSwapTo(sourcingPanel); break;
                case Tabs.CANDIDATES: tabGroup.InstantSwapTo(candidatesPanel); break;
                case Tabs.STAFF:
                    tabGroup.InstantSwapTo(staffPanel.guiPanel);
                    staffPanel.Select(staffPreselection);
                    break;
            }

            // Resetting here makes a preselection apply to one opening only.
            tabPreselection = Tabs.ANY;
        }

        public void PreSelect(Tabs tab, string staffId = null)
        {
            tabPreselection = tab;
            staffPreselection = staffId;
        }

        public enum Tabs
        {
            ANY,
            SOURCING,
            CANDIDATES,
            STAFF
        }
    }
}
