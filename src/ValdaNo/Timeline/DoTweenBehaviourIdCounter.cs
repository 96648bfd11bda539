/*
 * A single public static int, starting at zero and shared process-wide.
 */
namespace ValdaNo.Timeline {
	public static class DoTweenBehaviour {
		public static int idCounter = 0;
	}
}
