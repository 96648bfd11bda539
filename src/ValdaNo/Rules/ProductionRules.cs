/*
 * Moves a player movie through its production lifecycle as a set of static steps.
 * InitializeNewMovie sets dates, phase times and the budget. Pre-production, screenwriting and
 * filming each create a task. Distribution fills the market lists and starts its task. Release
 * computes audience, critics, box office and prestige before the theatrical run begins.
 * ProcessMovieReleases is the daily entry point: it releases pre-release movies and closes
 * theatrical runs once their dates are reached. All state sits on the PlayerMovie, the studio and
 * singleton services, and each step reads fields set by earlier ones, such as the talent cost
 * computed by ComputeProdBudget.
 */
using System.Linq;
using System.Text;
using ValdaNo.Accounting;
using ValdaNo.Data;
using ValdaNo.Entities;
using ValdaNo.Messaging;
using ValdaNo.Research;
using ValdaNo.Services;
using ValdaNo.Tasks;
using ValdaNo.UI;

using UnityEngine;

namespace ValdaNo.Rules
{
    public static class ProductionRules
    {
        /// <summary>
        /// Shared buffer that Log clears and refills on every call, so its content lasts only until
        /// the next Log call.
        /// </summary>
        private static readonly StringBuilder log = new StringBuilder();
        
        #region Daily
        
        public static void ProcessMovieReleases()
        {
            // The ToList snapshot keeps the loop over a fixed set while ReleaseMovie changes each
            // movie's state.
            foreach(PlayerMovie movie in Game.studio.Movies(MovieStates.PRE_RELEASE).ToList())
            {
                // Date.MinValue marks an unset release date, and such movies stay in pre-release.
                // Comparing with <= means a date that passed on an earlier day is still caught.
                if (movie.releaseDate != Date.MinValue &&
                    movie.releaseDate <= Game.time.current)
                {
                    ReleaseMovie(movie);
                }
            }

            // This loop runs after the release loop, so a movie released this same day is already
            // in THEATER_RUN and is checked here too.
            foreach (PlayerMovie movie in Game.studio.Movies(MovieStates.THEATER_RUN).ToList())
            {
                if (movie.endTheatricalDate != Date.MinValue &&
                    movie.endTheatricalDate <= Game.time.current)
                {
                    TheatricalRunCompleted(movie);
                }
            }
        }
        
        #endregion
        

        #region Data
        

        /// <summary>
        /// Fills three budget fields. The base cost sums the four phase task costs with modifiers
        /// ignored, and the mod cost sums the same four phases with modifiers applied. If each
        /// phase costs 10, 20, 30 and 40, the base is 100. With no size set, both task costs stay
        /// 0, but the talent cost is still computed.
        /// </summary>
        public static void ComputeProdBudget(PlayerMovie movie)
        {
            // base cost
            movie.productionTaskCostBase = 0;
            if (movie.size.IsFilled())
            {
                movie.productionTaskCostBase += TaskSvc.GetCost("task-pre-prod", movie, ignoreMods: true);
                movie.productionTaskCostBase += TaskSvc.GetCost("task-screenwriting", movie, ignoreMods: true);
                movie.productionTaskCostBase += TaskSvc.GetCost("task-filming", movie, ignoreMods: true);
                movie.productionTaskCostBase += TaskSvc.GetCost("task-post-prod", movie, ignoreMods: true);
            }

            // with mods
            movie.productionTaskCostMod = 0;
            
            // Same four phases as above, now with modifiers, so the gap between
            // productionTaskCostMod and productionTaskCostBase is the total modifier effect.
            if (movie.size.IsFilled())
            {
                movie.productionTaskCostMod += TaskSvc.GetCost("task-pre-prod", movie, false);
                movie.productionTaskCostMod += TaskSvc.GetCost("task-screenwriting", movie, false);
                movie.productionTaskCostMod += TaskSvc.GetCost("task-filming", movie, false);
                movie.productionTaskCostMod += TaskSvc.GetCost("task-post-prod", movie, false);
            }

            // talent
            movie.productionTalentCost = movie.director.leadCost;
            movie.productionTalentCost += movie.actorLead.leadCost;
            movie.productionTalentCost += movie.actorSupp.suppCost;
        }
        
