/*
 * Runs two separate games on one host and checks the HUD's quest list in each printed log. In the
 * first, no movie is started and time runs at the fastest speed until the greenlight quest's two
 * months have passed. In the second, a movie is started so that quest succeeds. The first log is
 * split at the GetContent reply into the list as the game starts and the HUD after time has run.
 */
using System.Linq;
using Xunit;

namespace ValdaNo.Tests
{
    public class QuestTests
    {
        const string hudQuests = "InGameUiManager/hud/quests";

        [Fact]
        public void StartQuestsShowTheirGoalsFailPastTheirTimeLimitAndPayTheirRewardWhenMet()
        {
            using var host = new HostRun();
            // At FASTER speed, wait 950 carries the game past the greenlight quest's two-month
            // limit.
            var failed = host.Run(NewGameTests.newGame.Concat(new[]
            {
                "show " + hudQuests, "call " + hudQuests + "/list/questPrefab(Clone)[1] GetContent",
                "call GameTimeSvc SetPlayerSpeed FASTER", "wait 950", "show InGameUiManager/hud", "quit",
            }).ToArray());
            var met = host.Run(NewGameTests.newGame.Concat(PreProductionTests.preProductionForm).Concat(PreProductionTests.preProductionNext)
                .Concat(new[] { "call GameTimeSvc TogglePlayerPause false", "wait 30", "show InGameUiManager/hud", "call MarkerSvc Check first-production", "quit" })
                .ToArray());

            // The HUD quest list is shown before GetContent is called, so everything before its
            // reply is the starting state, with timeouts of 2 and 24 months.
            var start = failed.Substring(0, failed.IndexOf("[HOST] GetContent"));
            Assert.Contains("\"Greenlight your first movie\"", start);
            Assert.Contains("\"• Start a movie in pre-production\"", start);
            Assert.Contains("\"2\"   <" + hudQuests + "/list/questPrefab(Clone)/timeout/field>", start);
            Assert.Contains("\"Weather your first crisis\"", start);
            Assert.Contains("\"24\"   <" + hudQuests + "/list/questPrefab(Clone)[1]/timeout/field>", start);
            Assert.Contains("GetContent = Time left: 24 months 0 days\n\nOn success:\n• Cash 20.00K$\n• Research points 15\nOn failure:\n• Cash -10.00K$", failed);

            // Two months on, the greenlight quest failed and took its 20K$ penalty with the two months' upkeep.
            var late = failed.Substring(failed.IndexOf("[HOST] GetContent"));
            Assert.DoesNotContain("Greenlight your first movie", late);
            Assert.Contains("\"Weather your first crisis\"", late);
            Assert.Contains("\"2.21M$\"   <InGameUiManager/hud/PlayerStatsWidget/cash/field>", late);

            // A movie started: the greenlight quest sets its marker, unlocks its achievement and gives way to its follow-up
            // (the crisis quest's cash and research points: IncidentTests).
            var done = met.Substring(met.IndexOf("Unlocked achievement"));
            Assert.StartsWith("Unlocked achievement ACH_GREENLIGHT", done);
            Assert.DoesNotContain("Greenlight your first movie", done);
            Assert.Contains("\"Release your first movie\"", done);
            Assert.Contains("\"• Release a movie\"", done);
            Assert.Contains("[HOST] Check = True", done);
        }
    }
}
