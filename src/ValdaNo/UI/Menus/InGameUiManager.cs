/*
 * Central in-game access point that opens each gameplay window and HUD panel through a static
 * instance set in Awake. Movie-pipeline, award, end-game and staff-event windows are opened with
 * StackModal, while file, analytics, incident, naming and staffing windows use Stack. Where a
 * window needs data, the Bind call or field assignment is handed to the stack call as a callback
 * instead of being run first, so GuiWindow decides when it happens relative to opening. A
 * string-keyed Open routes external requests to the same methods. demoMode swaps in demo-only
 * bankruptcy and end screens.
 */
using System;
using System.Collections.Generic;
using Coffee.UIExtensions;
using ValdaNo.Data;
using ValdaNo.Messaging;
using Unity.Services.Analytics;
using UnityEngine;
using UnityEngine.Timeline;

namespace ValdaNo.UI {
    public class InGameUiManager : MonoBehaviour {
        /// <summary>
        /// When set, bankruptcy, victory and loss requests open the demo windows below instead of
        /// the regular ones.
        /// </summary>
        public bool demoMode;
        /// <summary>
        /// Assigned in Awake; if two managers exist, the one whose Awake runs last is the one
        /// returned.
        /// </summary>
        public static InGameUiManager I { get; private set; }

        public Canvas canvas;

        [Header("Demo")]
        public GuiWindow demoBankruptcyWarning;
        public GuiWindow demoEndGameScreen;

        [Header("Game")]
        public GuiWindow naming;
        public GuiWindow newGameWelcome;
        public GuiPanel hud;
        public GuiPanel hudStaffBubbles;
        public GuiPanel hudMenuButton;
        public GuiWindow hudMenu;
        public QuestList quests;
        [Space] 
        public AwardNomineeWindow awardNominees;
        public AwardCeremonyWindow awardCeremonyWin;
        public AwardCeremonyWindow awardCeremonyLoss;
        public GuiWindow bankruptcyWarning;
        public EndGameWindow endGameScreen;
        public GuiWindow studioReel;
        public IncidentWindow incidentDecision;
        public IncidentWindow incidentReport;
        
        public CarouselWindow carousel;
        public NotificationPanel notification; 

        [Space]
        public CatalogWindow movieLibrary;
        public MovieFileWindow movieFile;
        public FranchiseFileWindow franchiseFile;
        public AnalyticsWindow analytics;
        public TechTreeWindow research;
        public StaffWindow staff;
        public AncillariesWindow ancillaries;
        public FinancialsWindow financials;
        public OfficeChangeWindow office;

        [Space]
        public PreProdWindow preProduction;
        public ProductionPlanningWindow productionPlanning;
        public ProductionPlanningWindow postProductionPlanning;
        public DistributionChoiceWindow distributionChoice; 
        public Distribution3rdPartyWindow distribution3rdParty;
        public DistributionSelfWindow distributionSelf;
        public ReviewWindow review;
        public BoxOfficeWindow boxOffice;

        [Space] 
        public StaffQuitWindow staffQuit;
        public StaffRaiseWindow staffRaise;

        [Space] 
        public UIParticleAttractor cashAttractor;
        public UIParticleAttractor prestigeAttractor;
        public UIParticleAttractor researchAttractor;

        private void Awake() {
            I = this;
            // Reads GameCameras.I, so the cameras object must have assigned its instance before
            // this Awake runs, otherwise the member access throws.
            canvas.worldCamera = GameCameras.I.inGameUiCamera;
        }

        /// <summary>
        /// Opens staffing without calling PreSelect, so no tab or staff member is chosen here.
        /// </summary>
        public void OpenStaffing() {
            staff.guiWindow.Stack();
        }

        public void OpenStaffing(StaffWindow.Tabs tab, string staffId=null) {
            // PreSelect runs before Stack so the window is already pointed at the tab, and the
            // optional staff id, when it opens; a null staffId is passed through unchanged.
            staff.PreSelect(tab, staffId);
            staff.guiWindow.Stack();
        }

        void OpenHomeEnt(AncillariesWindow.Tabs tab) {
            ancillaries.PreSelect(tab);
            ancillaries.guiWindow.Stack();
        }