        /// <summary>
        /// Production time is the sum of the four phase durations only. Distribution and theatrical
        /// times are not part of it.
        /// </summary>
        public static Duration ComputeDuration(PlayerMovie movie)
        {
            if (!movie.size.IsFilled())
            {
                // Without a size, the phase durations are not computed and the zero-value Duration
                // is returned.
                return default(Duration);
            }
            
            return 
                TaskSvc.GetDuration("task-pre-prod", movie) +
                TaskSvc.GetDuration("task-screenwriting", movie) + 
                TaskSvc.GetDuration("task-filming", movie) + 
                TaskSvc.GetDuration("task-post-prod", movie);
        }
        
        #endregion
        
        #region Events

        public static void InitializeNewMovie(PlayerMovie movie, Date creationDate)
        {
            movie.creationDate = creationDate;
            // Both times come from the "production" rules entry and are passed as the second
            // Duration argument, with 0 as the first.
            movie.distributionTime = new Duration(0, (int)DB.rules["production"]["distribution-time"]);
            movie.theatricalTime = new Duration(0, (int)DB.rules["production"]["theatrical-time"]);
            // The budget must be set here because StartPreProd debits productionTalentCost.
            ComputeProdBudget(movie);
            // Registration is skipped when MoviesSvc is absent, but the publish below is not
            // guarded this way.
            MoviesSvc.I?.RegisterPlayerMovie(movie);
            CoreLoopBus.I.Publish(new CoreLoopMsg(CoreLoopEvents.MOVIE_STARTED, movie.id));
        }
        

        public static void StartPreProd(PlayerMovie movie)
        {
            Log(movie,"Starting pre-production");
            // The full talent cost is charged to the production book's Production account as soon
            // as pre-production starts.
            movie.books["production"][GlobalAccounts.Production].Debit(movie.productionTalentCost);
            TaskSvc.I.Create("task-pre-prod", movie.producerIds, movie.id);
            World.I.RewardNewTopicsUse(movie.id);
            World.I.RecordTopicUse(movie.theme);
            World.I.RecordTopicUse(movie.genre01);
            World.I.RecordTopicUse(movie.genre02);
        }

        /// <remarks>Logged</remarks>
        public static void StartProduction(PlayerMovie movie)
        {
            Log(movie,"Starting screenwriting");
            TaskSvc.I.Create("task-screenwriting", movie.producerIds, movie.id);
        }

        /// <remarks>Logged</remarks>
        public static void StartFilming(PlayerMovie movie)
        {
            Log(movie,"Starting filming");
            TaskSvc.I.Create("task-filming", movie.producerIds, movie.id);
        }

        /// <remarks>Logged</remarks>
        public static void StartDistribution(PlayerMovie movie, string templateId)
        {
            // The template's "markets" and "self-promotion" nodes fill the movie's market lists.
            // Marketing data and targets are set before the task is created, and the task goes to
            // the distribution staff, not the producers.
            Log(movie,"Starting distribution search");
            movie.state = MovieStates.DISTRIBUTION;
            TaskTemplate task = TaskSvc.I.Template(templateId);
            movie.markets.ForceFill(task.root["markets"]);
            movie.marketsSelf.ForceFill(task.root["self-promotion"]);
            MarketingSvc.I.InitializeData(movie);
            MarketingSvc.I.ComputeTargets(movie);
            TaskSvc.I.Create(templateId, movie.distributionStaffIds, movie.id);
        }

