/*
 * Lists the studio's job candidates and lets the player hire one, discard one, or add a random
 * one. Refresh rebuilds the list and shows the office-full warning whenever the studio cannot
 * hire.
 */
using ValdaNo.Data;
using ValdaNo.Extensions;
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.UI
{
    public class StaffRecruitmentPanel : MonoBehaviour
    {
        public StaffSelector selector;
        public GameObject    officeFullWarning;

        private void OnEnable()
        {
            if (Game.isLoading) return;

            selector.SetSource(Game.studio.candidateIds);
            selector.SetSorter(Sorter);
            Refresh();
        }

        private void OnDisable()
        {
            // The source is cleared on disable, and OnEnable sets it again from the current
            // candidate ids.
            selector.SetSource(null);
        }

        private int Sorter(string a, string b)
        {
            var c1 = StaffSvc.I[a];
            var c2 = StaffSvc.I[b];
            if (c1 == null || c2 == null) return 0;
            // Favourites sort first. Among equals, the smaller timeout comes first; if either id
            // does not resolve to a candidate, the pair compares as equal.
            if (c1.isFavourite != c2.isFavourite) return c1.isFavourite ? -1 : 1;
            return c1.timeout.CompareTo(c2.timeout);
        }

        public void Refresh()
        {
            selector.Refresh(fillContent: true);
            officeFullWarning.SetActive(!Game.studio.CanHire);
        }

        public void Submit()
        {
            StaffSvc.I.AddCandidate(DB.staff["roles"].keys.Random(StaffSvc.ROLE_CEO), (string)DB.seniorities.Random());
            Refresh();
        }

        public void Hire()
        {
            // Hiring needs room in the office and a selection. Refresh runs either way, so the
            // warning stays current.
            if (Game.studio.CanHire && selector.single != null)
                StaffSvc.I.HireCandidate(selector.single);
            Refresh();
        }

        public void Discard()
        {
            StaffSvc.I.DiscardCandidate(selector.single);
            Refresh();
        }
    }
}
