using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class IncidentTests
    {
        const string report = "InGameUiManager/incidentReport";
        const string decision = "InGameUiManager/incidentDecision";
        const string stats = "InGameUiManager/hud/PlayerStatsWidget";

        /// <summary>
        /// Every cash field shown, in order, as M$. Invariant culture makes "2.25" parse the same
        /// on any machine.
        /// </summary>
        static float[] Cash(string output) => Regex.Matches(output, "\"([0-9.]+)M\\$\"   <" + stats + "/cash/field>")
            .Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();

        [Fact]
        public void StudioIncidentAsksForAChoiceAndAppliesItHistoryReportComesOnce()
        {
            using var host = new HostRun();
            // The history report of 1921/3; once it is closed, the first studio incident (1921/5 to 1921/6), time paused.
            var output = host.Run(NewGameTests.newGame.Concat(new[]
            {
                "call GameTimeSvc SetPlayerSpeed FASTER", "wait 5950", "show " + report, "click " + report + "/nextButton", "wait 1320",
                "call GameTimeSvc TogglePlayerPause true", "wait 5", "show " + decision, "show " + stats,
                "click " + decision + "/choices/choicePrefab(Clone)/toggle", "wait 5", "show " + decision + "/nextButton",
                "click " + decision + "/nextButton", "wait 5", "show " + stats, "show " + report, "call GameTimeSvc TogglePlayerPause false",
                "wait 16", "show InGameUiManager/hud", "quit",
            }).ToArray());

            Assert.Contains("\"A star is born\"   <" + report + "/title/field>", output);
            // Everything from the first decision window on; the history report before it is cut
            // off.
            var choosing = output.Substring(output.IndexOf("== GuiWindow incidentDecision"));
            Assert.Contains("(nextButton) (disabled)   <" + decision + "/nextButton>", choosing);
            // The test accepts either of the two studio incidents and checks the choice that
            // belongs to the one shown.
            var backer = choosing.Contains("\"A backer calls on Acme Pictures\"");
            Assert.True(backer || choosing.Contains("\"Crew walkout at Acme Pictures\""));
            Assert.Contains(backer ? "\"Take the money\"" : "\"Give them their raise\"", choosing);

            // The choice's cash applies; the report's research points stay and the report does not come back.
            var chosen = choosing.Substring(choosing.IndexOf("(nextButton)   <" + decision + "/nextButton>"));
            // cash[0] is the HUD shown before the choice, cash[1] the one after Next. The backer
            // gives +0.04M$ (40K$) and the raise costs -0.03M$, compared to two decimals.
            var cash = Cash(choosing);
            Assert.Equal(backer ? 0.04f : -0.03f, cash[1] - cash[0], 2);
            // 5 points from the report remain after the choice.
            Assert.Contains("\"5\"   <" + stats + "/researchPoints/field>", chosen);
            Assert.DoesNotContain("A star is born", chosen);

            // The studio incident settled, the crisis quest pays 20K$ (less a month's upkeep if one began) and 15 research
            // points and gives way to its follow-up.
            var paid = chosen.Substring(chosen.IndexOf("== GuiPanel hud"));
            // Payment: 20K$ is 0.02M$. The range goes down to 0.005 for a month's upkeep and up to
            // 0.025 for the two-decimal rounding of the display.
            Assert.InRange(Cash(paid)[0] - cash[1], 0.005f, 0.025f);
            // The report's 5 points plus the quest's 15.
            Assert.Contains("\"20\"   <" + stats + "/researchPoints/field>", paid);
            Assert.Contains("\"Old hand at trouble\"", paid);
        }
    }
}