        public static void Start3rdPartyPromotion(PlayerMovie movie)
        {
            Log(movie,"Starting 3rd party distribution");
            // Each third-party market gets its computed reach stored under "market-reach" in that
            // market's register.
            foreach (string market in movie.markets)
            {
                movie.GetRegister(market)["market-reach"] = MarketingSvc.I.Compute3rdPartyReach(movie, market);
            }
        }

        /// <remarks>Logged</remarks>
        public static void StartSelfPromotion(PlayerMovie movie)
        {
            Log(movie,"Starting self distribution");

            // Each campaign's cost is debited from the domestic book's Marketing account before
            // the self-promotion reach is computed.
            foreach (string task in movie.marketCampaigns)
            {
                movie.books["domestic"][RegionAccounts.Marketing].Debit(
                    TaskSvc.GetCost(task, movie.id));
            }
            
            foreach (string selfMarket in movie.marketsSelf)
            {
                movie.GetRegister(selfMarket)["market-reach"] = MarketingSvc.I.ComputeSelfReach(movie, selfMarket);
            }
        }

        /// <remarks>Logged</remarks>
        public static void ReleaseMovie(PlayerMovie movie)
        {
            // StartRelease runs first so that scores and box office exist before the franchise
            // checks and the review screen. Both follow-up tasks are created with no staff.
            Log(movie,"Releasing");
            StartRelease(movie);
            FranchiseSvc.I.CheckScoreReqs(movie.id);
            FranchiseSvc.I.UpdateFranchiseTimeout(movie.id);
            InGameUiManager.I.OpenReview(movie);
            TaskSvc.I.Create("task-theatrical-run", null, movie.id);
            TaskSvc.I.Create("distribution", null, movie.id);
            CoreLoopBus.I.Publish(new CoreLoopMsg(CoreLoopEvents.MOVIE_RELEASED, movie.id));
        }
        #endregion
        
        
        /// <summary>
        /// Writes one line in the form "[PROD] [iso date] [movie id] message" to the Unity log.
        /// </summary>
        private static void Log(PlayerMovie movie, string msg)
        {
            log.Clear();
            log.Append("[PROD] ");
            log.Append($"[{GameTimeSvc.I.current.ToString(DateFormat.Iso)}] ");
            log.Append($"[{movie.id}] ");
            log.Append(msg);
            Debug.Log(log);
        }

        /// <summary>
        /// Sets THEATER_RUN before computing the release results. Audience, critics, box office,
        /// prestige and performance are computed in that order. Only the two genres gain topic
        /// fatigue, not the theme, and the step ends by letting the studio discover trends.
        /// </summary>
        public static void StartRelease(PlayerMovie movie)
        {
            movie.state = MovieStates.THEATER_RUN;
            MarketsSvc.I.ComputeAudience(movie);
            MarketsSvc.I.ComputeCritics(movie);
            MarketsSvc.I.ComputeBoxOffice(movie);
            ScoreSvc.I.ComputeMoviePrestige(movie);
            PerfSvc.I.ComputeMoviePerformance(movie);
            FranchiseSvc.I.UpdateFranchiseFatigue(movie);
            FranchiseSvc.I.UpdateFranchisePopularity(movie);
            World.I.IncreaseTopicFatigue(movie.genre01);
            World.I.IncreaseTopicFatigue(movie.genre02);
            TrendsSvc.I.DiscoverGenres();
            TrendsSvc.I.DiscoverThemes();
        }

        /// <summary>
        /// Moves the movie to ANCILLARY and adds to the studio the prestige that
        /// ComputeMoviePrestige stored at release.
        /// </summary>
        public static void TheatricalRunCompleted(PlayerMovie movie)
        {
            movie.state = MovieStates.ANCILLARY;
            CoreLoopBus.I.Publish(new CoreLoopMsg(CoreLoopEvents.MOVIE_SCREENED, movie.id));
            InGameUiManager.I.OpenBoxOffice(movie);

            Game.studio.prestige += movie.prestige;
        }
        
    }
}
