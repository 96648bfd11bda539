/*
 * Builds release windows per month from the movie market's ids and the season service, either for
 * one month or as a run of months.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ValdaNo.Data;
using ValdaNo.Services;

namespace ValdaNo
{
    // The release calendar: by month, the other studios' releases and the seasonal events.
    public class CalendarSvc : MonoBehaviour
    {
        public static CalendarSvc I { get; private set; }

        void Awake() => I = this;

        public ReleaseWindow Get(Date date)
        {
            // Reduces the date to a month-only value; the window covers from that value up to, but
            // not including, the next month's.
            var month = new Date(date.Year, date.Month);
            var next = month.AddMonths(1);
            var window = new ReleaseWindow { date = month };
            // Looks up each movie's release date twice per id and keeps those in the half-open
            // range.
            window.movieIds.AddRange(DB.markets["movies"].keys.Where(id =>
                MoviesSvc.I.ExternalMovie(id).releaseDate >= month && MoviesSvc.I.ExternalMovie(id).releaseDate < next));
            window.seasonIds.AddRange(SeasonsSvc.I.GetEventsForMonth(month));
            return window;
        }

        public IEnumerable<ReleaseWindow> Get(Date start, Date end)
        {
            // Includes the month that contains end, since that month's value is not later than
            // end.
            for (var month = new Date(start.Year, start.Month); month <= end; month = month.AddMonths(1))
                yield return Get(month);
        }

        public IEnumerable<ReleaseWindow> Get(Date from, int count)
        {
            var month = new Date(from.Year, from.Month);
            // A from date later than its month's value starts the run at the following month, so
            // no window lies before from.
            if (month < from)
                month = month.AddMonths(1);
            for (var i = 0; i < count; i++)
                yield return Get(month.AddMonths(i));
        }
    }
}
