// The start: does Unity's part for the game and no more. It creates the objects that the game's scenes would hold,
// runs the frame loop, and reads typed commands on standard input:
//   wait N | show [path] | call <object path or type> <method> [args…] | click <path> | quit
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using ValdaNo.Data;
using ValdaNo.Offices;
using ValdaNo.Services;
using ValdaNo.UI;

namespace ValdaNo.Host
{
    /// <summary>
    /// Keeps the whole host in static state: the tables above name scene objects by path and
    /// components by type name, BuildMainLoop turns them into objects and links through reflection,
    /// and Run answers each typed command against whatever FindPath can reach. BuildMainLoop
    /// resolves later rows against objects that earlier rows or steps made, so the order of its
    /// steps and of the rows inside each table matters.
    /// </summary>
    public static class Program
    {
        static readonly Assembly game = typeof(ValdaNo.Messaging.GameStateBus).Assembly;

        // The boot scene's objects.
        static readonly string[] bootScene = { "GameInitialization" };

        // "Core - Main Loop": every component that the code reaches through a static I; these first, for their Awake.
        static readonly string[] mainLoopFirst = { "GameCameras", "SteamSvc" };

        // Scene objects that no static I reaches.
        static readonly string[] mainLoopOthers = { "GameLifecycleManager", "TimelapseSvc", "TrendsManager", "GameServicesManager", "GameStateCommands", "TooltipManager", "TooltipCanvas",
            "TestReviews", "TestPersistence", "TestUi", "TestGraphicSettings", "PhotoBooth", "TutorialCanvas" };

        // The office scenes: a level with a desk a seat; and the avatar models that AvatarSvc spawns in them.
        static readonly string[] officeScenes = { "Office - Garage", "Office - Loft", "Office - Lot" };
        /// <summary>
        /// BuildMainLoop makes twice this many models and alternates them between the two lists. So
        /// 2 gives human0 and human2 as male models and human1 and human3 as female ones, and the
        /// photo booth later gets all four.
        /// </summary>
        const int avatarModels = 2;

        // The avatars' animation controller: the states that StaffLifeSvc's triggers enter (trigger, state, the marker its
        // behaviour holds on, seconds), each left through a quarter-second transition.
        static readonly string[,] avatarStates =
        {
            { "triggerBark", "Bark", "isInBarks", "2" },
            { "triggerIdle", "Idle", "isInIdles", "2" },
        };

        // The icons register asset's records that the shown parts use: a placeholder sprite named after its key.
        static readonly string[] icons = { "markers.generic.lightbulbon-24x24", "markers.generic.lightbulboff-24x24" };

        // The save window's slot widgets, as many as SavesSvc keeps.
        const int saveSlots = 5;

        // The window component that sits beside a GuiWindow that a manager references.
        static readonly string[,] besideWindows =
        {
            { "MainMenuUiManager", "mainMenu", "MainMenuWindow" },
            { "MainMenuUiManager", "dataCollection", "DataCollectionWindow" },
            { "MainMenuUiManager", "mainMenu", "NewGameWindow" },
            { "InGameUiManager", "naming", "NamingWindow" },
            { "InGameUiManager", "hudMenu", "InGameMenuWindow" },
        };

        // A part that sits inside a panel that the same manager references.
        static readonly string[,] insidePanels =
        {
            { "InGameUiManager", "quests", "hud" },
        };

        // Prefab layout: a part's own panel sits on its object, any other panel it names is a panel of its own; the parts
        // of a window share the window's MovieBinder; a field named after a prefab holds an inactive template.
        static readonly string[] ownPanels = { "guiWindow", "guiPanel", "window", "panel" };

        /// <summary>
        /// BuildMainLoop hands this to Engine.placement. The name test comes first, so any field
        /// called "prefab" or ending in "Prefab" is a Template whatever its type. Otherwise a type
        /// that is or derives from GuiPanel is Own when its name is in ownPanels and Child for any
        /// other name, a MovieBinder is Beside, and every other field is Ancestor. For example, a
        /// GuiPanel field "hud" gives Child, "guiPanel" gives Own, and a GuiPanel field
        /// "trendPrefab" gives Template.
        /// </summary>
        static Engine.Placement Placement(Type type, string name) =>
            name == "prefab" || name.EndsWith("Prefab") ? Engine.Placement.Template
            : Is(type, "GuiPanel") ? (ownPanels.Contains(name) ? Engine.Placement.Own : Engine.Placement.Child)
            : Is(type, "MovieBinder") ? Engine.Placement.Beside : Engine.Placement.Ancestor;

