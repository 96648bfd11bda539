/*
 * Two event ids, one for a UI window opening and one for it closing.
 */
namespace ValdaNo.Messaging {
	public enum DcEvents {
		UI_WINDOW_OPEN,
		UI_WINDOW_CLOSE
	}
}
