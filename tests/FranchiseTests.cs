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
        public void ASequelOfAReleasedMovieStartsInItsFranchiseAndAOneMovieFranchiseRefusesAReboot()
        {
            // Once the first movie's run is over, its sequel started in pre-production (the released movie as the candidate); then
            // the movie library's franchise catalog opens the franchise file.
            using var host = new HostRun();
            var output = host.Run(NewGameTests.newGame.Concat(ReleaseTests.released).Concat(new[]
                {
                    "call InGameUiManager/review Destack", "wait 1500", "call InGameUiManager/boxOffice Destack", "click InGameUiManager/hud/preProduction", "wait 30",
                    $"click {panel}/candidatesSelector/content/prefab(Clone)/toggle", $"show {panel}/entryTypesSelector",
                    $"click {panel}/entryTypesSelector/content/prefab(Clone)/toggle",
                })
                .Concat(PreProductionTests.preProductionForm.Skip(2).Select(c => c.Replace("The Dusty Road", "The Dusty Road II")))
                .Concat(PreProductionTests.preProductionNext).Concat(new[]
                {
                    "wait 30", "click InGameUiManager/hud/movieLibrary", "wait 2",
                    "click InGameUiManager/movieLibrary/franchises/selector/content/prefab(Clone)/toggle", "wait 2", $"show {file}", "quit",
                }).ToArray());

            Assert.Contains($"[ ] toggle (disabled)   <{panel}/entryTypesSelector/content/prefab(Clone)[2]/toggle>", output);
            Assert.Contains("\"Reboot\"   <" + panel + "/entryTypesSelector/content/prefab(Clone)[2]/title/field>", output);
            Assert.Contains("[movie-00002] Starting pre-production", output);
            Assert.Contains($"\"The Dusty Road\"   <{file}/summaryBar/title/field>", output);
            Assert.Contains($"\"The Dusty Road\"   <{file}/movies/content/prefab(Clone)/title/rawText/field>", output);
            // Popularity from the released movie's box office.
            var popularity = int.Parse(Regex.Match(output, $"\"(\\d+) %\"   <{file}/summaryBar/popularity/field>").Groups[1].Value);
            Assert.InRange(popularity, 1, 100);
        }
    }
}
