/*
 * Writes a nullable Date into a text field in one of the DateFormats. The last date is kept so
 * that SetFormat can redraw it in the new format; a null date leaves the text empty.
 */
using TMPro;
using UnityEngine;

namespace ValdaNo.UI
{
    public class DateWidget : MonoBehaviour
    {
        public TMP_Text field;
        public NullableWidget nullable;
        public DateFormats format = DateFormats.YMD_TXT;

        private Date? date;

        private void Reset()
        {
            field = GetComponent<TMP_Text>();
        }

        public void Set(Date? date)
        {
            this.date = date;

            if (nullable != null && nullable.CheckForNull(date))
            {
                field.text = "";
                return;
            }

            field.text = date == null ? null : Format(date.Value, format);
        }

        public void SetFormat(DateFormats format)
        {
            this.format = format;
            Set(date);
        }

        private static string Format(Date d, DateFormats format)
        {
            var month = d.GetMonthString();
            // First three letters of the month name, or the whole name when it is shorter.
            var shortMonth = month.Substring(0, Mathf.Min(3, month.Length));
            // Two-digit year with a leading zero: 2007 gives "07" and 2010 gives "10".
            var shortYear = (d.Year % 100).ToString("00");

            // DayOfMonth is printed plus one, so a value of 0 shows as day 1; an unlisted format
            // falls back to month name and year.
            return format switch
            {
                DateFormats.YMD_NUM  => $"{d.Year}/{d.Month:00}/{d.DayOfMonth + 1:00}",
                DateFormats.YM_NUM   => $"{d.Year}/{d.Month:00}",
                DateFormats.YQ_NUM   => $"{d.Year}/{d.Quarter}",
                DateFormats.Y_NUM    => $"{d.Year}",
                DateFormats.YMD_TXT  => $"{month} {d.DayOfMonth + 1}, {d.Year}",
                DateFormats.YQ_TXT   => $"Q{d.Quarter} {d.Year}",
                DateFormats.YM_SHORT => $"{shortMonth} '{shortYear}",
                DateFormats.YQ_SHORT => $"Q{d.Quarter} '{shortYear}",
                DateFormats.YS_SHORT => $"S{d.Semester} '{shortYear}",
                _                    => $"{month} {d.Year}"
            };
        }
    }
}
