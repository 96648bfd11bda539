/*
 * Checks that the calendar rolls hours into every larger unit, subtracts months into hours, and
 * parses its two text formats back.
 */
using Xunit;

namespace ValdaNo.Tests
{
    // The game calendar that time, saves and the data's dates rest on: 24-hour days, 7-day weeks, 4-week months.
    public class DateTests
    {
        [Fact]
        public void HoursRollOverIntoDaysWeeksMonthsAndYears()
        {
            // Year, month, week, day, hour: the last hour of the last day of month 12's fourth
            // week, so one more hour carries into every field up to the year.
            var start = new Date(1920, 12, 4, 7, 23);
            var next = start.AddHours(1);

            Assert.Equal("1920/12/4/7/23", start.ToString());
            Assert.Equal("1921/1/1/1/0", next.ToString());
            Assert.Equal("1921-01-01T00", next.ToString(DateFormat.Iso));
            Assert.Equal(new Date(1921, 2), new Date(1921, 1).AddMonths(1));
            Assert.Equal(28f, (new Date(1921, 2) - new Date(1921, 1)).TotalHours / Date.HoursPerDay);
        }

        [Fact]
        public void DataAndSaveTextsParseBackToTheSameDate()
        {
            var date = new Date(1935, 6, 3, 2, 12);

            Assert.Equal(date, Date.Parse(date.ToString()));
            Assert.Equal(new Date(1935, 6, 3, 2, 12), Date.ParseIso(date.ToString(DateFormat.Iso)));
            Assert.Equal(new Date(1950, 3), Date.Parse("1950/3"));
            Assert.False(Date.TryParse("1950/March", out _));
        }
    }
}
