/*
 * Drives three session ends: the industry's end year, bankruptcy from an edited save, and the
 * demo's end. The end year is set through GameTimeSvc's setter so that it is reached the next day.
 * The tests then check that the end screen opens once, its scores, and the way back to the main
 * menu.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class EndGameTests
    {
        // The industry's end year reached on the next day, the clock running.
        static readonly string[] endYearReached = { "call GameTimeSvc set_endGameYear 1920", "call GameTimeSvc TogglePlayerPause false", "wait 120" };

        static string[] Dates(string output) => Regex.Matches(output, @"\[HOST\] current = (\S+)").Select(m => m.Groups[1].Value).ToArray();

        [Fact]
        public void EndYearOpensTheEndScreenOnceWithRankAndScoresThenTheReelAndTheMainMenu()
        {
            using var host = new HostRun();
            var output = host.Run(NewGameTests.newGame.Concat(endYearReached).Concat(new[]
            {
                "call GameStateManager state", "call GameTimeSvc current", "wait 720", "call GameTimeSvc current", "show InGameUiManager/endGameScreen",
                "call EndGameWindow NextCmd", "wait 60", "show InGameUiManager/studioReel", "call GameTimeSvc TogglePlayerPause false", "wait 120",
                "call InGameUiManager/hudMenu Stack", "wait 30", "call InGameUiManager/hudMenu Destack", "wait 120", "call GameStateManager state",
                "show InGameUiManager/endGameScreen", "call EndGameWindow EndSessionCmd", "wait 600", "call GameStateManager state", "quit",
            }).ToArray());

            Assert.DoesNotContain("Setup demo mode", output);
            Assert.Contains("[STATE] Starting new game: year 1920", output);
            // Sandbox is printed twice, before the end screen and after the reel and the HUD menu;
            // only after EndSessionCmd does the state read MainMenu.
            Assert.Equal(2, Regex.Matches(output, @"\[HOST\] state = Sandbox").Count);
            var dates = Dates(output);
            // The first two dates straddle 720 waits, so equal dates show that the clock stands
            // still while the end screen is up.
            Assert.Equal(dates[0], dates[1]);
            // Shown once, although the clock was unpaused again and the HUD menu was opened and
            // closed after the reel.
            Assert.Single(Regex.Matches(output, "== GuiWindow endGameScreen"));
            Assert.Contains("\"#4\"   <InGameUiManager/endGameScreen/company/ranking/field>", output);
            Assert.Contains("\"Acme Pictures\"   <InGameUiManager/endGameScreen/company/companyName/field>", output);
            Assert.Contains("\"2.00M$\"   <InGameUiManager/endGameScreen/bookValue/field>", output);
            // The same root rule as the bankruptcy test: the root of 2,000,000 is about 1414, and
            // a hundredth of it rounds to 14.
            Assert.Contains("\"14\"   <InGameUiManager/endGameScreen/bookValueScore/field>", output);
            Assert.Contains("\"14\"   <InGameUiManager/endGameScreen/finalScore/field>", output);
            Assert.Contains("== GuiWindow studioReel", output);
            Assert.Contains("[STATE] Ending session", output);
            Assert.Contains("[HOST] state = MainMenu", output);
        }

        [Fact]
        public void ABankruptStudioDeclaresBankruptcyAndTheLossScreenScoresItsNegativeBookValue()
        {
            // The new game saved, its seed money turned into a 1M$ debt in the save; continued, the day finds the studio
            // bankrupt, the month books its negative book value, and the player declares bankruptcy from the financials.
            using var host = new HostRun();
            host.Run(NewGameTests.newGame.Concat(new[] { "call InGameUiManager OpenHudMenu", "wait 30", "call InGameMenuWindow ShowSaveWindow", "wait 30",
                "call SaveSlotWindow Trigger MainMenuUiManager/saveWindow/slot1", "wait 30", "quit" }).ToArray());
            // Slot1's save in the host's persistent path; its first ledger entry, the seed money,
            // is rewritten to -1000000 for the second run to continue.
            var save = Path.Combine(host.persistentPath, "steam_remote", "1-Studio.json");
            var studio = JsonNode.Parse(File.ReadAllText(save));
            studio["ledger"]["values"][0]["entries"][0]["amount"] = -1000000;
            File.WriteAllText(save, studio.ToJsonString());
            var output = host.Run("wait 600", "call MainMenuWindow CmdContinue", "wait 600", "call GameTimeSvc SetPlayerSpeed FASTER",
                "call GameTimeSvc TogglePlayerPause false", "wait 560", "click InGameUiManager/bankruptcyWarning/financials", "wait 30",
                "click InGameUiManager/financials/bankruptcyWarning/declareBankruptcy", "wait 720", "show InGameUiManager/endGameScreen", "quit");

            // The book value line's 0.5 power keeps its sign: minus the root of the debt, a hundredth, as the final score.
            var bookValue = ReleaseTests.Amount(output, "InGameUiManager/endGameScreen/bookValue");
            // Beyond the edited 1M$ debt, but by less than a tenth.
            Assert.InRange(bookValue, -1.1e6, -1e6);
            // For example, a book value of -1,040,000 has a root of 1019.8; a hundredth is -10.2,
            // which rounds to -10 and prints as "-10".
            var score = System.Math.Round(-System.Math.Sqrt(-bookValue) * 0.01);
            Assert.Contains($"\"{score}\"   <InGameUiManager/endGameScreen/bookValueScore/field>", output);
            Assert.Contains($"\"{score}\"   <InGameUiManager/endGameScreen/finalScore/field>", output);
            Assert.DoesNotContain("NaN", output);
        }

        [Fact]
        public void DemoStartsInItsYearAndItsEndOpensTheDemoEndScreenOnceAndSendsDemoEnd()
        {
            using var host = new HostRun();
            // Set before Run, so the started process runs as the demo.
            host.environment["VALDANO_DEMO"] = "1";
            // The industry chosen in the menu keeps the demo's year; the demo's talents fill the form, then it is closed.
            var output = host.Run(NewGameTests.newGame.Take(2).Append("call NewGameWindow SelectIndustry hollywood").Concat(NewGameTests.newGame.Skip(2))
                .Concat(PreProductionTests.preProductionForm).Concat(new[]
            {
                "show InGameUiManager/preProduction/mainPanel/nextButton", "call InGameUiManager/preProduction Destack",
                "call GameTimeSvc current", "call GameTimeSvc set_endGameYear 1980", "call GameTimeSvc TogglePlayerPause false", "wait 240",
                "call GameTimeSvc current", "show InGameUiManager/demoEndGameScreen", "quit",
            }).ToArray());

            // The menu's start year stays the demo's 1980 even after an industry is picked.
            Assert.Contains("\"1980\"   <MainMenuUiManager/mainMenu/startYear/field>", output);
            Assert.Contains("[STATE] Starting new game: year 1980", output);
            Assert.Contains("(nextButton)   <InGameUiManager/preProduction/mainPanel/nextButton>", output);
            // The first current print, taken just after pre-production closes, is still the demo's
            // first hour.
            Assert.Equal("1980/1/1/1/0", Dates(output)[0]);
            // Exactly one demoEnd event, and only the demo end screen, never the normal one.
            Assert.Single(Regex.Matches(output, @"\[ANALYTICS\] demoEnd"));
            Assert.Contains("== GuiWindow demoEndGameScreen", output);
            Assert.DoesNotContain("== GuiWindow endGameScreen", output);
        }
    }
}
