/*
 * Lists message ids for game init, language change, resets, main menu and demo.
 */
namespace ValdaNo.Messaging {
	public enum Messages {
		GAME_INIT_DONE,
		LANGUAGE_CHANGE,
		HUD_RESET,
		DATA_RESET,
		MAIN_MENU,
		DEMO
	}
}