        /// <summary>
        /// Routes an id string to an opener. Ids not listed fall through and do nothing, and the
        /// candidate-list and home-ent-offers cases ignore movie, so movie may be null for them.
        /// </summary>
        public void Open(string windowId, PlayerMovie movie) {
            switch (windowId) {
                case "prod-planning": 
                    OpenProdPlanning(movie);
                    break;

                case "post-prod-planning": 
                    OpenPostProdPlanning(movie);
                    break;

                case "distribution-choice": 
                    OpenDistributionChoice(movie);
                    break;

                case "distributor-selection": 
                    OpenDistributorsSelection(movie);
                    break;

                case "marketing-focus": 
                    OpenMarketingFocus(movie);
                    break;

                case "candidate-list": 
                    OpenStaffing(StaffWindow.Tabs.CANDIDATES);
                    break;

                case "home-ent-offers": 
                    OpenHomeEnt(AncillariesWindow.Tabs.OFFERS);
                    break;

            }
        }

        /// <summary>
        /// Bind is passed to StackModal rather than called first, leaving the timing of binding to
        /// GuiWindow; every movie-pipeline opener in this group follows the same pattern.
        /// </summary>
        public void OpenProdPlanning(PlayerMovie movie) {
            productionPlanning.guiWindow.StackModal(() => {
                productionPlanning.Bind(movie);
            });
        }

        public void OpenPostProdPlanning(PlayerMovie movie) {
            postProductionPlanning.guiWindow.StackModal(() => {
                postProductionPlanning.Bind(movie);
            });
        }

        public void OpenDistributionChoice(PlayerMovie movie) {
            distributionChoice.guiWindow.StackModal(() => {
                distributionChoice.Bind(movie);
            });
        }

        public void OpenDistributorsSelection(PlayerMovie movie) {
            distribution3rdParty.guiWindow.StackModal(() => {
                distribution3rdParty.Bind(movie);
            });
        }

        public void OpenMarketingFocus(PlayerMovie movie) {
            distributionSelf.guiWindow.StackModal(() => {
                distributionSelf.Bind(movie);
            });
        }

        public void OpenReview(PlayerMovie movie) {
            review.guiWindow.StackModal(() => {
                review.Bind(movie);
            });
        }

        public void OpenBoxOffice(PlayerMovie movie) {
            boxOffice.guiWindow.StackModal(() => {
                boxOffice.Bind(movie);
            });
        }

        /// <summary>
        /// Incident windows use Stack rather than StackModal, unlike the movie-pipeline and award
        /// windows.
        /// </summary>
        public void OpenIncidentDecision(WelraNix.Quests.Stage stage) {
            incidentDecision.guiWindow.Stack(() => {
                incidentDecision.Bind(stage);
            });
        }

        public void OpenIncidentReport(WelraNix.Quests.Stage stage) {
            incidentReport.guiWindow.Stack(() => {
                incidentReport.Bind(stage);
            });
        }

        public void OpenMovieFile(PlayerMovie movie) {
            movieFile.guiWindow.Stack(() => {
                movieFile.Bind(movie);
            });
        }

        public void OpenFranchiseFile(string franchiseId) {
            franchiseFile.guiWindow.Stack(() => {
                franchiseFile.Bind(franchiseId);
            });
        }

        /// <summary>
        /// Two analytics entry points: this one preselects a movie, the next one preselects a tab
        /// and passes true as the second argument.
        /// </summary>
        public void OpenAnalytics(PlayerMovie movie) {
            analytics.guiWindow.Stack(() => {
                analytics.PreSelect(movie);
            });
        }

        public void OpenAnalytics(AnalyticsWindow.Tabs tab) {
            analytics.guiWindow.Stack(() => {
                analytics.PreSelect(tab, true);
            });
        }

        public void OpenNaming() {
            naming.Stack();
        }

        public void OpenNewGameWelcome() {
            // Skipped when no welcome window is assigned; the other openers here have no such
            // guard.
            newGameWelcome?.StackModal();
        }

        public void OpenAwardNominees(AwardTrack track) {
            awardNominees.guiWindow.StackModal(() => {
                awardNominees.binder.Bind(track);
            });
        }

        public void OpenAwardCeremonyWin(AwardTrack track) {
            awardCeremonyWin.guiWindow.StackModal(() => {
                awardCeremonyWin.binder.Bind(track);
            });
        }

        public void OpenAwardCeremonyLoss(AwardTrack track) {
            awardCeremonyLoss.guiWindow.StackModal(() => {
                awardCeremonyLoss.binder.Bind(track);
            });
        }

        /// <summary>
        /// Chooses the demo or the regular warning by demoMode and opens it modally.
        /// </summary>
        public void OpenBankruptcyScreen() {
            (demoMode? demoBankruptcyWarning : bankruptcyWarning).StackModal();
        }

