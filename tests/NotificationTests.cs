/*
 * Runs the clock fast until two award notifications are queued, then clicks the panel's click zone
 * twice. It checks the order of the two messages and the windows each click opens.
 */
using System.Linq;
using Xunit;

namespace ValdaNo.Tests
{
    public class NotificationTests
    {
        const string panel = "InGameUiManager/notification";

        [Fact]
        public void AwardNotificationsShowOneAfterTheOtherOnTheHudPanelAndAClickRunsTheirAction()
        {
            using var host = new HostRun();
            var output = host.Run(NewGameTests.newGame.Concat(new[]
            {
                "call GameTimeSvc SetPlayerSpeed FASTER", "wait 900", "show " + panel, "click " + panel + "/clickZone", "wait 10",
                "show " + panel, "show InGameUiManager/awardNominees", "click " + panel + "/clickZone", "wait 10",
                "call InGameUiManager IsNotificationHidden", "show InGameUiManager/awardCeremonyLoss", "quit",
            }).ToArray());

            // The Golden Reel's nominations (1920/2/1) then its ceremony (1920/3/1), no player movie among them: the second
            // waits until the first is clicked.
            var first = output.Substring(output.IndexOf("== GuiPanel notification"));
            // Host output puts each panel's lines under its header, after a newline and four
            // spaces of indent.
            Assert.StartsWith("== GuiPanel notification   <" + panel + ">\n    \"The Golden Reel nominations are out: click to see them.\"", first);
            // The search starts at 10 to skip the header that begins first and land on the panel's
            // next display.
            var second = first.Substring(first.IndexOf("== GuiPanel notification", 10));
            Assert.StartsWith("== GuiPanel notification   <" + panel + ">\n    \"The Golden Reel has been awarded: click to see the winner.\"", second);

            // Clicking each runs its action: the nominees window, then the ceremony's.
            Assert.Contains("\"The 1920 Golden Reel nominees\"   <InGameUiManager/awardNominees/desc/field>", second);
            Assert.Contains("\"Silent Storm\"   <InGameUiManager/awardNominees/nominees/", second);
            // After the second click, no notification is left on the panel.
            Assert.Contains("[HOST] IsNotificationHidden = True", second);
            Assert.Contains("\"Silent Storm\"   <InGameUiManager/awardCeremonyLoss/winner/movie/title/locText/field>", second);
        }
    }
}
