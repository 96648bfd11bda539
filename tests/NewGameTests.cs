/*
 * newGame is the command prefix other test classes build on: it goes from the main menu to a
 * running session. The tests here check the start state, the clock and the pause menu, reading
 * each "[HOST] current" value in order through Dates.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class NewGameTests
    {
        // From the main menu to the running office, as the menu, naming and welcome buttons do it.
        public static readonly string[] newGame =
        {
            "wait 600", "call DataCollectionWindow AcceptCmd", "show MainMenuUiManager/mainMenu", "call NewGameWindow SelectDifficulty easy",
            "call GameStateCommands CmdNewSession", "wait 600", "call NamingWindow SetStudioName Acme Pictures",
            "show InGameUiManager/naming", "call InGameUiManager/naming Destack", "call GameStateCommands CmdPlayIntro", "wait 600",
            "call InGameUiManager/newGameWelcome Destack", "call GameStateCommands CmdStartGame", "wait 60",
        };

        /// <summary>
        /// Appends quit so the host ends once the commands have run.
        /// </summary>
        static string[] Then(params string[] commands) => newGame.Concat(commands).Append("quit").ToArray();

        static string[] Dates(string output) => Regex.Matches(output, @"\[HOST\] current = (\S+)").Select(m => m.Groups[1].Value).ToArray();

        [Fact]
        public void NewGameStartsWithTheChosenDifficultysMoneyAtTheStartDate()
        {
            using var host = new HostRun();
            var output = host.Run(Then("show InGameUiManager/hud", "call GameTimeSvc current"));

            Assert.Contains("\"1920\"   <MainMenuUiManager/mainMenu/startYear/field>", output);
            Assert.Contains("[STATE] Entering session", output);
            Assert.Contains("\"Acme Pictures\"   <InGameUiManager/naming/studioName>", output);
            Assert.Contains("\"2.25M$\"   <InGameUiManager/hud/PlayerStatsWidget/cash/field>", output);
            // Only one current call is made, so exactly one date is expected.
            Assert.Equal(new[] { "1920/1/1/1/0" }, Dates(output));
        }

        [Fact]
        public void TimeRunsDayByDayFasterAtHigherSpeedAndMonthsBringUpkeep()
        {
            using var host = new HostRun();
            var output = host.Run(Then("call GameTimeSvc current", "wait 120", "call GameTimeSvc current",
                "call GameTimeSvc TogglePlayerPause false", "wait 240", "call GameTimeSvc current",
                "call GameTimeSvc SetPlayerSpeed FASTER", "wait 480", "call GameTimeSvc current",
                "show InGameUiManager/hud/PlayerStatsWidget/cash"));

            // The first two samples match, so 120 frames pass with no change until
            // TogglePlayerPause false unpauses the session; the last two come after unpausing and
            // after switching to the faster speed.
            Assert.Equal(new[] { "1920/1/1/1/0", "1920/1/1/1/0", "1920/1/1/3/0", "1920/2/1/7/0" }, Dates(output));
            // Cash is read after the last date sample and must no longer read the starting 2.25M$,
            // upkeep having been charged.
            Assert.DoesNotContain("\"2.25M$\"", output.Substring(output.LastIndexOf("[HOST] current")));
        }

        [Fact]
        public void PauseMenuPausesTheSessionAndReturnsToTheMainMenu()
        {
            using var host = new HostRun();
            // ReturnToMain asks for confirmation, which the OkCancelWindow's OkCmd gives before
            // the session ends.
            var output = host.Run(Then("call GameTimeSvc TogglePlayerPause false", "call InGameUiManager/hudMenu Stack", "wait 60",
                "call GameStateManager state", "call GameTimeSvc current", "wait 120", "call GameTimeSvc current",
                "call InGameMenuWindow ReturnToMain", "wait 30", "call OkCancelWindow OkCmd", "wait 600", "call GameStateManager state"));

            Assert.Contains("[HOST] state = InGameMenu", output);
            var dates = Dates(output);
            // The two samples taken 120 frames apart inside the pause menu must match; fewer than
            // two samples would throw here.
            Assert.Equal(dates[0], dates[1]);
            Assert.Contains("[STATE] Ending session", output);
            Assert.Contains("[HOST] state = MainMenu", output);
        }
    }
}
