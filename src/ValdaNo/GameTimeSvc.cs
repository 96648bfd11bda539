/*
 * Turns real frame time into whole game hours at the chosen speed and carries the leftover
 * fraction across frames. Each whole hour steps the date, then publishes TIME_UPDATE followed by
 * whichever day, week, month and year changes that hour caused, in that order. The player's speed
 * and a set of UI pause sources can each stop the clock. deltaHours is 1 after a tick until the
 * next Update or Ping clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using ValdaNo.Data;
using ValdaNo.Messaging;

namespace ValdaNo
{
    // The game clock: advances whole hours while in game and unpaused, publishing the time events on CoreLoopBus.
    public class GameTimeSvc : MonoBehaviour
    {
        public enum Speed { PAUSE, NORMAL, FAST, FASTER }

        public static GameTimeSvc I { get; private set; }

        public Date current;
        /// <summary>
        /// Game hours per real second, indexed by Speed's ordinal, so it needs one entry per Speed
        /// value; the PAUSE entry is never used because Update returns early.
        /// </summary>
        public List<float> hoursPerSecond = new() { 0, 12, 36, 96 };

        public Speed playerSpeed { get; private set; }
        public float deltaHours { get; private set; }

        /// <summary>
        /// The speed that unpausing restores; SetPlayerSpeed never stores PAUSE here.
        /// </summary>
        Speed resumeSpeed = Speed.NORMAL;
        readonly HashSet<object> uiPauses = new();
        float pendingHours;
        int? startYear, endYear;

        /// <summary>
        /// Setting the start year also moves the new game's start date to January of that year;
        /// unset years come from the industry's data.
        /// </summary>
        public int startGameYear { get => startYear ?? DB.industries[World.I.industryId]["start-year"]; set { startYear = value; Game.newGameStartTime = new Date(value, 1); } }
        public int endGameYear { get => endYear ?? DB.industries[World.I.industryId]["end-year"]; set => endYear = value; }

        void Awake() => I = this;

        public void SetDate(Date date)
        {
            current = date;
            // Drops the partial hour so that frames before the jump cannot add an extra tick after
            // it.
            pendingHours = 0;
        }

        public void SetPlayerSpeed(Speed speed)
        {
            if (speed != Speed.PAUSE)
                resumeSpeed = speed;
            playerSpeed = speed;
            CoreLoopBus.I.Publish(new CoreLoopMsg(CoreLoopEvents.SPEED_CHANGE));
        }

        public void TogglePlayerPause(bool paused) => SetPlayerSpeed(paused ? Speed.PAUSE : resumeSpeed);

        /// <summary>
        /// Pause sources are kept as a set: adding the same source twice needs only one removal,
        /// and the clock runs only when no source remains.
        /// </summary>
        public void ToggleUiPause(bool paused, object source)
        {
            if (paused)
                uiPauses.Add(source);
            else
                uiPauses.Remove(source);
        }

        public void Ping()
        {
            // Lets subscribers refresh without time passing: they receive TIME_UPDATE while
            // deltaHours is 0.
            deltaHours = 0;
            CoreLoopBus.I.Publish(new CoreLoopMsg(CoreLoopEvents.TIME_UPDATE));
        }

        void Update()
        {
            deltaHours = 0;
            if (!Game.isInGame || Game.isPaused || playerSpeed == Speed.PAUSE || uiPauses.Count > 0)
                return;

            pendingHours += Time.deltaTime * hoursPerSecond[(int)playerSpeed];
            // At FASTER (96 h/s), a 0.05 s frame adds 4.8 hours: four ticks run this frame and 0.8
            // carries over to the next.
            while (pendingHours >= 1)
            {
                pendingHours -= 1;
                Tick();
            }
        }

        void Tick()
        {
            var previous = current;
            current = current.AddHours(1);
            deltaHours = 1;

            Publish(CoreLoopEvents.TIME_UPDATE, true);
            // Day changes compare whole TotalDays, while the larger units compare calendar fields;
            // smaller units are always published before larger ones within the same hour.
            Publish(CoreLoopEvents.DAY_CHANGE, (int)current.TotalDays != (int)previous.TotalDays);
            Publish(CoreLoopEvents.WEEK_CHANGE, current.Week != previous.Week);
            Publish(CoreLoopEvents.MONTH_CHANGE, current.Month != previous.Month);
            Publish(CoreLoopEvents.YEAR_CHANGE, current.Year != previous.Year);
        }

        static void Publish(CoreLoopEvents type, bool changed)
        {
            if (changed)
                CoreLoopBus.I.Publish(new CoreLoopMsg(type));
        }
    }
}
