/*
 * Reads the financials window after play: the studio's monthly columns with upkeep, loan, profit
 * and book value, and a movie's ledger compared before a save and after continuing it.
 */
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

        /// <summary>
        /// Prefix of a studio list cell's path; the tests append the column index and the line
        /// name.
        /// </summary>
        const string Cell = "<InGameUiManager/financials/studio/virtualList/cell ";

        [Fact]
        public void MonthlyColumnsShowUpkeepLoanAndProfitFromTheStartAndTheBookValue()
        {
            using var host = new HostRun();
            var output = host.Run(NewGameTests.newGame.Concat(twoMonthsThenFinancials)
                .Concat(new[] { "call FinancialsStudioPanel SetMonthly", "show InGameUiManager/financials", "quit" }).ToArray());

            Assert.Contains("\"Jan '20\"   " + Cell + "0/date/field>", output);
            // No column before January 1920: the list starts at the game's first month.
            Assert.DoesNotContain("'19\"", output);
            Assert.Contains("\"2.25M$\"   " + Cell + "0/debtProceeds/value/field>", output);
            Assert.Contains("\"Feb '20\"   " + Cell + "1/date/field>", output);
            Assert.Contains("\"-2.00K$\"   " + Cell + "1/rent/value/field>", output);
            Assert.Contains("\"-1.50K$\"   " + Cell + "1/salaries/value/field>", output);
            Assert.Contains("\"-7.08K$\"   " + Cell + "1/debtRepayment/value/field>", output);
            // February: rent 2.00K, salaries 1.50K and repayment 7.08K sum to the 10.58K loss.
            Assert.Contains("\"-10.58K$\"   " + Cell + "1/totalProfit/value/field>", output);
            // March's quest penalty in Misc: the month's profit adds up from the lines shown, as does the year to date.
            Assert.Contains("\"-20.00K$\"   " + Cell + "2/misc/value/field>", output);
            // March: February's 10.58K upkeep plus the 20.00K penalty gives 30.58K.
            Assert.Contains("\"-30.58K$\"   " + Cell + "2/totalProfit/value/field>", output);
            Assert.Contains("\"-20.00K$\"   <InGameUiManager/financials/audit/misc/value/field>", output);
            Assert.Contains("\"2.21M$\"   <InGameUiManager/financials/audit/totalProfit/value/field>", output);
            Assert.Contains("\"240.83K$\"   <InGameUiManager/financials/bookValue/liabilities/value/field>", output);
            Assert.Contains("\"2.21M$\"   <InGameUiManager/financials/bookValue/assets/value/field>", output);
            // Assets of 2.21M$ less liabilities of 240.83K$ leave 1.97M$.
            Assert.Contains("\"1.97M$\"   <InGameUiManager/financials/bookValue/total/value/field>", output);
        }

        [Fact]
        public void AMoviesLedgerReadsTheSameAfterSaveAndContinue()
        {
            // Run in both sessions, so both printouts show the same window in monthly mode.
            var columns = new[] { "click InGameUiManager/hud/financials", "wait 30", "call FinancialsStudioPanel SetMonthly", "show InGameUiManager/financials" };
            using var host = new HostRun();
            var saved = host.Run(NewGameTests.newGame.Concat(PreProductionTests.preProductionForm).Concat(PreProductionTests.preProductionNext).Concat(columns)
                .Concat(new[] { "call InGameUiManager/financials Destack", "wait 30", "call InGameUiManager OpenHudMenu", "wait 30",
                    "call InGameMenuWindow ShowSaveWindow", "wait 30", "call SaveSlotWindow Trigger MainMenuUiManager/saveWindow/slot1", "wait 30", "quit" }).ToArray());
            // Uses the same host, so this run finds the slot1 save and continues it.
            var continued = host.Run(new[] { "wait 600", "call MainMenuWindow CmdContinue", "wait 600" }.Concat(columns).Append("quit").ToArray());

            // Keeps only virtual list cell lines with non-empty text, from the studio and movies
            // panels alike, so the comparison covers every filled cell.
            string Cells(string output) => string.Join("\n", output.Split('\n').Where(l => l.Contains("/virtualList/cell ") && !l.Contains("\"\"")));
            // The movie's first month shows a 19.00K$ loss before the save.
            Assert.Contains("\"-19.00K$\"   <InGameUiManager/financials/movies/virtualList/cell 0/profit/value/field>", saved);
            Assert.Contains("\"The Dusty Road\"   <InGameUiManager/financials/movies/virtualList/cell 0/movie/title/rawText/field>", saved);
            Assert.Equal(Cells(saved), Cells(continued));
        }
    }
}
