/*
 * Four seasons in calendar order, starting with WINTER at value zero.
 */
namespace ValdaNo.Offices {
	public enum Seasons {
		WINTER,
		SPRING,
		SUMMER,
		AUTUMN
	}
}
