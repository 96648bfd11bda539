/*
 * Connects core loop messages to quest processing: every message except TIME_UPDATE runs all
 * active quests once while the message is held in a field. During that run, quest triggers call
 * EventFired or GetEventTarget to learn which event and entity caused it; outside a run, both
 * report nothing. Messages are matched by group, and each message type maps to at most one group.
 */
using ValdaNo.Messaging;
using UnityEngine;

namespace ValdaNo.Gameplay
{
    public class QuestManager : MonoBehaviour, IMessageSubscriber<CoreLoopMsg>
    {
        public static QuestManager I { get; private set; }

        /// <summary>
        /// Set only for the span of one ProcessActiveQuests call; null at all other times.
        /// </summary>
        private CoreLoopMsg? fired;

        private void Awake()
        {
            I = this;
            CoreLoopBus.I.Register(this);
        }

        // Quests are re-evaluated on every core loop event; triggers can ask which event is being processed.
        public void Process(CoreLoopMsg message)
        {
            // TIME_UPDATE arrives every game hour and is skipped, so TIME triggers only ever see
            // day, week, month or year changes. Nothing runs while there is no studio.
            if (message.type == CoreLoopEvents.TIME_UPDATE || Game.studio == null)
                return;

            fired = message;
            QuestSvc.I.ProcessActiveQuests();
            fired = null;
        }

        public bool EventFired(CoreLoopEventGroups group, out string entityId)
        {
            entityId = fired?.entityId;
            // entityId is filled even when the group does not match, so callers must check the
            // return value before using it.
            return fired.HasValue && GroupOf(fired.Value.type) == group;
        }

        public string GetEventTarget() => fired?.entityId;

        private static CoreLoopEventGroups? GroupOf(CoreLoopEvents type)
        {
            switch (type)
            {
                case CoreLoopEvents.TIME_UPDATE:
                case CoreLoopEvents.DAY_CHANGE:
                case CoreLoopEvents.WEEK_CHANGE:
                case CoreLoopEvents.MONTH_CHANGE:
                case CoreLoopEvents.YEAR_CHANGE:
                    return CoreLoopEventGroups.TIME;
                case CoreLoopEvents.MOVIE_STARTED:
                case CoreLoopEvents.MOVIE_RELEASED:
                case CoreLoopEvents.MOVIE_SCREENED:
                case CoreLoopEvents.MOVIE_REPORT:
                case CoreLoopEvents.MOVIE_LEGENDARY:
                case CoreLoopEvents.MOVIE_AWARD_NOMINATION:
                case CoreLoopEvents.MOVIE_AWARD_CEREMONY:
                    return CoreLoopEventGroups.MOVIE;
                case CoreLoopEvents.STAFF_HIRE:
                case CoreLoopEvents.STAFF_FIRE:
                    return CoreLoopEventGroups.STAFF;
                case CoreLoopEvents.IP_BOUGHT:
                case CoreLoopEvents.IP_SOLD:
                case CoreLoopEvents.IP_LOST:
                case CoreLoopEvents.IP_CREATED:
                case CoreLoopEvents.FRANCHISE_CREATED:
                    return CoreLoopEventGroups.FRANCHISE;
                case CoreLoopEvents.LOAN_TAKEN:
                case CoreLoopEvents.LOAN_REPAID:
                    return CoreLoopEventGroups.FINANCES;
                default:
                    return null;
            }
        }
    }
}
