/*
 * Collects localization keys as string constants, grouped by feature: full keys, prefixes ending
 * in a dot that take a suffix, and postfixes starting with a dot that follow a base key. Nothing
 * here is computed.
 */
namespace ValdaNo {
	// Strings are only constants for now.
	public static class LocConstants {
		// Generic strings
		public const string ALL_PERCENT_VALUE_KEY = "All.PercentValue";
		// Affinity
		public const string AFFINITY_LEVEL_PREFIX = "Affinity.";
		// Analytics
		public const string ANALYTICS_PAIRS_PREFIX = "Analytics.";
		// Trends
		public const string TRENDS_PREFIX = "Trends.";
		// Settings
		public const string SETTINGS_LANGUAGE_PREFIX = "Settings.Language.";
		/// <summary>
		/// This prefix is the bare Settings root, so any key built from it shares the namespace of
		/// the frame-rate and refresh-rate keys.
		/// </summary>
		public const string SETTINGS_DISPLAY_MODE_PREFIX = "Settings.";
		public const string SETTINGS_FRAME_RATE_KEY_UNCAPPED = "Settings.FrameRate.Uncapped";
		public const string SETTINGS_FRAME_RATE_KEY_FPS = "Settings.FrameRate.FPS";
		public const string SETTINGS_REFRESH_RATE_KEY = "Settings.RefreshRate";
		// HUD
		public const string SAVE_OVERWRITE_TITLE = "HUD.SaveOverwrite.Title";
		public const string SAVE_OVERWRITE_LABEL = "HUD.SaveOverwrite.Label";
		public const string SAVE_DELETE_TITLE = "HUD.SaveDelete.Title";
		public const string SAVE_DELETE_LABEL = "HUD.SaveDelete.Label";
		public const string QUIT_GAME_TITLE = "HUD.Quit.Title";
		public const string QUIT_GAME_LABEL = "HUD.Quit.Label";
		public const string RETURN_TO_MAIN_TITLE = "HUD.ToMain.Title";
		public const string RETURN_TO_MAIN_LABEL = "HUD.ToMain.Label";
		// Tooltip
		public const string TOOLTIP_HEADER_POSTFIX = ".Header";
		public const string TOOLTIP_CONTENT_POSTFIX = ".Content";
		// Tutorial
		public const string TUTORIAL_HEADER_POSTFIX = ".Header";
		public const string TUTORIAL_CONTENT_POSTFIX = ".Content";
		// Tasks
		public const string TASK_IDLE_DESC = "Idle";
		/// <summary>
		/// The description and the icon both use Idle.
		/// </summary>
		public const string TASK_IDLE_ICON = "Idle";
		// Staff state keys
		public const string STAFF_STATE_IDLE_KEY = "idle";
		public const string STAFF_STATE_TRAINING_KEY = "training";
		public const string STAFF_STATE_WORKING_KEY = "working";
        // Tech data
        public const string TECH_HIDDEN_NAME = "Hidden";
        public const string TECH_HIDDEN_DESC = "Hidden";
    }
}
