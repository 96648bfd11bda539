/*
 * Highlights the first step in an ordered list whose checks do not all pass. Refresh moves the
 * highlight by hiding the old step's marks and showing the new one's. Reboot hides them and clears
 * the index. Both run on their own only while Game.isInGame holds.
 */
using System.Collections.Generic;
using System.Linq;
using ValdaNo;
using UnityEngine;

namespace WelraNix.PlayerTrail
{
    public class TrailMap : MonoBehaviour
    {
        public bool             rebootOnEnable = true;
        public bool             refreshOnUpdate;
        public bool             reversible = true;
        public List<TrailStep>  steps;

        /// <summary>
        /// Index of the highlighted step, or -1 when none is: either before the first Refresh or
        /// once every step passes.
        /// </summary>
        private int currentIdx = -1;

        private void OnEnable()
        {
            if (!Game.isInGame || !rebootOnEnable)
                return;

            Reboot();
        }

        private void Update()
        {
            if (!Game.isInGame || !refreshOnUpdate)
                return;
            
            Refresh();
        }

        public void Refresh()
        {
            // When not reversible, the search starts at the current step, so a passed step that
            // fails again is ignored. For example, at step 2 a failing step 0 stays hidden.
            var startIdx = reversible ? 0 : currentIdx;
            if (startIdx == -1) startIdx = 0;
            var idx = FindFirstInvalid(startIdx);
            if (idx == currentIdx) return;
                
            if (currentIdx != -1)
                steps[currentIdx].visuals.ForEach(v => v.Show(false));
                
            currentIdx = idx;
                
            if (currentIdx != -1)
                steps[currentIdx].visuals.ForEach(v => v.Show(true));
        }

        private int FindFirstInvalid(int startIdx)
        {
            for (int stepIdx = startIdx; stepIdx < steps.Count; stepIdx++)
            {
                // The non-short-circuit & runs every check's Evaluate, even after one fails.
                if (!steps[stepIdx].requirements.Aggregate(true, (v, check) => v & check.Evaluate()))
                    return stepIdx;
            }
            return -1;
        }

        public void Reboot()
        {
            if (currentIdx != -1)
                steps[currentIdx].visuals.ForEach(m => m.Show(false));
            
            currentIdx = -1;
        }
    }

    public abstract class TrailCheck : MonoBehaviour
    {
        public abstract bool Evaluate();
    }

    public abstract class TrailMark : MonoBehaviour
    {
        public abstract void Show(bool state);
    }

    public class TrailStep : MonoBehaviour
    {
        public List<TrailCheck>     requirements;
        public List<TrailMark>      visuals;
    }
}
