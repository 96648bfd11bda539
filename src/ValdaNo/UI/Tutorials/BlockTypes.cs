/*
 * Tutorial block kinds: Cutout, Popup and GUI, with values zero to two.
 */
namespace ValdaNo.UI.Tutorials {
	public enum BlockTypes { Cutout, Popup, GUI }
}
