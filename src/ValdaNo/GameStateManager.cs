/*
 * Runs the game's top-level state machine as a Unity singleton: it boots scenes and services, then
 * moves the game between main menu, intro, in-game, in-game menu and sandbox states. Booting,
 * starting a new game, loading a save and ending a session each build an ordered list of loading
 * steps and hand it to Loader.LoadAsync, whose exit callback switches to the next mode. A new game
 * passes through intro mode, where the naming window opens, before PlayIntro runs the cutscene and
 * the welcome window. A loaded game goes straight to in-game mode. World and Studio are global
 * state reset at each session boundary.
 */
using System.Collections.Generic;
using UnityEngine;
using FuseBox;
using ValdaNo.Audio;
using ValdaNo.UI;
using ValdaNo.Services;
using ValdaNo.Offices;
using QFSW.QC;
using ValdaNo.Data;
using WelraNix.GameFlow;
using ValdaNo.Messaging;
using ValdaNo.Rules;

namespace ValdaNo {

public class GameStateManager : MonoBehaviour {

    public static GameStateManager I { get; private set; }
    
    // Dependencies
    public QuantumConsole console;
    
    // Resources
    [Header("Scenes")]
    public List<string> scenes;

    // State
    public GameState state { get; private set; }
    /// <summary>
    /// The setter is private, so state changes only through the methods below; Loading is set while
    /// a step list is running.
    /// </summary>
    public enum GameState { Loading, MainMenu, Intro, InGame, InGameMenu, Sandbox }
    /// <summary>
    /// Settable from outside; InitSession resets it to None for every new or loaded session.
    /// </summary>
    public InGameSubStates subState { get; set; }
    /// <summary>
    /// Remembers that the session is a sandbox so ResumeSession can return to Sandbox instead of
    /// InGame; only InitSession clears it.
    /// </summary>
    bool sandbox;
    public enum InGameSubStates { None, Bankruptcy }

    void Awake() {
        I = this;
    }

    public void InitGame() {

        // Load player settings
        if (PlayerSettingsSvc.I.isNewInstall) {
            // Defaults are written before audio and video settings are loaded, so a fresh install
            // loads these defaults.
            PlayerSettingsSvc.I.InitializeDefaults();
        }
        PlayerSettingsSvc.I.LoadAudio();
        PlayerSettingsSvc.I.LoadVideo();

        // Steps are listed in dependency order: scenes first, then services, then data (bootstrap
        // before shared data), then settings, then the completion messages. The scenes list needs
        // at least three entries or indexing it throws.
        List<AsyncLoadOp> steps = new() {

            // Load addressables scene(s)
            new AsyncSceneLoading(false, scenes[0]),
            new AsyncSceneLoading(false, scenes[1]),
            new AsyncSceneLoading(false, scenes[2]),

            // Init services
            new AsyncGenericLoading(() => RulesRepository.Init(), "Init rules repository"),
            new AsyncGenericLoading(() => InputSvc.I.Init(), "Init input service"),
            new AsyncGenericLoading(() => InGameUiManager.I.Init(), "Init UI manager"),
            new AsyncGenericLoading(() => IconsSvc.I.Init(), "Init icons service"),
            new AsyncGenericLoading(() => { DataSvc.I.Init(); }, "Init data service"),

            // Load base data
            new AsyncGenericLoading(async () => await DataSvc.I.BootstrapAsync(), "Bootstrap data"),
            new AsyncGenericLoading(async () => await DataSvc.I.LoadSharedAsync(), "Load shared data"),

            // Load settings
            new AsyncGenericLoading(() => PlayerSettingsSvc.I.LoadMisc(), "Load misc settings"),
            
            // Complete
            new AsyncGenericLoading(() => GameStateBus.I.Publish(Messages.GAME_INIT_DONE), "Publish GAME_INIT_DONE"),
            new AsyncGenericLoading(() => GameStateBus.I.Publish(Messages.DEMO), "Publish DEMO"),
        };

        // Execute
        Loader.LoadAsync(steps, onExit: SetMainMenuMode).Forget();
    }

    public void QuitGame() {
        Application.Quit();
    }

    public bool IsInDevConsole() {
        // Needs the console reference assigned.
        return console.IsActive;
    }

