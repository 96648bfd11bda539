/*
 * Runs new games with the tutorials option ticked and checks the tutorial popups, the GUI-anchored
 * steps, skipping, the pre-production trail marker and a HUD tooltip. Each script reads the game
 * clock with GameTimeSvc current after the step under test. The output is cut at those read-outs,
 * so each assertion looks at what was shown between two clock reads.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class TutorialTests
    {
        const string tutorials = "click MainMenuUiManager/mainMenu/tutorials";

        // A new game with the tutorials option on.
        public static readonly string[] newGameWithTutorials =
            NewGameTests.newGame.Take(4).Append(tutorials).Concat(NewGameTests.newGame.Skip(4)).ToArray();

        const string Popup = "== GuiWindow modalWindow   <TutorialCanvas/widget/modalWindow>";
        const string GuiStep = "== GuiWindow modalWindow   <TutorialCanvas/gui/widget/modalWindow>";

        /// <summary>
        /// Every clock value printed, in order; dates[k] is the read-out that starts segment at[k +
        /// 1].
        /// </summary>
        static string[] Dates(string output) => Regex.Matches(output, @"\[HOST\] current = (\S+)").Select(m => m.Groups[1].Value).ToArray();

        // The output between one time read-out and the next: [1] after the first, …
        static string[] Segments(string output) => Regex.Split(output, @"\[HOST\] current = ");

        [Fact]
        public void PopupPausesTimeNextResumesGuiStepShowsOnItsWindowAndTooltipShowsOnPointer()
        {
            using var host = new HostRun();
            // The first five steps already include the tutorials click, so the box is first read
            // as ticked. It is then clicked off and read, and clicked once more so the rest of the
            // game runs with it ticked.
            var output = host.Run(newGameWithTutorials.Take(5).Concat(new[] { "call Game newGameTutorials", tutorials, "call Game newGameTutorials", tutorials })
                .Concat(newGameWithTutorials.Skip(5)).Concat(new[]
            {
                "call GameTimeSvc TogglePlayerPause false", "call GameTimeSvc current", "wait 120", "call GameTimeSvc current", "show TutorialCanvas",
                "call TutorialCanvas/widget NextTutorialCmd", "wait 120", "call GameTimeSvc TogglePlayerPause true", "call GameTimeSvc current",
                "click InGameUiManager/hud/financials", "wait 60", "call GameTimeSvc current", "show TutorialCanvas",
                "click InGameUiManager/financials/studio/monthly", "wait 60", "call GameTimeSvc current", "show TutorialCanvas",
                "call InGameUiManager/financials Destack", "wait 60", "click InGameUiManager/hud/financials", "wait 60", "call GameTimeSvc current", "show TutorialCanvas",
                "call InGameUiManager/hud/PlayerStatsWidget/cash/tooltip OnPointerEnter x", "wait 30", "call GameTimeSvc current", "show TooltipCanvas",
                "call InGameUiManager/hud/PlayerStatsWidget/cash/tooltip OnPointerExit x", "wait 30", "call GameTimeSvc current", "show TooltipCanvas", "quit",
            }).ToArray());

            // The box unticks on a second click, and ticks again.
            Assert.Equal(new[] { "True", "False" }, Regex.Matches(output, @"\[HOST\] newGameTutorials = (\w+)").Select(m => m.Groups[1].Value).ToArray());
            var dates = Dates(output);
            var at = Segments(output);
            // The popup holds time still through the 120-frame wait, even though the player pause
            // was lifted.
            Assert.Equal(dates[0], dates[1]);
            Assert.Contains(Popup, at[2]);
            Assert.Contains("\"Welcome to your studio\"   <TutorialCanvas/widget/header/field>", at[2]);
            // After Next, the clock moves during the wait that comes before re-pausing.
            Assert.NotEqual(dates[1], dates[2]);
            Assert.DoesNotContain(Popup, at[4]);
            // Opening financials brings up the step on the GUI window, not the popup.
            Assert.Contains(GuiStep, at[4]);
            Assert.Contains("\"Your accounts\"   <TutorialCanvas/gui/widget/header/field>", at[4]);
            // Once the monthly tab is clicked the step is gone, and reopening financials does not
            // bring it back.
            Assert.DoesNotContain(GuiStep, at[5]);
            Assert.DoesNotContain(GuiStep, at[6]);
            // Pointer enter on the cash widget fills the tooltip, and pointer exit removes the
            // tooltip panel.
            Assert.Contains("\"Cash\"   <TooltipCanvas/widget/header/field>", at[7]);
            Assert.Contains("\"The money in the studio's bank. At zero the studio goes bankrupt.\"   <TooltipCanvas/widget/content/field>", at[7]);
            Assert.DoesNotContain("== GuiPanel widget   <TooltipCanvas/widget>", at[8]);
        }

        [Fact]
        public void SkipEndsTheTutorial()
        {
            using var host = new HostRun();
            var output = host.Run(newGameWithTutorials.Concat(new[]
            {
                "show TutorialCanvas", "call TutorialCanvas/widget SkipTutorialCmd", "wait 30", "click InGameUiManager/hud/financials", "wait 60",
                "call GameTimeSvc current", "show TutorialCanvas", "quit",
            }).ToArray());

            var at = Segments(output);
            // at[0] is all output before the single clock read, including the popup shown before
            // skipping.
            Assert.Contains(Popup, at[0]);
            // The text "modalWindow" appears in both the popup and the GUI step paths, so neither
            // kind shows after skipping.
            Assert.DoesNotContain("modalWindow", at[1]);
        }

        [Fact]
        public void TrailMapHighlightsTheFirstFormStepNotYetDone()
        {
            const string form = "InGameUiManager/preProduction/mainPanel", trail = form + "/trail";
            using var host = new HostRun();
            var output = host.Run(NewGameTests.newGame.Concat(new[]
            {
                "click InGameUiManager/hud/preProduction", "wait 30", $"call {trail}/title/mark/tweener enabled",
                $"call {form}/title set_text The Dusty Road", "wait 5", $"call {trail}/title/mark/tweener enabled", $"call {trail}/theme/mark/tweener enabled",
                $"click {form}/themeSelector/content/prefab(Clone)/toggle", "wait 5", $"call {trail}/theme/mark/tweener enabled", "quit",
            }).ToArray());

            // The title mark is lit until a title is set. Then the theme mark lights, and it goes
            // out once a theme is chosen.
            Assert.Equal(new[] { "True", "False", "True", "False" }, Regex.Matches(output, @"\[HOST\] enabled = (\w+)").Select(m => m.Groups[1].Value).ToArray());
        }
    }
}
