/*
 * Starts pre-production of the first movie, then spends research points in the research window and
 * the theme carousel, and reads the effects back from one printed log. A single command list buys
 * a tech, browses two others, unlocks a theme through the carousel and reopens the pre-production
 * form to see the new theme and the size that tech opens. The assertions cut the log at fixed
 * markers so that each one reads the right moment.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class ResearchTests
    {
        const string research = "InGameUiManager/research";
        const string rp = "InGameUiManager/hud/PlayerStatsWidget/researchPoints";
        const string blockbuster = "InGameUiManager/preProduction/mainPanel/movieSizes/content/prefab(Clone)[3]";

        // The first movie's new theme and genre bring 20 research points: a tech, then a theme through the carousel. Lighting
        // unlocks the blockbuster size.
        [Fact]
        public void UnlockingATechAndACarouselThemeTakesTheirPointsAndTheThemeBecomesSelectable()
        {
            using var host = new HostRun();
            // The blockbuster row is shown once before any research, so the log holds it disabled.
            // It is shown again and clicked in the reopened form, whose time field then gives the
            // size's duration.
            var output = host.Run(NewGameTests.newGame.Concat(PreProductionTests.preProductionForm).Append($"show {blockbuster}").Concat(PreProductionTests.preProductionNext).Concat(new[]
            {
                "click InGameUiManager/hud/research", "wait 30", $"click {research}/techSelector/lighting/toggle", $"show {research}/techDetails",
                $"click {research}/techDetails/unlockButton", "wait 5", $"show {rp}", $"click {research}/techSelector/talkies/toggle", $"show {research}/techDetails",
                $"click {research}/techSelector/crane-shots/toggle", "wait 1", $"show {research}/techDetails",
                $"show {research}/techSelector", $"click {research}/techSelector/crane-shots/toggle", $"show {research}/techDetails",
                $"click {research}/themeUnlock/unlockButton", "wait 30",
                "show InGameUiManager/carousel/selector/content", "click InGameUiManager/carousel/selector/content/themePrefab(Clone)/toggle", "wait 30",
                $"show {rp}", "call WindowStacker IsIn InGameUiManager/carousel", "click InGameUiManager/hud/preProduction", "wait 30",
                "show InGameUiManager/preProduction/mainPanel/themeSelector/content", $"show {blockbuster}", $"click {blockbuster}/toggle",
                "show InGameUiManager/preProduction/time", "quit",
            }).ToArray());

            Assert.Contains("\"Studio Lighting\"   <InGameUiManager/research/techDetails/techName/field>", output);
            Assert.Contains("(unlockButton)   <InGameUiManager/research/techDetails/unlockButton>", output);
            Assert.Contains($"\"10\"   <{rp}/field>", output);
            Assert.Contains("\"January 1, 1927\"   <InGameUiManager/research/techDetails/timeLockFrame/before/field>", output);
            // Everything from the crane shots name onward. The part before the next host reply
            // covers the tree and details printed while crane shots was selected and then
            // unticked.
            var crane = output.Substring(output.IndexOf("\"Crane Shots\""));
            Assert.Contains("\"40\"   <InGameUiManager/research/techDetails/cost/field>", crane);
            Assert.Contains("\"Not enough research points\"   <InGameUiManager/research/techDetails/noFundFrame/label/field>", crane);
            // The tree's toggles are one group: crane shots chosen, talkies is off again.
            Assert.Single(Regex.Matches(crane.Substring(0, crane.IndexOf("[HOST]")), @"\[x\] toggle   <InGameUiManager/research/techSelector/"));
            Assert.DoesNotContain("techDetails/unlockButton>", crane);
            // Crane shots unticked again: no tech is selected and the details empty.
            Assert.Contains("\"\"   <InGameUiManager/research/techDetails/techName/field>", crane);

            // The title of the first carousel theme, the one clicked, looked for later as a plain
            // unticked entry in the reopened theme list.
            var picked = Regex.Match(output, "\"([^\"]+)\"   <InGameUiManager/carousel/selector/content/themePrefab\\(Clone\\)/title/field>").Groups[1].Value;
            // From the last IsIn reply on, the log holds only the reopened form: its themes, the
            // blockbuster row and the time.
            var themes = output.Substring(output.LastIndexOf("[HOST] IsIn"));
            Assert.Contains("[HOST] IsIn = False", themes);
            // The points fall from 20 to 10 after the tech and to 0 only after the carousel pick,
            // which is why the search starts at the first carousel row.
            Assert.Contains($"\"0\"   <{rp}/field>", output.Substring(output.IndexOf("carousel/selector/content/themePrefab(Clone)")));
            Assert.Matches($"\\[ \\] toggle   <[^>]*>\\s*\"{picked}\"", themes);
            Assert.Single(Regex.Matches(themes, "toggle \\(disabled\\)"));
            Assert.Contains($"[ ] toggle (disabled)   <{blockbuster}/toggle>", output);
            // In the reopened form the blockbuster toggle is enabled. The time check that follows
            // expects Math.Round(18 × 1.2) = Math.Round(21.6) = 22 months.
            Assert.Contains($"[ ] toggle   <{blockbuster}/toggle>", themes);
            // A blockbuster's four tasks take 4, 4, 7 and 3 months, 20% longer with no producer's business.
            Assert.Contains($"\"{System.Math.Round((4 + 4 + 7 + 3) * 1.2)} months\"   <InGameUiManager/preProduction/time/value/field>", themes);
        }
    }
}
