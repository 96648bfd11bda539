/*
 * Shows one kind of unmet research requirement, chosen by type. Set scans the list for the first
 * requirement of that kind whose open flag is false and fills the matching widget. For tech this
 * is the localisation key of its first tech; for time the two dates; for prestige or office the
 * minimum number. The object is hidden when the list is null or holds no such requirement.
 */
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Research;
using UnityEngine;

namespace ValdaNo.UI
{
    public class ResearchReqWidget : MonoBehaviour
    {
        public enum Types
        {
            TECH,
            TIME,
            PRESTIGE,
            OFFICE,
        }

        public Types type;

        public LocTextWidget text;
        public DateWidget after;
        public DateWidget before;
        public NumberWidget number;

        public void Set(List<IResearchReq> locks)
        {
            if (locks == null)
            {
                gameObject.SetActive(false);
                return;
            }

            var hasAny = false;

            // The loop stops at the first match, so later requirements of the same kind are never
            // displayed.
            for (var i = 0; i < locks.Count; i++)
            {
                var req = locks[i];

                if (type == Types.TECH && req is TechResearchReq { open: false } techReq)
                {
                    hasAny = true;

                    var technology = TechSvc.I[techReq.techs.ElementAt(0)];

                    text?.Set(
                        technology["loc-key"],
                        TechSvc.I
                    );
                    break;
                }

                if (type == Types.TIME && req is TimeResearchReq { open: false } timeReq)
                {
                    hasAny = true;

                    after?.Set(timeReq.after);
                    before?.Set(timeReq.before);
                    break;
                }

                if (type == Types.PRESTIGE && req is PrestigeResearchReq { open: false } prestigeReq)
                {
                    hasAny = true;
                    number?.Set(prestigeReq.minLevel);
                    break;
                }
                
                if (type == Types.OFFICE && req is OfficeResearchReq { open: false } officeReq)
                {
                    hasAny = true;
                    number?.Set(officeReq.minSize);
                    break;
                }
            }

            gameObject.SetActive(hasAny);
        }
    }
}
