/*
 * Enumerates movie financial lines, from distribution and production through residuals, talent
 * shares and revenue venues.
 */
namespace ValdaNo.Financials {
	public enum MovieLines {
		Distribution,
		NetProduction,
		Marketing,
		HomeVideo,
		TvResiduals,
		HomeResiduals,
		DirectorShare,
		Actor01Share,
		Actor02Share,
		Theatrical,
		Airlines,
		Physical,
		Digital,
		PaidTv,
		FreeTv
	}
}
