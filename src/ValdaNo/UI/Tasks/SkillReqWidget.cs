/*
 * Shows one skill requirement: icon and title from DB.skills, current total, required level, a bar
 * from 0 to the requirement, and met or unmet markers.
 */
using ValdaNo.Data;
using UnityEngine;

namespace ValdaNo.UI
{
    public class SkillReqWidget : MonoBehaviour
    {
        public IconWidget icon;
        public LocTextWidget title;
        public NumberWidget current;
        public NumberWidget required;
        public ProgressBarWidget progress;
        public GameObject metMarker;
        public GameObject unmetMarker;

        public void Set(string skillId, float total, float levelReq, string templateId)
        {
            icon?.Set(skillId, DB.skills, DB.skills);
            title?.Set(skillId, DB.skills);
            current?.Set(total);
            required?.Set(levelReq);
            progress?.Set(0, levelReq, total);
            // A total equal to the requirement counts as met, so 5 against 5 shows the met marker.
            metMarker?.SetActive(total >= levelReq);
            unmetMarker?.SetActive(total < levelReq);
        }
    }
}
