using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class IncidentTests
    {
        const string decision = "InGameUiManager/incidentDecision";
        const string stats = "InGameUiManager/hud/PlayerStatsWidget";

        static float[] Cash(string output) => Regex.Matches(output, "\"([0-9.]+)M\\$\"   <" + stats + "/cash/field>")
            .Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();

        [Fact]
        public void StudioIncidentAsksForAChoiceAndAppliesItHistoryReportComesOnce()
        {
            using var host = new HostRun();
            var output = host.Run(QuestTests.toFirstIncidents.Concat(new[]
            {
                "show InGameUiManager/incidentReport", "call GameTimeSvc TogglePlayerPause true", "wait 5", "show " + decision, "show " + stats,
                "click " + decision + "/choices/choicePrefab(Clone)/toggle", "wait 5", "show " + decision + "/nextButton",
                "call InGameUiManager/incidentReport OnConfirmCmd", "call " + decision + " OnConfirmCmd", "call InGameUiManager/incidentReport OnConfirmCmd",
                "wait 5", "show " + stats,
                "call GameTimeSvc TogglePlayerPause false", "wait 100", "show InGameUiManager/incidentReport", "quit",
            }).ToArray());

            Assert.Contains("\"Hollywood's royal wedding\"   <InGameUiManager/incidentReport/title/field>", output);
            var choosing = output.Substring(output.IndexOf("== GuiWindow incidentDecision"));
            Assert.Contains("(nextButton) (disabled)   <" + decision + "/nextButton>", choosing);
            var backer = choosing.Contains("\"A backer calls on Acme Pictures\"");
            Assert.True(backer || choosing.Contains("\"Crew walkout at Acme Pictures\""));
            Assert.Contains(backer ? "\"Take the money\"" : "\"Give them their raise\"", choosing);

            var chosen = choosing.Substring(choosing.IndexOf("(nextButton)   <" + decision + "/nextButton>"));
            var cash = Cash(choosing);
            Assert.Equal(backer ? 0.04f : -0.03f, cash[1] - cash[0], 2);
            Assert.Contains("\"5\"   <" + stats + "/researchPoints/field>", chosen);
            Assert.DoesNotContain("Hollywood's royal wedding", chosen);
        }
    }
}
