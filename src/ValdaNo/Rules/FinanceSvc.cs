/*
 * Moves the studio's ledger. NewGameSetup credits the seed money and the starting loan and sets
 * when the royalty deal ends. On each MONTH_CHANGE from CoreLoopBus, Process debits rent and
 * salaries, credits royalties on last month's movie revenue while the deal runs, and debits each
 * loan's installment until its term is over. Loans are kept as loan id mapped to the date taken,
 * and remaining installments are counted from that date.
 */
using System.Linq;
using UnityEngine;
using ValdaNo.Accounting;
using ValdaNo.Data;
using ValdaNo.Messaging;
using ValdaNo.Services;
using ValdaNo.UI;

namespace ValdaNo.Rules
{
    // The studio's money: seed money, start deal and loans, and the monthly rent, salaries, royalties and repayments.
    public class FinanceSvc : MonoBehaviour, IMessageSubscriber<CoreLoopMsg>
    {
        public static FinanceSvc I { get; private set; }

        /// <summary>
        /// Registers on the bus here, so CoreLoopBus.I must already be set when this Awake runs.
        /// </summary>
        void Awake()
        {
            I = this;
            CoreLoopBus.I.Register(this);
        }

        /// <summary>
        /// Needs the game clock set first, because the deal's end and the loan's date are both
        /// taken from GameTimeSvc's current date.
        /// </summary>
        public void NewGameSetup(DifficultySetting diff)
        {
            var studio = Game.studio;
            studio.ledger[CompanyAccounts.DebtProceeds].Credit(diff.seedMoney, "seed-money");

            studio.royaltyDealId = diff.royaltyDealId;
            studio.royaltyDealEnd = GameTimeSvc.I.current.AddMonths(DB.deals[diff.royaltyDealId]["duration-months"]);

            Loan loan = DB.loans[diff.loanId];
            studio.loans[diff.loanId] = GameTimeSvc.I.current;
            studio.ledger[CompanyAccounts.DebtProceeds].Credit(loan.amount, diff.loanId);
            CoreLoopBus.I.Publish(new CoreLoopMsg(CoreLoopEvents.LOAN_TAKEN, diff.loanId));
        }

        /// <summary>
        /// Installment times the months still owed, never below zero. For example, amount 1200,
        /// rate 0.1 and duration 12 give 110 a month, and 4 months after taking the loan 8 remain,
        /// so 880.
        /// </summary>
        public float ComputeLoanLeftover(string loanId, Date taken)
        {
            Loan loan = DB.loans[loanId];
            return Installment(loan) * Mathf.Max(0, loan.duration - MonthsSince(taken));
        }

        static float Installment(Loan loan) => loan.amount * (1 + loan.interestRate) / loan.duration;

        /// <summary>
        /// Rounds the elapsed time to the nearest whole month, so more than half a month counts as
        /// a full one.
        /// </summary>
        static int MonthsSince(Date date) => Mathf.RoundToInt((GameTimeSvc.I.current - date).TotalMonths);

        public void Process(CoreLoopMsg message)
        {
            if (message.type != CoreLoopEvents.MONTH_CHANGE)
                return;

            var studio = Game.studio;
            var now = GameTimeSvc.I.current;
            studio.ledger[CompanyAccounts.Rent].Debit(OfficeSvc.I.current["rent"]);
            studio.ledger[CompanyAccounts.Salaries].Debit(studio.staffIds.Sum(id => StaffSvc.I[id].salary));

            if (studio.royaltyDealId.IsFilled() && now <= studio.royaltyDealEnd)
            {
                // Royalties are a share of the total movie revenue audited between one month ago
                // and now.
                var revenue = FinancialAuditor.AuditStudio(studio, now.AddMonths(-1), now)[AuditLines.TotalMovieRevenue];
                studio.ledger[CompanyAccounts.Misc].Credit(revenue * (float)DB.deals[studio.royaltyDealId]["royalty-rate"], studio.royaltyDealId);
            }

            // Loops over a copy of the keys because paid-off loans are removed from the dictionary
            // inside the loop.
            foreach (var loanId in studio.loans.Keys.ToList())
            {
                Loan loan = DB.loans[loanId];
                // The installment is debited before the term check. A 12-month loan taken at month
                // 0 pays at months 1 to 12, and it is dropped, with LOAN_REPAID published, right
                // after the twelfth payment.
                studio.ledger[CompanyAccounts.DebtRepayment].Debit(Installment(loan), loanId);
                if (MonthsSince(studio.loans[loanId]) < loan.duration)
                    continue;
                studio.loans.Remove(loanId);
                CoreLoopBus.I.Publish(new CoreLoopMsg(CoreLoopEvents.LOAN_REPAID, loanId));
            }
        }
    }
}
