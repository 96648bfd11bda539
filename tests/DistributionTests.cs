using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class DistributionTests
    {
        const string choice = "InGameUiManager/distributionChoice";
        const string self = "InGameUiManager/distributionSelf";
        const string focus = self + "/marketingFocus/focus";

        // Self-distribution with the CEO: the choice, its task until the distribution window opens, its marketing focus.
        public static readonly string[] selfDistribution =
        {
            "call DistributionChoiceWindow Choose distribution-self", $"click {choice}/taskConfig/slots/slot0/toggle",
            $"click {choice}/taskConfig/staff/selector/content/prefab(Clone)/toggle", $"click {choice}/submitButton", "wait 700",
            $"call {self}/panelSwapper SwapTo {self}/marketingFocus", "wait 30",
        };

        // The radio campaign, the second month offered (the first is chosen as the window opens), release.
        public static readonly string[] campaignAndMonth =
        {
            $"click {focus}/selector/content/prefab(Clone)[1]/toggle", "call DistributionSelfWindow SelectNextMonth", $"click {focus}/releaseButton",
        };

        // After ProductionTests.production: the movie self-distributed, with a release date.
        public static readonly string[] distribution = selfDistribution.Concat(campaignAndMonth).ToArray();

        [Fact]
        public void SelfDistributionBooksTheCampaignReachesTheMarketAndReleasesOnTheChosenMonth()
        {
            using var host = new HostRun();
            var skill = $"{choice}/taskConfig/skillReqsContainer/skillReqPrefab(Clone)/current";
            // Take(3) stops after picking the CEO, so the button and skill are shown before
            // submitting; Skip(3) submits and opens the window.
            var output = host.Run(NewGameTests.newGame.Concat(PreProductionTests.preProduction).Concat(ProductionTests.production)
                .Append($"show {choice}/submitButton").Concat(selfDistribution.Take(3)).Append($"show {skill}").Concat(selfDistribution.Skip(3))
                .Append($"show {self}/monthSelector/display/date").Concat(campaignAndMonth.Take(2)).Append($"show {focus}").Append($"show {self}/monthSelector/display/date").Concat(new[]
                {
                    $"show {self}/monthSelector/content", $"call {self}/monthSelector/content/prefab(Clone)[3]/event/tooltip OnPointerEnter x", "wait 30",
                    "show TooltipCanvas", $"call {self}/monthSelector/content/prefab(Clone)[3]/event/tooltip OnPointerExit x",
                }).Concat(campaignAndMonth.Skip(2))
                .Concat(new[] { "wait 1000", "call GuiFlags isInTransition", "quit" }).ToArray());

            // Shown before any slot or staff is picked, so submit must still be disabled.
            Assert.Contains($"(submitButton) (disabled)   <{choice}/submitButton>", output);
            // The CEO's business against 20: campaigns cost 20% more and cover 10% less under it, cost 10% less and cover 20% more from twice it.
            var business = float.Parse(Regex.Match(output, $"\"(\\d+)\"   <{Regex.Escape(skill)}/field>").Groups[1].Value);
            // Tiers against 5000$ and 1.0: under 20 costs 6000$ at 0.9, 20 to 39 costs 5000$ at
            // 1.0, 40 and up costs 4500$ at 1.2.
            var (cost, coverage) = business < 20 ? (6000, 0.9) : business < 40 ? (5000, 1.0) : (4500, 1.2);
            // 5000 shows as "5.00K$".
            Assert.Contains($"\"{cost / 1000f:0.00}K$\"   <{focus}/campaignCost/field>", output);
            // A western's targets (adults, youth, families) 0.3, 0.4, 0.2 against the radio's coverage 0.1, 0.3, 0.2.
            var reach = new[] { 0.1 / 0.3, 0.3 / 0.4, 0.2 / 0.2 }.Average(r => System.Math.Min(1, r * coverage)) * 100;
            var shown = int.Parse(Regex.Match(output, $"\"(\\d+) %\"   <{Regex.Escape(focus)}/marketDom/reachRatio/field>").Groups[1].Value);
            Assert.InRange(shown, reach - 1, reach + 1);
            Assert.Contains($"(releaseButton)   <{focus}/releaseButton>", output);
            Assert.Contains("[movie-00001] Starting self distribution", output);
            // The window opens on the first month offered, the current one; the next one is the release month.
            var months = Regex.Matches(output, $"\"(\\w+ 1, \\d+)\"   <{Regex.Escape(self)}/monthSelector/display/date/field>")
                .Select(m => System.DateTime.ParseExact(m.Groups[1].Value, "MMMM d, yyyy", CultureInfo.InvariantCulture)).ToArray();
            // The date is shown once as the window opens and once after SelectNextMonth.
            Assert.Equal(2, months.Length);
            var month = months[1];
            Assert.Equal(months[0].AddMonths(1), month);
            // The log's month number matches the calendar month, so the DateTime's yyyy-MM formats
            // the game month.
            Assert.Matches($"\\[PROD\\] \\[{months[0]:yyyy-MM}-\\d+T\\d+\\] \\[movie-00001\\] Starting self distribution", output);
            // Release falls on the first day of the chosen month.
            Assert.Matches($"\\[PROD\\] \\[{month:yyyy-MM}-01T\\d+\\] \\[movie-00001\\] Releasing", output);
            // The months offered from September 1920: October's row lists its rival, December's season shows on its event.
            Assert.Contains($"\"The Crypt\"   <{self}/monthSelector/content/prefab(Clone)[1]/moviesContent/moviesPrefab(Clone)/title/locText/field>", output);
            Assert.Contains($"\"Horror\"   <{self}/monthSelector/content/prefab(Clone)[1]/moviesContent/moviesPrefab(Clone)/genre/locText/field>", output);
            Assert.Contains("\"Christmas\"   <TooltipCanvas/widget/header/field>", output);
            // The window closed with its panels, no panel swap is left in transition.
            Assert.Contains("[HOST] isInTransition = False", output);
        }

        [Fact]
        public void AThirdPartyDistributorsOfferSetsTheReleaseDateAndFee()
        {
            using var host = new HostRun();
            const string offers = "InGameUiManager/distribution3rdParty";
            var output = host.Run(NewGameTests.newGame.Concat(PreProductionTests.preProduction).Concat(ProductionTests.production).Concat(new[]
            {
                "call DistributionChoiceWindow Choose distribution-3rd-party", $"click {choice}/taskConfig/slots/slot0/toggle",
                $"click {choice}/taskConfig/staff/selector/content/prefab(Clone)/toggle", $"click {choice}/submitButton", "wait 700",
                $"show {offers}", "call Distribution3rdPartyWindow SelectNextOffer", $"show {offers}", "call Distribution3rdPartyWindow Submit",
                "wait 1000", "quit",
            }).ToArray());

            // Each field is shown twice, before and after SelectNextOffer; index 1 is the
            // submitted offer.
            var dates = Regex.Matches(output, $"\"(\\w+ \\d+, \\d+)\"   <{offers}/releaseDate/field>").Select(m => m.Groups[1].Value).ToArray();
            var fees = Regex.Matches(output, $"\"(\\d+) %\"   <{offers}/fee/field>").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
            Assert.Equal(2, dates.Length);
            // Fees between the distributors' 25% and 45%, 10 points either way with the negotiator's business.
            Assert.Equal(2, fees.Length);
            // 25% minus 10 points is 15, 45% plus 10 is 55.
            Assert.All(fees, fee => Assert.InRange(fee, 15, 55));
            Assert.Contains("[movie-00001] Starting 3rd party distribution", output);
            // Released on the chosen offer's day, at the day change that follows its hour (28-day months).
            var offer = System.DateTime.ParseExact(dates[1], "MMMM d, yyyy", CultureInfo.InvariantCulture);
            var released = Regex.Match(output, @"\[PROD\] \[(\d+)-(\d+)-(\d+)T\d+\] \[movie-00001\] Releasing").Groups;
            // Days counted on 28-day months, e.g. an offer on 1921/3/28 released 1921/4/1 gives
            // (…·12+4)·28+1 minus (…·12+3)·28+28, that is 1.
            var day = (int.Parse(released[1].Value) * 12 + int.Parse(released[2].Value)) * 28 + int.Parse(released[3].Value);
            Assert.InRange(day - ((offer.Year * 12 + offer.Month) * 28 + offer.Day), 0, 1);
        }
    }
}
