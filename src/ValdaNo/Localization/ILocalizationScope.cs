/*
 * Localization scope contract exposing only a read-only string prefix.
 */
namespace ValdaNo.Localization {
	public interface ILocalizationScope {
		string prefix {get;}
	}
}
