/*
 * Provides static shortcuts to the singleton services and to the studio and world instances, along
 * with state flags and the new-game choices. Each new-game getter falls back to a data default
 * until its setter stores a value. An unset start time is January of the chosen industry's start
 * year, so it follows any change of industry.
 */
using ValdaNo.Data;

namespace ValdaNo {
	public static class Game {
		public static Studio studio => Studio.I;
		public static World world => World.I;
		public static GameTimeSvc time => GameTimeSvc.I;
		public static CalendarSvc calendar => CalendarSvc.I;
		public static GameStateManager state => GameStateManager.I;

		public static bool isNewGame;
		public static bool isLoading => state.state == GameStateManager.GameState.Loading;
		public static bool isPaused => state.state == GameStateManager.GameState.InGameMenu;
		/// <summary>
		/// InGameMenu counts both as in game and as paused, and Sandbox counts as in game, so
		/// checks on isInGame also run in sandbox.
		/// </summary>
		public static bool isInGame => state.state is GameStateManager.GameState.InGame or GameStateManager.GameState.InGameMenu or GameStateManager.GameState.Sandbox;

		public static string defaultIndustry;
		public static Date batchDateOverride;

		// New game choices, defaulting to the industry's settings until the player picks.
		static string industryId, difficultyId;
		static Date? startTime;
		public static string newGameIndustryId { get => industryId ?? defaultIndustry; set => industryId = value; }
		public static string newGameDifficultyId { get => difficultyId ?? DB.settings["default-difficulty"]; set => difficultyId = value; }
		public static Date newGameStartTime { get => startTime ?? new Date(DB.industries[newGameIndustryId]["start-year"], 1); set => startTime = value; }
		public static bool newGameTutorials;
		public static string newGameStudioName;
		public static string newGameStudioLogoId;
		public static string newGameAvatarName;
		public static string newGameAvatarId;
	}
}
