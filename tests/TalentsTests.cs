/*
 * Drives the game through a scripted host run to check the pre-production casting panel. The host
 * output is cut at each printed game state, and talent names and stats are read from each slice
 * with regular expressions. The slices follow the script's marks: [0] is the first listing, [1]
 * comes after sorting directors, [2] after filtering leads, [3] after picking a lead, [4] with
 * supports chosen and [5] after clearing them.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class TalentsTests
    {
        const string panel = "InGameUiManager/preProduction/mainPanel";
        const string mark = "call GameStateManager state";

        /// <summary>
        /// Collects the quoted text shown on each row's talentName field in the selector's content,
        /// in listing order. The optional index matches only single-digit clone suffixes, so rows
        /// past [9] are not counted.
        /// </summary>
        static string[] Names(string part, string selector) =>
            Regex.Matches(part, $"\"([^\"]+)\"   <{panel}/{selector}/content/prefab\\(Clone\\)(\\[\\d\\])?/talentName/field>").Select(m => m.Groups[1].Value).ToArray();

        // Casting for a western: the studio's popularity cap hides the stars; sort, filter, and the lead can't also be the support.
        [Fact]
        public void CastingListsTalentsUnderThePopularityCapSortsFiltersAndKeepsTheLeadOutOfSupport()
        {
            using var host = new HostRun();
            var parts = host.Run(NewGameTests.newGame.Concat(new[]
            {
                "click InGameUiManager/hud/preProduction", "wait 30", $"click {panel}/genre01Selector/content/prefab(Clone)[4]/toggle",
                $"show {panel}/directorSelector/content", $"show {panel}/leadActorSelector/content", mark,
                $"call {panel}/directorSelector SortByCost ASCENDING", $"show {panel}/directorSelector/content", mark,
                $"call {panel}/leadActorSelector FilterByName Mae", $"show {panel}/leadActorSelector/content", mark,
                $"call {panel}/leadActorSelector FilterByName \"\"", $"click {panel}/leadActorSelector/content/prefab(Clone)/toggle",
                $"show {panel}/leadActorSelector/content", $"show {panel}/suppActorSelector/content", mark,
                $"click {panel}/suppActorSelector/content/prefab(Clone)[1]/toggle", $"click {panel}/suppActorSelector/content/prefab(Clone)[2]/toggle",
                $"show {panel}/suppActorSelector/display", mark, $"call {panel} ClearSuppActor", $"show {panel}/suppActorSelector/display", "quit",
            }).ToArray()).Split("[HOST] state = InGame");

            var directors = Names(parts[0], "directorSelector");
            // Names are sorted before comparing, so this checks which directors are listed and not
            // their order.
            Assert.Equal(new[] { "Edith Moran", "Victor Lang", "Walter Hale" }, directors.OrderBy(n => n));
            Assert.Equal(new[] { "Buster Quinn", "Clara Vance", "Mae Carroll" }, Names(parts[0], "leadActorSelector").OrderBy(n => n));
            // The [^\"]* gaps allow no other quoted text between values, so the cost and the four
            // numbers must be consecutive fields of one row, ending at scriptAffinity.
            Assert.Matches("\"Walter Hale\"[^\"]*\"12.00K\\$\"[^\"]*\"20\"[^\"]*\"10\"[^\"]*\"6\"[^\"]*\"30\"   <[^>]*scriptAffinity", parts[0]);
            Assert.Matches("\"Buster Quinn\"[^\"]*\"8.00K\\$\"[^\"]*\"18\"[^\"]*\"9\"[^\"]*\"4\"[^\"]*\"25\"   <[^>]*scriptAffinity", parts[0]);

            // This holds only if the unsorted listing was not already in ascending cost order.
            Assert.NotEqual(directors, Names(parts[1], "directorSelector"));
            Assert.Equal(new[] { "Mae Carroll" }, Names(parts[2], "leadActorSelector"));

            // The first listed lead is the row whose unindexed toggle was clicked.
            var lead = Names(parts[3], "leadActorSelector")[0];
            // The support row carrying the chosen lead's name must be unticked and disabled.
            // Exactly two enabled unticked toggles means no other support row is disabled.
            Assert.Matches($"\\[ \\] toggle \\(disabled\\)   <[^>]*suppActorSelector[^>]*>\\s*\"{lead}\"", parts[3]);
            Assert.Equal(2, Regex.Matches(parts[3], "\\[ \\] toggle   <[^>]*suppActorSelector").Count);

            // A support chosen shows in its display; cleared, the display shows no one.
            Assert.Matches($"\"[^\"]+\"   <{panel}/suppActorSelector/display/talentName/field>", parts[4]);
            Assert.DoesNotContain("suppActorSelector/display", parts[5]);
        }
    }
}
