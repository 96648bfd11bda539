/*
 * Advances running tasks on core-loop messages. Each time update adds elapsed game hours to
 * started, unsuspended tasks, firing START on the first tick and COMPLETE once elapsed passes
 * duration; a later tick, with no window stacked, sends CHAIN and unregisters the task. Day and
 * month changes forward UPDATE_DAY and UPDATE_MONTH.
 */
using ValdaNo.Messaging;
using ValdaNo.Tasks;
using ValdaNo.UI;
using System.Collections.Generic;
using Unity.Profiling;
using UnityEngine;

namespace ValdaNo.Tasks
{
    public class TaskManager : MonoBehaviour, IMessageSubscriber<CoreLoopMsg>
    {
        /// <summary>
        /// Finished tasks are collected here, then chained and unregistered after the loop over
        /// Game.studio.tasks.
        /// </summary>
        private readonly List<RunningTask> toRemove = new ();
        private static readonly ProfilerMarker mTimeUpdate = new ("TaskManager.GameTimeUpdate");

        private void GameTimeUpdate()
        {
            if (Game.studio == null || GameTimeSvc.I.deltaHours == 0)
            {
                return;
            }

            foreach (RunningTask task in Game.studio.tasks)
            {
                if (!task.suspended && task.isStarted)
                {
                    // Elapsed is zero only before the first delta is added, so START fires once.
                    if (task.elapsed == 0)
                    {
                        TaskSvc.Run(task, TaskEvents.START);
                    }

                    task.elapsed += GameTimeSvc.I.deltaHours;

                    // Strictly greater: duration 10 with 4-hour ticks gives 4, 8, 12, completing
                    // on the third tick; the break then skips the remaining tasks this tick.
                    if (task.elapsed > task.duration && !task.done)
                    {
                        task.done = true;
                        TaskSvc.Run(task, TaskEvents.COMPLETE);
                        break;
                    }

                    // Removal waits until no window is stacked.
                    if (task.done && !WindowStacker.I.isInStack)
                        toRemove.Add(task);
                }
            }

            foreach (RunningTask task in toRemove)
            {
                TaskSvc.Run(task, TaskEvents.CHAIN);
                TaskSvc.UnregisterTask(task);
            }

            toRemove.Clear();
        }

        private void TaskUpdate(TaskEvents e)
        {
            foreach (RunningTask task in Game.studio.tasks)
            {
                if (!task.suspended && task.isStarted)
                {
                    TaskSvc.Run(task, e);
                }
            }
        }

        public void Process(CoreLoopMsg message)
        {
            if (message.type == CoreLoopEvents.TIME_UPDATE)
            {
                using (mTimeUpdate.Auto())
                {
                    GameTimeUpdate();
                }
            }

            if (message.type == CoreLoopEvents.DAY_CHANGE)
            {
                TaskUpdate(TaskEvents.UPDATE_DAY);
            }

            if (message.type == CoreLoopEvents.MONTH_CHANGE)
            {
                TaskUpdate(TaskEvents.UPDATE_MONTH);
            }
        }
    }
}
