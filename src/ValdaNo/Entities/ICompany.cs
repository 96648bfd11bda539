/*
 * Read-only company view exposing logo, prestige and finScore.
 */
namespace ValdaNo.Entities {
	public interface ICompany {
		string logo {get;}
		float prestige {get;}
		float finScore {get;}
	}
}
