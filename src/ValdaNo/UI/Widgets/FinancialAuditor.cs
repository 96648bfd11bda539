/*
 * Builds audits, which are per-line sums of ledger balances over a date window for one player
 * movie, a franchise or the whole studio. Each entry point adds lines in a fixed order through a
 * Build overload chosen by account kind. Region accounts are summed over every market of each
 * movie, global accounts come from each movie's production book, company accounts come from the
 * studio ledger, and total lines add up lines already stored. Studio and franchise figures are
 * sums of per-movie figures over the movies the services return for the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Accounting;
using ValdaNo.Data;
using ValdaNo.Services;

namespace ValdaNo.UI {
  /// <summary>
  /// Result of one audit: what was audited, the window from start to date, and one value per line.
  /// The indexer reads items directly, so asking for a line the audit never built throws
  /// KeyNotFoundException.
  /// </summary>
  public class Audit {
    public static readonly Audit Blank = new();

    //---

    public AuditTargets target;
    public string targetId;
    public Data.Studio company;
    public Date start;
    public Date date;
    /// <summary>
    /// Each line may be added only once; Build uses Add, so building the same line twice in one
    /// audit throws.
    /// </summary>
    public readonly Dictionary<AuditLines, float> items = new();

    //---

    public float this[AuditLines idx] { get => items[idx]; set => items[idx] = value; }
  }

  //---

  public static class FinancialAuditor {
    /// <summary>
    /// Line groups summed into total lines. finalProfitItems holds all 17 revenue, cost, fixed and
    /// financing lines, but movie and franchise audits build only the first 12, so the other 5 drop
    /// out of their profit. Combined lines such as VenuesAll are in no group, so no amount is
    /// counted twice.
    /// </summary>
    private static readonly AuditLines[]
        movieRevenueItems = {
            AuditLines.VenuesTheatrical,
            AuditLines.VenuesAirlines,
            AuditLines.HomeEntPhysical,
            AuditLines.HomeEntDigital,
            AuditLines.PaidTv,
            AuditLines.FreeTv
        },
        movieCostItems = {
            AuditLines.Distribution,
            AuditLines.NetProduction,
            AuditLines.MarketingMovie,
            AuditLines.MarketingHomeVideo,
            AuditLines.RedistResiduals,
            AuditLines.RedistShares
        },
        fixedCostItems = {AuditLines.Rent, AuditLines.Salaries, AuditLines.Misc},
        financingItems = {AuditLines.DebtProceeds, AuditLines.DebtRepayment},
        finalProfitItems = {
            AuditLines.VenuesTheatrical,
            AuditLines.VenuesAirlines,
            AuditLines.HomeEntPhysical,
            AuditLines.HomeEntDigital,
            AuditLines.PaidTv,
            AuditLines.FreeTv,
            AuditLines.Distribution,
            AuditLines.NetProduction,
            AuditLines.MarketingMovie,
            AuditLines.MarketingHomeVideo,
            AuditLines.RedistResiduals,
            AuditLines.RedistShares,
            AuditLines.Rent,
            AuditLines.Salaries,
            AuditLines.Misc,
            AuditLines.DebtProceeds,
            AuditLines.DebtRepayment
        };

    //---

    public static Audit AuditMovie(PlayerMovie movie, Date from, Date to) {
      // Every Build looks the movie up again by targetId, so it must be registered in the movie
      // service as a player movie.
      var audit = new Audit {target = AuditTargets.MOVIE, targetId = movie.id, start = from, date = to};
      Build(audit,
          AuditLines.VenuesTheatrical,
          RegionAccounts.Theatrical
      );
      Build(audit,
          AuditLines.VenuesAirlines,
          RegionAccounts.Airlines
      );
      // Combined lines reread both accounts rather than adding the two lines above, which gives
      // the same total.
      Build(audit,
          AuditLines.VenuesAll,
          RegionAccounts.Theatrical, RegionAccounts.Airlines
      );
      Build(audit,
          AuditLines.HomeEntPhysical,
          RegionAccounts.HomeVideoPhysical
      );
      Build(audit,
          AuditLines.HomeEntDigital,
          RegionAccounts.HomeVideoDigital
      );
      Build(audit,
          AuditLines.HomeEntAll,
          RegionAccounts.HomeVideoPhysical,
          RegionAccounts.HomeVideoDigital
      );
      Build(audit,
          AuditLines.PaidTv,
          RegionAccounts.PayTV
      );
      Build(audit,
          AuditLines.FreeTv,
          RegionAccounts.FreeTV
      );
      Build(audit,
          AuditLines.Distribution,
          RegionAccounts.DistributionFee
      );
      Build(audit,
          AuditLines.NetProduction,
          GlobalAccounts.Production
      );
      Build(audit,
          AuditLines.MarketingMovie,
          RegionAccounts.Marketing
      );
      Build(audit,
          AuditLines.MarketingHomeVideo,
          RegionAccounts.HomeVideoMarketing
      );
      Build(audit,
          AuditLines.MarketingAll,
          RegionAccounts.Marketing,
          RegionAccounts.HomeVideoMarketing
      );
      Build(audit,
          AuditLines.RedistResiduals,
          RegionAccounts.TvResiduals,
          RegionAccounts.HomeVideoResiduals
      );
      Build(audit,
          AuditLines.RedistShares,
          GlobalAccounts.DirectorShare,
          GlobalAccounts.Actor01Share,
          GlobalAccounts.Actor02Share
      );
      // Totals come last because they sum lines already in items; a total built before its parts
      // would treat those parts as missing and leave them out.
      Build(audit, AuditLines.TotalMovieRevenue, movieRevenueItems);
      Build(audit, AuditLines.TotalMovieCost, movieCostItems);
      Build(audit, AuditLines.TotalProfit, finalProfitItems);

      return audit;
    }

    /// <summary>
    /// Starts the window at the movie's creation date.
    /// </summary>
    public static Audit AuditMovie(PlayerMovie movie, Date at) => AuditMovie(movie, movie.creationDate, at);

    /// <summary>
    /// Builds the same lines as a movie audit, with each line summed over the franchise's movies in
    /// the window.
    /// </summary>
    public static Audit AuditFranchise(string franchiseId, Date from, Date to) {
      var audit = new Audit {target = AuditTargets.FRANCHISE, targetId = franchiseId, start = from, date = to};
      Build(audit,
          AuditLines.VenuesTheatrical,
          RegionAccounts.Theatrical
      );
      Build(audit,
          AuditLines.VenuesAirlines,
          RegionAccounts.Airlines
      );
      Build(audit,
          AuditLines.VenuesAll,
          RegionAccounts.Theatrical, RegionAccounts.Airlines
      );
      Build(audit,
          AuditLines.HomeEntPhysical,
          RegionAccounts.HomeVideoPhysical
      );
      Build(audit,
          AuditLines.HomeEntDigital,
          RegionAccounts.HomeVideoDigital
      );
      Build(audit,
          AuditLines.HomeEntAll,
          RegionAccounts.HomeVideoPhysical,
          RegionAccounts.HomeVideoDigital
      );
      Build(audit,
          AuditLines.PaidTv,
          RegionAccounts.PayTV
      );
      Build(audit,
          AuditLines.FreeTv,
          RegionAccounts.FreeTV
      );
      Build(audit,
          AuditLines.Distribution,
          RegionAccounts.DistributionFee
      );
      Build(audit,
          AuditLines.NetProduction,
          GlobalAccounts.Production
      );
      Build(audit,
          AuditLines.MarketingMovie,
          RegionAccounts.Marketing
      );
      Build(audit,
          AuditLines.MarketingHomeVideo,
          RegionAccounts.HomeVideoMarketing
      );
      Build(audit,
          AuditLines.MarketingAll,
          RegionAccounts.Marketing,
          RegionAccounts.HomeVideoMarketing
      );
      Build(audit,
          AuditLines.RedistResiduals,
          RegionAccounts.TvResiduals,
          RegionAccounts.HomeVideoResiduals
      );
      Build(audit,
          AuditLines.RedistShares,
          GlobalAccounts.DirectorShare,
          GlobalAccounts.Actor01Share,
          GlobalAccounts.Actor02Share
      );
      Build(audit, AuditLines.TotalMovieRevenue, movieRevenueItems);
      Build(audit, AuditLines.TotalMovieCost, movieCostItems);
      Build(audit, AuditLines.TotalProfit, finalProfitItems);

      return audit;
    }

    /// <summary>
    /// With no start given, the window opens at Date.MinValue, the earliest date value.
    /// </summary>
    public static Audit AuditFranchise(string franchiseId, Date at) => AuditFranchise(franchiseId, Date.MinValue, at);

    /// <summary>
    /// Adds rent, salaries, misc and debt lines to the movie lines, plus fixed-cost and financing
    /// totals. No targetId is set because studio lines read Game.studio.
    /// </summary>
    public static Audit AuditStudio(Data.Studio company, Date start, Date end) {
      var audit = new Audit {target = AuditTargets.STUDIO, start = start, date = end};
      Build(audit,
          AuditLines.VenuesTheatrical,
          RegionAccounts.Theatrical
      );
      Build(audit,
          AuditLines.VenuesAirlines,
          RegionAccounts.Airlines
      );
      Build(audit,
          AuditLines.VenuesAll,
          RegionAccounts.Theatrical, RegionAccounts.Airlines
      );
      Build(audit,
          AuditLines.HomeEntPhysical,
          RegionAccounts.HomeVideoPhysical
      );
      Build(audit,
          AuditLines.HomeEntDigital,
          RegionAccounts.HomeVideoDigital
      );
      Build(audit,
          AuditLines.HomeEntAll,
          RegionAccounts.HomeVideoPhysical,
          RegionAccounts.HomeVideoDigital
      );
      Build(audit,
          AuditLines.PaidTv,
          RegionAccounts.PayTV
      );
      Build(audit,
          AuditLines.FreeTv,
          RegionAccounts.FreeTV
      );
      Build(audit,
          AuditLines.Distribution,
          RegionAccounts.DistributionFee
      );
      Build(audit,
          AuditLines.NetProduction,
          GlobalAccounts.Production
      );
      Build(audit,
          AuditLines.MarketingMovie,
          RegionAccounts.Marketing
      );
      Build(audit,
          AuditLines.MarketingHomeVideo,
          RegionAccounts.HomeVideoMarketing
      );
      Build(audit,
          AuditLines.MarketingAll,
          RegionAccounts.Marketing,
          RegionAccounts.HomeVideoMarketing
      );
      Build(audit,
          AuditLines.RedistResiduals,
          RegionAccounts.TvResiduals,
          RegionAccounts.HomeVideoResiduals
      );
      Build(audit,
          AuditLines.RedistShares,
          GlobalAccounts.DirectorShare,
          GlobalAccounts.Actor01Share,
          GlobalAccounts.Actor02Share
      );
      // RedistAll sums two lines built just above, so it has to come after them.
      Build(audit,
          AuditLines.RedistAll,
          AuditLines.RedistResiduals,
          AuditLines.RedistShares
      );
      // Company lines read the studio ledger directly rather than going movie by movie.
      Build(audit,
          AuditLines.Rent,
          CompanyAccounts.Rent
      );
      Build(audit,
          AuditLines.Salaries,
          CompanyAccounts.Salaries
      );
      Build(audit,
          AuditLines.Misc,
          CompanyAccounts.Misc
      );
      Build(audit,
          AuditLines.DebtProceeds,
          CompanyAccounts.DebtProceeds
      );
      Build(audit,
          AuditLines.DebtRepayment,
          CompanyAccounts.DebtRepayment
      );
      // Here all 17 finalProfitItems lines exist, so TotalProfit also takes in rent, salaries,
      // misc and both debt lines.
      Build(audit, AuditLines.TotalMovieRevenue, movieRevenueItems);
      Build(audit, AuditLines.TotalMovieCost, movieCostItems);
      Build(audit, AuditLines.TotalProfit, finalProfitItems);
      Build(audit, AuditLines.TotalFixedCost, fixedCostItems);
      Build(audit, AuditLines.TotalFinancing, financingItems);

      return audit;
    }

    //---

    private static void Build(Audit audit, AuditLines line, params CompanyAccounts[] accounts) {
      // Adds each company account's balance over the audit window from the studio ledger and
      // stores the sum as a float.
      audit.items.Add(line,
          accounts.Sum(a => Game.studio.ledger[a].Total(audit.start, audit.date, Sums.BALANCE))
      );
    }

    /// <summary>
    /// Dispatches on target: a movie is looked up and cast to PlayerMovie, the studio uses
    /// Game.studio, and a franchise is looked up by id. Any other target throws.
    /// </summary>
    private static void Build(Audit audit, AuditLines line, params GlobalAccounts[] accounts) {
      audit.items.Add(line, audit.target switch {
          AuditTargets.MOVIE => Consolidate(audit, (PlayerMovie)MoviesSvc.I[audit.targetId], accounts),
          AuditTargets.STUDIO => Consolidate(audit, Game.studio, accounts),
          AuditTargets.FRANCHISE => Consolidate(audit, FranchiseSvc.I[audit.targetId], accounts),
          _ => throw new ArgumentOutOfRangeException()
      });
    }

    /// <summary>
    /// Uses the same dispatch as the global-account overload, for accounts kept per market.
    /// </summary>
    private static void Build(Audit audit, AuditLines line, params RegionAccounts[] accounts) {
      audit.items.Add(line, audit.target switch {
          AuditTargets.MOVIE => Consolidate(audit, (PlayerMovie)MoviesSvc.I[audit.targetId], accounts),
          AuditTargets.STUDIO => Consolidate(audit, Game.studio, accounts),
          AuditTargets.FRANCHISE => Consolidate(audit, FranchiseSvc.I[audit.targetId], accounts),
          _ => throw new ArgumentOutOfRangeException()
      });
    }

    /// <summary>
    /// Totals are sums of lines already stored in this audit.
    /// </summary>
    private static void Build(Audit audit, AuditLines line, params AuditLines[] lines) {
      audit.items.Add(line, Consolidate(audit, lines));
    }

    //---

    private static long Consolidate(
        Audit audit,
        Data.Studio company,
        params GlobalAccounts[] accounts) => company.AllMovies(audit.start, audit.date)
        .Sum(m => Consolidate(audit, m, accounts));

    /// <summary>
    /// For the studio, adds the per-movie figures of each movie AllMovies returns for the window;
    /// when there are no movies the sum is zero.
    /// </summary>
    private static long Consolidate(
        Audit audit,
        Data.Studio company,
        params RegionAccounts[] accounts) => company.AllMovies(audit.start, audit.date)
        .Sum(m => Consolidate(audit, m, accounts));

    /// <summary>
    /// For a franchise, the franchise service lists the movies in the window by franchise id, and
    /// their figures are added.
    /// </summary>
    private static long Consolidate(
        Audit audit,
        Data.Franchise franchise,
        params GlobalAccounts[] accounts) => FranchiseSvc.I.AllMovies(franchise.id, audit.start, audit.date)
        .Sum(m => Consolidate(audit, m, accounts));

    private static long Consolidate(
        Audit audit,
        Data.Franchise franchise,
        params RegionAccounts[] accounts) => FranchiseSvc.I.AllMovies(franchise.id, audit.start, audit.date)
        .Sum(m => Consolidate(audit, m, accounts));

    /// <summary>
    /// Global accounts are read only from the movie's "production" book; each account's balance
    /// over the window is added.
    /// </summary>
    private static long Consolidate(
        Audit audit,
        PlayerMovie movie,
        params GlobalAccounts[] accounts) => accounts.Sum(a => movie.books["production"][a]
        .Total(audit.start, audit.date, Sums.BALANCE));

    /// <summary>
    /// Region accounts are kept once per market, so each account is summed over every market key:
    /// two markets and two accounts means four balances added.
    /// </summary>
    private static long Consolidate(
        Audit audit,
        PlayerMovie movie,
        params RegionAccounts[] accounts) => DB.markets.keys.Sum(
        market => accounts.Sum(a => movie.books[market][a].Total(audit.start, audit.date, Sums.BALANCE))
    );

    /// <summary>
    /// Picks the stored entries whose key is in lines and adds their values. A requested line that
    /// is not yet stored is skipped without error, and an empty list gives 0.
    /// </summary>
    private static float Consolidate(
        Audit audit,
        params AuditLines[] lines) => audit.items.Where(candidate => lines.Contains(candidate.Key))
        .Sum(candidate => candidate.Value);

    //---
  }
}
