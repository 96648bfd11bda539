/*
 * Names four audio mixer groups: master, music, interface and ambient.
 */
namespace ValdaNo.Audio {

	public enum MixerGroup {
		Master,
		Music,
		Interface,
		Ambient
	}
}
