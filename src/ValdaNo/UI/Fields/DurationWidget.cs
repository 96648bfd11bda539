/*
 * Writes a nullable Duration as localized years, months and days, chosen by format; YM_TXT and any
 * unlisted format show only years and months.
 */
using ValdaNo.Data;
using TMPro;
using UnityEngine;

namespace ValdaNo.UI
{
    public class DurationWidget : MonoBehaviour
    {
        public TMP_Text field;
        public NullableWidget nullable;
        public DurationFormats format = DurationFormats.YM_TXT;

        private void Reset()
        {
            field = GetComponent<TMP_Text>();
        }

        public void Set(Duration? duration)
        {
            if (nullable != null && nullable.CheckForNull(duration))
            {
                field.text = "";
                return;
            }

            if (duration == null)
            {
                field.text = null;
                return;
            }

            // Whole days, rounded down and never negative.
            var days = Mathf.Max(0, Mathf.FloorToInt(duration.Value.TotalHours / Date.HoursPerDay));
            // If years had 360 days and months 30, then 400 days would give 1 year, 1 month and 10
            // days.
            var years = days / Date.DaysPerYear;
            var months = days % Date.DaysPerYear / Date.DaysPerMonth;
            days %= Date.DaysPerMonth;

            field.text = format switch
            {
                DurationFormats.YMD_TXT => LocSvc.I.Get("Calendar.Duration.YMD", inject0: years, inject1: months, inject2: days),
                DurationFormats.Y_TXT   => LocSvc.I.Get("Calendar.Duration.Y", inject0: years),
                _                       => LocSvc.I.Get("Calendar.Duration.YM", inject0: years, inject1: months)
            };
        }
    }
}
