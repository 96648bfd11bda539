/*
 * Plays one long host session that releases a movie, makes its sequel and opens the franchise
 * file, then checks the result. The session's commands are spliced from other test classes' public
 * command arrays with Skip and Take, so adding, removing or reordering commands there shifts what
 * this run does. The output sits in a Lazy shared with the library tests, so whichever test reads
 * it first pays for the single host run and the rest read the same text.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class FranchiseTests
    {
        const string panel = "InGameUiManager/preProduction/mainPanel";
        const string file = "InGameUiManager/franchiseFile/summary";

        // Once the first movie's run is over, its sequel made in pre-production (the released movie as the candidate) and
        // taken to its release, with 1921's popups answered as they open (history report, production planning, studio
        // incident, award nominations and ceremony); then the movie library's franchise catalog opens the franchise file and
        // its second movie's file. One run, read by this test and the library's.
        public static readonly Lazy<string> sequelRun = new Lazy<string>(() =>
        {
            // The host is disposed when the lambda returns, deleting its temporary persistent
            // folder; only the output string survives.
            using var host = new HostRun();
            // The sequel reuses the pre-production form minus its first two commands, renamed so
            // the second movie gets its own title; selfDistribution's fifth command is left out
            // and the award ceremony popup is closed in its place.
            return host.Run(NewGameTests.newGame.Concat(ReleaseTests.released).Concat(new[]
                {
                    "call InGameUiManager/review Destack", "wait 1500", "call InGameUiManager/boxOffice Destack", "click InGameUiManager/hud/preProduction", "wait 30",
                    $"click {panel}/candidatesSelector/content/prefab(Clone)/toggle", $"show {panel}/entryTypesSelector",
                    $"click {panel}/entryTypesSelector/content/prefab(Clone)/toggle",
                })
                .Concat(PreProductionTests.preProductionForm.Skip(2).Select(c => c.Replace("The Dusty Road", "The Dusty Road II")))
                .Concat(PreProductionTests.preProductionNext).Concat(PreProductionTests.preProductionTask.Take(2))
                .Concat(new[] { "wait 300", "click InGameUiManager/incidentReport/nextButton", "wait 50" })
                .Concat(ProductionTests.productionPlanning.Take(5)).Append("wait 400").Concat(ProductionTests.postProductionPlanning.Take(1))
                .Concat(new[]
                {
                    "wait 500", "click InGameUiManager/incidentDecision/choices/choicePrefab(Clone)/toggle", "wait 5",
                    "click InGameUiManager/incidentDecision/nextButton",
                    "wait 300", "call InGameUiManager/awardNominees Destack", "wait 350",
                })
                .Concat(DistributionTests.selfDistribution.Take(4)).Concat(new[] { "wait 50", "call InGameUiManager/awardCeremonyLoss Destack", "wait 400" })
                .Concat(DistributionTests.selfDistribution.Skip(5)).Concat(DistributionTests.campaignAndMonth).Concat(new[]
                {
                    "wait 1750", "call InGameUiManager/review Destack", "call InGameUiManager/boxOffice Destack",
                    "click InGameUiManager/hud/movieLibrary", "wait 2", "show InGameUiManager/movieLibrary",
                    "click InGameUiManager/movieLibrary/franchises/selector/content/prefab(Clone)/toggle", "wait 2", $"show {file}",
                    $"click {file}/movies/content/prefab(Clone)[1]/toggle", "wait 2", "show InGameUiManager/movieFile", "quit",
                }).ToArray());
        });

        [Fact]
        public void ASequelOfAReleasedMovieJoinsItsFranchiseAndAOneMovieFranchiseRefusesAReboot()
        {
            var output = sequelRun.Value;

            // The third entry type is unchecked and disabled while the franchise holds one movie;
            // the next assertion confirms that this entry is the reboot.
            Assert.Contains($"[ ] toggle (disabled)   <{panel}/entryTypesSelector/content/prefab(Clone)[2]/toggle>", output);
            Assert.Contains("\"Reboot\"   <" + panel + "/entryTypesSelector/content/prefab(Clone)[2]/title/field>", output);
            Assert.Contains("[movie-00002] Releasing", output);
            // Both movies in the franchise file; its box office is theirs, its popularity and fatigue come from both releases.
            Assert.Contains($"\"The Dusty Road\"   <{file}/summaryBar/title/field>", output);
            // The summary bar counts both movies and keeps the first movie's title as the
            // franchise's.
            Assert.Contains($"\"2\"   <{file}/summaryBar/movieCount/field>", output);
            Assert.Contains($"\"The Dusty Road\"   <{file}/movies/content/prefab(Clone)/title/rawText/field>", output);
            // The first movie fills the first row and the sequel the second, the row the run later
            // clicks to open its movie file.
            Assert.Contains($"\"The Dusty Road II\"   <{file}/movies/content/prefab(Clone)[1]/title/rawText/field>", output);
            // Adds the two rows' box office as read by ReleaseTests.Amount, to set against the
            // summary bar's total with a tolerance of 20 in Amount's units.
            var movies = ReleaseTests.Amount(output, $"{file}/movies/content/prefab(Clone)/boxOffice/currency") +
                ReleaseTests.Amount(output, $"{file}/movies/content/prefab(Clone)[1]/boxOffice/currency");
            Assert.Equal(movies, ReleaseTests.Amount(output, $"{file}/summaryBar/boxOffice"), 20f);
            // The range is inclusive, so zero percent fails; if the regex finds no match,
            // Groups[1].Value is empty and int.Parse throws, failing the test.
            Assert.InRange(int.Parse(Regex.Match(output, $"\"(\\d+) %\"   <{file}/summaryBar/popularity/field>").Groups[1].Value), 1, 100);
            Assert.InRange(int.Parse(Regex.Match(output, $"\"(\\d+) %\"   <{file}/summaryBar/fatigue/field>").Groups[1].Value), 1, 100);
        }
    }
}
