using System.Collections.Generic;

namespace ValdaNo.UI
{
    // Raised while any window or panel is between its opened and closed states.
    public static class GuiFlags
    {
        /// <summary>
        /// Keyed by owner, so repeated locks from one owner count once and a single unlock releases
        /// them.
        /// </summary>
        private static readonly HashSet<object> transitionLocks = new();

        public static bool isInTransition => transitionLocks.Count > 0;

        public static void SetTransitionLock(object owner, bool locked)
        {
            if (locked) transitionLocks.Add(owner);
            else transitionLocks.Remove(owner);
        }
    }
}
