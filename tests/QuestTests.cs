using System.Linq;
using Xunit;

namespace ValdaNo.Tests
{
    public class QuestTests
    {
        // A new game played at the fastest speed past its first studio incident (two to three months in) and the history
        // report of 1920/3/4, with both windows open.
        public static readonly string[] toFirstIncidents = NewGameTests.newGame.Concat(new[] { "call GameTimeSvc SetPlayerSpeed FASTER", "wait 1500" }).ToArray();

        const string hudQuests = "InGameUiManager/hud/quests";

        [Fact]
        public void StartQuestsShowTheirGoalsFailPastTheirTimeLimitAndPayTheirRewardWhenMet()
        {
            using var host = new HostRun();
            var output = host.Run(NewGameTests.newGame.Concat(new[]
            {
                "show " + hudQuests, "call " + hudQuests + "/list/questPrefab(Clone) GetContent",
                "call GameTimeSvc SetPlayerSpeed FASTER", "wait 950", "show InGameUiManager/hud", "wait 550",
                "click InGameUiManager/incidentDecision/choices/choicePrefab(Clone)/toggle", "call InGameUiManager/incidentReport OnConfirmCmd",
                "call InGameUiManager/incidentDecision OnConfirmCmd", "call InGameUiManager/incidentReport OnConfirmCmd",
                "wait 20", "show InGameUiManager/hud", "call MarkerSvc Check first-crisis", "quit",
            }).ToArray());

            var start = output.Substring(0, output.IndexOf("[HOST] GetContent"));
            Assert.Contains("\"Greenlight your first movie\"", start);
            Assert.Contains("\"• Start a movie in pre-production\"", start);
            Assert.Contains("\"2\"   <" + hudQuests + "/list/questPrefab(Clone)/timeout/field>", start);
            Assert.Contains("\"Weather your first crisis\"", start);
            Assert.Contains("\"12\"   <" + hudQuests + "/list/questPrefab(Clone)[1]/timeout/field>", start);
            Assert.Contains("GetContent = Time left: 2 months 0 days\n\nOn success:\n• Cash 25.00K$\n• Research points 10\nOn failure:\n• Cash -20.00K$", output);

            // Two months on the greenlight quest failed and took its 20K$ penalty with the two months' upkeep.
            var failed = output.Substring(output.IndexOf("[HOST] GetContent"));
            failed = failed.Substring(0, failed.IndexOf("Unlocked achievement"));
            Assert.DoesNotContain("Greenlight your first movie", failed);
            Assert.Contains("\"2.21M$\"   <InGameUiManager/hud/PlayerStatsWidget/cash/field>", failed);

            // The studio incident settled: the crisis quest pays 15 research points (5 more from the history report), sets its marker, unlocks its achievement
            // and gives way to its follow-up.
            var met = output.Substring(output.IndexOf("Unlocked achievement"));
            Assert.StartsWith("Unlocked achievement ACH_FIRST_CRISIS", met);
            Assert.DoesNotContain("Weather your first crisis", met);
            Assert.Contains("\"Old hand at trouble\"", met);
            Assert.Contains("\"20\"   <InGameUiManager/hud/PlayerStatsWidget/researchPoints/field>", met);
            Assert.Contains("[HOST] Check = True", met);
        }
    }
}
