/*
 * Configures a task before it starts. For the attached template it creates one widget per skill
 * requirement, keeps track of which staff fill the task's slots, and shows skill totals and
 * staffing warnings. Clicking a slot opens the staff allocation panel, limited to the template's
 * required roles, with staff in other slots disabled. Picking a staffer allocates them to that
 * slot and closes the panel; slotIdx carries the slot index between these two handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FuseBox;
using ValdaNo.Data;
using ValdaNo.Services;
using ValdaNo.Tasks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class TaskConfigPanel : MonoBehaviour
    {
        public MovieBinding binding;
        
        public StaffAllocationPanel staff;
        
        public string templateId;
        public NullableWidget nullable;

        [Space] 
        public LocTextWidget title;
        public TaskSlotSelector slots;
        public RectTransform    skillReqsContainer;
        public SkillReqWidget   skillReqPrefab;
        public GameObject       noStaffInfo;
        public GameObject       lowStaffWarning;
        public LocTextWidget    lowStaffMessage;
        
        [Space]
        public UnityEvent onChange;
        
        /// <summary>
        /// movie can be null, and in that case null is passed on as the movie id and size.
        /// </summary>
        private PlayerMovie movie       => binding.movie;
        private int         slotIdx;

        /// <summary>
        /// Valid once a template is attached and the filled slots reach staffCountReq, for example
        /// 2 filled against a requirement of 2.
        /// </summary>
        public bool isValid => templateId.IsFilled() && slots.selected.Count() >= TaskSvc.I.Template(templateId).staffCountReq;

        readonly List<(SkillReqWidget, string)> skillReqs = new();
        readonly List<string> idBuffer = new();
        
        private void Reset()
        {
            // Unity calls Reset when the component is added or reset in the editor, so the binding
            // is taken from the same GameObject.
            binding = GetComponent<MovieBinding>();
        }

        private void Awake()
        {
            slots.onSelected.AddListener(OnSlotSelection);
            slots.onChange.AddListener(OnChange);
            // Closing the staff panel turns off every slot toggle, so no slot stays in its
            // selecting state.
            staff.panel.onClose.AddListener(slots.Deselect);
        }

        public void ApplyTaskPreview() => TaskSvc.I.Preview(templateId, slots.selected, movie?.id);

        void OnChange()
        {
            onChange.Invoke();
        }
        
        void OnEnable()
        {
            if (Game.isLoading) return;
            
            RebuildReqs();
            Refresh();
            // Subscribed on enable and removed on disable, so staff picks only reach this panel
            // while it is visible.
            staff.selector.onSelected.AddListener(OnStaffSelection);
        }

        void OnDisable()
        {
            staff.selector.onSelected.RemoveListener(OnStaffSelection);
            staff.panel.Close();
            // Requirement widgets are destroyed on disable and rebuilt by OnEnable.
            skillReqsContainer.DestroyChildren();
            skillReqs.Clear();
        }

        public void AttachToTemplate(string templateId)
        {
            // Attaching the same template again keeps the current allocations; a different
            // template clears them first.
            if (templateId == this.templateId) return;
            Clear();
            this.templateId = templateId;
            RebuildReqs();
        }

        void RebuildReqs()
        {
            skillReqsContainer.DestroyChildren();
            skillReqs.Clear();
            
            foreach (var req in TaskSvc.I.GetSkillReqs(templateId))
            {
                var widget = Instantiate(skillReqPrefab, skillReqsContainer);
                skillReqs.Add((widget, req));
            }
            
            Refresh();
        }

        public void Refresh()
        {
            // When a nullable widget is assigned and its check flags the template id, the rest of
            // the refresh is skipped.
            if (nullable && nullable.CheckForNull(templateId)) return;
            
            var template = TaskSvc.I.Template(templateId);
            title?.Set(template.taskConfigKey, scope: TaskSvc.I);

            foreach (var (widget, req) in skillReqs)
            {
                // Each requirement shows the summed skill of the allocated staff against the level
                // required, which may depend on the bound movie's size.
                float total = StaffSvc.I.GetSkillTotal(req, slots.selected);
                float levelReq = TaskSvc.I.GetSkillLevelReq(req, templateId, movie?.size);
                widget.Set(req, total, levelReq, templateId);
            }

            var staffCountReq = template.staffCountReq;
            // noStaffInfo marks non-passive templates that need no staff. lowStaffWarning shows
            // while fewer slots are filled than required, for example 1 of 2.
            noStaffInfo?.gameObject.SetActive(!template.passive && staffCountReq == 0);
            lowStaffWarning?.gameObject.SetActive(!template.passive && slots.selected.Count() < staffCountReq);
            lowStaffMessage?.SetArgs(staffCountReq);
        }

        void OnStaffSelection()
        {
            slots.Allocate(slotIdx, staff.selector.single);
            staff.panel.Close();
            Refresh();
        }

        void OnSlotSelection(int idx)
        {
            // -1 means the slot toggle was switched off, so the staff panel closes and no slot is
            // targeted.
            if (idx == -1)
            {
                slotIdx = -1;
                staff.panel.Close();
                return;
            }
            
            slotIdx = idx;
            // idBuffer is refilled with the role of each staff requirement and used both as the
            // selector's role whitelist and for the role filter locks.
            idBuffer.ForceFill(TaskSvc.GetStaffReqs(templateId).Select(n => n.role));
            staff.selector.SetSource(Game.studio.staffIds, notify: false);
            staff.selector.SetRoles(idBuffer);
            // Staff sitting in other slots are disabled; the staffer already in this slot stays
            // selectable so they can be picked again.
            staff.selector.SetDisabled(slots.selected.Where(x => x != slots.Get(idx)), false);

            staff.roleFilter.SetLocks(idBuffer);
            
            staff.selector.Select(idx == -1 ? null : slots.Get(idx), false);
            staff.panel.Open();
        }

        public void Clear()
        {
            slots.Clear();

            staff.panel.Close();
            RebuildReqs();
            Refresh();
        }
    }
}
