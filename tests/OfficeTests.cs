/*
 * Both tests start a new game: one moves to the loft through the office window, the other samples
 * an Animator's idle and bark flags every 30 frames.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class OfficeTests
    {
        const string offices = "InGameUiManager/office/selector/content";

        static string[] Then(params string[] commands) => NewGameTests.newGame.Concat(commands).Append("quit").ToArray();

        [Fact]
        public void MovingToTheLoftPaysItsPriceAndSeatsTheStaffAtItsDesks()
        {
            using var host = new HostRun();
            // The first move click comes before any choice, and the first toggle is the current
            // office, so both clicks hit disabled controls; the second toggle picks the loft and
            // enables the move button.
            var output = host.Run(Then("click InGameUiManager/hud/office", "wait 30", "show InGameUiManager/office", "click InGameUiManager/office/moveButton",
                $"click {offices}/prefab(Clone)/toggle", $"click {offices}/prefab(Clone)[1]/toggle", "show InGameUiManager/office/moveButton",
                "click InGameUiManager/office/moveButton", "wait 60", "call OfficeSvc currentId", "show InGameUiManager/hud/PlayerStatsWidget/cash",
                "call OfficeLevel IsOccupied \"Office - Loft/desk0\"", "call WindowStacker IsIn InGameUiManager/office"));

            Assert.Contains($"[ ] toggle (disabled)   <{offices}/prefab(Clone)/toggle>", output);
            Assert.Contains($"\"Garage\"   <{offices}/prefab(Clone)/officeName/field>", output);
            Assert.Contains($"\"Needs a research\"   <{offices}/prefab(Clone)[2]/lockTechText/field>", output);
            Assert.Contains("(moveButton) (disabled)   <InGameUiManager/office/moveButton>", output);
            Assert.Contains("[HOST] moveButton is disabled", output);
            Assert.Contains("[HOST] toggle is disabled", output);
            Assert.Contains("(moveButton)   <InGameUiManager/office/moveButton>", output);
            Assert.Contains("[HOST] currentId = loft", output);
            // 2.25M$ at the start less 2.10M$ here leaves 0.15M$ paid for the move.
            Assert.Contains("\"2.10M$\"   <InGameUiManager/hud/PlayerStatsWidget/cash/field>", output);
            Assert.Contains("[HOST] IsOccupied = True", output);
            Assert.Contains("[HOST] IsIn = False", output);
        }

        [Fact]
        public void EachAvatarGoesThroughAnIdleOrABarkAndBackToWork()
        {
            using var host = new HostRun();
            // Sixty samples of three commands each: wait 30 frames, then read the idle flag, then
            // the bark flag.
            var samples = Enumerable.Repeat(new[] { "wait 30", "call Animator GetBool isInIdles", "call Animator GetBool isInBarks" }, 60).SelectMany(c => c);
            var output = host.Run(Then(samples.ToArray()));

            var values = Regex.Matches(output, @"\[HOST\] GetBool = (\w+)").Select(m => m.Groups[1].Value == "True").ToArray();
            // Pairs the flags per sample: [False, False, True, False] gives [False, True].
            var busy = Enumerable.Range(0, values.Length / 2).Select(i => values[2 * i] || values[2 * i + 1]).ToList();
            Assert.Equal(60, busy.Count);
            Assert.Contains(true, busy);
            // Skip keeps the first busy sample itself, so the false must come later, showing a
            // return to work after an idle or bark.
            Assert.Contains(false, busy.Skip(busy.IndexOf(true)));
        }
    }
}
