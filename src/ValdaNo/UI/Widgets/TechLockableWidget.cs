using System.Collections.Generic;
using System.Linq;
using ValdaNo.Data;
using ValdaNo.Research;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    /// <summary>
    ///  Mostly hooked into other systems to turn off/on stuff based on tech unlock,
    ///  except for time reqs which require the components to refresh when clicked.
    /// </summary>
    public class TechLockableWidget : MonoBehaviour
    {
        private readonly List<IResearchReq>         results           = new List<IResearchReq>();

        public bool         isLocked  { get; private set; }
        
        // If lock, mark that as the state, otherwise look at req
        public bool anyLock = true;
        public bool timeLock;
        public Selectable selectable;
        // These work opposite to each other 
        public List<RectTransform>                 lockedVisuals = new List<RectTransform>();
        public List<RectTransform>                 unlockedVisuals = new List<RectTransform>();

        public bool CheckForLock(string id, bool forceUnlock = false, ITechScope scope = null)
        {
            // An unlock, or forceUnlock, always wins. With forceUnlock set the tech service is
            // never asked.
            if (forceUnlock || TechSvc.I.IsUnlocked(id, scope)) return SetLocked(false);
            // With anyLock set, any missing unlock locks the widget, and the individual reqs are
            // never inspected.
            if (anyLock) return SetLocked(true);

            TechSvc.I.GetLocks(id, results, scope);
            // Otherwise only an unopened time req locks, and only when timeLock is set. Any other
            // unmet req leaves the widget unlocked.
            if (results.Any(l => timeLock && l is TimeResearchReq t && !t.open)) return SetLocked(true);
            return SetLocked(false);
        }
    
        /// <summary>
        /// Both visual lists are rewritten on every call, so the last call decides what is shown.
        /// </summary>
        private bool SetLocked(bool locked)
        {
            isLocked = locked;
            if (selectable != null) selectable.interactable = !locked;
            foreach (var v in lockedVisuals) v.gameObject.SetActive(locked);
            foreach (var v in unlockedVisuals) v.gameObject.SetActive(!locked);
            return locked;
        }
    }
}
