/*
 * Drives one host through a scripted game from a new studio up to the distribution choice, then
 * checks the log it prints. The public command arrays continue after
 * PreProductionTests.preProduction and are reused by later tests. The single test keeps their
 * order but splices extra show and call commands between slices taken with Take and Skip, so the
 * position of each entry in productionPlanning matters to it. Amount turns a printed money field
 * back into a number for the cost arithmetic.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class ProductionTests
    {
        const string planning = "InGameUiManager/productionPlanning/planning";
        const string postPlanning = "InGameUiManager/postProductionPlanning/planning";
        const string task = "InGameUiManager/hud/tasks/container/groupPrefab(Clone)";

        // Production planning: writing at 40, the stunts set's two features, next; time runs through screenwriting.
        public static readonly string[] productionPlanning =
        {
            $"call {planning}/writing set_value 40", $"click {planning}/featureSets/content/prefab(Clone)/toggle",
            $"click {planning}/featureList/content/prefab(Clone)/toggle", $"click {planning}/featureList/content/prefab(Clone)[1]/toggle",
            $"click {planning}/nextButton", "wait 650",
        };

        // Post-production planning as it opens, next; time runs through filming and post-production.
        public static readonly string[] postProductionPlanning = { $"click {postPlanning}/nextButton", "wait 1800" };

        // After PreProductionTests.preProduction: the movie through production to the distribution choice.
        public static readonly string[] production = productionPlanning.Concat(postProductionPlanning).ToArray();

        /// <summary>
        /// Uses the last match, so a field shown several times gives its latest value; a K suffix
        /// multiplies by 1000, so "-58.00K$" becomes -58000. An M suffix does not fit the pattern,
        /// and with no match at all Last throws.
        /// </summary>
        static float Amount(string output, string path)
        {
            var m = Regex.Matches(output, $"\"(-?[\\d.]+)(K?)\\$\"   <{Regex.Escape(path)}>").Last();
            return float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) * (m.Groups[2].Value == "K" ? 1000 : 1);
        }

        [Fact]
        public void PlanningBooksFeaturesAndTaskCostsAndRunsProductionToTheDistributionChoice()
        {
            using var host = new HostRun();
            var skill = "InGameUiManager/preProduction/mainPanel/taskConfig/skillReqsContainer/skillReqPrefab(Clone)/current";
            var pool = $"{planning}/featuresPanel/pool";
            // The skill's current value is shown while the form is still open, so the producer's
            // business can be read later. Writing and costume are both set to 50 and Next is
            // shown, then costume goes back to 30. After the first feature click, that click is
            // repeated twice with the pool shown after each, so the feature count reads 1, then 0,
            // and the feature is picked again. A wait of 200 instead of 650 lets screenwriting's
            // progress be read mid-task.
            var output = host.Run(NewGameTests.newGame.Concat(PreProductionTests.preProductionForm).Append($"show {skill}")
                .Concat(PreProductionTests.preProductionNext).Concat(PreProductionTests.preProductionTask)
                .Concat(new[] { $"show {task}/movieInfo/balance", $"call {planning}/writing set_value 50", $"call {planning}/costume set_value 50",
                    $"show {planning}/nextButton", $"call {planning}/costume set_value 30" })
                .Concat(productionPlanning.Take(3)).Concat(new[] { $"show {pool}", productionPlanning[2], $"show {pool}", productionPlanning[2] })
                .Concat(productionPlanning.Skip(3).Take(2))
                .Concat(new[] { "wait 200", $"show {task}", $"call {task}/contents/taskPrefab(Clone)/progress current" })
                .Concat(productionPlanning.Skip(5)).Concat(postProductionPlanning)
                .Concat(new[] { "call WindowStacker IsIn InGameUiManager/distributionChoice", "quit" }).ToArray());

            Assert.Contains($"(nextButton) (disabled)   <{planning}/nextButton>", output);
            // A second click on a picked feature takes it back.
            Assert.Equal(new[] { "1", "0" }, Regex.Matches(output, $"\"Features: (\\d+)/").Select(m => m.Groups[1].Value).ToArray());
            Assert.Contains("[movie-00001] Starting screenwriting", output);
            // The producer's business against the small movie's 20: production tasks cost 15% more under it, 10% less from twice it.
            var business = float.Parse(Regex.Match(output, $"\"(\\d+)\"   <{Regex.Escape(skill)}/field>").Groups[1].Value);
            // For example, a business of 12 gives 1.15, 25 gives 1 and 45 gives 0.9.
            var mod = business < 20 ? 1.15f : business < 40 ? 1f : 0.9f;
            // The last balance printed before screenwriting starts is the one after
            // pre-production. The last one overall is after screenwriting's costs, so their
            // difference must be -(20000 + 8000) - 8000 × mod, rounded to a whole unit; with mod
            // 1.15 that is -37200.
            var preProduction = Amount(output.Substring(0, output.IndexOf("Starting screenwriting")), $"{task}/movieInfo/balance/field");
            var screenwriting = Amount(output, $"{task}/movieInfo/balance/field");
            Assert.Equal(-(20000 + 8000) - 8000 * mod, screenwriting - preProduction, 0);
            Assert.Contains($"\"Screenwriting\"   <{task}/contents/taskPrefab(Clone)/desc/field>", output);
            // This is the first reply to the progress call, taken after wait 200 of the task. It
            // must lie strictly inside the task, not at its start or end.
            var progress = float.Parse(output.Split("[HOST] current = ")[1].Split('\n')[0], CultureInfo.InvariantCulture);
            Assert.InRange(progress, 0.1f, 0.9f);
            Assert.Contains("[movie-00001] Starting filming", output);
            Assert.Contains("[HOST] IsIn = True", output);
        }
    }
}
