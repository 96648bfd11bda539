/*
 * Turns game messages into analytics custom events recorded through DataCollectionSvc. It
 * subscribes to three message buses on Start. Window open and close messages are paired through a
 * timestamp dictionary to measure time spent in a window, month changes produce a studio progress
 * snapshot, and each screened movie produces a release report. Every event is built as a parameter
 * map on CustomEvent and recorded at once, so its values reflect game state at the moment the
 * message arrives.
 */
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Data;
using ValdaNo.Extensions;
using ValdaNo.Messaging;
using UnityEngine;
using Unity.Services.Analytics;
using ValdaNo.UI;

namespace ValdaNo.Services
{
    public class DataCollectionManager : MonoBehaviour, IMessageSubscriber<DcEventMsg>, IMessageSubscriber<CoreLoopMsg>, IMessageSubscriber<Messages>
    {
        /// <summary>
        /// Open time of each UI window, keyed by the message entityId and measured in real seconds
        /// since startup; an entry lives from an open message until the matching close.
        /// </summary>
        private readonly Dictionary<string, float> uiWindowsTs = new Dictionary<string, float>();

        /// <summary>
        /// The Process overloads receive nothing until these registrations have run.
        /// </summary>
        private void Start()
        {
            DcEventBus.I.Register(this);
            CoreLoopBus.I.Register(this);
            GameStateBus.I.Register(this);
        }

        public void Process(DcEventMsg message)
        {
            switch (message.type)
            {
                case DcEvents.UI_WINDOW_OPEN:
                    // Real time is used, so the measured duration keeps counting while game time
                    // is paused or scaled.
                    uiWindowsTs.ForceAdd(message.entityId, Time.realtimeSinceStartup);
                    return;

                case DcEvents.UI_WINDOW_CLOSE:
                    RegisterUiWindowDisable(message);
                    return;
            }
        }

        public void Process(CoreLoopMsg message)
        {
            switch(message.type)
            {
                case CoreLoopEvents.MONTH_CHANGE:
                    RegisterProgress();
                    return;

                case CoreLoopEvents.MOVIE_SCREENED:
                    RegisterRelease(message.entityId);
                    return;
            }
        }

        private void RegisterRelease(string movieId)
        {
            // The cast expects the screened id to belong to a player movie; null string fields are
            // sent as empty strings, so every text parameter is present.
            var movie = (PlayerMovie)MoviesSvc.I[movieId];
            var e = new CustomEvent("E_MOVIE_RELEASE");
            e["P_INDUSTRY"] = Game.world.industryId ?? "";
            e["P_DATE"] = GameTimeSvc.I.current.ToString(DateFormat.Iso);
            e["P_FRANCHISE"] = movie.franchise ?? "";
            e["P_SIZE"] = movie.size ?? "";
            e["P_THEME"] = movie.theme ?? "";
            e["P_GENRE01"] = movie.genre01 ?? "";
            e["P_GENRE02"] = movie.genre02 ?? "";
            e["P_RATING"] = movie.rating ?? "";
            e["P_DIRECTOR"] = movie.directorId ?? "";
            e["P_LEAD"] = movie.actorLeadId ?? "";
            e["P_SUPP"] = movie.actorSuppId ?? "";
            e["P_PLANNING"] = movie.planning.ToString();
            // Lists are flattened into space-separated text with a trailing space, for example
            // features a and b become "a b ".
            e["P_FEATURES"] = movie.featureIds.Aggregate("", (p, m) => p + m + " ");
            e["P_DISTRIB_ALL"] = movie.markets.Aggregate("", (p, m) => p + m + " ");
            e["P_DISTRIB_SELF"] = movie.marketsSelf.Aggregate("", (p, m) => p + m + " ");
            e["P_AUDIENCE"] = movie.audienceScore;
            e["P_CRITICS"] = movie.criticsScore;
            e["P_BO_TOTAL"] = movie.totalBoxOffice;
            // Profit is the TotalProfit line of a full audit of the movie at the current game
            // date.
            e["P_PROFIT"] = FinancialAuditor.AuditMovie(movie, GameTimeSvc.I.current).items[AuditLines.TotalProfit];
            DataCollectionSvc.I.RecordEvent(e);
        }

        private void RegisterProgress()
        {
            var e = new CustomEvent("E_PROGRESS");
            e["P_INDUSTRY"] = Game.world.industryId;
            e["P_DATE"] = GameTimeSvc.I.current.ToString(DateFormat.Iso);
            e["P_CASH"] = Game.studio.cash;
            e["P_PRESTIGE"] = Game.studio.prestige;
            e["P_RP"] = Game.studio.researchPoints;
            // Movies are counted by size label and by the collector, cult and classic tags; a
            // movie with several tags is counted under each of them.
            e["P_MOVIE_COUNT_S"] = Game.studio.movies.Count(m => m.size == "small");
            e["P_MOVIE_COUNT_M"] = Game.studio.movies.Count(m => m.size == "medium");
            e["P_MOVIE_COUNT_L"] = Game.studio.movies.Count(m => m.size == "large");
            e["P_MOVIE_COUNT_B"] = Game.studio.movies.Count(m => m.size == "blockbuster");
            e["P_MOVIE_COUNT_HE_COLLECTOR"] = Game.studio.movies.Count(m => m.tags.Contains("collector"));
            e["P_MOVIE_COUNT_HE_CULT"] = Game.studio.movies.Count(m => m.tags.Contains("cult"));
            e["P_MOVIE_COUNT_HE_CLASSIC"] = Game.studio.movies.Count(m => m.tags.Contains("classic"));
            e["P_FRANCHISE_COUNT"] = Game.studio.franchises.Count;
            e["P_TECHS_COUNT"] = Game.studio.techIds.Count;
            // Staff are looked up by id and counted by seniority; a staff whose seniority is none
            // of the four labels is not counted.
            e["P_STAFF_J"] = Game.studio.staffIds.Count(id => StaffSvc.I[id].seniorityId == "junior");
            e["P_STAFF_M"] = Game.studio.staffIds.Count(id => StaffSvc.I[id].seniorityId == "medior");
            e["P_STAFF_S"] = Game.studio.staffIds.Count(id => StaffSvc.I[id].seniorityId == "senior");
            e["P_STAFF_E"] = Game.studio.staffIds.Count(id => StaffSvc.I[id].seniorityId == "executive");
            e["P_DEAL_HE"] = Game.studio.homeEntDealId.IsFilled();
            DataCollectionSvc.I.RecordEvent(e);
        }

        public void Process(Messages message)
        {
        }

        private void RegisterUiWindowDisable(DcEventMsg message)
        {
            // A close with no recorded open sends nothing, for example when the window was opened
            // before this component registered.
            if (!uiWindowsTs.TryGetValue(message.entityId, out var ts))
                return;

            var e = new CustomEvent("E_UI_WINDOW");
            e["P_INDUSTRY"] = Game.world?.industryId ?? "";
            e["P_NAME"] = message.entityId ?? "";
            // Example: a window opened at 12.5 s and closed at 20 s gives 7.5 s spent.
            e["P_TIME_SPENT"] = Time.realtimeSinceStartup - ts;
            DataCollectionSvc.I.RecordEvent(e);
            // Removing the entry makes a second close for the same window send nothing until it is
            // opened again.
            uiWindowsTs.Remove(message.entityId);
        }
    }
}
