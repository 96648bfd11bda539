using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class AncillariesTests
    {
        const string window = "InGameUiManager/ancillaries";
        /// <summary>
        /// With no [n] suffix this path names the first movie row; the price, balance and edition
        /// checks below all read that row.
        /// </summary>
        const string movieRow = window + "/specialEditionMovies/content/prefab(Clone)";

        [Fact]
        public void SourcedDealSignedEarnsHomeVideoAndASpecialEditionCostsItsPriceOnce()
        {
            using var host = new HostRun();
            var output = host.Run(NewGameTests.newGame.Concat(ReleaseTests.released).Concat(new[]
            {
                "call InGameUiManager/review Destack", "click InGameUiManager/hud/ancillaries", "wait 2", $"click {window}/sourcingButton",
                $"click {window}/sourcing/slots/slot0/toggle", $"click {window}/sourcing/staff/selector/content/prefab(Clone)/toggle",
                $"click {window}/sourcingButton", $"show {window}/sourcingButton", $"call {window} Destack", "wait 600", $"show {window}/offers", $"call {window} Sign 0",
                $"show {window}/summary/deal", $"call {window} Destack", "wait 1000", "call InGameUiManager/boxOffice Destack", "click InGameUiManager/hud/ancillaries",
                "wait 2", $"show {window}/summary", $"click {movieRow}/toggle", $"click {window}/specialEditionButton",
                $"click {window}/specialEditions/content/prefab(Clone)/toggle", $"show {movieRow}", $"click {window}/specialEditionButton", $"show {movieRow}",
                $"click {window}/specialEditionButton", $"show {movieRow}", "quit",
            }).ToArray());

            // Sourcing starts once the task config has its staff, and clears it.
            Assert.Contains("[HOST] sourcingButton is disabled", output);
            Assert.Contains("Starting ancillaries deal search", output);
            Assert.Contains($"(sourcingButton) (disabled)   <{window}/sourcingButton>", output);
            // Two offers or more, with their terms and their two attributes; the one signed becomes the studio's deal.
            var offers = Regex.Matches(output, $"\"([^\"]+)\"   <{window}/offers/offerPrefab\\(Clone\\)(\\[\\d\\])?/dealName/field>").Select(m => m.Groups[1].Value).ToList();
            // offers holds every dealName shown, on rows with or without a one-digit [n] suffix,
            // in output order; at least two must appear.
            Assert.True(offers.Count >= 2);
            // Each offer needs exactly two attributes, attribute0 and attribute1, each with a name
            // and a level from 0 to 3.
            Assert.Equal(offers.Count * 2, Regex.Matches(output, $"\"[^\"]+\"   <{window}/offers/offerPrefab\\(Clone\\)(\\[\\d\\])?/attribute[01]/attributeName/field>").Count);
            Assert.Equal(offers.Count * 2, Regex.Matches(output, $"\"[0-3]\"   <{window}/offers/offerPrefab\\(Clone\\)(\\[\\d\\])?/attribute[01]/level/field>").Count);
            // Only the unsuffixed first offer row is checked for a duration in years then months.
            Assert.Matches($"\"\\d+y \\d+m\"   <{window}/offers/offerPrefab\\(Clone\\)/duration/field>", output);
            // The summary must name offers[0], the first dealName matched, as the deal that Sign 0
            // signed.
            Assert.Contains($"\"{offers[0]}\"   <{window}/summary/deal/dealName/field>", output);
            // The month after the run the movie earned home video, shown by the deal's attributes.
            Assert.Matches($"\"[1-9][\\d.]*K\\$\"   <{window}/summary/attributes/attributePrefab\\(Clone\\)(\\[\\d\\])?/revenue/field>", output);
            // A special edition needs a movie and an edition; the first (a collector's box, 10K$ for a small movie) is paid once,
            // a second is refused.
            Assert.Contains("[HOST] specialEditionButton is disabled", output);
            Assert.Contains($"\"10.00K$\"   <{movieRow}/price/field>", output);
            var balances = Enumerable.Range(0, 3).Select(i => ReleaseTests.Amount(output, $"{movieRow}/balance/currency", i)).ToArray();
            // Expected 10000 less, the 10.00K$ price; the third argument compares to 10 decimal
            // places.
            Assert.Equal(balances[0] - 10000, balances[1], 10);
            // An unchanged third balance means the second purchase took no money.
            Assert.Equal(balances[1], balances[2]);
            Assert.Contains($"\"Box\"   <{movieRow}/edition/locText/field>", output);
        }
    }
}
