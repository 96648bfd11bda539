/*
 * Records whole-unit amounts against dates and sums them over an inclusive date range, as a net
 * balance, credits only or debits only.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValdaNo.Accounting
{
    // A ledger account: dated entries, credits positive and debits negative.
    [Serializable]
    public class Account
    {
        [Serializable]
        public struct Entry
        {
            public Date date;
            public long amount;
            public string label;
        }

        public List<Entry> entries = new();

        /// <summary>
        /// Math.Round rounds halves to even by default, so 2.5 is stored as 2 and 3.5 as 4.
        /// </summary>
        public void Record(Date date, float amount, string label = null) =>
            entries.Add(new Entry { date = date, amount = (long)Math.Round(amount), label = label });

        public void Credit(float amount, string label = null) => Record(GameTimeSvc.I.current, amount, label);

        /// <summary>
        /// The amount is negated before rounding, so Debit(40) stores -40.
        /// </summary>
        public void Debit(float amount, string label = null) => Record(GameTimeSvc.I.current, -amount, label);

        public long Total(Sums sum = Sums.BALANCE) => Total(Date.MinValue, Date.MaxValue, sum);

        /// <summary>
        /// With entries +100 and -40, BALANCE gives 60, CREDIT gives 100 and any other value gives
        /// 40, the debits as a positive total.
        /// </summary>
        public long Total(Date from, Date to, Sums sum = Sums.BALANCE) => entries
            .Where(e => e.date >= from && e.date <= to)
            .Sum(e => sum == Sums.BALANCE ? e.amount : sum == Sums.CREDIT ? Math.Max(0, e.amount) : Math.Max(0, -e.amount));
    }
}
