/*
 * Selector for staff lists whose filter requires every active condition at once: a role whitelist,
 * hiding passive or active staff, idle-only, a single role and a seniority. Each FilterBy call
 * stores its value and re-applies the filter. SetRoles only refills the whitelist, which is read
 * the next time the filter runs.
 */
using System.Collections;
using System.Collections.Generic;
using FuseBox;
using ValdaNo.Data;
using ValdaNo.Messaging;
using ValdaNo.Services;

namespace ValdaNo.UI
{
    public class StaffSelector : RichSelector<string, StaffWidget>
    {
        /// <summary>
        /// Defaults to true, so active staff are hidden unless this is turned off.
        /// </summary>
        public bool hideActive = true;
        public bool hidePassive;
        
        private bool   idleFilter;
        private string roleFilter;
        private string seniorityFilter;
        
        private readonly List<string> validRoles = new();
        
        public void FilterByRole(string roleId)
        {
            roleFilter = roleId;
            SetFilter(Filter);
        }

        public void FilterBySeniority(string seniorityId)
        {
            seniorityFilter = seniorityId;
            SetFilter(Filter);
        }

        public void FilterByIdle(bool state)
        {
            idleFilter = state;
            SetFilter(Filter);
        }

        public void SetRoles(IEnumerable<string> validRoles)
        {
            this.validRoles.ForceFill(validRoles);
        }

        public override bool hasSelection => single != null;

        private void OnEnable()
        {
            SetFilter(Filter);
        }

        protected override void SetupElement(string key, StaffWidget widget)
        {
            widget.Set(key);
        }

        private bool Filter(string id)
        {
            // An empty whitelist admits every role, and an unfilled role or seniority filter
            // admits all. For example, with idleFilter on, only IDLE staff pass, whatever the hide
            // flags say.
            return (validRoles.Count == 0 || validRoles.Contains(StaffSvc.I[id].roleId))
                && (!hidePassive || StaffSvc.I.GetStatus(id) != StaffStatus.PASSIVE)
                && (!hideActive || StaffSvc.I.GetStatus(id) != StaffStatus.ACTIVE)
                && (!idleFilter || StaffSvc.I.GetStatus(id) == StaffStatus.IDLE)
                && (!roleFilter.IsFilled() || StaffSvc.I[id].roleId == roleFilter)
                && (!seniorityFilter.IsFilled() || StaffSvc.I[id].seniorityId == seniorityFilter);
        }
    }
}
