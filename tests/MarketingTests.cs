/*
 * Starts from the run that hires a producer, makes a movie and chooses self-distribution with two
 * staff in two task slots. It then picks two campaigns in the marketing focus and checks their
 * count, cost and domestic reach.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class MarketingTests
    {
        const string choice = "InGameUiManager/distributionChoice";
        const string self = "InGameUiManager/distributionSelf";
        const string focus = self + "/marketingFocus/focus";

        [Fact]
        public void TwoStaffRunTwoCampaignsThatCoverTheGenresTargets()
        {
            using var host = new HostRun();
            // Slots 0 and 1 take the first and second staff entries; the skill requirements are
            // shown before submitting so the team's business can be read from the output.
            var output = host.Run(StaffTests.hiredProducer.Concat(PreProductionTests.preProduction).Concat(ProductionTests.production).Concat(new[]
            {
                "call DistributionChoiceWindow Choose distribution-self", $"click {choice}/taskConfig/slots/slot0/toggle",
                $"click {choice}/taskConfig/staff/selector/content/prefab(Clone)/toggle", $"click {choice}/taskConfig/slots/slot1/toggle",
                $"click {choice}/taskConfig/staff/selector/content/prefab(Clone)[1]/toggle", $"show {choice}/taskConfig/skillReqsContainer",
                $"click {choice}/submitButton", "wait 700", $"call {self}/panelSwapper SwapTo {self}/marketingFocus", "wait 30",
                $"click {focus}/selector/content/prefab(Clone)/toggle", $"click {focus}/selector/content/prefab(Clone)[1]/toggle",
                $"show {focus}", "quit",
            }).ToArray());

            Assert.Contains($"[x] toggle   <{focus}/selector/content/prefab(Clone)/toggle>", output);
            Assert.Contains($"[x] toggle   <{focus}/selector/content/prefab(Clone)[1]/toggle>", output);
            Assert.Contains($"\"2\"   <{focus}/maxCampaigns/field>", output);
            // With both campaigns picked, none of the two allowed is left.
            Assert.Contains($"\"0\"   <{focus}/leftoverCampaigns/field>", output);
            // The press and radio campaigns' costs, 3K$ and 5K$, with the team's business against 20 (see DistributionTests).
            var business = float.Parse(Regex.Match(output, $"\"(\\d+)\"   <{choice}/taskConfig/skillReqsContainer/skillReqPrefab\\(Clone\\)/current/field>").Groups[1].Value);
            // Below 20 the cost rises by a fifth, and from 40 it drops by a tenth: business 10
            // gives 9600, printed as "9.60K$"; business 25 gives "8.00K$".
            var cost = 8000 * (business < 20 ? 1.2f : business < 40 ? 1f : 0.9f);
            Assert.Contains($"\"{cost / 1000:0.00}K$\"   <{focus}/campaignCost/field>", output);
            // Press and radio together cover 0.4, 0.5, 0.3 of a western's 0.3, 0.4, 0.2 targets: the whole domestic market.
            Assert.Contains($"\"100 %\"   <{focus}/marketDom/reachRatio/field>", output);
            Assert.Contains($"(releaseButton)   <{focus}/releaseButton>", output);
        }
    }
}
