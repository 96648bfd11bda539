/*
 * UI enums for audit lines and targets, planning steps, sorting order and HSV direction.
 */
namespace ValdaNo.UI {
	/// <summary>
	/// Mixes single lines with aggregates such as VenuesAll and the Total entries; RedistAll comes
	/// last, after the totals.
	/// </summary>
	public enum AuditLines {
		VenuesTheatrical,
		VenuesAirlines,
		VenuesAll,
		HomeEntPhysical,
		HomeEntDigital,
		HomeEntAll,
		PaidTv,
		FreeTv,
		Distribution,
		NetProduction,
		MarketingMovie,
		MarketingHomeVideo,
		MarketingAll,
		RedistResiduals,
		RedistShares,
		Rent,
		Salaries,
		Misc,
		DebtProceeds,
		DebtRepayment,
		TotalMovieRevenue,
		TotalMovieCost,
		TotalFixedCost,
		TotalFinancing,
		TotalProfit,
		RedistAll
	}
	public enum AuditTargets { STUDIO, FRANCHISE, IP_LICENSE, MOVIE }
	public enum PlanningSteps { Production, PostProduction }
	public enum SortingOrder { ASCENDING, DESCENDING, NONE }

	public enum HSVDir { CW, CCW }
}
