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
            var output = host.Run(NewGameTests.newGame.Concat(new[]
            {
                "click InGameUiManager/hud/movieLibrary", "wait 60", "show InGameUiManager/movieLibrary",
                "call InGameUiManager/movieLibrary/franchises SignalChange", "wait 30", "call WindowStacker IsIn InGameUiManager/franchiseFile", "quit",
            }).ToArray());

            Assert.Contains("== GuiWindow movieLibrary", output);
            Assert.Contains("<InGameUiManager/movieLibrary/franchises/selector/display/boxOffice/field>", output);
            Assert.Contains("[HOST] IsIn = False", output);
            Assert.DoesNotContain("[EXCEPTION]", output);
        }
    }
}
