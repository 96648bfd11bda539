/*
 * Runs the host twice. The first run, on a new game, checks semester numbering and the analytics
 * window's genre and theme trend tabs. The second run, after a release, checks that trends become
 * known. The first run's output holds two analytics dumps, one opened from the HUD button and one
 * from the research window, and they are cut apart before checking.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class TrendsTests
    {
        const string analytics = "InGameUiManager/analytics";

        [Fact]
        public void SemestersCountFromTheirFirstMonthAndTheAnalyticsTabsShowTheTrendsAReleaseReveals()
        {
            using var host = new HostRun();
            var output = host.Run(NewGameTests.newGame.Concat(new[]
            {
                "call TrendsSvc GetPeriod 1920/6", "call TrendsSvc GetPeriod 1920/7", "call TrendsSvc GetPeriod 1920/12",
                "click InGameUiManager/hud/analytics", "wait 20", "click " + analytics + "/tabGroup/genreTrendsPanel", "wait 20", "show " + analytics,
                "call " + analytics + " Destack", "wait 20", "click InGameUiManager/hud/research", "wait 20",
                "call InGameUiManager/research/themes OpenTrendsCmd", "wait 20", "show " + analytics, "quit",
            }).ToArray());
            // Format pattern for a trend row's first point. Row 0 takes no suffix and later rows
            // take [i], matching how clones are named in the output.
            const string point = analytics + "/genreTrendsPanel/trends/trendPrefab(Clone){0}/point0/nullable";
            var released = host.Run(NewGameTests.newGame.Concat(ReleaseTests.released).Concat(new[]
                { "click InGameUiManager/hud/analytics", "wait 20", "click " + analytics + "/tabGroup/genreTrendsPanel", "wait 20", "show " + analytics + "/genreTrendsPanel" })
                .Concat(Enumerable.Range(0, 5).Select(i => "call " + string.Format(point, i > 0 ? $"[{i}]" : "") + " isNull")).Append("quit").ToArray());

            // At 1920/1/1 the semester is 1920/1 to 1920/6.
            Assert.Contains("[HOST] GetPeriod = 0\n[HOST] GetPeriod = 1\n[HOST] GetPeriod = 1\n", output);
            var genres = output.Substring(output.IndexOf("== GuiWindow analytics"));
            // The genre dump runs from the first analytics header to the second. Searching from
            // offset 10 skips the first header itself, and trimming by the themes length leaves
            // only the genre dump.
            var themes = genres.Substring(genres.IndexOf("== GuiWindow analytics", 10));
            genres = genres.Substring(0, genres.Length - themes.Length);
            // A new game starts with none of the 15 trends known.
            Assert.Contains("\"0 of 15 trends known\"   <" + analytics + "/genreTrendsPanel/progress/field>", genres);
            foreach (var (genre, i) in new[] { "Comedy", "Drama", "Western", "Musical", "Horror" }.Select((g, i) => (g, i)))
                Assert.Contains($"\"{genre}\"   <{analytics}/genreTrendsPanel/trends/trendPrefab(Clone){(i > 0 ? $"[{i}]" : "")}/title/field>", genres);
            // The research window's theme trends: the themes tab, locked.
            Assert.Contains("[x] themeTrendsPanel   <" + analytics + "/tabGroup/themeTrendsPanel>", themes);
            // When opened from research, the genre tab is shown unticked and disabled.
            Assert.Contains("[ ] genreTrendsPanel (disabled)", themes);
            Assert.Contains("\"Monsters\"   <" + analytics + "/themeTrendsPanel/trends/trendPrefab(Clone)[5]/title/field>", themes);

            // After the release (its pre-production gave the studio its insight), genre trends are known and their points show.
            var known = int.Parse(Regex.Match(released, "\"(\\d+) of 15 trends known\"").Groups[1].Value);
            // The release must reveal at least one trend, and at least one of the five first
            // points probed must be non-null.
            Assert.InRange(known, 1, 15);
            Assert.Contains("[HOST] isNull = False", released);
        }
    }
}
