/*
 * Two library tests: one opens the library in a fresh game and signals a franchise change with
 * nothing selected; the other only reads the sequel run shared with the franchise tests, so it
 * adds no host run of its own.
 */
using System.Linq;
using Xunit;

namespace ValdaNo.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void TheLibraryOpensFromTheHudOnTheStudiosFranchisesAndIgnoresSelectingNothing()
        {
            using var host = new HostRun();
            // SignalChange fires the selector's change with no entry chosen; the IsIn query then
            // shows whether the franchise file was stacked.
            var output = host.Run(NewGameTests.newGame.Concat(new[]
            {
                "click InGameUiManager/hud/movieLibrary", "wait 60", "show InGameUiManager/movieLibrary",
                "call InGameUiManager/movieLibrary/franchises SignalChange", "wait 30", "call WindowStacker IsIn InGameUiManager/franchiseFile", "quit",
            }).ToArray());

            Assert.Contains("== GuiWindow movieLibrary", output);
            Assert.Contains("<InGameUiManager/movieLibrary/franchises/selector/display/boxOffice/field>", output);
            // False means the empty selection opened no franchise file, and the missing exception
            // line means it raised no error either.
            Assert.Contains("[HOST] IsIn = False", output);
            Assert.DoesNotContain("[EXCEPTION]", output);
        }

        [Fact]
        public void WithTwoMoviesTheLibraryListsTheirFranchiseAndAMoviePickedInItsFileOpensTheMovieFile()
        {
            const string franchise = "InGameUiManager/movieLibrary/franchises/selector/content/prefab(Clone)";
            const string movie = "InGameUiManager/movieFile/summary/movieWidget";
            var output = FranchiseTests.sequelRun.Value;

            Assert.Contains($"\"The Dusty Road\"   <{franchise}/title/field>", output);
            Assert.Contains($"\"2\"   <{franchise}/movieCount/field>", output);
            Assert.True(ReleaseTests.Amount(output, $"{franchise}/boxOffice") > 0);
            Assert.Contains($"\"The Dusty Road II\"   <{movie}/title/rawText/field>", output);
            Assert.Contains($"\"Western\"   <{movie}/genre/locText/field>", output);
            Assert.True(ReleaseTests.Amount(output, $"{movie}/boxOffice/currency") > 0);
            Assert.Contains($"\"September 1, 1921\"   <{movie}/releaseDate/date/field>", output);
            // The movie file reached from the franchise file's second row shows the sequel, with
            // the first movie's title as its franchise.
            Assert.Contains($"\"The Dusty Road\"   <{movie}/franchise/rawText/field>", output);
            Assert.DoesNotContain("[EXCEPTION]", output);
        }
    }
}
