/*
 * Drives the daily and monthly upkeep from CoreLoopBus events, and only while a game is in
 * progress. Each DAY_CHANGE runs the GameLifecycleRules steps, then award checks, movie releases
 * and talent participation for post-release movies. Each MONTH_CHANGE updates the studio's scores,
 * then re-sorts the ancillary catalogs and computes home-entertainment revenue.
 */
using UnityEngine;
using ValdaNo.Messaging;

namespace ValdaNo.Rules
{
    // Runs the studio's upkeep (GameLifecycleRules) on the time events.
    public class GameLifecycleManager : MonoBehaviour, IMessageSubscriber<CoreLoopMsg>
    {
        /// <summary>
        /// Registers in Start rather than Awake, so the bus's own Awake has already set
        /// CoreLoopBus.I.
        /// </summary>
        private void Start()
        {
            CoreLoopBus.I.Register(this);
        }

        public void Process(CoreLoopMsg message)
        {
            if (!Game.isInGame)
                return;

            // The steps run in this order every day: loss and victory are checked after the
            // decays, and participation is computed after ProcessMovieReleases has run.
            if (message.type == CoreLoopEvents.DAY_CHANGE)
            {
                GameLifecycleRules.DecayStaffCandidatesTimeout();
                GameLifecycleRules.ProcessStaffCrisis();
                GameLifecycleRules.DecayAncillaryOffersTimeout();
                GameLifecycleRules.DecayCurrentAncillaryDeals();
                GameLifecycleRules.DecayFranchiseFatigue();
                GameLifecycleRules.DecayFranchiseTimeout();
                GameLifecycleRules.DecayStudioPrestige();
                GameLifecycleRules.ProcessLossConditions();
                GameLifecycleRules.ProcessVictoryConditions();
                Services.AwardsSvc.I.CheckForNominations();
                Services.AwardsSvc.I.CheckForCeremonies();
                ProductionRules.ProcessMovieReleases();
                foreach (PlayerMovie movie in Game.studio.Movies(MovieStates.POST_RELEASE))
                    Research.TalentsSvc.I.ComputeParticipation(movie);
            }

            if (message.type == CoreLoopEvents.MONTH_CHANGE)
            {
                // Scores are updated first; revenue is computed only for movies in the
                // home-entertainment catalog after sorting and legendary status are done.
                CompanyRules.UpdateScore();
                Services.AncillariesSvc.I.SortMoviesIntoCatalogs();
                Services.AncillariesSvc.I.AssignLegendaryStatus();
                foreach (PlayerMovie movie in Services.AncillariesSvc.I.GetHomeEntCatalog())
                    Services.AncillariesSvc.I.ComputeHomeEntRevenue(movie);
            }
        }
    }
}
