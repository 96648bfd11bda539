using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class StaffTests
    {
        const string sourcing = "InGameUiManager/staff/sourcingPanel/sourcing";
        const string candidates = "InGameUiManager/staff/candidatesPanel/candidates/selector/content";
        const string staffPanel = "InGameUiManager/staff/staffPanel";

        // A junior producer sourcing started from the staff window's Sourcing tab, run at the fastest speed until its
        // candidates tab opens.
        public static readonly string[] producerCandidates = NewGameTests.newGame.Concat(new[]
        {
            "click InGameUiManager/hud/staff", "click InGameUiManager/staff/tabGroup/sourcingPanel", "wait 10",
            "show " + sourcing + "/buttonStart", "click " + sourcing + "/selector/content/prefab(Clone)/toggle",
            "show " + sourcing, "call StaffSourcingPanel Submit", "show " + sourcing + "/leftoverSlots",
            "call InGameUiManager/staff Destack", "call GameTimeSvc TogglePlayerPause false", "call GameTimeSvc SetPlayerSpeed FASTER", "wait 300",
        }).ToArray();

        // The first candidate (staff-00001, at the second desk) hired.
        public static readonly string[] hiredProducer = producerCandidates.Concat(new[]
        {
            "click " + candidates + "/prefab(Clone)/toggle", "call StaffRecruitmentPanel Hire", "call InGameUiManager/staff Destack",
        }).ToArray();

        static string[] Then(string[] prefix, params string[] commands) => prefix.Concat(commands).Append("quit").ToArray();

        static string After(string output, string marker) => output.Substring(output.IndexOf(marker));

        [Fact]
        public void SourcingBringsCandidatesOfTheChosenRoleToHireOrDiscard()
        {
            using var host = new HostRun();
            var output = host.Run(Then(producerCandidates, "show InGameUiManager/staff/candidatesPanel",
                "click " + candidates + "/prefab(Clone)/toggle", "call StaffRecruitmentPanel Hire",
                "click " + candidates + "/prefab(Clone)/toggle", "call StaffRecruitmentPanel Discard",
                "call OfficeLevel IsOccupied \"Office - Garage/desk1\"", "click InGameUiManager/staff/tabGroup/staffPanel", "wait 10",
                "show " + staffPanel + "/staffSelector/content"));

            Assert.Contains($"(buttonStart) (disabled)   <{sourcing}/buttonStart>", output);
            Assert.Contains($"[x] producer   <{sourcing}/roles/producer>", output);
            Assert.Contains($"(buttonStart)   <{sourcing}/buttonStart>", output);
            Assert.Contains($"\"2.00K$\"   <{sourcing}/selector/content/prefab(Clone)/cost/field>", output);
            Assert.Contains($"\"2\"   <{sourcing}/leftoverSlots/field>", output);
            Assert.Contains($"\"1\"   <{sourcing}/leftoverSlots/field>", output);
            var list = After(output, "== GuiPanel candidatesPanel");
            var roles = Regex.Matches(list.Substring(0, list.IndexOf("[HOST]")), @"""(\w+)""   <" + Regex.Escape(candidates) + @"/prefab\(Clone\)(\[\d\])?/role/field>")
                .Select(m => m.Groups[1].Value).ToArray();
            Assert.True(roles.Length >= 2);
            Assert.All(roles, role => Assert.Equal("Producer", role));
            var hired = Regex.Match(list, @"""([^""]+)""   <" + Regex.Escape(candidates) + @"/prefab\(Clone\)/staffName/field>").Groups[1].Value;
            Assert.Contains("[HOST] IsOccupied = True", output);
            var staff = After(output, "[HOST] IsOccupied");
            Assert.Contains($"\"{hired}\"", staff);
            Assert.Contains("\"CEO\"", staff);
            Assert.Equal(2, Regex.Matches(staff, "/staffName/field>").Count);
        }

        [Fact]
        public void TrainingXpAndFiringInTheStaffTabButNeverTheCeo()
        {
            using var host = new HostRun();
            var output = host.Run(Then(hiredProducer,
                "call InGameUiManager OpenStaffing STAFF staff-00000", "wait 10", "show " + staffPanel + "/fireStaff",
                "call InGameUiManager/staff Destack", "call InGameUiManager OpenStaffing STAFF staff-00001", "wait 10",
                "show " + staffPanel + "/fireStaff", "call StaffManagementPanel AssignTraining", "wait 30", "show " + staffPanel + "/trainingPanel",
                "click " + staffPanel + "/trainingPanel/selector/content/prefab(Clone)/toggle", "wait 30", "show " + staffPanel + "/staffSelector/display",
                "call " + staffPanel + "/staffSelector/display/passiveMarkerTooltip OnPointerEnter x", "wait 30", "show TooltipCanvas",
                "call " + staffPanel + "/staffSelector/display/passiveMarkerTooltip OnPointerExit x", "call StaffSvc AddXp staff-00001 all 200", "call InGameUiManager/staff Destack", "call InGameUiManager OpenStaffing STAFF staff-00001",
                "wait 10", "show " + staffPanel + "/staffSelector/display", "call StaffManagementPanel Fire", "wait 10",
                "show " + staffPanel + "/staffSelector/content", "call OfficeLevel IsOccupied \"Office - Garage/desk1\""));

            Assert.Contains($"(fireStaff) (disabled)   <{staffPanel}/fireStaff>", output);
            Assert.Contains($"(fireStaff)   <{staffPanel}/fireStaff>", output);
            Assert.Contains($"[ ] toggle (disabled)   <{staffPanel}/trainingPanel/selector/content/prefab(Clone)[1]/toggle>", output);
            Assert.Contains($"\"Writing training\"   <{staffPanel}/trainingPanel/selector/content/prefab(Clone)[1]/desc/field>", output);
            Assert.Contains($"\"Training\"   <{staffPanel}/staffSelector/display/status/field>", output);
            Assert.Contains("\"Passive task\"   <TooltipCanvas/widget/header/field>", output);
            Assert.Contains("\"Training: runs alongside the staff member's other work.\"   <TooltipCanvas/widget/content/field>", output);
            var seniority = Regex.Matches(output, @"""(\w+)""   <" + Regex.Escape(staffPanel) + "/staffSelector/display/seniority/field>").Select(m => m.Groups[1].Value).ToArray();
            var salary = Regex.Matches(output, @"""([\d.]+)K\$""   <" + Regex.Escape(staffPanel) + "/staffSelector/display/salary/field>").Select(m => float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            Assert.Equal("Junior", seniority[^2]);
            Assert.NotEqual("Junior", seniority[^1]);
            Assert.True(salary[^1] > salary[^2]);
            var left = output.Substring(output.LastIndexOf("/staffSelector/display/currentTaskDesc/field>"));
            Assert.Single(Regex.Matches(left, "/role/field>"));
            Assert.Contains("\"CEO\"", left);
            Assert.Contains("[HOST] IsOccupied = False", left);
        }

        [Fact]
        public void OnTheirCrisisDayAPromotedPersonAsksForARaiseAndAQuitterWhoIsRefusedLeaves()
        {
            const string raise = "InGameUiManager/staffRaise";
            using var host = new HostRun();
            var output = host.Run(Then(hiredProducer,
                "call StaffSvc AddXp staff-00001 all 200", "wait 450", "show " + raise, "call StaffRaiseWindow OnAcceptCmd",
                "call " + raise + " Destack", "call InGameUiManager OpenStaffing STAFF staff-00001", "wait 10",
                "show " + staffPanel + "/staffSelector/display/salary", "call InGameUiManager/staff Destack",
                "call StaffSvc GetHappinessKey staff-00001", "call StaffSvc AddXp staff-00001 all 1000", "wait 450", "show " + raise,
                "call StaffRaiseWindow OnRejectCmd", "call " + raise + " Destack", "wait 60", "call StaffSvc GetHappinessKey staff-00001",
                "call InGameUiManager OpenStaffQuit staff-00001", "wait 10", "show InGameUiManager/staffQuit", "call StaffQuitWindow OnRejectCmd",
                "call InGameUiManager/staffQuit Destack", "wait 10", "call OfficeLevel IsOccupied \"Office - Garage/desk1\""));

            Assert.Equal(2, Regex.Matches(output, @"""[^""]+ asks for a raise\.""   <" + raise + "/desc/field>").Count);
            var raised = Regex.Match(output, @"""([^""]+)""   <" + raise + "/raiseSalary/field>").Groups[1].Value;
            Assert.Contains($"\"{raised}\"   <{staffPanel}/staffSelector/display/salary/field>", output);
            var happiness = Regex.Matches(output, @"\[HOST\] GetHappinessKey = (\w+)").Select(m => m.Groups[1].Value).ToArray();
            var levels = new[] { "miserable", "unhappy", "content", "happy" };
            Assert.True(System.Array.IndexOf(levels, happiness[1]) < System.Array.IndexOf(levels, happiness[0]));
            Assert.Contains("will quit unless given a raise.\"   <InGameUiManager/staffQuit/descWithRaise/field>", output);
            Assert.Contains("[HOST] IsOccupied = False", output);
        }
    }
}