    public void NewSession() {

        // Every new-game value read here and below comes from the Game.newGame fields, which must
        // be filled before this call.
        Debug.Log($"[STATE] Starting new game: year {Game.newGameStartTime.ToString(DateFormat.Iso)}");

        // Reset global game state
        World.Reset();
        Studio.Reset();

        // Constants
        World.I.industryId = Game.newGameIndustryId;
        // These are written after both resets so the resets do not discard them.
        World.I.difficultyId = Game.newGameDifficultyId;
        Studio.I.startDate = Game.newGameStartTime;

        // First-time player stuff
        Studio.I.isTutorialActive = Game.newGameTutorials;

        Studio.I.officeId = OfficeSvc.startId;

        InitSession();
    }

    public void LoadSession(int slot) {

        // GetInfo is called again below with the same slot for the industry id.
        var info = SavesSvc.I.GetInfo(slot);
        Debug.Log($"[STATE] Loading game in slot {slot}: {info.studioName} ({info.date.ToString(DateFormat.Iso)})");

        // Reset global game state
        World.Reset();
        Studio.Reset();
        GameStateBus.I.Publish(Messages.HUD_RESET);

        // Set before InitSession so it is in place when the queued steps run, including the
        // industry data load.
        World.I.industryId = SavesSvc.I.GetInfo(slot).industryId;

        InitSession(slot);
    }

    public void PlayIntro() {

        // Set staff before cutscene because the videos needs it
        Studio.I.name = Game.newGameStudioName;
        Studio.I.logoId = Game.newGameStudioLogoId;
        // The bonus is stored in the staff table and cast to int.
        StaffSvc.I.AddStaff("ceo", "junior", Game.newGameAvatarName, Game.newGameAvatarId, (int)DB.staff["ceo-start-bonus"]);

        // Kick off video
        CutsceneSvc.I.Play("intro", onComplete: () => ShowWelcome());
    }

    public void StartGame() {
        SetInGameMode();
    }

    public void EndSession() {

        Debug.Log("[STATE] Ending session");
        // Loading is set at once so ResumeSession and other state checks ignore input while the
        // steps below run.
        state = GameState.Loading;
        
        MusicPlayer.I.PlayLoader();
        AmbientPlayer.I.SetMode(AmbientPlayer.Modes.MENUS);

        // Clear some state
        WindowStacker.I.DestackAll(true);
        NotificationSvc.I.Clear();
        World.Reset();
        Studio.Reset();
        // Destacking windows and publishing HUD_RESET happen now and are repeated inside the step
        // list.
        GameStateBus.I.Publish(Messages.HUD_RESET);

        // Refresh scene
        List<AsyncLoadOp> steps = new() {
            new AsyncGenericLoading(() => WindowStacker.I.DestackAll(true), "Destack UI"),
            new AsyncGenericLoading(InGameUiManager.I.HideHud, "Hide HUD"),
            new AsyncGenericLoading(InGameUiManager.I.HideHudMenuButton, "Hide menu button"),
            new AsyncGenericLoading(MainMenuUiManager.I.OpenUnderlay, "Open underlay"),
            new AsyncGenericLoading(() => GameStateBus.I.Publish(Messages.HUD_RESET), "Publish HUD_RESET"),
            new AsyncGenericLoading(() => OfficeSvc.I.UnloadStudioOffice(), "Unload office"),
        };
        Loader.LoadAsync(steps, onExit: SetMainMenuMode).Forget();
    }

    public void PauseSession() {
        // Sets the state unconditionally, whatever state the game was in.
        state = GameState.InGameMenu;
    }

    public void StartSandbox() {
        sandbox = true;
        state = GameState.Sandbox;
    }

    public void ResumeSession() {
        if (state == GameState.InGameMenu) {
            // Only leaves the in-game menu; called in any other state, for example Loading, it
            // changes nothing.
            state = sandbox ? GameState.Sandbox : GameState.InGame;
        }
    }

    public void SaveSession(int slot) {
        Debug.Log($"[STATE] Saving game in slot {slot}: {Game.studio.name} ({GameTimeSvc.I.current.ToString(DateFormat.Iso)})");
        SavesSvc.I.Write(slot);
    }

