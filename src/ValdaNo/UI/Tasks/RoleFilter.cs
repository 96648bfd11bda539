/*
 * Filters a StaffSelector by staff role, with toggle i standing for the i-th role key in the staff
 * data. Turning a toggle on filters by its role. Turning one off clears the filter only when no
 * toggle remains on. SetLocks disables and switches off toggles for roles not in the given set.
 */
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Data;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class RoleFilter : MonoBehaviour
    {
        public StaffSelector selector;
        public List<Toggle> toggles;

        /// <summary>
        /// Role order comes from the data keys, so the toggles must be listed in the same order and
        /// number no more than the roles.
        /// </summary>
        private static List<string> roles => DB.staff["roles"].keys;

        private void Awake()
        {
            for (var i = 0; i < toggles.Count; i++)
            {
                // The role is copied per iteration so each listener keeps its own.
                var role = roles[i];
                toggles[i].onValueChanged.AddListener(on =>
                {
                    if (on) selector.FilterByRole(role);
                    else if (!toggles.Any(t => t.isOn)) selector.FilterByRole(null);
                });
            }
        }

        public void SetLocks(IEnumerable<string> roleIds)
        {
            for (var i = 0; i < toggles.Count; i++)
            {
                // An empty role set opens every toggle.
                var open = !roleIds.Any() || roleIds.Contains(roles[i]);
                toggles[i].interactable = open;
                // Switching a toggle off fires its listener, which can clear the filter.
                if (!open) toggles[i].isOn = false;
            }
        }
    }
}
