/*
 * Listens on the core loop bus and advances trends on a month change, but only while in game and
 * only in the first month of each advance period.
 */
using ValdaNo.Data;
using ValdaNo.Messaging;
using ValdaNo.Services;

using UnityEngine;

namespace ValdaNo.Rules
{
    public class TrendsManager : MonoBehaviour, IMessageSubscriber<CoreLoopMsg>
    {
        private void Start()
        {
            CoreLoopBus.I.Register(this);
        }

        public void Process(CoreLoopMsg message)
        {
            if (Game.isInGame && message.type == CoreLoopEvents.MONTH_CHANGE)
            {
                ProcessTrendsChange();
            }
        }

        private void ProcessTrendsChange()
        {
            Date date = Game.time.current;
            // Months are 1-based, so with an "advance-period" of 6 the trends advance in months 1
            // and 7.
            if ((date.Month - 1) % (int)DB.trends["advance-period"] != 0)
            {
                return;
            }

            TrendsSvc.I.Advance();
        }
    }
}