    /// <summary>
    /// A slot of -1 means a new game; any other value is the save slot to read.
    /// </summary>
    void InitSession(int saveSlot = -1) {
        
        MusicPlayer.I.PlayLoader();
        state = GameState.Loading;
        subState = InGameSubStates.None;
        sandbox = false;

        // Both Game.isNewGame and the local flag below come from the same test on the slot.
        Game.isNewGame = saveSlot == -1;
        
        // Clear some state
        WindowStacker.I.DestackAll(true);

        // Init loading steps
        bool isNewGame = saveSlot == -1;
        // Data is cleared and reloaded (bootstrap, shared, then industry) before the game is set
        // up, and the office loads only after the save or new-game rules have filled the state.
        List<AsyncLoadOp> steps = new() {

            // Clean some state
            new AsyncGenericLoading(MainMenuUiManager.I.HideUnderlay, "Hide underlay"),
            new AsyncGenericLoading(DataSvc.I.Clear, "Clear data"),

            // Load data
            new AsyncGenericLoading(async () => await DataSvc.I.BootstrapAsync(), "Bootstrap data"),
            new AsyncGenericLoading(async () => await DataSvc.I.LoadSharedAsync(), "Load shared data"),
            new AsyncGenericLoading(async () => await DataSvc.I.LoadIndustryAsync(), "Load industry data"),
            new AsyncGenericLoading(() => GameStateBus.I.Publish(Messages.DATA_RESET), "Publish DATA_RESET"),

            // Stop the songs
            new AsyncGenericLoading(() => MusicPlayer.I.Stop(), "Stopping BGM"),

            // Setup game
            new AsyncGenericLoading(isNewGame ? GameLifecycleRules.SetupNewGame : () => {
                // Reading the save comes after all data loads so saved records can be applied on
                // top of them.
                SavesSvc.I.Read(saveSlot);
            }, "Setup game"),

            // Load office
            new AsyncGenericLoading(() => OfficeSvc.I.LoadStudioOffice(), "Load office"),
            new AsyncGenericLoading(() => GameStateBus.I.Publish(Messages.HUD_RESET), "Publish HUD_RESET"),

            // Time ping
            new AsyncGenericLoading(() => GameTimeSvc.I.Ping(), "Time ping"),
        };

        // Set base season weight
        TimelapseSvc.seasonWeight = isNewGame ? 0.0f : 1.0f;

        // New game
        if (saveSlot == -1) {

            // Execute
            Loader.LoadAsync(steps,
                onFinish: () => PrepareIntroMode(),
                onExit: () => SetIntroMode()
            ).Forget();

        // Load game
        } else {
            
            // A loaded game has no onFinish step and skips the intro.
            Loader.LoadAsync(steps,
                onExit: () => SetInGameMode()
            ).Forget();
        }
    }

    /// <summary>
    /// Runs as the loader's finish callback for a new game, readying the intro cutscene before
    /// SetIntroMode runs on exit.
    /// </summary>
    void PrepareIntroMode() {

        Debug.Log("[STATE] Preparing intro");
        CutsceneSvc.I.Prepare("intro");
    }

    void SetIntroMode() {

        Debug.Log("[STATE] Entering intro");
        state = GameState.Intro;

        // Time starts player-paused here and again in SetInGameMode.
        GameTimeSvc.I.TogglePlayerPause(true);

        // The intro waits on the naming window; PlayIntro then uses the new-game studio name and
        // logo.
        InGameUiManager.I.OpenNaming();
    }

    void ShowWelcome() {
        InGameUiManager.I.OpenNewGameWelcome();
    }

    // The big one
    void SetInGameMode() {

        Debug.Log("[STATE] Entering session");
        state = GameState.InGame;

        AmbientPlayer.I.SetMode(AmbientPlayer.Modes.OFFICE);
        
        InGameUiManager.I.OpenHud();
        GameTimeSvc.I.TogglePlayerPause(true);
        InGameUiManager.I.ShowHudMenuButton();

        // Play the song
        MusicPlayer.I.PlayInGameBgm();
    }

    /// <summary>
    /// Exit target of both the boot sequence and EndSession.
    /// </summary>
    void SetMainMenuMode() {

        Debug.Log("[STATE] Entering main menu");

        // Service updates
        GameStateBus.I.Publish(Messages.MAIN_MENU);

        state = GameState.MainMenu;

        AmbientPlayer.I.SetMode(AmbientPlayer.Modes.MENUS);
        
        // Dev console unlock
        console.enabled = DB.settings["dev-console"];
        
        // UI
        MainMenuUiManager.I.OpenMainMenu();
        
        MusicPlayer.I.PlayMainMenu();

        // Analytics
        if (DataCollectionSvc.I.consent == DataCollectionSvc.Consent.UNDECIDED) {
            // The consent window opens only while the player has neither accepted nor refused.
            MainMenuUiManager.I.OpenDataCollectionConsent();
        }
    }
}

}
