using System.Linq;
using Xunit;

namespace ValdaNo.Tests
{
    public class FinancialsTests
    {
        // Two months of upkeep at the fastest speed, then the HUD's financials window.
        public static readonly string[] twoMonthsThenFinancials =
        {
            "call GameTimeSvc SetPlayerSpeed FASTER", "call GameTimeSvc TogglePlayerPause false", "wait 900", "call GameTimeSvc TogglePlayerPause true",
            "click InGameUiManager/hud/financials", "wait 60",
        };

        const string Cell = "<InGameUiManager/financials/studio/virtualList/cell ";

        [Fact]
        public void MonthlyColumnsShowUpkeepLoanAndProfitFromTheStartAndTheBookValue()
        {
            using var host = new HostRun();
            var output = host.Run(NewGameTests.newGame.Concat(twoMonthsThenFinancials)
                .Concat(new[] { "call FinancialsStudioPanel SetMonthly", "show InGameUiManager/financials", "quit" }).ToArray());

            Assert.Contains("\"Jan '20\"   " + Cell + "0/date/field>", output);
            Assert.DoesNotContain("'19\"", output);
            Assert.Contains("\"2.25M$\"   " + Cell + "0/debtProceeds/value/field>", output);
            Assert.Contains("\"Feb '20\"   " + Cell + "1/date/field>", output);
            Assert.Contains("\"-2.00K$\"   " + Cell + "1/rent/value/field>", output);
            Assert.Contains("\"-1.50K$\"   " + Cell + "1/salaries/value/field>", output);
            Assert.Contains("\"-7.08K$\"   " + Cell + "1/debtRepayment/value/field>", output);
            Assert.Contains("\"-10.58K$\"   " + Cell + "1/profit/value/field>", output);
            Assert.Contains("\"240.83K$\"   <InGameUiManager/financials/bookValue/liabilities/value/field>", output);
            Assert.Contains("\"1.99M$\"   <InGameUiManager/financials/bookValue/total/value/field>", output);
        }
    }
}
