/*
 * Fills a movie's box office report each time the panel is enabled: performance scores, domestic
 * and international takings, revenue lines from a financial audit, and prestige factors. The movie
 * comes through the MovieBinding on the same object, which reads a MovieBinder in a parent, so
 * that binder must be bound before the panel is enabled.
 */
using ValdaNo.Data;
using ValdaNo.Services;
using ValdaNo.UI;
using UnityEngine;
using UStyles = ValdaNo.UI.UStyles;

namespace ValdaNo.UI {
[RequireComponent(typeof(MovieBinding))]
public class BoxOfficePanel : MonoBehaviour {
	public MovieBinding binding;


	[Header("Performance")]
	public LocTextWidget marketingScore;
	public LocTextWidget audienceScore;
	public LocTextWidget affinityScore;
	public LocTextWidget featuresScore;
	public LocTextWidget competitionScore;
	public LocTextWidget trendsScore;
	[Space]
	public LocTextWidget performanceScore;
	public RawIconWidgetOLD performancePanel;

	[Header("Colors")]
	public UStyles.ColorSwatch bkgBad;
	public UStyles.ColorSwatch bkgNeutral;
	public UStyles.ColorSwatch bkgGood;
	public UStyles.ColorSwatch bkgExcellent;

	[Header("BO")]
	public CurrencyWidget domesticBo;
	public CurrencyWidget internationalBo;

	[Header("Revenue")]
	public CurrencyWidget filmBudget;
	public CurrencyWidget selfMarketing;
	public CurrencyWidget talentShares;
	public CurrencyWidget profitLoss;
	public CurrencyWidget theaterFee;
	public CurrencyWidget distributorFee;
	public CurrencyWidget studioRevenue;

	[Header("Prestige")]
	public LocTextWidget prestigeMovieSize;
	public NumberWidget prestigeMovieSizeMult;
	public NumberWidget prestigeReview;
	public NumberWidget prestigeReviewGain;

	PlayerMovie movie => binding.movie;

	/// <summary>
	/// Unity calls this in the editor when the component is added or reset, which fills the binding
	/// automatically.
	/// </summary>
	private void Reset() {
		binding = GetComponent<MovieBinding>();
	}
	/// <summary>
	/// Values are written once per enable and do not refresh while the panel stays open.
	/// </summary>
	public void OnEnable() {
		// Performance
		marketingScore.Set(PerfSvc.I.ScoreKey(movie, "marketing"), PerfSvc.I);
		audienceScore.Set(PerfSvc.I.ScoreKey(movie, "audience"), PerfSvc.I);
		affinityScore.Set(PerfSvc.I.ScoreKey(movie, "affinity"), PerfSvc.I);
		featuresScore.Set(PerfSvc.I.ScoreKey(movie, "additional-features"), PerfSvc.I);
		competitionScore.Set(PerfSvc.I.ScoreKey(movie, "competition"), PerfSvc.I);
		trendsScore.Set(PerfSvc.I.ScoreKey(movie, "trends"), PerfSvc.I);
		performanceScore.Set(PerfSvc.I.ScoreKey(movie, "total"), PerfSvc.I);
		performancePanel.SetColor(GetScoreColor(PerfSvc.I.Score(movie, "total")));

		// Box Office
		domesticBo?.Set((float)movie.boxOffice["domestic"]);
		internationalBo?.Set((float)movie.boxOffice["international"]);

		// Revenue
		var auditTable = FinancialAuditor.AuditMovie(movie, GameTimeSvc.I.current);
		filmBudget?.Set(auditTable.items[AuditLines.NetProduction]);
		selfMarketing?.Set(auditTable.items[AuditLines.MarketingMovie]);
		talentShares?.Set(auditTable.items[AuditLines.RedistShares]);
		profitLoss?.Set(auditTable.items[AuditLines.TotalProfit]);

		// Revenue - redist
		var redistTheater = auditTable.items[AuditLines.VenuesTheatrical];
		var redistDist = auditTable.items[AuditLines.Distribution];
		var totalRedist = redistTheater + redistDist;
		// Shown as a negative amount: with 100 in total box office and 60 on the theatrical venues
		// line, this shows -40.
		theaterFee?.Set(-1 * (movie.totalBoxOffice - redistTheater));
		distributorFee?.Set(redistDist);
		studioRevenue?.Set(totalRedist);

		// Prestige
		prestigeMovieSize?.Set(movie.size, DB.sizes);
		// The register holds the size modifier as an offset, so 0.2 is shown as a multiplier of
		// 1.2.
		prestigeMovieSizeMult?.Set(movie.GetRegister("prestige")["pre-mod-size"] + 1);
		prestigeReview?.Set(movie.criticsScore);
		prestigeReviewGain?.Set(movie.GetRegister("prestige")["pre-critics"]);
	}

	/// <summary>
	/// Maps the 0 to 3 total performance score to a background swatch, and any other value to the
	/// bad swatch.
	/// </summary>
	private Color GetScoreColor(int score) {
		UStyles.ColorSwatch color;
		switch (score) {
		case 0: color = bkgBad; break;
		case 1: color = bkgNeutral; break;
		case 2: color = bkgGood; break;
		case 3: color = bkgExcellent; break;
		default: color = bkgBad; break;
		}
		return color;
	}
}
}
