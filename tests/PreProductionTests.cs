using System.Linq;
using Xunit;

namespace ValdaNo.Tests
{
    public class PreProductionTests
    {
        const string panel = "InGameUiManager/preProduction/mainPanel";

        // The pre-production form from the HUD: title, theme (the first listed is one the studio has), genre, rating, size,
        // director, lead and support actors, the CEO as producer.
        public static readonly string[] preProductionForm =
        {
            "click InGameUiManager/hud/preProduction", "wait 30", $"call {panel}/title set_text The Dusty Road",
            $"click {panel}/themeSelector/content/prefab(Clone)/toggle", $"click {panel}/genre01Selector/content/prefab(Clone)[4]/toggle",
            $"click {panel}/movieRating/content/prefab(Clone)/toggle", $"click {panel}/movieSizes/content/prefab(Clone)/toggle",
            $"click {panel}/directorSelector/content/prefab(Clone)/toggle", $"click {panel}/leadActorSelector/content/prefab(Clone)/toggle",
            $"click {panel}/suppActorSelector/content/prefab(Clone)[1]/toggle", $"click {panel}/taskConfig/slots/slot0/toggle",
            $"click {panel}/taskConfig/staff/selector/content/prefab(Clone)/toggle",
        };

        // Next starts pre-production; then time runs until its task ends and the production planning window opens.
        public static readonly string[] preProductionNext = { $"click {panel}/nextButton", "wait 30" };
        /// <summary>
        /// Time starts paused: unpausing and FASTER let 480 waits run pre-production to its end.
        /// </summary>
        public static readonly string[] preProductionTask = { "call GameTimeSvc TogglePlayerPause false", "call GameTimeSvc SetPlayerSpeed FASTER", "wait 480" };

        // After NewGameTests.newGame: a movie made through pre-production as a player makes it.
        public static readonly string[] preProduction = preProductionForm.Concat(preProductionNext).Concat(preProductionTask).ToArray();

        [Fact]
        public void AFilledFormStartsPreProductionPayingTheTalentsUntilProductionPlanning()
        {
            using var host = new HostRun();
            // Picks genre [1] and then [4] again, shows Next enabled along with cost and time,
            // empties the title, shows Next disabled, then restores the title.
            var output = host.Run(NewGameTests.newGame.Concat(preProductionForm)
                .Concat(new[] { $"click {panel}/genre01Selector/content/prefab(Clone)[1]/toggle", $"show {panel}/genre01Selector/content",
                    $"click {panel}/genre01Selector/content/prefab(Clone)[4]/toggle", $"show {panel}/nextButton", "show InGameUiManager/preProduction/cost", "show InGameUiManager/preProduction/time", $"call {panel}/title set_text \"\"", $"show {panel}/nextButton",
                    $"call {panel}/title set_text The Dusty Road" })
                .Concat(preProductionNext).Append("show InGameUiManager/hud/PlayerStatsWidget/cash").Concat(preProductionTask)
                .Concat(new[] { "call WindowStacker IsIn InGameUiManager/productionPlanning", "quit" }).ToArray());

            // A single-choice list moves its choice to the row clicked, and back.
            Assert.Contains($"[x] toggle   <{panel}/genre01Selector/content/prefab(Clone)[1]/toggle>", output);
            // Picking [1] cleared [4].
            Assert.Contains($"[ ] toggle   <{panel}/genre01Selector/content/prefab(Clone)[4]/toggle>", output);
            // None of the clicks hit a disabled row.
            Assert.DoesNotContain("toggle is disabled", output);
            // Next is enabled with the full form and disabled once the title is empty.
            Assert.Contains($"(nextButton)   <{panel}/nextButton>", output);
            Assert.Contains($"(nextButton) (disabled)   <{panel}/nextButton>", output);
            // The cost and time of this form: 58.00K$ over 5 months.
            Assert.Contains("\"58.00K$\"   <InGameUiManager/preProduction/cost/value/field>", output);
            Assert.Contains("\"5 months\"   <InGameUiManager/preProduction/time/value/field>", output);
            Assert.Contains("[movie-00001] Starting pre-production", output);
            // Cash is shown right after Next, before any time runs: 2.25M$ has become 2.23M$.
            Assert.Contains("\"2.23M$\"   <InGameUiManager/hud/PlayerStatsWidget/cash/field>", output);
            Assert.Contains("[HOST] IsIn = True", output);
        }

        // Opened again, the form's panel is shown as it was left, not played in anew.
        [Fact]
        public void TheFormOpenedAgainIsOpenAtOnce()
        {
            using var host = new HostRun();
            var output = host.Run(NewGameTests.newGame.Concat(new[] { "click InGameUiManager/hud/preProduction", "wait 30",
                "call InGameUiManager/preProduction Destack", "wait 60", "click InGameUiManager/hud/preProduction", $"call {panel} state", "quit" }).ToArray());

            // Read without a wait after reopening: the panel is already OPENED.
            Assert.Contains("[HOST] state = OPENED", output);
        }
    }
}