        public void OpenVictoryScreen() {
            if(demoMode) {
                demoEndGameScreen.StackModal();
                // Only the demo victory path records the DEMO_END analytics event; the demo loss
                // path below opens the same screen without recording anything.
                Services.DataCollectionSvc.I.RecordEvent(new CustomEvent(Services.DC.DEMO_END));
                return;
            }

            endGameScreen.guiWindow.StackModal(() => {
                // isVictory is set in the stack callback, so the single end screen serves both
                // outcomes; OpenLossScreen sets it to false the same way.
                endGameScreen.isVictory = true;
            });
        }

        public void OpenLossScreen() {
            if(demoMode) {
                demoEndGameScreen.StackModal();
                return;
            }
            
            endGameScreen.guiWindow.StackModal(() => {
                endGameScreen.isVictory = false;
            });
        }

        public void OpenFinancialsBankruptcy() {
            // The mode is set before StackModal so the window opens already in bankruptcy mode.
            financials.SetMode(FinancialsWindow.Modes.Bankruptcy);
            financials.guiWindow.StackModal();
        }

        public void SetHudVisibility(bool visible) {
            // Switches the GameObjects on or off directly, skipping the Open and Close calls used
            // by OpenHud and HideHud, and covers hud and the menu button but not hudStaffBubbles.
            hud.gameObject.SetActive(visible);
            hudMenuButton.gameObject.SetActive(visible);
        }

        public void OpenHud() {
            hud.Open();
            hudStaffBubbles.Open();
        }

        public void HideHud() {
            hud.Close();
            hudStaffBubbles.Close();
        }

        public void ShowHudMenuButton() {
            hudMenuButton.Open();
        }

        public void OpenHudMenu() {
            hudMenu.Stack();
        }

        public void HideHudMenuButton() {
            hudMenuButton.Close();
        }
        
        public void ShowCarouselSelector(GameObject prefab, int itemCount, int selectionCount, int windowSize, Action<GameObject, int> setWidget, Action onSelected) {
            // Opens the carousel modally and starts the selector run in the stack callback;
            // setWidget is handed the created widgets with their indices, and the chosen indices
            // are read afterwards through GetCarouselSelection.
            carousel.guiWindow.StackModal(() => {
                carousel.selector.Run(prefab, itemCount, selectionCount, windowSize, setWidget, onSelected);    
            });
        }

        public List<int> GetCarouselSelection() {
            // Returns the selector's own list object, not a copy, so later changes to the
            // selection show up in it.
            return carousel.selector.selection;
        }

        public void ShowNotification(string msg, string iconId, Action onClick=null) {
            // Content is set before the panel's target state changes, so the panel is already
            // filled when it starts to open.
            notification.Set(msg, iconId, onClick);
            notification.guiPanel.SetTargetState(true, false);
        }

        public void HideNotification() {
            notification.guiPanel.SetTargetState(false, false);
        }

        public bool IsNotificationHidden() {
            // Only the CLOSED state counts as hidden; every other panel state reports false.
            return notification.guiPanel.state == GuiPanel.States.CLOSED;
        }

        /// <summary>
        /// Registers only movieLibrary, office and analytics with GameStateBus; it is not called
        /// from Awake, so it takes effect only when some other code invokes it.
        /// </summary>
        public void Init() {
            GameStateBus.I.Register(movieLibrary);
            GameStateBus.I.Register(office);
            GameStateBus.I.Register(analytics);
        }

        public void OpenStudioReel() {
            studioReel.Stack();
        }

        public void AttachCashBurst(UIParticle burst) {
            // Feeds every particle system of the burst to the cash attractor; DetachCashBurst
            // removes the same systems, so each attach should be paired with a detach for the same
            // burst.
            burst.particles.ForEach((ps) => { cashAttractor.AddParticleSystem(ps); });
        }

        public void DetachCashBurst(UIParticle burst) {
            burst.particles.ForEach((ps) => { cashAttractor.RemoveParticleSystem(ps); });
        }

        public void OpenStaffQuit(string staffId) {
            // staffId is assigned inside the StackModal callback, the same way as for the raise
            // window below.
            staffQuit.guiWindow.StackModal(() => {
                staffQuit.staffId = staffId;
            });
        }

        public void OpenStaffRaise(string staffId) {
            staffRaise.guiWindow.StackModal(() => {
                staffRaise.staffId = staffId;
            });
        }

    }
}
