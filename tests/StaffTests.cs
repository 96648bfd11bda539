/*
 * Covers the staff window: sourcing producers, hiring and discarding candidates, training,
 * promotion through experience, firing, and the raise and quit requests, with one host per test.
 * Sourcing builds the shared prefix: it starts a producer sourcing, runs any extra commands while
 * the window is still open, closes it and lets the fastest speed run until candidates arrive.
 * hiredProducer adds the hire of the first candidate, so the later tests start with the CEO and
 * one producer. Then ends a prefix with more commands and quit, and After cuts the log at a marker
 * so a check only sees what was printed later.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class StaffTests
    {
        const string sourcing = "InGameUiManager/staff/sourcingPanel/sourcing";
        /// <summary>
        /// recruitment is declared below; C# constants may refer to each other in any order within
        /// a class.
        /// </summary>
        const string candidates = recruitment + "/selector/content";
        const string staffPanel = "InGameUiManager/staff/staffPanel";
        const string recruitment = "InGameUiManager/staff/candidatesPanel/candidates";

        // A junior producer sourcing started from the staff window's Sourcing tab (the role switched to writer and back),
        // with more commands before the window closes, run at the fastest speed until its candidates tab opens.
        static string[] Sourcing(params string[] more) => NewGameTests.newGame.Concat(new[]
        {
            "click InGameUiManager/hud/staff", "click InGameUiManager/staff/tabGroup/sourcingPanel", "wait 10",
            "show " + sourcing + "/buttonStart", "click " + sourcing + "/roles/writer", "show " + sourcing + "/roles",
            "click " + sourcing + "/roles/producer", "click " + sourcing + "/selector/content/prefab(Clone)/toggle",
            "show " + sourcing, "click " + sourcing + "/buttonStart", "show " + sourcing + "/leftoverSlots",
        }).Concat(more).Concat(new[]
        {
            "call InGameUiManager/staff Destack", "call GameTimeSvc TogglePlayerPause false", "call GameTimeSvc SetPlayerSpeed FASTER", "wait 300",
        }).ToArray();

        // The first candidate (staff-00001, at the second desk) hired.
        public static readonly string[] hiredProducer = Sourcing().Concat(new[]
        {
            "click " + candidates + "/prefab(Clone)/toggle", "click " + recruitment + "/hire", "call InGameUiManager/staff Destack",
        }).ToArray();

        static string[] Then(string[] prefix, params string[] commands) => prefix.Concat(commands).Append("quit").ToArray();

        /// <summary>
        /// Starts at the first occurrence of the marker; if the marker never appears, IndexOf gives
        /// -1 and Substring throws.
        /// </summary>
        static string After(string output, string marker) => output.Substring(output.IndexOf(marker));

        [Fact]
        public void SourcingBringsCandidatesOfTheChosenRoleToHireOrDiscard()
        {
            using var host = new HostRun();
            // Two sourcings use both slots, Hire and Discard do nothing with no candidate; three hires fill the garage's four
            // seats and a fourth is refused.
            var output = host.Run(Then(Sourcing("click " + sourcing + "/buttonStart", "show " + sourcing + "/leftoverSlots", "click " + sourcing + "/buttonStart",
                    "click InGameUiManager/staff/tabGroup/candidatesPanel", "wait 10", "click " + recruitment + "/hire", "click " + recruitment + "/discard"),
                "show InGameUiManager/staff/candidatesPanel", "click " + candidates + "/prefab(Clone)/toggle", "click " + recruitment + "/hire",
                "click " + recruitment + "/hire", "click " + recruitment + "/hire", "wait 1", "show " + recruitment, "click " + recruitment + "/hire",
                "click " + recruitment + "/discard", "show " + recruitment, "call OfficeLevel IsOccupied \"Office - Garage/desk3\"",
                "click InGameUiManager/staff/tabGroup/staffPanel", "wait 10", "show " + staffPanel + "/staffSelector/content"));

            // Start prints disabled at first and enabled once the producer role and the first
            // sourcing option are chosen. The writer click shows the role ticks moving, and the
            // producer click moves them back.
            Assert.Contains($"(buttonStart) (disabled)   <{sourcing}/buttonStart>", output);
            Assert.Contains($"[x] writer   <{sourcing}/roles/writer>", output);
            Assert.Contains($"[x] producer   <{sourcing}/roles/producer>", After(output, $"[x] writer"));
            Assert.Contains($"(buttonStart)   <{sourcing}/buttonStart>", output);
            Assert.Contains($"\"2.00K$\"   <{sourcing}/selector/content/prefab(Clone)/cost/field>", output);
            // leftoverSlots reads 1 after the first start and 0 after the second, which is why the
            // third start is reported as disabled.
            Assert.Contains($"\"1\"   <{sourcing}/leftoverSlots/field>", output);
            Assert.Contains($"\"0\"   <{sourcing}/leftoverSlots/field>", output);
            Assert.Contains("[HOST] buttonStart is disabled", output);
            // The candidate list as first shown, cut before its Discard button so that rows
            // printed later are not counted.
            var list = After(output, "== GuiPanel candidatesPanel");
            list = list.Substring(0, list.IndexOf("(discard)"));
            Assert.Contains($"[x] toggle   <{candidates}/prefab(Clone)/toggle>", list);
            // The optional [n] index matches every row after the first, so four roles mean four
            // candidates.
            var roles = Regex.Matches(list, @"""(\w+)""   <" + Regex.Escape(candidates) + @"/prefab\(Clone\)(\[\d\])?/role/field>").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(4, roles.Length);
            Assert.All(roles, role => Assert.Equal("Producer", role));
            // A row shows a producer's three skills (staff.json) and their values, in the candidates list and the staff list.
            var skills = Regex.Matches(list, @"""(\w+)""   <" + Regex.Escape(candidates) + @"/prefab\(Clone\)/skill\d/desc/field>").Select(m => m.Groups[1].Value);
            Assert.Equal(new[] { "Business", "Casting", "Marketing" }, skills);
            // The first candidate's three scores, compared later with that person's row in the
            // staff list after hiring.
            var values = Regex.Matches(list, @"""(\d+)""   <" + Regex.Escape(candidates) + @"/prefab\(Clone\)/skill\d/score/field>").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(3, values.Length);
            // The candidates in list order: the first three are hired one after another, and
            // names[3] is the one left.
            var names = Regex.Matches(list, @"""([^""]+)""   <" + Regex.Escape(candidates) + @"/prefab\(Clone\)(\[\d\])?/staffName/field>").Select(m => m.Groups[1].Value).ToArray();
            Assert.DoesNotContain("officeFullWarning", list);
            // After three hires: the last candidate and the warning; after a refused hire and a discard: the warning alone.
            var warning = output.IndexOf($"\"The office is full: move to a bigger office to hire.\"   <{recruitment}/officeFullWarning/text/field>");
            Assert.True(warning > 0);
            // The text between the last Discard button before the first warning and that warning
            // holds the rows shown after three hires. It must be a single row, the fourth
            // candidate's.
            var rows = output.Substring(output.LastIndexOf("(discard)", warning), warning - output.LastIndexOf("(discard)", warning));
            var row = Regex.Escape(candidates) + @"/prefab\(Clone\)(\[\d\])?/staffName/field>";
            Assert.Single(Regex.Matches(rows, row));
            Assert.Contains($"\"{names[3]}\"   <{candidates}/prefab(Clone)/staffName/field>", rows);
            // From the first warning up to the desk query. Both shows after the hires print the
            // warning, and no candidate row remains after the refused hire and the discard.
            var discarded = output.Substring(warning, output.IndexOf("[HOST] IsOccupied") - warning);
            Assert.Equal(2, Regex.Matches(discarded, "officeFullWarning/text/field>").Count);
            Assert.Empty(Regex.Matches(discarded, row));
            Assert.Contains("[HOST] IsOccupied = True", output);
            var staff = After(output, "[HOST] IsOccupied");
            // Four staff rows: the CEO and the three hires, the garage's four seats.
            Assert.Equal(4, Regex.Matches(staff, "/staffName/field>").Count);
            Assert.Contains("\"CEO\"", staff);
            Assert.All(names.Take(3), name => Assert.Contains($"\"{name}\"", staff));
            // From the first hire's name onward, the first three score fields belong to that
            // person and must match the scores shown before hiring.
            var hired = After(staff, $"\"{names[0]}\"");
            Assert.Equal(values, Regex.Matches(hired, @"""(\d+)""   <[^>]*/skill\d/score/field>").Take(3).Select(m => m.Groups[1].Value));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void TrainingXpAndFiringInTheStaffTabButNeverTheCeo()
        {
            using var host = new HostRun();
            // The CEO is opened first: Fire prints disabled and its click is refused. The
            // producer's Fire is enabled. A training is assigned, its tooltip is read, and it is
            // stopped. Then 200 experience in every skill, a reopened window and a final firing
            // leave only the CEO and free desk1.
            var output = host.Run(Then(hiredProducer,
                "call InGameUiManager OpenStaffing STAFF staff-00000", "wait 10", "show " + staffPanel + "/fireStaff", "click " + staffPanel + "/fireStaff",
                "call InGameUiManager/staff Destack", "call InGameUiManager OpenStaffing STAFF staff-00001", "wait 10",
                "show " + staffPanel + "/fireStaff", "click " + staffPanel + "/assignTraining", "wait 30", "show " + staffPanel + "/trainingPanel",
                "click " + staffPanel + "/trainingPanel/selector/content/prefab(Clone)/toggle", "wait 30", "show " + staffPanel + "/staffSelector/display",
                "call " + staffPanel + "/staffSelector/display/passiveMarkerTooltip OnPointerEnter x", "wait 30", "show TooltipCanvas",
                "call " + staffPanel + "/staffSelector/display/passiveMarkerTooltip OnPointerExit x",
                "show " + staffPanel + "/stopTraining", "click " + staffPanel + "/stopTraining", "wait 10", "show " + staffPanel,
                "call StaffSvc AddXp staff-00001 all 200", "call InGameUiManager/staff Destack", "call InGameUiManager OpenStaffing STAFF staff-00001",
                "wait 10", "show " + staffPanel + "/staffSelector/display", "click " + staffPanel + "/fireStaff", "wait 10",
                "show " + staffPanel + "/staffSelector/content", "call OfficeLevel IsOccupied \"Office - Garage/desk1\""));

            Assert.Contains($"(fireStaff) (disabled)   <{staffPanel}/fireStaff>", output);
            Assert.Contains($"(fireStaff)   <{staffPanel}/fireStaff>", output);
            // The second training option, writing, prints disabled for this producer.
            Assert.Contains($"[ ] toggle (disabled)   <{staffPanel}/trainingPanel/selector/content/prefab(Clone)[1]/toggle>", output);
            Assert.Contains($"\"Writing training\"   <{staffPanel}/trainingPanel/selector/content/prefab(Clone)[1]/desc/field>", output);
            Assert.Contains($"\"Training\"   <{staffPanel}/staffSelector/display/status/field>", output);
            Assert.Contains("[HOST] fireStaff is disabled", output);
            var stopped = After(output, $"(stopTraining)   <{staffPanel}/stopTraining>");
            Assert.Contains($"\"Idle\"   <{staffPanel}/staffSelector/display/status/field>", stopped);
            Assert.Contains($"(assignTraining)   <{staffPanel}/assignTraining>", stopped);
            Assert.Contains("\"Passive task\"   <TooltipCanvas/widget/header/field>", output);
            Assert.Contains("\"Training: runs alongside the staff member's other work.\"   <TooltipCanvas/widget/content/field>", output);
            // Seniority and salary are collected from every print of the display. [^2] is the view
            // after training stopped and [^1] the one after the experience, so the promotion must
            // change the title and raise the salary.
            var seniority = Regex.Matches(output, @"""(\w+)""   <" + Regex.Escape(staffPanel) + "/staffSelector/display/seniority/field>").Select(m => m.Groups[1].Value).ToArray();
            var salary = Regex.Matches(output, @"""([\d.]+)K\$""   <" + Regex.Escape(staffPanel) + "/staffSelector/display/salary/field>").Select(m => float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            Assert.Equal("Junior", seniority[^2]);
            Assert.NotEqual("Junior", seniority[^1]);
            Assert.True(salary[^1] > salary[^2]);
            // Only the staff list printed after the firing: one role row, the CEO's.
            var left = output.Substring(output.LastIndexOf("/staffSelector/display/currentTaskDesc/field>"));
            Assert.Single(Regex.Matches(left, "/role/field>"));
            Assert.Contains("\"CEO\"", left);
            Assert.Contains("[HOST] IsOccupied = False", left);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void FiringSomeoneAtWorkTakesThemOffTheirTask()
        {
            using var host = new HostRun();
            // The producer (the staff list's second row) works on the movie's pre-production when fired.
            var form = PreProductionTests.preProductionForm.Select(c => c.Replace("staff/selector/content/prefab(Clone)/", "staff/selector/content/prefab(Clone)[1]/"));
            var output = host.Run(Then(hiredProducer.Concat(form).Concat(PreProductionTests.preProductionNext).ToArray(),
                "call InGameUiManager OpenStaffing STAFF staff-00001", "wait 10", "show " + staffPanel + "/staffSelector/display/status",
                "click " + staffPanel + "/fireStaff", "wait 10", "call StaffSvc GetStatus staff-00001"));

            Assert.Contains($"\"Working\"   <{staffPanel}/staffSelector/display/status/field>", output);
            // Status printed Working just before Fire, so IDLE here shows the firing took them off
            // the task.
            Assert.Contains("[HOST] GetStatus = IDLE", output);
        }

        [Fact]
        public void OnTheirCrisisDayAPromotedPersonAsksForARaiseAndAQuitterWhoIsRefusedLeaves()
        {
            const string raise = "InGameUiManager/staffRaise";
            using var host = new HostRun();
            // After 200 experience and wait 450, a raise request appears and is accepted; the
            // salary then shown must equal the offered one. Another 1000 experience and wait 450
            // bring a second request, which is rejected, and happiness is read again 60 later. The
            // quit window is then opened directly and its refusal must free desk1.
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
            // happiness[0] is read after the accepted raise and happiness[1] after the rejected
            // one. levels runs from lowest to highest, so, for example, content (index 2) falling
            // to unhappy (index 1) passes.
            var happiness = Regex.Matches(output, @"\[HOST\] GetHappinessKey = (\w+)").Select(m => m.Groups[1].Value).ToArray();
            var levels = new[] { "miserable", "unhappy", "content", "happy" };
            Assert.True(System.Array.IndexOf(levels, happiness[1]) < System.Array.IndexOf(levels, happiness[0]));
            Assert.Contains("will quit unless given a raise.\"   <InGameUiManager/staffQuit/descWithRaise/field>", output);
            Assert.Contains("[HOST] IsOccupied = False", output);
        }
    }
}
