using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class FranchiseTests
    {
        const string panel = "InGameUiManager/preProduction/mainPanel";
        const string file = "InGameUiManager/franchiseFile/summary";

        [Fact]
        public void ASequelOfAReleasedMovieJoinsItsFranchiseAndAOneMovieFranchiseRefusesAReboot()
        {
            // Once the first movie's run is over, its sequel through pre-production (the released movie as the candidate), production,
            // distribution and release; then the movie library's franchise catalog opens the franchise file.
            using var host = new HostRun();
            var output = host.Run(NewGameTests.newGame.Concat(ReleaseTests.released).Concat(new[]
                {
                    "call InGameUiManager/review Destack", "wait 1500", "call InGameUiManager/boxOffice Destack", "click InGameUiManager/hud/preProduction", "wait 30",
                    $"click {panel}/candidatesSelector/content/prefab(Clone)/toggle", $"show {panel}/entryTypesSelector",
                    $"click {panel}/entryTypesSelector/content/prefab(Clone)/toggle",
                })
                .Concat(PreProductionTests.preProductionForm.Skip(2).Select(c => c.Replace("The Dusty Road", "The Dusty Road II")))
                .Concat(PreProductionTests.preProductionNext).Concat(PreProductionTests.preProductionTask).Concat(ProductionTests.production)
                .Concat(DistributionTests.distribution).Concat(new[]
                {
                    "wait 900", "call InGameUiManager/review Destack", "click InGameUiManager/hud/movieLibrary", "wait 2",
                    "click InGameUiManager/movieLibrary/franchises/selector/content/prefab(Clone)/toggle", "wait 2", $"show {file}", "quit",
                }).ToArray());

            Assert.Contains($"[ ] toggle (disabled)   <{panel}/entryTypesSelector/content/prefab(Clone)[2]/toggle>", output);
            Assert.Contains("\"Reboot\"   <" + panel + "/entryTypesSelector/content/prefab(Clone)[2]/title/field>", output);
            Assert.Contains("[movie-00002] Releasing", output);
            Assert.Contains($"\"2\"   <{file}/summaryBar/movieCount/field>", output);
            Assert.Contains($"\"The Dusty Road\"   <{file}/movies/content/prefab(Clone)/title/rawText/field>", output);
            Assert.Contains($"\"The Dusty Road II\"   <{file}/movies/content/prefab(Clone)[1]/title/rawText/field>", output);
            // Popularity from both box offices, fatigue from both releases.
            var popularity = int.Parse(Regex.Match(output, $"\"(\\d+) %\"   <{file}/summaryBar/popularity/field>").Groups[1].Value);
            var fatigue = int.Parse(Regex.Match(output, $"\"(\\d+) %\"   <{file}/summaryBar/fatigue/field>").Groups[1].Value);
            Assert.InRange(popularity, 1, 100);
            Assert.InRange(fatigue, 1, 100);
        }
    }
}
