using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace ValdaNo.Tests
{
    public class ReleaseTests
    {
        const string review = "InGameUiManager/review/reviewPanel";
        const string boxOffice = "InGameUiManager/boxOffice/boxOfficePanel";
        const string stats = "InGameUiManager/hud/PlayerStatsWidget";

        // After NewGameTests.newGame: a movie made through pre-production, production and self-distribution; time runs to
        // its release on the first of the second month offered, when the review window opens.
        public static readonly string[] released = PreProductionTests.preProduction.Concat(ProductionTests.production)
            .Concat(DistributionTests.distribution).Append("wait 400").ToArray();

        /// <summary>
        /// The given commands run after a new game, then the host quits.
        /// </summary>
        static string[] Run(params string[] commands) => NewGameTests.newGame.Concat(commands).Append("quit").ToArray();

        /// <summary>
        /// Reads the first value shown for the field under path, optionally negative, with '.' as
        /// the decimal point whatever the machine's culture. If the field was never shown, parsing
        /// the empty group throws.
        /// </summary>
        public static float Number(string output, string path) =>
            float.Parse(Regex.Match(output, $"\"(-?[\\d.]+)\"   <{Regex.Escape(path)}/field>").Groups[1].Value, CultureInfo.InvariantCulture);

        /// <summary>
        /// Returns the nth value shown for a money field, in dollars: "2.21M$" gives 2210000 and
        /// "-10.00K$" gives -10000. nth counts that field's shows in output order.
        /// </summary>
        public static float Amount(string output, string path, int nth = 0)
        {
            var m = Regex.Matches(output, $"\"(-?[\\d.]+)([KM]?)\\$\"   <{Regex.Escape(path)}/field>")[nth];
            return float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) * (m.Groups[2].Value == "M" ? 1e6f : m.Groups[2].Value == "K" ? 1e3f : 1);
        }

        [Fact]
        public void ReleaseScoresTheMovieWithFiveReviewsAndTheBetterMovieHigher()
        {
            // The same movie by the second director listed, whose genre and theme scores fit it better; the first run also
            // starts a second movie, in pre-production, with no release date.
            var director = "directorSelector/content/prefab(Clone)/toggle";
            var better = released.Select(c => c.Replace(director, "directorSelector/content/prefab(Clone)[1]/toggle")).ToArray();
            var first = released.Take(released.Length - 1).Concat(PreProductionTests.preProductionForm).Concat(PreProductionTests.preProductionNext).Append("wait 340");
            using var hostA = new HostRun();
            using var hostB = new HostRun();
            // Each run has its own host, so the two play at once. .Result waits for both and
            // rethrows a run's failure wrapped in an AggregateException.
            var runs = new[] { Task.Run(() => hostA.Run(Run(first.Append($"show {review}").ToArray()))),
                Task.Run(() => hostB.Run(Run(better.Append($"show {review}").ToArray()))) };
            var (a, b) = (runs[0].Result, runs[1].Result);

            foreach (var output in new[] { a, b })
            {
                Assert.Contains("[movie-00001] Releasing", output);
                for (int i = 0; i < 5; i++)
                {
                    // Each of the five reviews carries a score from 0 to 10 and a blurb naming the
                    // genre.
                    Assert.InRange(float.Parse(Regex.Match(output, $"\"([\\d.]+)\"   <{review}/review{i}/score>").Groups[1].Value, CultureInfo.InvariantCulture), 0, 10);
                    Assert.Matches($"\"[^\"]*western[^\"]*\"   <{review}/review{i}/blurb/field>", output);
                }
            }
            Assert.True(Number(b, $"{review}/avocadoScore") > Number(a, $"{review}/avocadoScore"));
            // The audience, scored before the critics, reads the talents too.
            Assert.True(Number(b, $"{review}/sodaScore") > Number(a, $"{review}/sodaScore"));
            Assert.Contains("[movie-00002] Starting pre-production", a);
            Assert.DoesNotContain("[movie-00002] Releasing", a);
        }

        [Fact]
        public void TheTheatricalRunBooksItsShareMonthByMonthThenTheBoxOfficeShowsItAndTheStudioGainsPrestige()
        {
            const string reach = "InGameUiManager/distributionSelf/marketingFocus/focus/marketDom/reachRatio";
            // The campaign's reach is read just before the release button is clicked, to grade the
            // marketing below.
            var release = System.Array.FindIndex(released, c => c.EndsWith("/releaseButton"));
            using var host = new HostRun();
            var output = host.Run(Run(released.Take(release).Append($"show {reach}").Concat(released.Skip(release)).Concat(new[] { "call AffinitySvc get_Item western",
                "call InGameUiManager/review Destack", $"show {stats}", "wait 480", $"show {stats}/cash",
                "wait 480", $"show {stats}/cash", "call WindowStacker IsIn InGameUiManager/boxOffice", "wait 480",
                "call WindowStacker IsIn InGameUiManager/boxOffice", $"show {boxOffice}", $"show {stats}/prestige" }).ToArray()));

            // Index 0 comes from the whole widget's show, which lists the cash field too. The next
            // two come after each 480 wait.
            var cash = Enumerable.Range(0, 3).Select(i => Amount(output, $"{stats}/cash", i)).ToArray();
            Assert.True(cash[0] < cash[1] && cash[1] < cash[2]);
            // The box office opens once the run's end date has passed, not before.
            Assert.Equal(new[] { "False", "True" }, Regex.Matches(output, @"\[HOST\] IsIn = (\w+)").Select(m => m.Groups[1].Value));
            // Self-distributed: the studio keeps the domestic box office less the theaters' half, no distributor fee.
            var domestic = Amount(output, $"{boxOffice}/domesticBo");
            Assert.True(domestic > 0);
            // Compared within 1% of the domestic box office, since shown amounts keep two decimals
            // before their K or M.
            Assert.Equal(domestic / 2, Amount(output, $"{boxOffice}/studioRevenue"), 0.01 * domestic);
            Assert.Equal(-domestic / 2, Amount(output, $"{boxOffice}/theaterFee"), 0.01 * domestic);
            // The last prestige shown, after the box office.
            Assert.True(Regex.Matches(output, $"\"([\\d.]+)\"   <{Regex.Escape(stats)}/prestige/field>").Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).Last() > 0);
            // Its grades: the campaign's reach in the buckets 0, 30, 60, 90 %, a western about crime's affinity (genre-vs-theme 2),
            // the western's trend when it was released.
            var grades = new[] { "Bad", "Average", "Good", "Excellent" };
            // A reach of 45 falls in the 30–59 bucket and expects "Average"; 90 or more expects
            // "Excellent".
            var reached = int.Parse(Regex.Match(output, $"\"(\\d+) %\"   <{reach}/field>").Groups[1].Value);
            Assert.Contains($"\"{grades[reached < 30 ? 0 : reached < 60 ? 1 : reached < 90 ? 2 : 3]}\"   <{boxOffice}/marketingScore/field>", output);
            Assert.Contains($"\"Good\"   <{boxOffice}/affinityScore/field>", output);
            // The trend is read as a single digit and used directly as an index into grades.
            var trend = int.Parse(Regex.Match(output, @"\[HOST\] get_Item = (\d)").Groups[1].Value);
            Assert.Contains($"\"{grades[trend]}\"   <{boxOffice}/trendsScore/field>", output);
            // The talents' shares, director and lead 2 %, support 1 % of the profit before them (talent data), and the review to a decimal.
            var (shares, profit) = (Amount(output, $"{boxOffice}/talentShares"), Amount(output, $"{boxOffice}/profitLoss"));
            // Shares are negative and already taken off the profit, so profit − shares is the
            // profit before them, and 5% is 2 + 2 + 1. With 100K before: shares −5K, profit 95K,
            // and −0.05 × (95K + 5K) = −5K. The tolerance is 1% of the shares.
            Assert.Equal(-0.05 * (profit - shares), shares, 0.01 * -shares);
            Assert.Matches($"\"\\d\\.\\d\"   <{boxOffice}/prestigeReview/field>", output);
        }
    }
}
