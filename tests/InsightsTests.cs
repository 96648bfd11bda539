/*
 * Releases a movie through the shared pre-production, production and distribution commands, then
 * works the analytics screen: the insights panel generates a report with one analyst, and the
 * movies panel is sampled before and after. The output is split at the first appearance of the
 * analysis task's description, so earlier lines describe the unanalysed movie and later lines the
 * finished report.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class InsightsTests
    {
        const string generation = "InGameUiManager/analytics/insightsPanel/generation";
        const string movies = "InGameUiManager/analytics/moviesPanel/movieSelector/content/prefab(Clone)";

        [Fact]
        public void AnalysingAReleasedMovieUnlocksItsReport()
        {
            using var host = new HostRun();
            var output = host.Run(NewGameTests.newGame.Concat(PreProductionTests.preProduction).Concat(ProductionTests.production)
                .Concat(DistributionTests.distribution).Concat(new[]
                {
                    "wait 800", "click InGameUiManager/hud/analytics", "wait 30", $"show {movies}", $"call {movies}/reportState sprite",
                    "call InGameUiManager/analytics Destack", "call InGameUiManager OpenAnalytics INSIGHTS", "wait 30", $"show {generation}/generateButton",
                    $"click {generation}/movieSelector/content/prefab(Clone)/toggle", $"show {generation}", $"show {generation}/generateButton",
                    $"click {generation}/taskConfig/slots/slot0/toggle", $"click {generation}/taskConfig/staff/selector/content/prefab(Clone)/toggle",
                    $"click {generation}/generateButton", "call InGameUiManager/analytics Destack", "wait 5", "show InGameUiManager/hud/tasks",
                    "wait 700", "call InGameUiManager OpenAnalytics INSIGHTS", "wait 30", $"show {generation}/movieSelector",
                    "call InGameUiManager/analytics Destack", "click InGameUiManager/hud/analytics", "wait 30",
                    "click InGameUiManager/analytics/tabGroup/moviesPanel", "wait 30", $"show {movies}", $"call {movies}/reportState sprite", "quit",
                }).ToArray());

            // IndexOf returns -1 if the task never appears, and Substring then throws, failing the
            // test. The three disabled buttons counted next come from the show before picking the
            // movie and the two shows after it, while no analyst is assigned yet.
            var before = output.Substring(0, output.IndexOf("Analysing a movie"));
            // Generate waits for a movie and an analyst.
            Assert.Equal(3, Regex.Matches(before, Regex.Escape($"(generateButton) (disabled)   <{generation}/generateButton>")).Count);
            // A click on a disabled button makes the host print this kind of line, so its absence
            // means the generate click went through.
            Assert.DoesNotContain("[HOST] generateButton is disabled", output);
            Assert.Contains($"\"The Dusty Road\"   <{generation}/movieSelector/content/prefab(Clone)/title/field>", before);
            Assert.Contains("\"Analysing a movie\"   <InGameUiManager/hud/tasks/container/groupPrefab(Clone)/contents/taskPrefab(Clone)/desc/field>", output);
            // The Movies tab lists the released movie, its report to make; once unlocked, the movie is no longer offered for analysis.
            var after = output.Substring(output.IndexOf("Analysing a movie"));
            Assert.Contains($"\"The Dusty Road\"   <{movies}/title/field>", before);
            Assert.Contains("[HOST] sprite = markers.generic.lightbulboff", before);
            // After the analysis the generation selector no longer lists the movie, while the
            // movies tab still does, with its marker switched on.
            Assert.DoesNotContain($"\"The Dusty Road\"   <{generation}", after);
            Assert.Contains($"\"The Dusty Road\"   <{movies}/title/field>", after);
            Assert.Contains("[HOST] sprite = markers.generic.lightbulbon", after);
        }
    }
}