        // A part of a window or panel: under the object at a path, a child of that name with these components (A+B).
        static readonly string[,] parts =
        {
            { "InGameUiManager/hud", "PlayerStatsWidget", "PlayerStatsWidget" },
            { "InGameUiManager/financials", "studio", "FinancialsStudioPanel" },
            { "InGameUiManager/financials/studio/virtualList", "cell", "AuditWidget" },
            { "InGameUiManager/financials", "movies", "FinancialsMoviesPanel" },
            { "InGameUiManager/financials/movies/virtualList", "cell", "AuditWidget" },
            { "InGameUiManager/financials/movies/virtualList/cell", "revenue", "AuditPropertyWidget" },
            { "InGameUiManager/financials/movies/virtualList/cell", "profit", "AuditPropertyWidget" },
            { "InGameUiManager/financials/movies/virtualList/cell/movie", "title", "MoviePropertyWidget" },
            { "InGameUiManager/financials", "bookValue", "BookValuePanel" },
            { "InGameUiManager/financials/bookValue", "assets", "BookValueItemWidget" },
            { "InGameUiManager/financials/bookValue", "liabilities", "BookValueItemWidget" },
            { "InGameUiManager/financials/bookValue", "total", "BookValueItemWidget" },
            { "InGameUiManager/bankruptcyWarning", "financials", "Button" },
            { "InGameUiManager/financials/bankruptcyWarning", "declareBankruptcy", "Button" },
            { "TutorialCanvas", "gui", "TutorialCanvas" },
            { "InGameUiManager/financials/studio", "monthly", "Button+TutorialFocus" },
            { "InGameUiManager/hud/PlayerStatsWidget/cash", "tooltip", "TooltipTrigger" },
            { "InGameUiManager/preProduction/mainPanel", "trail", "TrailMap" },
            { "InGameUiManager/preProduction/mainPanel/trail", "title", "TrailStep" },
            { "InGameUiManager/preProduction/mainPanel/trail/title", "check", "TrailCheckInputField" },
            { "InGameUiManager/preProduction/mainPanel/trail/title", "mark", "TrailMarkUiEffectTweener" },
            { "InGameUiManager/preProduction/mainPanel/trail", "theme", "TrailStep" },
            { "InGameUiManager/preProduction/mainPanel/trail/theme", "check", "TrailCheckSelector" },
            { "InGameUiManager/preProduction/mainPanel/trail/theme", "mark", "TrailMarkUiEffectTweener" },
            { "InGameUiManager/movieLibrary", "franchises", "FranchiseCatalogPanel" },
            { "InGameUiManager/franchiseFile", "summary", "FranchiseSummaryPanel" },
            { "InGameUiManager/franchiseFile/summary/movies/prefab", "title", "MoviePropertyWidget" },
            { "InGameUiManager/franchiseFile/summary/movies/prefab", "boxOffice", "MoviePropertyWidget" },
            { "InGameUiManager/movieFile", "summary", "MovieSummaryPanel" },
            { "InGameUiManager/movieFile/summary/movieWidget", "title", "MoviePropertyWidget" },
            { "InGameUiManager/movieFile/summary/movieWidget", "genre", "MoviePropertyWidget" },
            { "InGameUiManager/movieFile/summary/movieWidget", "rating", "MoviePropertyWidget" },
            { "InGameUiManager/movieFile/summary/movieWidget", "boxOffice", "MoviePropertyWidget" },
            { "InGameUiManager/movieFile/summary/movieWidget", "releaseDate", "MoviePropertyWidget" },
            { "InGameUiManager/movieFile/summary/movieWidget", "franchise", "MoviePropertyWidget" },
            { "InGameUiManager/analytics/genreTrendsPanel/trendPrefab", "point0", "TrendPointWidget" },
            { "InGameUiManager/analytics/genreTrendsPanel/trendPrefab", "point1", "TrendPointWidget" },
            { "InGameUiManager/analytics/genreTrendsPanel/trendPrefab", "point2", "TrendPointWidget" },
            { "InGameUiManager/analytics/themeTrendsPanel/trendPrefab", "point0", "TrendPointWidget" },
            { "InGameUiManager/analytics/themeTrendsPanel/trendPrefab", "point1", "TrendPointWidget" },
            { "InGameUiManager/analytics/themeTrendsPanel/trendPrefab", "point2", "TrendPointWidget" },
            { "InGameUiManager/awardNominees/nomineePrefab/movie", "title", "MoviePropertyWidget" },
            { "InGameUiManager/awardNominees/nomineePrefab/movie", "critics", "MoviePropertyWidget" },
            { "InGameUiManager/awardCeremonyWin/winner/movie", "title", "MoviePropertyWidget" },
            { "InGameUiManager/awardCeremonyLoss/winner/movie", "title", "MoviePropertyWidget" },
            { "InGameUiManager/staff/sourcingPanel", "sourcing", "StaffSourcingPanel" },
            { "InGameUiManager/staff/candidatesPanel", "candidates", "StaffRecruitmentPanel" },
            { "InGameUiManager/staff/candidatesPanel/candidates", "hire", "Button" },
            { "InGameUiManager/staff/candidatesPanel/candidates", "discard", "Button" },
            { "InGameUiManager/staff/candidatesPanel/candidates/officeFullWarning", "text", "LocTextWidget" },
            { "InGameUiManager/staff/staffPanel/staffSelector/prefab", "skill0", "SkillWidget" },
            { "InGameUiManager/staff/staffPanel/staffSelector/prefab", "skill1", "SkillWidget" },
            { "InGameUiManager/staff/staffPanel/staffSelector/prefab", "skill2", "SkillWidget" },
            { "InGameUiManager/staff/candidatesPanel/candidates/selector/prefab", "skill0", "SkillWidget" },
            { "InGameUiManager/staff/candidatesPanel/candidates/selector/prefab", "skill1", "SkillWidget" },
            { "InGameUiManager/staff/candidatesPanel/candidates/selector/prefab", "skill2", "SkillWidget" },
            { "InGameUiManager/research/techSelector", "lighting", "TechWidget" },
            { "InGameUiManager/research/techSelector", "crane-shots", "TechWidget" },
            { "InGameUiManager/research/techSelector", "talkies", "TechWidget" },
            { "InGameUiManager/research", "themes", "ThemeSelectorPanel" },
            { "InGameUiManager/research/techDetails/noFundFrame", "label", "LocTextWidget" },
            { "InGameUiManager/research/techSelector", "group", "ToggleGroup" },
            { "MainMenuUiManager/uiCanvas", "TestUiToolbox", "TestUiToolbox" },
            { "InGameUiManager/review/reviewPanel", "review0", "CanvasGroup" },
            { "InGameUiManager/review/reviewPanel/review0", "score", "TextMeshProUGUI" },
            { "InGameUiManager/review/reviewPanel/review0", "blurb", "LocTextWidget" },
            { "InGameUiManager/review/reviewPanel", "review1", "CanvasGroup" },
            { "InGameUiManager/review/reviewPanel/review1", "score", "TextMeshProUGUI" },
            { "InGameUiManager/review/reviewPanel/review1", "blurb", "LocTextWidget" },
            { "InGameUiManager/review/reviewPanel", "review2", "CanvasGroup" },
            { "InGameUiManager/review/reviewPanel/review2", "score", "TextMeshProUGUI" },
            { "InGameUiManager/review/reviewPanel/review2", "blurb", "LocTextWidget" },
            { "InGameUiManager/review/reviewPanel", "review3", "CanvasGroup" },
            { "InGameUiManager/review/reviewPanel/review3", "score", "TextMeshProUGUI" },
            { "InGameUiManager/review/reviewPanel/review3", "blurb", "LocTextWidget" },
            { "InGameUiManager/review/reviewPanel", "review4", "CanvasGroup" },
            { "InGameUiManager/review/reviewPanel/review4", "score", "TextMeshProUGUI" },
            { "InGameUiManager/review/reviewPanel/review4", "blurb", "LocTextWidget" },
            { "InGameUiManager/boxOffice", "boxOfficePanel", "BoxOfficePanel" },
            { "InGameUiManager/ancillaries/sourcing/slots", "slot0", "TaskSlotWidget" },
            { "InGameUiManager/ancillaries/specialEditionMovies/prefab", "title", "MoviePropertyWidget" },
            { "InGameUiManager/ancillaries/specialEditionMovies/prefab", "edition", "MoviePropertyWidget" },
            { "InGameUiManager/ancillaries/specialEditionMovies/prefab", "balance", "MoviePropertyWidget" },
            { "InGameUiManager/ancillaries/offerPrefab", "attribute0", "HomeEntDealAttributeWidget" },
            { "InGameUiManager/ancillaries/offerPrefab", "attribute1", "HomeEntDealAttributeWidget" },
            { "InGameUiManager/preProduction", "cost", "ProductionCostWidget" },
            { "InGameUiManager/preProduction", "time", "ProductionTimeWidget" },
            { "InGameUiManager/preProduction/mainPanel/taskConfig/slots", "slot0", "TaskSlotWidget" },
            { "InGameUiManager/hud", "tasks", "TaskListPanel" },
            { "InGameUiManager/hud/tasks/groupPrefab/movieInfo", "balance", "CurrencyWidget+MoviePropertyWidget" },
            { "InGameUiManager/productionPlanning", "planning", "ProductionPlanningPanel" },
            { "InGameUiManager/productionPlanning/planning", "writing", "Slider+RangeSpreadWidget+ProgressBarWidget" },
            { "InGameUiManager/productionPlanning/planning", "costume", "Slider+RangeSpreadWidget+ProgressBarWidget" },
            { "InGameUiManager/productionPlanning/planning", "setDesign", "Slider+RangeSpreadWidget+ProgressBarWidget" },
            { "InGameUiManager/postProductionPlanning", "planning", "ProductionPlanningPanel" },
            { "InGameUiManager/postProductionPlanning/planning", "specialEffect", "Slider+RangeSpreadWidget+ProgressBarWidget" },
            { "InGameUiManager/postProductionPlanning/planning", "sound", "Slider+RangeSpreadWidget+ProgressBarWidget" },
            { "InGameUiManager/postProductionPlanning/planning", "editing", "Slider+RangeSpreadWidget+ProgressBarWidget" },
            { "InGameUiManager/distributionChoice/taskConfig/slots", "slot0", "TaskSlotWidget" },
            { "InGameUiManager/distributionChoice/taskConfig/slots", "slot1", "TaskSlotWidget" },
            { "InGameUiManager/distributionSelf/marketingAnalysis", "analysis", "MarketingAnalysisPanel" },
            { "InGameUiManager/distributionSelf/marketingAnalysis/analysis/marketDom", "adults", "SegmentCoverageWidget" },
            { "InGameUiManager/distributionSelf/marketingAnalysis/analysis/marketDom", "youth", "SegmentCoverageWidget" },
            { "InGameUiManager/distributionSelf/marketingAnalysis/analysis/marketDom", "families", "SegmentCoverageWidget" },
            { "InGameUiManager/distributionSelf/marketingFocus", "focus", "MarketingFocusPanel" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/marketDom", "adults", "SegmentCoverageWidget" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/marketDom", "youth", "SegmentCoverageWidget" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/marketDom", "families", "SegmentCoverageWidget" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/selector/prefab", "adults", "SegmentCoverageWidget" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/selector/prefab", "youth", "SegmentCoverageWidget" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/selector/prefab", "families", "SegmentCoverageWidget" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/selector/display", "adults", "SegmentCoverageWidget" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/selector/display", "youth", "SegmentCoverageWidget" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/selector/display", "families", "SegmentCoverageWidget" },
            { "InGameUiManager/distributionSelf/monthSelector/prefab", "event", "SeasonWidget" },
            { "InGameUiManager/distributionSelf/monthSelector/prefab/event", "tooltip", "TooltipTrigger" },
            { "InGameUiManager/distributionSelf/monthSelector/prefab/moviesPrefab", "title", "MoviePropertyWidget" },
            { "InGameUiManager/distributionSelf/monthSelector/prefab/moviesPrefab", "genre", "MoviePropertyWidget" },
            { "InGameUiManager/analytics/insightsPanel", "generation", "InsightsGenerationPanel" },
            { "InGameUiManager/analytics/insightsPanel/generation/movieSelector/prefab", "title", "RawTextWidget+MoviePropertyWidget" },
            { "InGameUiManager/analytics/insightsPanel/generation/taskConfig/slots", "slot0", "TaskSlotWidget" },
            { "InGameUiManager/analytics/moviesPanel", "movieSelector", "MovieSelector" },
            { "InGameUiManager/analytics/moviesPanel/movieSelector/prefab", "title", "RawTextWidget+MoviePropertyWidget" },
            { "InGameUiManager/analytics/moviesPanel/movieSelector/prefab", "reportState", "IconWidget+MoviePropertyWidget" },
        };

        // The lines that the auditor fills for the studio, a property widget a line (named after it) in each of the studio's
        // audits: the financials' columns and its year to date.
        static readonly string[] studioAudits = { "InGameUiManager/financials/studio/virtualList/cell", "InGameUiManager/financials/audit" };
        /// <summary>
        /// Each name becomes a child whose name is the same text with its first letter lowercased,
        /// so "VenuesTheatrical" makes "venuesTheatrical", and that child's line field is set from
        /// the name itself. The 26 names run once for each of the two studioAudits paths, giving 52
        /// widgets, and each AuditWidget's properties list takes them in this order.
        /// </summary>
        static readonly string[] studioAuditLines =
        {
            "VenuesTheatrical", "VenuesAirlines", "VenuesAll", "HomeEntPhysical", "HomeEntDigital", "HomeEntAll", "PaidTv", "FreeTv", "TotalMovieRevenue",
            "Distribution", "NetProduction", "MarketingMovie", "MarketingHomeVideo", "MarketingAll", "RedistResiduals", "RedistShares", "RedistAll",
            "TotalMovieCost", "Rent", "Salaries", "Misc", "TotalFixedCost", "DebtProceeds", "DebtRepayment", "TotalFinancing", "TotalProfit",
        };

        // The HUD's buttons, one a window that the player opens from the HUD: a HudButtonWidget that stacks it, and a live
        // control whose profile punches its scale when pressed.
        static readonly string[] hudWindows = { "preProduction", "movieLibrary", "analytics", "research", "staff", "ancillaries", "financials", "office" };

        // The windows that fade in and out, and the fade's time.
        static readonly string[] fadeWindows = { "MainMenuUiManager/settingsWindow" };
        /// <summary>
        /// Seconds, used as the clip duration of both the opening timeline (alpha 0 to 1) and the
        /// closing one (alpha 1 to 0) that Fade builds.
        /// </summary>
        const double fadeTime = 0.25;

        // The live control effect of a HUD button press: a punch of its scale, with the asset's defaults.
        static readonly WelraNix.UI.LiveControls.MfxTweenTransform press = (WelraNix.UI.LiveControls.MfxTweenTransform)ScriptableObject.CreateInstance(typeof(WelraNix.UI.LiveControls.MfxTweenTransform));

        // The photo booth's portrait size; it photographs the avatar models.
        static readonly Vector2Int portraitSize = new Vector2Int(128, 128);

        // Scene values: on the component at a path, a field set to a value (an object path for a component, added to a list).
        static readonly string[,] sceneValues =
        {
            { "InGameUiManager/preProduction", "MovieBinder", "autoBindToNew", "true" },
            { "InGameUiManager/financials/studio/virtualList", "VirtualHorizontalList", "prefabCell", "InGameUiManager/financials/studio/virtualList/cell" },
            { "InGameUiManager/financials/movies/virtualList", "VirtualHorizontalList", "prefabCell", "InGameUiManager/financials/movies/virtualList/cell" },
            { "InGameUiManager/financials/movies/virtualList/cell", "AuditWidget", "properties", "InGameUiManager/financials/movies/virtualList/cell/revenue" },
            { "InGameUiManager/financials/movies/virtualList/cell/revenue", "AuditPropertyWidget", "line", "TotalMovieRevenue" },
            { "InGameUiManager/financials/movies/virtualList/cell", "AuditWidget", "properties", "InGameUiManager/financials/movies/virtualList/cell/profit" },
            { "InGameUiManager/financials/movies/virtualList/cell/profit", "AuditPropertyWidget", "line", "TotalProfit" },
            { "InGameUiManager/financials/movies/virtualList/cell/movie", "MovieWidget", "properties", "InGameUiManager/financials/movies/virtualList/cell/movie/title" },
            { "InGameUiManager/financials/bookValue", "BookValuePanel", "items", "InGameUiManager/financials/bookValue/assets" },
            { "InGameUiManager/financials/bookValue/assets", "BookValueItemWidget", "key", "assets" },
            { "InGameUiManager/financials/bookValue", "BookValuePanel", "items", "InGameUiManager/financials/bookValue/liabilities" },
            { "InGameUiManager/financials/bookValue/liabilities", "BookValueItemWidget", "key", "liabilities" },
            { "InGameUiManager/financials/bookValue", "BookValuePanel", "items", "InGameUiManager/financials/bookValue/total" },
            { "InGameUiManager/financials/bookValue/total", "BookValueItemWidget", "key", "total" },
            { "TutorialCanvas", "TutorialCanvas", "type", "Popup" },
            { "TutorialCanvas/gui", "TutorialCanvas", "type", "GUI" },
            { "InGameUiManager/financials/studio/monthly", "TutorialFocus", "stepId", "tutorial-financials" },
            { "InGameUiManager/financials/studio/monthly", "TutorialFocus", "watchedButton", "InGameUiManager/financials/studio/monthly" },
            { "InGameUiManager/hud/PlayerStatsWidget/cash/tooltip", "TooltipTrigger", "key", "TT.Hud.Cash" },
            { "TooltipManager", "TooltipManager", "floating", "true" },
            { "InGameUiManager/preProduction/mainPanel/trail", "TrailMap", "refreshOnUpdate", "true" },
            { "InGameUiManager/preProduction/mainPanel/trail", "TrailMap", "steps", "InGameUiManager/preProduction/mainPanel/trail/title" },
            { "InGameUiManager/preProduction/mainPanel/trail", "TrailMap", "steps", "InGameUiManager/preProduction/mainPanel/trail/theme" },
            { "InGameUiManager/preProduction/mainPanel/trail/title", "TrailStep", "requirements", "InGameUiManager/preProduction/mainPanel/trail/title/check" },
            { "InGameUiManager/preProduction/mainPanel/trail/title", "TrailStep", "visuals", "InGameUiManager/preProduction/mainPanel/trail/title/mark" },
            { "InGameUiManager/preProduction/mainPanel/trail/title/check", "TrailCheckInputField", "inputField", "InGameUiManager/preProduction/mainPanel/title" },
            { "InGameUiManager/preProduction/mainPanel/trail/theme", "TrailStep", "requirements", "InGameUiManager/preProduction/mainPanel/trail/theme/check" },
            { "InGameUiManager/preProduction/mainPanel/trail/theme", "TrailStep", "visuals", "InGameUiManager/preProduction/mainPanel/trail/theme/mark" },
            { "InGameUiManager/preProduction/mainPanel/trail/theme/check", "TrailCheckSelector", "selector", "InGameUiManager/preProduction/mainPanel/themeSelector" },
            { "InGameUiManager/franchiseFile/summary/movies/prefab", "MovieWidget", "properties", "InGameUiManager/franchiseFile/summary/movies/prefab/title" },
            { "InGameUiManager/franchiseFile/summary/movies/prefab/title", "MoviePropertyWidget", "descriptor", "TITLE" },
            { "InGameUiManager/franchiseFile/summary/movies/prefab", "MovieWidget", "properties", "InGameUiManager/franchiseFile/summary/movies/prefab/boxOffice" },
            { "InGameUiManager/franchiseFile/summary/movies/prefab/boxOffice", "MoviePropertyWidget", "descriptor", "BOXOFFICE_TOT" },
            { "InGameUiManager/movieFile/summary/movieWidget", "MovieWidget", "properties", "InGameUiManager/movieFile/summary/movieWidget/title" },
            { "InGameUiManager/movieFile/summary/movieWidget/title", "MoviePropertyWidget", "descriptor", "TITLE" },
            { "InGameUiManager/movieFile/summary/movieWidget", "MovieWidget", "properties", "InGameUiManager/movieFile/summary/movieWidget/genre" },
            { "InGameUiManager/movieFile/summary/movieWidget/genre", "MoviePropertyWidget", "descriptor", "GENRE" },
            { "InGameUiManager/movieFile/summary/movieWidget", "MovieWidget", "properties", "InGameUiManager/movieFile/summary/movieWidget/rating" },
            { "InGameUiManager/movieFile/summary/movieWidget/rating", "MoviePropertyWidget", "descriptor", "RATING" },
            { "InGameUiManager/movieFile/summary/movieWidget", "MovieWidget", "properties", "InGameUiManager/movieFile/summary/movieWidget/boxOffice" },
            { "InGameUiManager/movieFile/summary/movieWidget/boxOffice", "MoviePropertyWidget", "descriptor", "BOXOFFICE_TOT" },
            { "InGameUiManager/movieFile/summary/movieWidget", "MovieWidget", "properties", "InGameUiManager/movieFile/summary/movieWidget/releaseDate" },
            { "InGameUiManager/movieFile/summary/movieWidget/releaseDate", "MoviePropertyWidget", "descriptor", "RELEASE_DATE" },
            { "InGameUiManager/movieFile/summary/movieWidget", "MovieWidget", "properties", "InGameUiManager/movieFile/summary/movieWidget/franchise" },
            { "InGameUiManager/movieFile/summary/movieWidget/franchise", "MoviePropertyWidget", "descriptor", "FRANCHISE_TITLE" },
            { "InGameUiManager/endGameScreen", "EndGameWindow", "bookValuePmo", "{ \"power\": 0.5, \"multiplier\": 0.01 }" },
            { "InGameUiManager/endGameScreen", "EndGameWindow", "prestigePmo", "{ \"multiplier\": 10 }" },
            { "InGameUiManager/endGameScreen", "EndGameWindow", "totalBoPmo", "{ \"power\": 0.5, \"multiplier\": 0.01 }" },
            { "InGameUiManager/endGameScreen", "EndGameWindow", "smallMovieCountPmo", "{ \"multiplier\": 1 }" },
            { "InGameUiManager/endGameScreen", "EndGameWindow", "mediumMovieCountPmo", "{ \"multiplier\": 2 }" },
            { "InGameUiManager/endGameScreen", "EndGameWindow", "largeMovieCountPmo", "{ \"multiplier\": 4 }" },
            { "InGameUiManager/endGameScreen", "EndGameWindow", "blockbusterMovieCountPmo", "{ \"multiplier\": 8 }" },
            { "InGameUiManager/endGameScreen", "EndGameWindow", "awardsCountPmo", "{ \"multiplier\": 10 }" },
            { "InGameUiManager/endGameScreen", "EndGameWindow", "cultCountPmo", "{ \"multiplier\": 5 }" },
            { "InGameUiManager/endGameScreen", "EndGameWindow", "classicCountPmo", "{ \"multiplier\": 5 }" },
            { "InGameUiManager/analytics/themeTrendsPanel", "TrendsPanel", "topic", "THEMES" },
            { "InGameUiManager/analytics/genreTrendsPanel/progress", "LocTextWidget", "key", "Trends.Progress" },
            { "InGameUiManager/analytics/themeTrendsPanel/progress", "LocTextWidget", "key", "Trends.Progress" },
            { "InGameUiManager/analytics/genreTrendsPanel/trendPrefab", "TrendWidget", "points", "InGameUiManager/analytics/genreTrendsPanel/trendPrefab/point0" },
            { "InGameUiManager/analytics/genreTrendsPanel/trendPrefab", "TrendWidget", "points", "InGameUiManager/analytics/genreTrendsPanel/trendPrefab/point1" },
            { "InGameUiManager/analytics/genreTrendsPanel/trendPrefab", "TrendWidget", "points", "InGameUiManager/analytics/genreTrendsPanel/trendPrefab/point2" },
            { "InGameUiManager/analytics/themeTrendsPanel/trendPrefab", "TrendWidget", "points", "InGameUiManager/analytics/themeTrendsPanel/trendPrefab/point0" },
            { "InGameUiManager/analytics/themeTrendsPanel/trendPrefab", "TrendWidget", "points", "InGameUiManager/analytics/themeTrendsPanel/trendPrefab/point1" },
            { "InGameUiManager/analytics/themeTrendsPanel/trendPrefab", "TrendWidget", "points", "InGameUiManager/analytics/themeTrendsPanel/trendPrefab/point2" },
            { "InGameUiManager/awardNominees/desc", "LocTextWidget", "key", "Awards.Nominees.Desc" },
            { "InGameUiManager/awardNominees/nomineePrefab/movie", "MovieWidget", "properties", "InGameUiManager/awardNominees/nomineePrefab/movie/title" },
            { "InGameUiManager/awardNominees/nomineePrefab/movie", "MovieWidget", "properties", "InGameUiManager/awardNominees/nomineePrefab/movie/critics" },
            { "InGameUiManager/awardNominees/nomineePrefab/movie/critics", "MoviePropertyWidget", "descriptor", "CRITICS" },
            { "InGameUiManager/awardCeremonyWin/desc", "LocTextWidget", "key", "Awards.Ceremony.Desc" },
            { "InGameUiManager/awardCeremonyWin/winner/movie", "MovieWidget", "properties", "InGameUiManager/awardCeremonyWin/winner/movie/title" },
            { "InGameUiManager/awardCeremonyLoss/desc", "LocTextWidget", "key", "Awards.Ceremony.Desc" },
            { "InGameUiManager/awardCeremonyLoss/winner/movie", "MovieWidget", "properties", "InGameUiManager/awardCeremonyLoss/winner/movie/title" },
            { "InGameUiManager/staff/sourcingPanel/sourcing/selector/prefab/count", "LocTextWidget", "key", "Staffing.CandidateCount" },
            { "InGameUiManager/staff/staffPanel/trainingPanel/selector/prefab/xpPerMonth", "LocTextWidget", "key", "Staffing.XpPerMonth" },
            { "InGameUiManager/staff/staffPanel/trainingPanel/selector/prefab/rpPerMonth", "LocTextWidget", "key", "Staffing.RpPerMonth" },
            { "InGameUiManager/staff/candidatesPanel/candidates/selector", "StaffSelector", "policy", "ONE_TO_ONE" },
            { "InGameUiManager/staff/candidatesPanel/candidates/officeFullWarning/text", "LocTextWidget", "key", "Staffing.OfficeFull" },
            { "InGameUiManager/staff/staffPanel/staffSelector/prefab", "StaffWidget", "skills", "InGameUiManager/staff/staffPanel/staffSelector/prefab/skill0" },
            { "InGameUiManager/staff/staffPanel/staffSelector/prefab", "StaffWidget", "skills", "InGameUiManager/staff/staffPanel/staffSelector/prefab/skill1" },
            { "InGameUiManager/staff/staffPanel/staffSelector/prefab", "StaffWidget", "skills", "InGameUiManager/staff/staffPanel/staffSelector/prefab/skill2" },
            { "InGameUiManager/staff/candidatesPanel/candidates/selector/prefab", "StaffWidget", "skills", "InGameUiManager/staff/candidatesPanel/candidates/selector/prefab/skill0" },
            { "InGameUiManager/staff/candidatesPanel/candidates/selector/prefab", "StaffWidget", "skills", "InGameUiManager/staff/candidatesPanel/candidates/selector/prefab/skill1" },
            { "InGameUiManager/staff/candidatesPanel/candidates/selector/prefab", "StaffWidget", "skills", "InGameUiManager/staff/candidatesPanel/candidates/selector/prefab/skill2" },
            { "InGameUiManager/staffRaise/desc", "LocTextWidget", "key", "Staffing.Raise.Desc" },
            { "InGameUiManager/staffQuit/descWithRaise", "LocTextWidget", "key", "Staffing.Quit.DescWithRaise" },
            { "InGameUiManager/staffQuit/descForceQuit", "LocTextWidget", "key", "Staffing.Quit.DescForceQuit" },
            { "InGameUiManager/office/selector/prefab/lockPriceText", "LocTextWidget", "key", "Offices.Lock.Price" },
            { "InGameUiManager/office/selector/prefab/lockTechText", "LocTextWidget", "key", "Offices.Lock.Tech" },
            { "InGameUiManager/office/selector/prefab/lockLevelText", "LocTextWidget", "key", "Offices.Lock.Level" },
            { "StaffLifeSvc", "StaffLifeSvc", "idleIndices", "0" },
            { "StaffLifeSvc", "StaffLifeSvc", "idleIndices", "1" },
            { "StaffLifeSvc", "StaffLifeSvc", "barkIndicesSelf", "0" },
            { "StaffLifeSvc", "StaffLifeSvc", "barkIndicesSelf", "1" },
            { "InGameUiManager/research/techSelector/lighting", "TechWidget", "id", "lighting" },
            { "InGameUiManager/research/techSelector", "TechSelector", "widgets", "InGameUiManager/research/techSelector/lighting" },
            { "InGameUiManager/research/techSelector/crane-shots", "TechWidget", "id", "crane-shots" },
            { "InGameUiManager/research/techSelector", "TechSelector", "widgets", "InGameUiManager/research/techSelector/crane-shots" },
            { "InGameUiManager/research/techSelector/talkies", "TechWidget", "id", "talkies" },
            { "InGameUiManager/research/techSelector", "TechSelector", "widgets", "InGameUiManager/research/techSelector/talkies" },
            { "InGameUiManager/research/techDetails/timeLockFrame", "ResearchReqWidget", "type", "TIME" },
            { "InGameUiManager/research/techDetails/prestigeLockFrame", "ResearchReqWidget", "type", "PRESTIGE" },
            { "InGameUiManager/research/techDetails/officeLockFrame", "ResearchReqWidget", "type", "OFFICE" },
            { "InGameUiManager/research/themes/titleAndProgress", "LocTextWidget", "key", "Research.Themes" },
            { "InGameUiManager/research/techDetails/noFundFrame/label", "LocTextWidget", "key", "Research.NoFunds" },
            { "InGameUiManager/research/techSelector/group", "ToggleGroup", "allowSwitchOff", "true" },
            { "InGameUiManager/research/techSelector/lighting/toggle", "Toggle", "toggleGroup", "InGameUiManager/research/techSelector/group" },
            { "InGameUiManager/research/techSelector/crane-shots/toggle", "Toggle", "toggleGroup", "InGameUiManager/research/techSelector/group" },
            { "InGameUiManager/research/techSelector/talkies/toggle", "Toggle", "toggleGroup", "InGameUiManager/research/techSelector/group" },
            { "InGameUiManager/staff/staffPanel/staffSelector/prefab/passiveMarkerTooltip", "TooltipTrigger", "key", "TT.Staff.Passive" },
            { "InGameUiManager/staff/staffPanel/staffSelector/display/passiveMarkerTooltip", "TooltipTrigger", "key", "TT.Staff.Passive" },
            { "InGameUiManager/review/reviewPanel", "ReviewPanel", "reviewCanvasGroups", "InGameUiManager/review/reviewPanel/review0" },
            { "InGameUiManager/review/reviewPanel", "ReviewPanel", "scoreFields", "InGameUiManager/review/reviewPanel/review0/score" },
            { "InGameUiManager/review/reviewPanel", "ReviewPanel", "blurbFields", "InGameUiManager/review/reviewPanel/review0/blurb" },
            { "InGameUiManager/review/reviewPanel", "ReviewPanel", "reviewCanvasGroups", "InGameUiManager/review/reviewPanel/review1" },
            { "InGameUiManager/review/reviewPanel", "ReviewPanel", "scoreFields", "InGameUiManager/review/reviewPanel/review1/score" },
            { "InGameUiManager/review/reviewPanel", "ReviewPanel", "blurbFields", "InGameUiManager/review/reviewPanel/review1/blurb" },
            { "InGameUiManager/review/reviewPanel", "ReviewPanel", "reviewCanvasGroups", "InGameUiManager/review/reviewPanel/review2" },
            { "InGameUiManager/review/reviewPanel", "ReviewPanel", "scoreFields", "InGameUiManager/review/reviewPanel/review2/score" },
            { "InGameUiManager/review/reviewPanel", "ReviewPanel", "blurbFields", "InGameUiManager/review/reviewPanel/review2/blurb" },
            { "InGameUiManager/review/reviewPanel", "ReviewPanel", "reviewCanvasGroups", "InGameUiManager/review/reviewPanel/review3" },
            { "InGameUiManager/review/reviewPanel", "ReviewPanel", "scoreFields", "InGameUiManager/review/reviewPanel/review3/score" },
            { "InGameUiManager/review/reviewPanel", "ReviewPanel", "blurbFields", "InGameUiManager/review/reviewPanel/review3/blurb" },
            { "InGameUiManager/review/reviewPanel", "ReviewPanel", "reviewCanvasGroups", "InGameUiManager/review/reviewPanel/review4" },
            { "InGameUiManager/review/reviewPanel", "ReviewPanel", "scoreFields", "InGameUiManager/review/reviewPanel/review4/score" },
            { "InGameUiManager/review/reviewPanel", "ReviewPanel", "blurbFields", "InGameUiManager/review/reviewPanel/review4/blurb" },
            { "InGameUiManager/review/reviewPanel/avocadoScore", "NumberWidget", "format", "N1" },
            { "InGameUiManager/review/reviewPanel/sodaScore", "NumberWidget", "format", "N1" },
            { "InGameUiManager/boxOffice/boxOfficePanel/prestigeMovieSizeMult", "NumberWidget", "format", "N1" },
            { "InGameUiManager/boxOffice/boxOfficePanel/prestigeReview", "NumberWidget", "format", "N1" },
            { "InGameUiManager/boxOffice/boxOfficePanel/prestigeReviewGain", "NumberWidget", "format", "N1" },
            { "InGameUiManager/ancillaries/sourcing/slots", "TaskSlotSelector", "slots", "InGameUiManager/ancillaries/sourcing/slots/slot0" },
            { "InGameUiManager/ancillaries/offerPrefab", "HomeEntDealWidget", "attributes", "InGameUiManager/ancillaries/offerPrefab/attribute0" },
            { "InGameUiManager/ancillaries/offerPrefab", "HomeEntDealWidget", "attributes", "InGameUiManager/ancillaries/offerPrefab/attribute1" },
            { "InGameUiManager/ancillaries/specialEditionMovies/prefab", "MovieWidget", "properties", "InGameUiManager/ancillaries/specialEditionMovies/prefab/title" },
            { "InGameUiManager/ancillaries/specialEditionMovies/prefab/edition", "MoviePropertyWidget", "descriptor", "SPECIAL_EDITION_SHORT" },
            { "InGameUiManager/ancillaries/specialEditionMovies/prefab", "MovieWidget", "properties", "InGameUiManager/ancillaries/specialEditionMovies/prefab/edition" },
            { "InGameUiManager/ancillaries/specialEditionMovies/prefab/balance", "MoviePropertyWidget", "descriptor", "BALANCE" },
            { "InGameUiManager/ancillaries/specialEditionMovies/prefab", "MovieWidget", "properties", "InGameUiManager/ancillaries/specialEditionMovies/prefab/balance" },
            { "InGameUiManager/hud/PlayerStatsWidget/prestige", "NumberWidget", "format", "N1" },
            { "InGameUiManager/movieLibrary/franchises/selector/prefab/popularity", "NumberWidget", "format", "P0" },
            { "InGameUiManager/movieLibrary/franchises/selector/prefab/fatigue", "NumberWidget", "format", "P0" },
            { "InGameUiManager/franchiseFile/summary/summaryBar/popularity", "NumberWidget", "format", "P0" },
            { "InGameUiManager/franchiseFile/summary/summaryBar/fatigue", "NumberWidget", "format", "P0" },
            { "InGameUiManager/preProduction/mainPanel/taskConfig", "TaskConfigPanel", "templateId", "task-pre-prod" },
            { "InGameUiManager/preProduction/time/value", "LocTextWidget", "key", "PreProd.Months" },
            { "InGameUiManager/preProduction/mainPanel/taskConfig/slots", "TaskSlotSelector", "slots", "InGameUiManager/preProduction/mainPanel/taskConfig/slots/slot0" },
            { "InGameUiManager/preProduction/mainPanel/leadActorSelector", "TalentSelector", "role", "LEAD" },
            { "InGameUiManager/preProduction/mainPanel/suppActorSelector", "TalentSelector", "role", "SUPPORT" },
            { "InGameUiManager/preProduction/mainPanel/suppActorSelector/display/nullable", "NullableWidget", "valueVisuals", "InGameUiManager/preProduction/mainPanel/suppActorSelector/display" },
            { "InGameUiManager/preProduction/mainPanel/themeSelector/prefab/techLockable", "TechLockableWidget", "selectable", "InGameUiManager/preProduction/mainPanel/themeSelector/prefab/toggle" },
            { "InGameUiManager/hud/tasks/groupPrefab/movieInfo", "MovieWidget", "properties", "InGameUiManager/hud/tasks/groupPrefab/movieInfo/balance" },
            { "InGameUiManager/hud/tasks/groupPrefab/movieInfo/balance", "MoviePropertyWidget", "descriptor", "BALANCE" },
            { "InGameUiManager/productionPlanning/planning", "ProductionPlanningPanel", "items", "InGameUiManager/productionPlanning/planning/writing" },
            { "InGameUiManager/productionPlanning/planning", "ProductionPlanningPanel", "items", "InGameUiManager/productionPlanning/planning/costume" },
            { "InGameUiManager/productionPlanning/planning", "ProductionPlanningPanel", "items", "InGameUiManager/productionPlanning/planning/setDesign" },
            { "InGameUiManager/productionPlanning/planning/writing", "Slider", "max", "60" },
            { "InGameUiManager/productionPlanning/planning/costume", "Slider", "max", "60" },
            { "InGameUiManager/productionPlanning/planning/setDesign", "Slider", "max", "60" },
            { "InGameUiManager/productionPlanning/planning/featuresPanel", "FeaturesPanel", "category", "production" },
            { "InGameUiManager/productionPlanning/planning/featureSets", "FeatureSetSelector", "category", "production" },
            { "InGameUiManager/productionPlanning/planning/featureList", "FeatureSelector", "multiSelector", "true" },
            { "InGameUiManager/productionPlanning/planning/featureList", "FeatureSelector", "policy", "NONE_TO_NONE" },
            { "InGameUiManager/productionPlanning/planning/allocationTotal", "LocTextWidget", "key", "Planning.AllocationTotal" },
            { "InGameUiManager/productionPlanning/planning/errorTextLocalized", "LocTextWidget", "key", "Planning.AllocationError" },
            { "InGameUiManager/productionPlanning/planning/featuresPanel/pool", "LocTextWidget", "key", "Features.Pool" },
            { "InGameUiManager/productionPlanning/planning/featuresPanel/complexity", "LocTextWidget", "key", "Features.Complexity" },
            { "InGameUiManager/postProductionPlanning/planning", "ProductionPlanningPanel", "steps", "PostProduction" },
            { "InGameUiManager/postProductionPlanning/planning", "ProductionPlanningPanel", "items", "InGameUiManager/postProductionPlanning/planning/specialEffect" },
            { "InGameUiManager/postProductionPlanning/planning", "ProductionPlanningPanel", "items", "InGameUiManager/postProductionPlanning/planning/sound" },
            { "InGameUiManager/postProductionPlanning/planning", "ProductionPlanningPanel", "items", "InGameUiManager/postProductionPlanning/planning/editing" },
            { "InGameUiManager/postProductionPlanning/planning/specialEffect", "Slider", "max", "60" },
            { "InGameUiManager/postProductionPlanning/planning/sound", "Slider", "max", "60" },
            { "InGameUiManager/postProductionPlanning/planning/editing", "Slider", "max", "60" },
            { "InGameUiManager/postProductionPlanning/planning/featuresPanel", "FeaturesPanel", "category", "post-production" },
            { "InGameUiManager/postProductionPlanning/planning/featureSets", "FeatureSetSelector", "category", "post-production" },
            { "InGameUiManager/postProductionPlanning/planning/featureList", "FeatureSelector", "multiSelector", "true" },
            { "InGameUiManager/postProductionPlanning/planning/featureList", "FeatureSelector", "policy", "NONE_TO_NONE" },
            { "InGameUiManager/postProductionPlanning/planning/allocationTotal", "LocTextWidget", "key", "Planning.AllocationTotal" },
            { "InGameUiManager/postProductionPlanning/planning/errorTextLocalized", "LocTextWidget", "key", "Planning.AllocationError" },
            { "InGameUiManager/postProductionPlanning/planning/featuresPanel/pool", "LocTextWidget", "key", "Features.Pool" },
            { "InGameUiManager/postProductionPlanning/planning/featuresPanel/complexity", "LocTextWidget", "key", "Features.Complexity" },
            { "InGameUiManager/distributionChoice/taskConfig/slots", "TaskSlotSelector", "slots", "InGameUiManager/distributionChoice/taskConfig/slots/slot0" },
            { "InGameUiManager/distributionChoice/taskConfig/slots", "TaskSlotSelector", "slots", "InGameUiManager/distributionChoice/taskConfig/slots/slot1" },
            { "InGameUiManager/distributionSelf/marketingAnalysis/analysis/marketDom", "MarketCoverageWidget", "segments", "InGameUiManager/distributionSelf/marketingAnalysis/analysis/marketDom/adults" },
            { "InGameUiManager/distributionSelf/marketingAnalysis/analysis/marketDom", "MarketCoverageWidget", "segments", "InGameUiManager/distributionSelf/marketingAnalysis/analysis/marketDom/youth" },
            { "InGameUiManager/distributionSelf/marketingAnalysis/analysis/marketDom", "MarketCoverageWidget", "segments", "InGameUiManager/distributionSelf/marketingAnalysis/analysis/marketDom/families" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/marketDom", "MarketCoverageWidget", "segments", "InGameUiManager/distributionSelf/marketingFocus/focus/marketDom/adults" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/marketDom", "MarketCoverageWidget", "segments", "InGameUiManager/distributionSelf/marketingFocus/focus/marketDom/youth" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/marketDom", "MarketCoverageWidget", "segments", "InGameUiManager/distributionSelf/marketingFocus/focus/marketDom/families" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/selector/prefab", "MarketingCampaignWidget", "segments", "InGameUiManager/distributionSelf/marketingFocus/focus/selector/prefab/adults" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/selector/prefab", "MarketingCampaignWidget", "segments", "InGameUiManager/distributionSelf/marketingFocus/focus/selector/prefab/youth" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/selector/prefab", "MarketingCampaignWidget", "segments", "InGameUiManager/distributionSelf/marketingFocus/focus/selector/prefab/families" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/selector/display", "MarketingCampaignWidget", "segments", "InGameUiManager/distributionSelf/marketingFocus/focus/selector/display/adults" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/selector/display", "MarketingCampaignWidget", "segments", "InGameUiManager/distributionSelf/marketingFocus/focus/selector/display/youth" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/selector/display", "MarketingCampaignWidget", "segments", "InGameUiManager/distributionSelf/marketingFocus/focus/selector/display/families" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/selector", "CampaignSelector", "multiSelector", "true" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/selector", "CampaignSelector", "policy", "NONE_TO_NONE" },
            { "InGameUiManager/distributionSelf/monthSelector", "MonthSelector", "policy", "ONE_TO_ONE" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/marketDom/reachRatio", "NumberWidget", "format", "P0" },
            { "InGameUiManager/distribution3rdParty/fee", "NumberWidget", "format", "P0" },
            { "InGameUiManager/distributionSelf/monthSelector/prefab", "MonthWidget", "eventWidgets", "InGameUiManager/distributionSelf/monthSelector/prefab/event" },
            { "InGameUiManager/distributionSelf/monthSelector/prefab/event/tooltip", "TooltipTrigger", "dynamicSource", "InGameUiManager/distributionSelf/monthSelector/prefab/event/eventIcon" },
            { "InGameUiManager/distributionSelf/monthSelector/prefab/event/tooltip", "TooltipTrigger", "dynamicHeader", "true" },
            { "InGameUiManager/distributionSelf/monthSelector/prefab/event/tooltip", "TooltipTrigger", "dynamicContent", "true" },
            { "InGameUiManager/distributionSelf/monthSelector/prefab/moviesPrefab", "MovieWidget", "properties", "InGameUiManager/distributionSelf/monthSelector/prefab/moviesPrefab/title" },
            { "InGameUiManager/distributionSelf/monthSelector/prefab/moviesPrefab", "MovieWidget", "properties", "InGameUiManager/distributionSelf/monthSelector/prefab/moviesPrefab/genre" },
            { "InGameUiManager/distributionSelf/monthSelector/prefab/moviesPrefab/genre", "MoviePropertyWidget", "descriptor", "GENRE" },
            { "InGameUiManager/analytics/insightsPanel/generation", "InsightsGenerationPanel", "templateId", "analyze-movie" },
            { "InGameUiManager/analytics/insightsPanel/generation/movieSelector/prefab", "MovieWidget", "properties", "InGameUiManager/analytics/insightsPanel/generation/movieSelector/prefab/title" },
            { "InGameUiManager/analytics/insightsPanel/generation/taskConfig/slots", "TaskSlotSelector", "slots", "InGameUiManager/analytics/insightsPanel/generation/taskConfig/slots/slot0" },
            { "InGameUiManager/analytics", "AnalyticsWindow", "movieSelector", "InGameUiManager/analytics/moviesPanel/movieSelector" },
            { "InGameUiManager/analytics/moviesPanel/movieSelector/prefab", "MovieWidget", "properties", "InGameUiManager/analytics/moviesPanel/movieSelector/prefab/title" },
            { "InGameUiManager/analytics/moviesPanel/movieSelector/prefab", "MovieWidget", "properties", "InGameUiManager/analytics/moviesPanel/movieSelector/prefab/reportState" },
            { "InGameUiManager/analytics/moviesPanel/movieSelector/prefab/reportState", "MoviePropertyWidget", "descriptor", "REPORT_STATE" },
            { "InGameUiManager/preProduction/mainPanel/candidatesSelector/prefab/popularity", "NumberWidget", "format", "P0" },
            { "InGameUiManager/preProduction/mainPanel/candidatesSelector/prefab/fatigue", "NumberWidget", "format", "P0" },
            { "MainMenuUiManager/mainMenu/startYear", "NumberWidget", "format", "0" },
        };

        // The tabs of a window's TabGroup: a toggle for a panel under the window, the first the default.
        static readonly string[,] tabs =
        {
            { "InGameUiManager/staff", "staffPanel" },
            { "InGameUiManager/staff", "sourcingPanel" },
            { "InGameUiManager/staff", "candidatesPanel" },
            { "InGameUiManager/analytics", "moviesPanel" },
            { "InGameUiManager/analytics", "insightsPanel" },
            { "InGameUiManager/analytics", "genreTrendsPanel" },
            { "InGameUiManager/analytics", "themeTrendsPanel" },
        };

        // The tutorial's steps (TutorialBlock assets in TutorialSvc.activeBlocks): id, type, text key.
        static readonly string[,] tutorialSteps =
        {
            { "tutorial-welcome", "Popup", "Tutorial.Welcome" },
            { "tutorial-financials", "GUI", "Tutorial.Financials" },
        };

        // The toggles of an IdWidget: under the widget at a path, a toggle for an id, the first one on; one choice, in a
        // ToggleGroup on the widget.
        static readonly string[,] idToggles =
        {
            { "InGameUiManager/staff/sourcingPanel/sourcing/roles", "producer" },
            { "InGameUiManager/staff/sourcingPanel/sourcing/roles", "writer" },
        };

        // Listeners that the inspector wires: the event of a component at a path calls a public method of another.
        static readonly string[,] listeners =
        {
            { "InGameUiManager/financials/studio/monthly", "Button", "onClick", "InGameUiManager/financials/studio", "FinancialsStudioPanel", "SetMonthly" },
            { "InGameUiManager/movieLibrary/franchises/selector", "FranchiseSelector", "onSelected", "InGameUiManager/movieLibrary/franchises", "FranchiseCatalogPanel", "SignalChange" },
            { "InGameUiManager/franchiseFile/summary/movies", "MovieSelector", "onSelected", "InGameUiManager/franchiseFile/summary", "FranchiseSummaryPanel", "OnMovieSelected" },
            { "InGameUiManager/bankruptcyWarning/financials", "Button", "onClick", "InGameUiManager", "InGameUiManager", "OpenFinancialsBankruptcy" },
            { "InGameUiManager/financials/bankruptcyWarning/declareBankruptcy", "Button", "onClick", "InGameUiManager", "InGameUiManager", "OpenLossScreen" },
            { "InGameUiManager/preProduction/mainPanel/title", "TMP_InputField", "onEndEdit", "InGameUiManager/preProduction/mainPanel", "PreProdMainPanel", "SignalChangeTitle" },
            { "InGameUiManager/preProduction/mainPanel/themeSelector", "ThemeSelector", "onSelected", "InGameUiManager/preProduction/mainPanel", "PreProdMainPanel", "SignalStructureChange" },
            { "InGameUiManager/preProduction/mainPanel/genre01Selector", "GenreSelector", "onSelected", "InGameUiManager/preProduction/mainPanel", "PreProdMainPanel", "SignalStructureChange" },
            { "InGameUiManager/preProduction/mainPanel/genre02Selector", "GenreSelector", "onSelected", "InGameUiManager/preProduction/mainPanel", "PreProdMainPanel", "SignalStructureChange" },
            { "InGameUiManager/preProduction/mainPanel/movieRating", "MovieRatingSelector", "onSelected", "InGameUiManager/preProduction/mainPanel", "PreProdMainPanel", "SignalStructureChange" },
            { "InGameUiManager/preProduction/mainPanel/movieSizes", "MovieSizeSelector", "onSelected", "InGameUiManager/preProduction/mainPanel", "PreProdMainPanel", "SignalStructureChange" },
            { "InGameUiManager/preProduction/mainPanel/directorSelector", "TalentSelector", "onSelected", "InGameUiManager/preProduction/mainPanel", "PreProdMainPanel", "SignalTalentChange" },
            { "InGameUiManager/preProduction/mainPanel/leadActorSelector", "TalentSelector", "onSelected", "InGameUiManager/preProduction/mainPanel", "PreProdMainPanel", "SignalTalentChange" },
            { "InGameUiManager/preProduction/mainPanel/suppActorSelector", "TalentSelector", "onSelected", "InGameUiManager/preProduction/mainPanel", "PreProdMainPanel", "SignalTalentChange" },
            { "InGameUiManager/preProduction/mainPanel/candidatesSelector", "EntryCandidatesSelector", "onSelected", "InGameUiManager/preProduction/mainPanel", "PreProdMainPanel", "SignalFranchiseChange" },
            { "InGameUiManager/preProduction/mainPanel/entryTypesSelector", "EntryTypeSelector", "onSelected", "InGameUiManager/preProduction/mainPanel", "PreProdMainPanel", "SignalFranchiseChange" },
            { "InGameUiManager/preProduction/mainPanel/taskConfig", "TaskConfigPanel", "onChange", "InGameUiManager/preProduction/mainPanel", "PreProdMainPanel", "SignalTeamChange" },
            { "InGameUiManager/preProduction/mainPanel", "PreProdMainPanel", "onChange", "InGameUiManager/preProduction", "PreProdWindow", "SignalChange" },
            { "InGameUiManager/preProduction", "PreProdWindow", "onRefresh", "InGameUiManager/preProduction/cost", "ProductionCostWidget", "Refresh" },
            { "InGameUiManager/preProduction", "PreProdWindow", "onRefresh", "InGameUiManager/preProduction/time", "ProductionTimeWidget", "Refresh" },
            { "InGameUiManager/preProduction/mainPanel/nextButton", "Button", "onClick", "InGameUiManager/preProduction/mainPanel", "PreProdMainPanel", "StartPreProd" },
            { "InGameUiManager/preProduction/mainPanel/nextButton", "Button", "onClick", "InGameUiManager/preProduction", "GuiWindow", "Destack" },
            { "InGameUiManager/productionPlanning/planning/nextButton", "Button", "onClick", "InGameUiManager/productionPlanning/planning", "ProductionPlanningPanel", "Submit" },
            { "InGameUiManager/productionPlanning/planning/nextButton", "Button", "onClick", "InGameUiManager/productionPlanning", "GuiWindow", "Destack" },
            { "InGameUiManager/postProductionPlanning/planning/nextButton", "Button", "onClick", "InGameUiManager/postProductionPlanning/planning", "ProductionPlanningPanel", "Submit" },
            { "InGameUiManager/postProductionPlanning/planning/nextButton", "Button", "onClick", "InGameUiManager/postProductionPlanning", "GuiWindow", "Destack" },
            { "InGameUiManager/distributionChoice/submitButton", "Button", "onClick", "InGameUiManager/distributionChoice", "DistributionChoiceWindow", "Submit" },
            { "InGameUiManager/distributionSelf/marketingFocus/focus/releaseButton", "Button", "onClick", "InGameUiManager/distributionSelf", "DistributionSelfWindow", "SetDateAndSubmit" },
            { "InGameUiManager/distributionSelf/monthSelector", "MonthSelector", "onDetails", "InGameUiManager/distributionSelf", "DistributionSelfWindow", "ShowMonthDetails" },
            { "InGameUiManager/ancillaries/sourcing", "TaskConfigPanel", "onChange", "InGameUiManager/ancillaries", "AncillariesWindow", "SignalChange" },
            { "InGameUiManager/ancillaries/sourcingButton", "Button", "onClick", "InGameUiManager/ancillaries", "AncillariesWindow", "StartSourcing" },
            { "InGameUiManager/ancillaries/specialEditions", "SpecialEditionSelector", "onSelected", "InGameUiManager/ancillaries", "AncillariesWindow", "SignalChange" },
            { "InGameUiManager/ancillaries/specialEditionMovies", "MovieSelector", "onSelected", "InGameUiManager/ancillaries", "AncillariesWindow", "SignalChange" },
            { "InGameUiManager/ancillaries/specialEditionButton", "Button", "onClick", "InGameUiManager/ancillaries", "AncillariesWindow", "CreateSpecialEdition" },
            { "InGameUiManager/analytics/insightsPanel/generation/movieSelector", "MovieSelector", "onSelected", "InGameUiManager/analytics/insightsPanel/generation", "InsightsGenerationPanel", "SignalChange" },
            { "InGameUiManager/analytics/insightsPanel/generation/taskConfig", "TaskConfigPanel", "onChange", "InGameUiManager/analytics/insightsPanel/generation", "InsightsGenerationPanel", "SignalChange" },
            { "InGameUiManager/analytics/insightsPanel/generation/generateButton", "Button", "onClick", "InGameUiManager/analytics/insightsPanel/generation", "InsightsGenerationPanel", "Submit" },
            { "InGameUiManager/staff/sourcingPanel/sourcing/buttonStart", "Button", "onClick", "InGameUiManager/staff/sourcingPanel/sourcing", "StaffSourcingPanel", "Submit" },
            { "InGameUiManager/staff/candidatesPanel/candidates/hire", "Button", "onClick", "InGameUiManager/staff/candidatesPanel/candidates", "StaffRecruitmentPanel", "Hire" },
            { "InGameUiManager/staff/candidatesPanel/candidates/discard", "Button", "onClick", "InGameUiManager/staff/candidatesPanel/candidates", "StaffRecruitmentPanel", "Discard" },
            { "InGameUiManager/staff/staffPanel/assignTraining", "Button", "onClick", "InGameUiManager/staff/staffPanel", "StaffManagementPanel", "AssignTraining" },
            { "InGameUiManager/staff/staffPanel/stopTraining", "Button", "onClick", "InGameUiManager/staff/staffPanel", "StaffManagementPanel", "StopTraining" },
            { "InGameUiManager/staff/staffPanel/fireStaff", "Button", "onClick", "InGameUiManager/staff/staffPanel", "StaffManagementPanel", "Fire" },
            { "InGameUiManager/office/moveButton", "Button", "onClick", "InGameUiManager/office", "OfficeChangeWindow", "Submit" },
            { "MainMenuUiManager/mainMenu/tutorials", "Toggle", "onValueChanged", "MainMenuUiManager/mainMenu", "NewGameWindow", "SetTutorials" },
            { "InGameUiManager/incidentDecision/nextButton", "Button", "onClick", "InGameUiManager/incidentDecision", "IncidentWindow", "OnConfirmCmd" },
            { "InGameUiManager/incidentReport/nextButton", "Button", "onClick", "InGameUiManager/incidentReport", "IncidentWindow", "OnConfirmCmd" },
        };

        /// <summary>
        /// Assigned as a fresh list to GameStateManager's scenes field when that component is
        /// created. "Core - Main Loop" is not in it, because Boot registers that scene's builder on
        /// its own.
        /// </summary>
        public static readonly string[] scenes = { "Core - UI", "Core - Office", "Core - Audio" };

        /// <summary>
        /// Sets the engine's real-time flag and boots, then feeds each line of standard input to
        /// Run. It stops when input ends, when a quit is requested, or when Run returns false, and
        /// the exit code is 0 in every one of these cases.
        /// </summary>
        public static int Main()
        {
            Engine.realTime = true;
            Boot();
            string line;
            // The quit flag is tested before reading, so a quit that the previous command
            // triggered stops the loop without waiting for another line. ReadLine's null at the
            // end of input stops it too.
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                // Run returns false for "quit" and for any command after which a quit was
                // requested.
                if (!Run(line))
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Creates the boot objects at once but only registers the main-loop scene's builder. The
        /// main-loop objects exist only once the engine calls BuildMainLoop through
        /// Engine.sceneBuilders.
        /// </summary>
        public static void Boot()
        {
            // When the game has no component of that name, Create prints a message and gives null,
            // so the boot goes on.
            foreach (var name in bootScene)
                Create(name);
            Engine.sceneBuilders["Core - Main Loop"] = BuildMainLoop;
        }

        /// <summary>
        /// Builds the main-loop scene in a fixed order. It creates the components, exposes their
        /// objects to FindPath through building, and adds the structural parts from the tables.
        /// Then it sets scene values, the tutorial, listeners, fades and the photo booth, and
        /// finally empties building. Each later step resolves paths that earlier steps made, so
        /// moving a step ahead of the one that creates its objects makes FindPath return null and
        /// that step throw.
        /// </summary>
        static void BuildMainLoop()
        {
            // Set here rather than in Boot, so only objects made from this point on go through
            // Placement.
            Engine.placement = Placement;
            var singletons = game.GetTypes()
                .Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && (t.GetProperty("I", BindingFlags.Public | BindingFlags.Static)?.PropertyType ?? t.GetField("I", BindingFlags.Public | BindingFlags.Static)?.FieldType) == t)
                .Select(t => t.Name).Except(bootScene).OrderBy(n => Array.IndexOf(mainLoopFirst, n) is var i && i < 0 ? int.MaxValue : i).ThenBy(n => n);
            // Keyed by type name. A type that Create could not find still gets an entry holding
            // null, which is why the per-name setup below checks for null first.
            var created = new Dictionary<string, Component>();
            foreach (var name in singletons)
            {
                // Stored before the checks, so every scanned name has an entry even when Create
                // gave null.
                var component = created[name] = Create(name);
                // Only three names get extra setup here: GameStateManager gets the scene list,
                // DataSvc gets a FileLibrary built from the data folders, and DemoSvc gets its
                // enabled state.
                if (component != null && name == "GameStateManager")
                    Set(component, "scenes", scenes.ToList());
                if (component != null && name == "DataSvc")
                    Set(component, "source", DataLibrary());
                // A demo build's scene has DemoSvc enabled: VALDANO_DEMO=1.
                if (component != null && name == "DemoSvc")
                    ((Behaviour)component).enabled = Environment.GetEnvironmentVariable("VALDANO_DEMO") == "1";
            }
            // Created after the scanned components. If a name also came from the scan, a second
            // object is made and the dictionary keeps this later one.
            foreach (var name in mainLoopOthers)
                created[name] = Create(name);
            // The objects of every created component become roots that FindPath and Siblings
            // search beside Engine.AllObjects while this scene is built. Building is emptied again
            // at the end of this method.
            building = created.Values.Where(c => c != null).Select(c => c.gameObject).ToArray();
            // Each icon key gets a record whose sprite is named after the key. This step needs
            // IconsSvc to have been created.
            foreach (var key in icons)
                ((IconsSvc)created["IconsSvc"]).register.records.Add(new IconsRegister.Record { key = key, icon = new Sprite { name = key } });
            var avatars = (AvatarSvc)created["AvatarSvc"];
            // An inactive holder that is never added to building, so no path reaches the avatar
            // models under it. Only AvatarSvc's lists and the photo booth reach them.
            var prefabs = new GameObject("prefabs");
            prefabs.SetActive(false);
            // One controller is shared by every model, so a change to its states or transition
            // duration reaches all of them.
            var controller = new RuntimeAnimatorController { transitionDuration = 0.25f };
            // The four columns of each row become trigger, state name, marker and length. "2"
            // parses to 2 seconds, and with no decimal separator it parses the same under any
            // culture.
            for (int i = 0; i < avatarStates.GetLength(0); i++)
                controller.states.Add(new RuntimeAnimatorController.State { trigger = avatarStates[i, 0], name = avatarStates[i, 1], marker = avatarStates[i, 2], length = float.Parse(avatarStates[i, 3]) });
            // Even indices go to modelsMale and odd ones to modelsFemale, so the two lists stay
            // the same length.
            for (int i = 0; i < avatarModels * 2; i++)
            {
                var model = new GameObject("human" + i);
                model.transform.SetParent(prefabs.transform, false);
                model.AddComponent<Animator>().runtimeAnimatorController = controller;
                model.AddComponent<UnityEngine.AI.NavMeshAgent>();
                new GameObject("bip Head").transform.SetParent(model.transform, false);
                (i % 2 == 0 ? avatars.modelsMale : avatars.modelsFemale).Add(model.AddComponent<HumanModel>());
            }
            // Each pass of a foreach has its own scene variable, so each registered builder builds
            // the office it was registered for; for example, "Office - Loft" builds the loft.
            foreach (var scene in officeScenes)
                Engine.sceneBuilders[scene] = () => BuildOffice(scene);
            // For each row, reads the manager's public field of that name and adds the listed
            // component to the object of the component the field holds. A row is skipped without a
            // message when the manager is null, the field is not found or holds no Component, or
            // the type is not found. The field "mainMenu" appears twice, so that one object gets
            // both MainMenuWindow and NewGameWindow.
            for (int i = 0; i < besideWindows.GetLength(0); i++)
            {
                var manager = created[besideWindows[i, 0]];
                var window = manager?.GetType().GetField(besideWindows[i, 1])?.GetValue(manager) as Component;
                var type = GameType(besideWindows[i, 2]);
                if (window != null && type != null)
                    window.gameObject.AddComponent(type);
            }
            // Requires MainMenuUiManager and its saveWindow to exist.
            var saveWindow = ((MainMenuUiManager)created["MainMenuUiManager"]).saveWindow;
            // Makes slot0 to slot4 under the save window and numbers them from 0. slots[i] is the
            // widget just added only if the list starts empty.
            for (int i = 0; i < saveSlots; i++)
            {
                var slot = new GameObject("slot" + i);
                slot.transform.SetParent(saveWindow.transform, false);
                saveWindow.slots.Add(slot.AddComponent<SaveSlotWidget>());
                saveWindow.slots[i].slot = i;
            }
            // Moves the part held by the manager's first named field under the object of its
            // second, keeping its local transform, so quests ends up inside hud. These rows have
            // no null check, unlike the besideWindows rows, so the manager and both fields must
            // exist.
            for (int i = 0; i < insidePanels.GetLength(0); i++)
            {
                var manager = created[insidePanels[i, 0]];
                var part = (Component)manager.GetType().GetField(insidePanels[i, 1]).GetValue(manager);
                part.transform.SetParent(((Component)manager.GetType().GetField(insidePanels[i, 2]).GetValue(manager)).transform, false);
            }
            // Rows run in table order, and AddPart needs its parent path to exist. So a row
            // nesting under a part that the table itself adds must come after that part's row:
            // financials/movies/virtualList/cell is added before cell/revenue and cell/profit are
            // put under it.
            for (int i = 0; i < parts.GetLength(0); i++)
                AddPart(parts[i, 0], parts[i, 1], parts[i, 2]);
            // Runs after the parts table, since the studio cell it fills is added there.
            foreach (var audit in studioAudits)
                foreach (var line in studioAuditLines)
                {
                    // "TotalProfit" becomes a child "totalProfit" whose line is set by converting
                    // "TotalProfit" to the field's type. These names differ from the movies cell's
                    // "revenue" and "profit" parts, so the two never share a name.
                    var property = AddPart(audit, char.ToLowerInvariant(line[0]) + line.Substring(1), "AuditPropertyWidget");
                    SetValue(property, "line", line);
                    // The audit path is looked up again for each line. Both studioAudits paths
                    // must resolve to objects that carry an AuditWidget.
                    FindPath(audit).GetComponent<AuditWidget>().properties.Add((AuditPropertyWidget)property);
                }
            // Each window in hudWindows gets a button under hud named after it, with five
            // components. AddPart returns the last one, the HudButtonWidget, and its target is set
            // from the window's object path, e.g. "InGameUiManager/research".
            foreach (var window in hudWindows)
                SetValue(AddPart("InGameUiManager/hud", window, "Button+LockableWidget+LiveControlButton+LiveControlTrigger+HudButtonWidget"), "target", "InGameUiManager/" + window);
            // The same press asset goes into every HUD button's click profile, so all eight share
            // one effect instance. The buttons are found by path, so this loop needs the one above
            // to have made them.
            foreach (var window in hudWindows)
                FindPath("InGameUiManager/hud/" + window).GetComponent<WelraNix.UI.LiveControls.LiveControlButton>().fxProfile.onClick.Add(press);
            // Finds the window's TabGroup on the window or any child, inactive ones included. It
            // adds a toggle named after the panel under the group's object, going through PathOf
            // and AddPart so the group is addressed by the same path form the tables use.
            for (int i = 0; i < tabs.GetLength(0); i++)
            {
                var group = FindPath(tabs[i, 0]).GetComponentInChildren<TabGroup>(true);
                var tab = new TabGroup.Tab { toggle = (UnityEngine.UI.Toggle)AddPart(PathOf(group.transform), tabs[i, 1], "Toggle") };
                // The panel is looked up under the window, not under the group. The tabs list
                // takes rows in table order, so for the staff window staffPanel comes first.
                tab.panel = FindPath(tabs[i, 0] + "/" + tabs[i, 1]).GetComponent<GuiPanel>();
                group.tabs.Add(tab);
            }
            // The first toggle added to a widget is on, because its entries list is still empty,
            // and later ones are off: producer starts on and writer off. All toggles of one widget
            // share a single ToggleGroup, reused when the widget already has one and added
            // otherwise.
            for (int i = 0; i < idToggles.GetLength(0); i++)
            {
                var ids = FindPath(idToggles[i, 0]).GetComponent<IdWidget>();
                var toggle = (UnityEngine.UI.Toggle)AddPart(idToggles[i, 0], idToggles[i, 1], "Toggle");
                toggle.isOn = ids.entries.Count == 0;
                toggle.group = ids.GetComponent<UnityEngine.UI.ToggleGroup>() ?? ids.gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
                ids.entries.Add(new IdWidget.Entry { id = idToggles[i, 1], toggle = toggle });
            }
            // Each row finds the named component on the object at the path and passes the field
            // and text to SetValue. Every part exists by now, so values that are object paths
            // resolve. List fields grow in row order, so ReviewPanel's reviewCanvasGroups ends up
            // review0 to review4 and StaffLifeSvc's idleIndices ends up 0 then 1.
            for (int i = 0; i < sceneValues.GetLength(0); i++)
                SetValue(FindPath(sceneValues[i, 0]).GetComponent(GameType(sceneValues[i, 1])), sceneValues[i, 2], sceneValues[i, 3]);
            // Builds one tutorial block whose steps follow the rows of tutorialSteps.
            // Enum.Parse<T>(string) matches names case-sensitively, so "Popup" and "GUI" must be
            // spelled exactly as the BlockTypes members are, unlike Convert's case-insensitive
            // enum rule.
            var tutorial = (ValdaNo.UI.Tutorials.TutorialBlock)ScriptableObject.CreateInstance(typeof(ValdaNo.UI.Tutorials.TutorialBlock));
            tutorial.steps = Enumerable.Range(0, tutorialSteps.GetLength(0)).Select(i => new ValdaNo.UI.Tutorials.TutorialBlock.Step
                { stepId = tutorialSteps[i, 0], type = Enum.Parse<ValdaNo.UI.Tutorials.BlockTypes>(tutorialSteps[i, 1]), contentKey = tutorialSteps[i, 2] }).ToList();
            // The block is added only after its steps are filled.
            ValdaNo.UI.Tutorials.TutorialSvc.I.activeBlocks.Add(tutorial);
            // Each row adds a listener to the source component's event field that calls the
            // target's public method. Listeners on one event are added in table order, so the
            // pre-production nextButton gets StartPreProd before Destack.
            for (int i = 0; i < listeners.GetLength(0); i++)
                Listen(FindPath(listeners[i, 0]).GetComponent(GameType(listeners[i, 1])), listeners[i, 2], FindPath(listeners[i, 3]).GetComponent(GameType(listeners[i, 4])), listeners[i, 5]);
            // Each window in fadeWindows must carry a GuiPanel.
            foreach (var window in fadeWindows)
                AddFade(FindPath(window).GetComponent<GuiPanel>());
            // The portrait size is added once. The booth's avatar list takes the male models
            // first, then the female ones.
            var booth = (ValdaNo.Tools.PhotoBooth)created["PhotoBooth"];
            booth.resolutions.Add(portraitSize);
            booth.avatars.AddRange(avatars.modelsMale.Concat(avatars.modelsFemale).Select(m => m.gameObject));
            // Emptied so that, once this build ends, FindPath and Siblings search
            // Engine.AllObjects alone.
            building = new GameObject[0];
        }

        // A fade: a TimelineFx whose open and close timelines tween the alpha of the panel's Image, bound to their track.
        static void AddFade(GuiPanel panel)
        {
            // Both timelines below bind their track on this one fx.director, so open and close
            // tween the same Image.
            var fx = panel.gameObject.AddComponent<TimelineFx>();
            // Reuses the panel's Image when it has one and adds one otherwise.
            var image = panel.GetComponent<UnityEngine.UI.Image>() ?? panel.gameObject.AddComponent<UnityEngine.UI.Image>();
            fx.open = Fade(fx.director, image, 0, 1);
            fx.close = Fade(fx.director, image, 1, 0);
            // The fx is appended to the panel's transitions, after any the panel already has.
            panel.transitions.Add(fx);
        }

        /// <summary>
        /// Builds a new timeline with one track named "fade" holding one clip that tweens an
        /// Image's alpha from from to to over fadeTime seconds. It binds that track to the image on
        /// the given director. AddFade calls it twice, with 0 to 1 and with 1 to 0.
        /// </summary>
        static UnityEngine.Timeline.TimelineAsset Fade(UnityEngine.Playables.PlayableDirector director, UnityEngine.UI.Image image, float from, float to)
        {
            var timeline = (UnityEngine.Timeline.TimelineAsset)ScriptableObject.CreateInstance(typeof(UnityEngine.Timeline.TimelineAsset));
            var track = timeline.CreateTrack<UnityEngine.Timeline.PlayableTrack>(null, "fade");
            var clip = track.CreateClip<ValdaNo.Timeline.TweenImageAlphaAsset>();
            clip.duration = fadeTime;
            ((ValdaNo.Timeline.TweenImageAlphaAsset)clip.asset).from = from;
            ((ValdaNo.Timeline.TweenImageAlphaAsset)clip.asset).to = to;
            // The binding is stored on the director, not in the timeline asset that is returned.
            director.SetGenericBinding(track, image);
            return timeline;
        }

        /// <summary>
        /// Adds a child named name under the object at parent and adds each '+'-separated component
        /// type in order. "Button+TutorialFocus" adds a Button, then a TutorialFocus, and returns
        /// the TutorialFocus. The parent path must resolve and each type name must be found, or the
        /// call throws.
        /// </summary>
        static Component AddPart(string parent, string name, string types)
        {
            var part = new GameObject(name);
            // Passing false keeps the new object's local position, rotation and scale under its
            // parent.
            part.transform.SetParent(FindPath(parent).transform, false);
            Component added = null;
            foreach (var type in types.Split('+'))
                added = part.AddComponent(GameType(type) ?? typeof(UnityEngine.UI.Button).Assembly.GetTypes().First(t => t.Name == type));
            // Only the last added component is returned; callers that need another one get it by
            // GetComponent.
            return added;
        }

        // A component field takes the one at the value's path, in place of the one the wiring made for it; a list adds it.
        static void SetValue(Component target, string name, string text)
        {
            // Unlike Set, this reaches non-public instance fields as well. A field that is not
            // found gives null here and a NullReferenceException on the next line.
            var field = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            // The old value is read before anything changes, both to test for a list and to find a
            // part to remove.
            var old = field.GetValue(target);
            // A list field (any IList that is not an array) is appended to rather than replaced.
            // The text is converted to the list's first generic argument, so "0" added to an int
            // list adds 0, and a path added to a list of components adds the component at that
            // path.
            if (old is System.Collections.IList list && !field.FieldType.IsArray)
            {
                list.Add(Convert(text, field.FieldType.GetGenericArguments()[0]));
                return;
            }
            // Any other field is replaced by the converted text.
            field.SetValue(target, Convert(text, field.FieldType));
            // The old component is destroyed only when its object is a direct child of the
            // target's object and is named after the field. An old component found anywhere else
            // stays where it is. For example, setting TrailCheckSelector.selector to the
            // themeSelector path removes a child "selector" under the check object, if there is
            // one.
            if (old is Component made && made.transform.parent == target.transform && made.name == name)
                UnityEngine.Object.Destroy(made.gameObject);
        }

        /// <summary>
        /// Adds a listener to a public event field of source that calls target's public method by
        /// name. The listener passes on at most as many event arguments as the method takes. So a
        /// one-argument onSelected event can call a method with no parameters, while a method
        /// needing more arguments than the event gives throws when the event fires.
        /// </summary>
        static void Listen(Component source, string name, Component target, string method)
        {
            var unityEvent = source.GetType().GetField(name).GetValue(source);
            // GetMethod by name alone sees public methods only.
            var call = target.GetType().GetMethod(method);
            Action<object[]> invoke = args => call.Invoke(target, args.Take(call.GetParameters().Length).ToArray());
            var add = unityEvent.GetType().GetMethod("AddListener");
            // AddListener's parameter type shows which delegate the event wants: the plain
            // UnityAction or a generic UnityAction<T>.
            var argument = add.GetParameters()[0].ParameterType;
            // The generic case builds the delegate through MakeGenericMethod on the private Action
            // helper. That helper has one type parameter, so only events with a single argument
            // can be wired this way.
            add.Invoke(unityEvent, new object[] { argument.IsGenericType
                ? typeof(Program).GetMethod(nameof(Action), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(argument.GetGenericArguments()).Invoke(null, new object[] { invoke })
                : new UnityEngine.Events.UnityAction(() => invoke(new object[0])) });
        }

        /// <summary>
        /// Wraps a one-argument event callback so that its argument arrives in a one-element array.
        /// A Toggle's onValueChanged(true) calls invoke with [true], which calls
        /// NewGameWindow.SetTutorials(true).
        /// </summary>
        static UnityEngine.Events.UnityAction<T> Action<T>(Action<object[]> invoke) => arg => invoke(new object[] { arg });

        /// <summary>
        /// Registered per office scene in BuildMainLoop. It makes a root object named after the
        /// scene with an OfficeLevel, plus one desk child for each seat of the matching office
        /// record.
        /// </summary>
        static void BuildOffice(string scene)
        {
            var level = new GameObject(scene).AddComponent<OfficeLevel>();
            // Takes the first record of DB.offices whose "scene" equals this scene name; First
            // throws when none matches.
            var office = DB.offices.First(o => (string)o["scene"] == scene);
            // A record with 3 seats gives desk0, desk1 and desk2, each with a SpawnPoint, and
            // their transforms are appended to level.spawners in that order.
            for (int i = 0; i < (int)office["seats"]; i++)
            {
                var desk = new GameObject("desk" + i);
                desk.transform.SetParent(level.transform, false);
                desk.AddComponent<SpawnPoint>();
                level.spawners.Add(desk.transform);
            }
        }

        // The FileLibrary asset: one packaged source a set folder under data/.
        public static ScriptableObject DataLibrary()
        {
            // FileLibrary is found by name and made by ScriptableObject.CreateInstance. Its
            // sources list is made new from the field's own declared type, which therefore has to
            // be a concrete list with a parameterless constructor.
            var library = ScriptableObject.CreateInstance(GameType("FileLibrary"));
            var sources = (System.Collections.IList)Activator.CreateInstance(library.GetType().GetField("sources").FieldType);
            // Subfolders are sorted by full path with the default string comparer, so the order of
            // sources does not follow the order in which the file system lists them.
            foreach (var dir in Directory.GetDirectories(Application.dataPath).OrderBy(d => d))
            {
                // Only folders that hold a set.json become sources; other folders are passed over.
                if (!File.Exists(Path.Combine(dir, "set.json")))
                    continue;
                var source = ScriptableObject.CreateInstance(GameType("PackagedFileSource"));
                // setId is the folder's own name and relativePath is the folder relative to the
                // application's base directory. With the base directory /app and a folder
                // /app/data/core, setId is "core" and relativePath is "data/core".
                Set(source, "setId", Path.GetFileName(dir));
                Set(source, "relativePath", Path.GetRelativePath(AppDomain.CurrentDomain.BaseDirectory, dir));
                sources.Add(source);
            }
            // The new list replaces whatever the field held; with no qualifying folder it is
            // empty.
            Set(library, "sources", sources);
            return library;
        }

        /// <summary>
        /// Handles one typed line and returns false only when the command loop should stop. A
        /// quoted part such as "Big Night" becomes the single word Big Night without its quotes,
        /// and every other run of non-space characters is one word.
        /// </summary>
        public static bool Run(string line)
        {
            // A word in double quotes may hold spaces.
            var words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[m.Groups[1].Success ? 1 : 2].Value).ToArray();
            // A blank line, or one of spaces only, yields no words and is passed over without the
            // usage text.
            if (words.Length == 0)
                return true;
            switch (words[0])
            {
                // The when clause lets "wait" and "wait 5" through. "wait abc" matches no case and
                // ends at the usage text below.
                case "wait" when words.Length < 2 || int.TryParse(words[1], out _):
                    // "wait 3" runs three frames and a plain "wait" runs one. A zero or negative
                    // count runs none, and a quit requested during a frame stops the count early.
                    for (int n = words.Length > 1 ? int.Parse(words[1]) : 1; n > 0 && !Application.quitRequested; n--)
                        Engine.Frame();
                    // False when a frame asked to quit, so Main stops reading.
                    return !Application.quitRequested;
                case "show":
                    // Without a path every root is shown; a path that resolves to nothing prints
                    // nothing.
                    Show(words.Length > 1 ? words[1] : null);
                    return true;
                case "call":
                    // Every word after "call" goes to Call. The result is false only if the call
                    // asked to quit.
                    Call(words.Skip(1).ToArray());
                    return !Application.quitRequested;
                // When the full path resolves to nothing but the part before its last slash does,
                // the text after that slash is queued in Engine.guiPresses as a button label: with
                // an object TestUi that has no child named Start, "click TestUi/Start" queues
                // "Start". Otherwise, and for paths with no slash, the object itself is clicked.
                // "click" with no path reaches Click with null and prints its message.
                case "click":
                    // A button that an OnGUI method draws: its label after the path of the object that draws it.
                    if (words.Length > 1 && FindPath(words[1]) == null && words[1].LastIndexOf('/') is var slash && slash > 0 && FindPath(words[1][..slash]) != null)
                        Engine.guiPresses.Add(words[1][(slash + 1)..]);
                    else
                        Click(words.Length > 1 ? FindPath(words[1]) : null);
                    return !Application.quitRequested;
                // The only command that stops the loop by itself.
                case "quit":
                    return false;
            }
            // Unknown commands and a "wait" with a non-numeric count end here, and the loop goes
            // on.
            Console.WriteLine("commands: wait N | show [path] | call <object path or type> <method> [args…] | click <path> | quit");
            return true;
        }

        /// <summary>
        /// Each call makes a new root object named after the type with one component of that type,
        /// even if such an object already exists.
        /// </summary>
        static Component Create(string typeName)
        {
            var type = GameType(typeName);
            if (type == null)
            {
                Console.WriteLine($"[HOST] no component {typeName} in the game");
                return null;
            }
            return new GameObject(typeName).AddComponent(type);
        }

        /// <summary>
        /// Looks through the game assembly's types, then the UI assembly's, and takes the first
        /// whose simple name matches. So a game type shadows a UI type of the same name, and
        /// namespaces play no part. The types are listed again on every call.
        /// </summary>
        static Type GameType(string name) => game.GetTypes().Concat(typeof(UnityEngine.UI.Button).Assembly.GetTypes()).FirstOrDefault(t => t.Name == name);

        /// <summary>
        /// GetField with a name alone sees only public instance fields, and a field that is not
        /// found throws.
        /// </summary>
        static void Set(object target, string field, object value) => target.GetType().GetField(field).SetValue(target, value);

        /// <summary>
        /// Returns every component on every engine root and below, inactive objects included. It
        /// does not search the building roots.
        /// </summary>
        static IEnumerable<Component> AllComponents() =>
            Engine.AllObjects.SelectMany(g => g.GetComponentsInChildren<Component>(true));

        /// <summary>
        /// Matches the type itself or any of its base classes by simple name, so a Toggle matches
        /// "Selectable". Interfaces are not checked.
        /// </summary>
        static bool Is(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
                if (type.Name == name)
                    return true;
            return false;
        }

        // The roots of the scene being built, before it is loaded.
        static GameObject[] building = new GameObject[0];

        /// <summary>
        /// A root object is compared with Engine.AllObjects plus the roots still being built, and a
        /// child with its parent's children in index order. PathOf uses this to number siblings
        /// that share a name.
        /// </summary>
        static IEnumerable<Transform> Siblings(Transform t) =>
            t.parent == null ? Engine.AllObjects.Concat(building).Select(g => g.transform) : Enumerable.Range(0, t.parent.childCount).Select(t.parent.GetChild);

        // A path is object names from a root, split by '/'; "name[n]" is the n-th (from 0) of the siblings of that name.
        static GameObject FindPath(string path)
        {
            // Each path part narrows the search: the first part picks a root, and each later part
            // picks a child of the object found so far.
            Transform found = null;
            foreach (var part in path.Split('/'))
            {
                // Splits "slot[2]" into the name "slot" and the index 2, and "slot" into "slot"
                // with no index. Brackets holding anything but digits stay part of the name.
                var m = Regex.Match(part, @"^(.*?)(?:\[(\d+)\])?$");
                // While a scene is being built, its roots in building are searched too.
                var siblings = found == null ? Engine.AllObjects.Concat(building).Select(g => g.transform) : Enumerable.Range(0, found.childCount).Select(found.GetChild);
                // Without an index, the first sibling of that name is taken. "slot[2]" skips two
                // of them and takes the third, and an index past the last one gives null.
                found = siblings.Where(c => c.name == m.Groups[1].Value).Skip(m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0).FirstOrDefault();
                // The first part that finds nothing ends the search with null.
                if (found == null)
                    return null;
            }
            return found?.gameObject;
        }

        /// <summary>
        /// Builds the path that FindPath turns back into this object. Each part is the object's
        /// name, with "[n]" added when it is the n-th (n &gt; 0) of its siblings sharing that name,
        /// so the third child named "slot" becomes "slot[2]".
        /// </summary>
        static string PathOf(Transform t)
        {
            // A root held neither by Engine.AllObjects nor by building gives -1 here, and so its
            // plain name.
            var n = Siblings(t).Where(s => s.name == t.name).ToList().IndexOf(t);
            var name = n > 0 ? $"{t.name}[{n}]" : t.name;
            // Recurses up through the parents until it reaches a root.
            return t.parent == null ? name : PathOf(t.parent) + "/" + name;
        }

        // The text stand-in for the screen: active windows and panels with their texts, toggles and buttons.
        static void Show(string path)
        {
            // With no path every root is shown; with one, only that object's subtree, and nothing
            // when it is not found.
            var roots = path == null ? Engine.AllObjects : new[] { FindPath(path) }.Where(g => g != null);
            foreach (var root in roots)
                Show(root.transform, 0);
        }

        /// <summary>
        /// Prints one line for each describable component, indented two spaces per level and
        /// followed by the object's path. Then it recurses into the children in order.
        /// </summary>
        static void Show(Transform t, int depth)
        {
            // An inactive object ends the walk, so nothing under a hidden window is shown, even
            // children that are active themselves.
            if (!t.gameObject.activeInHierarchy)
                return;
            var pad = new string(' ', depth * 2);
            foreach (var c in t.GetComponents<Component>())
            {
                var line = Describe(c);
                if (line != null)
                    Console.WriteLine($"{pad}{line}   <{PathOf(t)}>");
            }
            for (int i = 0; i < t.childCount; i++)
                Show(t.GetChild(i), depth + 1);
        }

        /// <summary>
        /// Text prints in quotes. A toggle prints "[x]" or "[ ]" with its object name, and a button
        /// prints the name in parentheses, each with "(disabled)" when not interactable. Anything
        /// deriving from GuiPanel prints a "==" header with its type and object name. Other
        /// components give null and print nothing, and an object with several describable
        /// components prints one line for each.
        /// </summary>
        static string Describe(Component c)
        {
            switch (c)
            {
                case TMPro.TMP_Text text: return $"\"{text.text}\"";
                case UnityEngine.UI.Toggle toggle: return $"[{(toggle.isOn ? "x" : " ")}] {c.name}{(toggle.interactable ? "" : " (disabled)")}";
                case UnityEngine.UI.Button button: return $"({c.name}){(button.interactable ? "" : " (disabled)")}";
            }
            return Is(c.GetType(), "GuiPanel") ? $"== {c.GetType().Name} {c.name}" : null;
        }

        // Presses a button or flips a toggle, as a click on it does when it can be used.
        static void Click(GameObject target)
        {
            // A null target, a target without a Selectable, an inactive object and a disabled
            // control each only print a message. So a click on a hidden or disabled control never
            // reaches its listeners, and the others are run under Guard.
            var control = target?.GetComponent<UnityEngine.UI.Selectable>();
            if (control == null || !target.activeInHierarchy)
                Console.WriteLine("[HOST] no shown button or toggle there");
            else if (!control.interactable)
                Console.WriteLine($"[HOST] {target.name} is disabled");
            else if (control is UnityEngine.UI.Toggle toggle)
                Guard(() => toggle.isOn = !toggle.isOn);
            else
                Guard(((UnityEngine.UI.Button)control).onClick.Invoke);
        }

        /// <summary>
        /// Runs an action and logs any exception through Debug.LogException, so the exception does
        /// not end the command loop. A TargetInvocationException from a reflected call is
        /// unwrapped, so the log shows the method's own exception.
        /// </summary>
        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
            }
        }

        // What a click on a control wired to that public method does; a type name also reaches its static methods.
        static void Call(string[] words)
        {
            // Needs at least a target and a method name.
            if (words.Length < 2)
            {
                Console.WriteLine("call <object path or type> <method> [args…]");
                return;
            }
            var args = words.Skip(2).ToArray();
            // Null when the first word names no game or UI type; the static candidate is then
            // dropped below.
            var type = GameType(words[0]);
            // When the first word is an object path, every component on that object is a
            // candidate. Otherwise every component whose type or a base type has that name is a
            // candidate, active ones first. A candidate for the named type's static methods is
            // appended last. For example, "call GuiWindow Destack" finds no root named GuiWindow,
            // so the first active GuiWindow whose Destack takes the given words is called.
            var candidates = (FindPath(words[0])?.GetComponents<Component>() ?? AllComponents().Where(c => Is(c.GetType(), words[0]))
                .OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).ToArray()).Select(c => (target: (object)c, type: c.GetType(), flags: BindingFlags.Instance))
                .Append((target: null, type, flags: BindingFlags.Static)).Where(c => c.type != null).ToArray();
            // Candidates are tried in order, and the first method that can take the words is
            // invoked, on that one target only.
            foreach (var (target, targetType, flags) in candidates)
            {
                // Overloads that take as many words, with optional parameters left out, or whose last text parameter takes the
                // rest of the line (a name with spaces); the first whose parameters take the words, fewest text ones first.
                foreach (var method in targetType.GetMethods(BindingFlags.Public | flags).Where(m => m.Name == words[1])
                    .OrderBy(m => m.GetParameters().Count(p => p.ParameterType == typeof(string))))
                {
                    var parameters = method.GetParameters();
                    // When there are more words than parameters and the last parameter is a
                    // string, the extra words are joined into it with single spaces. For a method
                    // taking a Component and a string, the words path, Big, Night become path and
                    // "Big Night".
                    var given = parameters.Length < args.Length && parameters.Length > 0 && parameters[^1].ParameterType == typeof(string)
                        ? args.Take(parameters.Length - 1).Append(string.Join(" ", args.Skip(parameters.Length - 1))).ToArray() : args;
                    // Too many words, or a parameter left without a word that is not optional,
                    // rules this overload out.
                    if (given.Length > parameters.Length || parameters.Skip(given.Length).Any(p => !p.IsOptional))
                        continue;
                    object[] values;
                    try
                    {
                        // Optional parameters without a word take their default values. A word
                        // that Convert cannot turn into its parameter's type throws, and the catch
                        // moves on to the next overload.
                        values = parameters.Select((p, i) => i < given.Length ? Convert(given[i], p.ParameterType) : p.DefaultValue).ToArray();
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    // Invoked under Guard, so a throwing method is only logged. The return value
                    // is printed through Text unless the method is void or returns an Awaitable.
                    Guard(() =>
                    {
                        // For the static candidate the target is null, which Invoke takes for
                        // static methods.
                        var result = method.Invoke(target, values);
                        if (method.ReturnType != typeof(void) && !(result is Awaitable))
                            Console.WriteLine($"[HOST] {words[1]} = {Text(result)}");
                    });
                    // Returns after the first invocation, even one that threw.
                    return;
                }
            }
            // Only when there are no argument words does Call fall back to reading a public field
            // or property of that name from the first candidate that has one. Static members are
            // read through the static candidate with a null target.
            var member = args.Length == 0 ? candidates.Select(c => (c.target, member: c.type.GetMember(words[1], BindingFlags.Public | c.flags).FirstOrDefault(m => m is FieldInfo || m is PropertyInfo))).FirstOrDefault(p => p.member != null) : default;
            // Otherwise it reports that no candidate takes these words.
            if (member.member != null)
                Console.WriteLine($"[HOST] {words[1]} = {Text((member.member as FieldInfo)?.GetValue(member.target) ?? (member.member as PropertyInfo)?.GetValue(member.target))}");
            else
                Console.WriteLine($"[HOST] nothing at '{words[0]}' has a public method {words[1]} taking {string.Join(" ", args)}");
        }

        /// <summary>
        /// Lists and other enumerables except strings print as "[a, b]" using each item's own text,
        /// so a list of 0 and 1 prints "[0, 1]". A single value prints its own text, and null
        /// prints nothing.
        /// </summary>
        static string Text(object value) =>
            value is System.Collections.IEnumerable items && !(value is string) ? $"[{string.Join(", ", items.Cast<object>())}]" : $"{value}";

        // A component argument is given as its object path; a type with a static Parse (Date) is parsed; any word is a
        // pointer event.
        static object Convert(string text, Type type)
        {
            // A Nullable<T> parameter is converted as T.
            type = Nullable.GetUnderlyingType(type) ?? type;
            // A GameObject is the object at the path, or null when there is none. A component is
            // that type's component on the object, and when the object or the component is not
            // found an ArgumentException is thrown, which Call takes as this overload not fitting.
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
                return type == typeof(GameObject) ? FindPath(text) : FindPath(text)?.GetComponent(type) ?? throw new ArgumentException(text);
            // Event data is made new with Activator.CreateInstance, and the word itself is
            // ignored.
            if (typeof(UnityEngine.EventSystems.BaseEventData).IsAssignableFrom(type))
                return Activator.CreateInstance(type);
            // Enum names match case-insensitively, so "popup" gives Popup. Enum.Parse also takes a
            // number such as "1" as the underlying value.
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            // Game types with an implicit conversion from JsonNode are read from JSON text, such
            // as the EndGameWindow rows' { "multiplier": 10 }. This rule comes before the struct
            // rule, so a struct that has such a conversion is always read as JSON.
            if (type.GetMethod("op_Implicit", new[] { typeof(JsonNode) }) is MethodInfo fromJson && type.Assembly == game)
                return fromJson.Invoke(null, new object[] { JsonParser.Parse(text, null) });
            // A game struct given as an object path (a list item of a panel) takes that object's components in its component fields.
            if (type.Assembly == game && type.IsValueType && FindPath(text) is GameObject holder)
            {
                // Each public field of a Component type takes the holder's component of that type,
                // or null when the holder has none. Other fields keep their defaults.
                var item = Activator.CreateInstance(type);
                foreach (var field in type.GetFields().Where(f => typeof(Component).IsAssignableFrom(f.FieldType)))
                    field.SetValue(item, holder.GetComponent(field.FieldType));
                return item;
            }
            // An asset is the one a component's field holds: <component type>.<field>.
            if (typeof(ScriptableObject).IsAssignableFrom(type) && text.Split('.') is var asset && asset.Length == 2)
                return AllComponents().Where(c => Is(c.GetType(), asset[0])).Select(c => c.GetType().GetField(asset[1])?.GetValue(c)).First(v => type.IsInstanceOfType(v));
            // A game class made new, its fields set from field=value pairs between commas.
            if (type.IsClass && type.Assembly == game && !typeof(UnityEngine.Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                // "a=1,b=x" sets the public fields a and b, each value converted by this method
                // with that field's type. Pieces without exactly one '=' are passed over, so
                // values cannot hold commas or '=', and empty text gives a default-made object. An
                // unknown field name throws.
                var value = Activator.CreateInstance(type);
                foreach (var pair in text.Split(',').Select(p => p.Split('=')).Where(p => p.Length == 2))
                    type.GetField(pair[0]).SetValue(value, Convert(pair[1], type.GetField(pair[0]).FieldType));
                return value;
            }
            // Game types with a public static Parse(string) use it. Everything else goes through
            // Convert.ChangeType with the invariant culture, so "0.5" is one half under any locale
            // and "true" gives a bool, while a type it cannot reach throws.
            var parse = type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
            return parse != null && type.Assembly == game ? parse.Invoke(null, new object[] { text })
                : System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
