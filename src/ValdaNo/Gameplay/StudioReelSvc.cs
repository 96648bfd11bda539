using System;
using System.Collections.Generic;
using UnityEngine;

namespace ValdaNo.Gameplay
{
    // The studio's reel: the dated milestones of its career (quest events, victory), for the end-of-game reel.
    public class StudioReelSvc : MonoBehaviour
    {
        [Serializable]
        public struct ReelEvent
        {
            public Date date;
            public string eventId;
            public string targetId;
        }

        public static StudioReelSvc I { get; private set; }

        /// <summary>
        /// Kept in recording order, not sorted by date.
        /// </summary>
        public List<ReelEvent> events = new();

        void Awake()
        {
            I = this;
        }

        /// <summary>
        /// targetId is optional for milestones that have no entity.
        /// </summary>
        public void RecordEvent(Date date, string eventId, string targetId = null) =>
            events.Add(new ReelEvent { date = date, eventId = eventId, targetId = targetId });
    }
}
