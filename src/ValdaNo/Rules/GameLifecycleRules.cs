/*
 * Static game-flow steps that read and change the shared game state (Game, World, Studio) through
 * singleton services. They cover new-game setup, loss and victory checks, and periodic decays of
 * staff candidates, home entertainment offers and deals, franchises and studio prestige. Each
 * public method works on the current global state and can be called on its own.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ValdaNo.Data;
using WelraNix.Incidents;
using ValdaNo.Gameplay;
using ValdaNo.UI;

namespace ValdaNo.Rules
{
    public static class GameLifecycleRules
    {
        static readonly List<string> idBuffer = new List<string>();


        public static void SetupNewGame()
        {


            // Difficulty settings are looked up once and handed to the services that take them.
            DifficultySetting diff = DB.difficulties[World.I.difficultyId];

            // The game date is set before any service runs its new-game setup.
            GameTimeSvc.I.SetDate(Studio.I.startDate);
            IncidentManager.I.NewGameSetup();
            FinanceSvc.I.NewGameSetup(diff);
            Research.TechSvc.I.NewGameSetup(diff);
            TrendsSvc.I.NewGameSetup();
            QuestSvc.I.NewGameSetup();

            // The company score is recomputed last, after every service has been set up.
            CompanyRules.UpdateScore();
        }



        public static void ProcessLossConditions()
        {
            //bankrupcy
            if (IsBankrupt(Game.studio) && Game.state.subState != GameStateManager.InGameSubStates.Bankruptcy)
            {
                Game.state.subState = GameStateManager.InGameSubStates.Bankruptcy;
                InGameUiManager.I.OpenBankruptcyScreen();
            }

            // Returning to positive cash leaves the bankruptcy substate and resets the financials
            // window to its default mode.
            if (!IsBankrupt(Game.studio) && Game.state.subState == GameStateManager.InGameSubStates.Bankruptcy)
            {
                Game.state.subState = GameStateManager.InGameSubStates.None;
                InGameUiManager.I.financials.SetMode(UI.FinancialsWindow.Modes.Default);
            }

            
            
            
        }

        /// <summary>
        /// Fires once the current year reaches endGameYear; excluding Sandbox stops it from firing
        /// while the game state is Sandbox, which is the state the win starts.
        /// </summary>
        public static void ProcessVictoryConditions()
        {
            //checks for time win condition
            if (Game.time.current.Year >= GameTimeSvc.I.endGameYear &&
                Game.state.state != GameStateManager.GameState.Sandbox)
            {

                TriggerGameWin();
            }
        }

        /// <summary>
        /// Records the victory in the studio reel, switches to sandbox play, pauses time for the
        /// player and shows the victory screen.
        /// </summary>
        public static void TriggerGameWin()
        {
            StudioReelSvc.I.RecordEvent(Game.time.current,"victory");
            Game.state.StartSandbox();
            GameTimeSvc.I.TogglePlayerPause(true);
            InGameUiManager.I.OpenVictoryScreen();
        }

        static bool IsBankrupt(Studio company)
        {
            // Zero cash counts as bankrupt, not only negative cash.
            return company.cash <= 0.0f;
        }

        /// <summary>
        /// Each call lowers the timeout of every staff entry the studio does not employ by
        /// "candidate-daily-decay". Once a timeout reaches zero or below, that id is dropped from
        /// the studio's candidate list.
        /// </summary>
        public static void DecayStaffCandidatesTimeout()
        {
            for (int i = Game.world.staff.Count - 1; i >= 0; i--)
            {
                Staff candidate = Game.world.staff[i];
                
                // skip for people in the studio
                if (Game.studio.staffIds.Contains(candidate.id))
                    continue;
                
                // otherwise apply decay
                candidate.timeout -= (float)DB.staff["candidate-daily-decay"];
                
                // if expired, remove from candidates
                if (candidate.timeout <= 0)
                {
                    Game.studio.candidateIds.Remove(candidate.id);
                }
            }
        }

        public static void ProcessStaffCrisis()
        {
            // ToList copies the ids, so staffIds can change during the loop without breaking the
            // enumeration.
            foreach (string staffId in Game.studio.staffIds.ToList())
            {
                Staff staff = Services.StaffSvc.I[staffId];
                // Happiness is refreshed for every staff member on every call, before the
                // crisis-day check.
                staff.happiness = Services.StaffSvc.I.ComputeHappiness(staffId);
                if (staff.crisisDay != Game.time.current.DayOfMonth)
                    continue;

                // On a member's crisis day, a pending raise request takes precedence and is
                // cleared. Only without one is the quit chance rolled: a chance of 0.2 opens the
                // quit window about one time in five.
                if (staff.wantsRaise)
                {
                    staff.wantsRaise = false;
                    InGameUiManager.I.OpenStaffRaise(staffId);
                }
                else if (Random.value < Services.StaffSvc.I.ComputeQuitChance(staffId))
                    InGameUiManager.I.OpenStaffQuit(staffId);
            }
        }

        public static void DecayAncillaryOffersTimeout()
        {
            // Walking from the end lets RemoveAt drop an expired offer without shifting the items
            // still to visit.
            for (int i = Game.world.homeEntDeals.Count - 1; i >= 0; i--)
            {
                HomeEntDeal ancOffer = Game.world.homeEntDeals[i];
                
                // skip the studio's current deal
                if (Game.studio.homeEntDealId == ancOffer.id)
                    continue;
                
                // otherwise apply decay
                ancOffer.timeout -= (float)DB.ancillaries["offers-daily-decay"];
                
                // if expired, remove from offers
                if (ancOffer.timeout <= 0)
                {
                    Game.world.homeEntDeals.RemoveAt(i);
                }
            }
        }

        public static void DecayCurrentAncillaryDeals()
        {
            HomeEntDeal ancDeal = Services.AncillariesSvc.I.GetCurrentHomeEntDeal();

            //clears deal if expired
            if (ancDeal != null && ancDeal.expiration < GameTimeSvc.I.current)
            {
                Game.studio.homeEntDealId = null;
                Services.NotificationSvc.I.Show(DB.ancillaries["notif-home-ent-deal-expired-msg-key"], DB.ancillaries, DB.ancillaries["notif-home-ent-deal-expired-ico-key"], DB.ancillaries);
            }
        }
        
        
        public static void DecayFranchiseFatigue()
        {
            // If a service call removes the franchise at i, the backward walk still reaches every
            // earlier one.
            for (int i = Game.studio.franchises.Count - 1; i >= 0; i--)
            { 
                Services.FranchiseSvc.I.DecayFranchiseFatigue(Game.studio.franchises[i].id);
            }
        }
        
        public static void DecayFranchiseTimeout()
        {
            // Walks backward like DecayFranchiseFatigue, so a franchise removed during its own
            // check does not make the loop skip the others.
            for (int i = Game.studio.franchises.Count - 1; i >= 0; i--)
            { 
                Services.FranchiseSvc.I.CheckTimeoutReqs(Game.studio.franchises[i].id);
            }
        }
        
        public static void DecayStudioPrestige()
        {
            JsonNode officeSize = Services.OfficeSvc.I[Game.studio.officeId]["level"];
            
            // The decay is built as a monthly amount: a base plus three stepped modifiers for the
            // current year, the current prestige and the office level.
            float dailyLoss = (float) DB.prestige["monthly-decay-base"];
            dailyLoss += DB.prestige["monthly-decay-mod-year"]
                .BucketStep(GameTimeSvc.I.current.Year, "header", "default");
            dailyLoss += DB.prestige["monthly-decay-mod-current"]
                .BucketStep(Game.studio.prestige, "header", "default");
            dailyLoss += DB.prestige["monthly-decay-mod-office"]
                .BucketStep(officeSize, "header", "default");
            // Example: a monthly total of 0.6 with 30 days per month takes 0.02 off on each call.
            dailyLoss /= Date.DaysPerMonth;
            
            
            Game.studio.prestige -= dailyLoss;
            // Prestige stays within 0 to 5 whatever the sign of the loss.
            Game.studio.prestige = Mathf.Clamp(Game.studio.prestige, 0, 5f);
        }
    }

}
