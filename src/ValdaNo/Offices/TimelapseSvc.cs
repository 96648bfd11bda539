using UnityEngine;
using ValdaNo.Messaging;

namespace ValdaNo.Offices
{
    // The office's seasonal look: its weight grows from seasonWeight to full over blendDays of game time.
    public class TimelapseSvc : MonoBehaviour, IMessageSubscriber<CoreLoopMsg>
    {
        /// <summary>
        /// Static, so every instance shares one weight.
        /// </summary>
        public static float seasonWeight;

        public int blendDays = 28;

        void Awake() => CoreLoopBus.I.Register(this);

        public void Process(CoreLoopMsg message)
        {
            // Each day adds 1/blendDays, capped at 1. With 28 days, a weight of 0 reaches full
            // after 28 days.
            if (message.type == CoreLoopEvents.DAY_CHANGE)
                seasonWeight = Mathf.Min(1f, seasonWeight + 1f / blendDays);
        }
    }
}
