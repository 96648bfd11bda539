/*
 * Tests the save slots through the in-game menu, reading slot labels, confirmation prompts and the
 * state messages from the host's log. One test runs twice on the same host and expects the second
 * run to find the saves the first one made and to restore the latest of them. Commands joins
 * command groups and appends quit. Line keeps the rest of the first log line that matches, so the
 * same text can be looked for in a later log. openSaveWindow opens the HUD menu and then the save
 * window; studioState prints the date, HUD stats and staff list, then closes the staff window.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class SaveGameTests
    {
        static readonly string[] newGame = NewGameTests.newGame;

        static readonly string[] openSaveWindow = { "call InGameUiManager OpenHudMenu", "wait 30", "call InGameMenuWindow ShowSaveWindow", "wait 30" };

        /// <summary>
        /// Printed before saving and again after continuing, so lines read from the first log can
        /// be matched word for word in the second.
        /// </summary>
        static readonly string[] studioState =
        {
            "call GameTimeSvc current", "show InGameUiManager/hud/PlayerStatsWidget", "call InGameUiManager OpenStaffing", "wait 30",
            "show InGameUiManager/staff/staffPanel/staffSelector/content", "call InGameUiManager/staff Destack", "wait 30",
        };

        static string[] Commands(params string[][] parts) => parts.SelectMany(p => p).Append("quit").ToArray();

        /// <summary>
        /// The trailing .* does not cross a newline, so this returns the match plus the rest of its
        /// line; a failed match gives an empty string.
        /// </summary>
        static string Line(string output, string pattern) => Regex.Match(output, pattern + ".*").Value;

        [Fact]
        public void SavingIntoAnEmptySlotWritesItAndSavingOverAUsedSlotAsksFirst()
        {
            using var host = new HostRun();
            // Slot 1 is saved twice. The first Trigger writes it directly; the second finds it
            // used and opens the confirmation, and OkCmd lets that write go ahead. That gives two
            // saving messages, the last printed after the question.
            var output = host.Run(Commands(newGame, openSaveWindow, new[]
            {
                "call SaveSlotWindow Trigger MainMenuUiManager/saveWindow/slot1", "wait 30", "show MainMenuUiManager/saveWindow",
                "call SaveSlotWindow Trigger MainMenuUiManager/saveWindow/slot1", "wait 30", "show MainMenuUiManager/okCancel",
                "call OkCancelWindow OkCmd", "wait 30",
            }));
            Assert.Contains("== GuiWindow saveWindow", output);
            Assert.Contains("\"Acme Pictures\"   <MainMenuUiManager/saveWindow/slot1/studioName/field>", output);
            Assert.Contains("\"Overwrite this save?\"   <MainMenuUiManager/okCancel/label/field>", output);
            Assert.Equal(2, Regex.Matches(output, @"\[STATE\] Saving game in slot 1: Acme Pictures").Count);
            Assert.True(output.IndexOf("Overwrite this save?") < output.LastIndexOf("[STATE] Saving game in slot 1"));
        }

        [Fact]
        public void WithoutSteamRunningTheSavesGoToTheLocalFolder()
        {
            using var host = new HostRun();
            // A file where Steam's storage folder would go: Steam fails to start.
            System.IO.Directory.CreateDirectory(host.persistentPath);
            // The directory is created first because File.WriteAllText does not create missing
            // folders.
            System.IO.File.WriteAllText(System.IO.Path.Combine(host.persistentPath, "steam_remote"), "");
            var output = host.Run(Commands(newGame, openSaveWindow, new[]
            {
                "call SaveSlotWindow Trigger MainMenuUiManager/saveWindow/slot1", "wait 30", "show MainMenuUiManager/saveWindow",
            }));
            Assert.Contains("Steam API: Failed to initialize", output);
            Assert.Contains("\"Acme Pictures\"   <MainMenuUiManager/saveWindow/slot1/studioName/field>", output);
            // The fallback must not print an exception anywhere in the log.
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void LoadListsTheSavesAndContinueRestoresTheLatestOneInTheNextRun()
        {
            using var host = new HostRun();
            // Running at FASTER for wait 900 and then pausing moves the date and cash away from a
            // fresh game's values before they are recorded. Slots 3 and 1 are both saved, slot 1
            // last.
            var first = host.Run(Commands(newGame, new[] { "call GameTimeSvc SetPlayerSpeed FASTER", "wait 900", "call GameTimeSvc TogglePlayerPause true" },
                studioState, openSaveWindow, new[]
                {
                    "call SaveSlotWindow Trigger MainMenuUiManager/saveWindow/slot3", "wait 30", "call SaveSlotWindow Trigger MainMenuUiManager/saveWindow/slot1", "wait 30",
                }));
            // In this first run on a fresh host, the main menu's Continue is printed disabled.
            Assert.Contains("(continueButton) (disabled)", first);
            var date = Line(first, @"\[HOST\] current = ");
            var cash = Line(first, "\"[^\"]*\" +<InGameUiManager/hud/PlayerStatsWidget/cash/field>");
            var ceo = Line(first, "\"[^\"]*\" +<InGameUiManager/staff/staffPanel/staffSelector/content/prefab\\(Clone\\)/staffName/field>");
            // Line returns an empty string when nothing matches, and an empty string would make
            // every later Contains check pass, so none of the three may be empty.
            Assert.DoesNotContain("", new[] { date, cash, ceo });
            // The date and cash must differ from a new game's, so that finding them again later
            // proves a restore rather than a new start.
            Assert.DoesNotContain("1920/1/1/", date);
            Assert.DoesNotContain("2.25M$", cash);

            // The second run starts at the main menu. It lists the saves through Load, closes that
            // window, then Continue is expected to restore slot 1, the most recent save, not slot
            // 3. The restored game is then saved into slot 4.
            var second = host.Run(Commands(new[]
            {
                "wait 600", "show MainMenuUiManager/mainMenu", "call MainMenuWindow CmdLoadGame", "wait 30", "show MainMenuUiManager/saveWindow",
                "call MainMenuUiManager/saveWindow Destack", "wait 30", "call MainMenuWindow CmdContinue", "wait 600",
            }, studioState, openSaveWindow, new[] { "call SaveSlotWindow Trigger MainMenuUiManager/saveWindow/slot4", "wait 30" }));
            Assert.Contains("(continueButton)   <MainMenuUiManager/mainMenu/continueButton>", second);
            Assert.Contains("\"Acme Pictures\"   <MainMenuUiManager/saveWindow/slot3/studioName/field>", second);
            Assert.Matches("\"\\w+ \\d+, 1920\"   <MainMenuUiManager/saveWindow/slot1/date/field>", second);
            // Slot 1's date must be a later day than the starting one, because time ran before it
            // was saved.
            Assert.DoesNotContain("\"January 1, 1920\"", second);
            Assert.Contains("[STATE] Loading game in slot 1: Acme Pictures", second);
            Assert.Contains("[STATE] Saving game in slot 4: Acme Pictures", second);
            Assert.Contains(date, second);
            Assert.Contains(cash, second);
            Assert.Contains(ceo, second);
        }

        [Fact]
        public void DeletingASlotAsksFirstThenTheSlotIsEmpty()
        {
            using var host = new HostRun();
            var output = host.Run(Commands(newGame, openSaveWindow, new[]
            {
                "call SaveSlotWindow Trigger MainMenuUiManager/saveWindow/slot0", "wait 30", "call MainMenuUiManager/saveWindow Destack", "wait 30",
                "call InGameMenuWindow ShowLoadWindow", "wait 30", "call SaveSlotWindow Delete MainMenuUiManager/saveWindow/slot0", "wait 30",
                "show MainMenuUiManager/okCancel", "show MainMenuUiManager/saveWindow", "call OkCancelWindow OkCmd", "wait 30", "show MainMenuUiManager/saveWindow",
            }));
            // The position of the delete question in the log. The text after it must still list
            // slot 0's studio, since the save window is shown after the question but before OK.
            var asked = output.IndexOf("\"Delete this save?\"   <MainMenuUiManager/okCancel/label/field>");
            // The last save window printed, after OK. Slot 0's button must be disabled and its
            // studio name gone.
            var after = output.Substring(output.LastIndexOf("== GuiWindow saveWindow"));
            Assert.True(asked > 0);
            Assert.Contains("<MainMenuUiManager/saveWindow/slot0/studioName/field>", output.Substring(asked));
            Assert.Contains("(button) (disabled)   <MainMenuUiManager/saveWindow/slot0/button>", after);
            Assert.DoesNotContain("slot0/studioName", after);
        }
    }
}
