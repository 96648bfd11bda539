using System;
using System.Globalization;
using ValdaNo.Data;
using Unity.Profiling;
using UnityEngine;

namespace ValdaNo
	{
	/// <summary>
	/// Game time as hours since the start of the simulation. The calendar is fixed: 7-day weeks,
	/// 4-week months, 12-month years.
	/// </summary>
	[Serializable]
	public struct Date : IComparable
		{
		public const int HoursPerDay   = 24;
		public const int DaysPerWeek   = 7;
		public const int WeeksPerMonth = 4;
		public const int MonthsPerYear = 12;

		public const int MonthsPerQuarter  = 3;
		public const int MonthsPerSemester = 6;

		public const int QuartersPerYear = MonthsPerYear / MonthsPerQuarter;
		public const int SemesterPerYear = MonthsPerYear / MonthsPerSemester;

		/// <summary>
		/// A month is 28 days (672 hours) and a year is 336 days (8064 hours). Every calendar
		/// property and Duration build on these.
		/// </summary>
		public const int DaysPerMonth = DaysPerWeek * WeeksPerMonth;
		public const int DaysPerYear  = DaysPerMonth * MonthsPerYear;

		// Timestamp is in number of hours since the beginning of of the simulation.
		// Floating point value is not ideal for time keeping because it looses precision
		// as the value gets higher. But it's completely fine for time limited sessions.
		[SerializeField]private float timestamp;

		/// <summary>
		/// Hour 0, which is year 1, month 1, week 1, day 1.
		/// </summary>
		public static readonly Date MinValue = new Date(0);
		/// <summary>
		/// Falls back to MinValue when there is no Studio yet.
		/// </summary>
		public static Date StartOfTime => Studio.I?.startDate ?? MinValue;
		/// <summary>
		/// int.MaxValue is stored as a float, so this is 2^31 hours, not the exact int.
		/// </summary>
		public static readonly Date MaxValue = new Date(int.MaxValue);

		private static readonly string[] MonthNames =
			{
			"Calendar.Month.January", "Calendar.Month.February", "Calendar.Month.March", "Calendar.Month.April",
			"Calendar.Month.May", "Calendar.Month.June", "Calendar.Month.July", "Calendar.Month.August",
			"Calendar.Month.September", "Calendar.Month.October", "Calendar.Month.November", "Calendar.Month.December"
			};
		
		/// <summary>
		/// Hour of the day.
		/// </summary>
		public float Hour => timestamp % HoursPerDay;
		
		/// <summary>
		/// Day of the week, starting at 1.
		/// </summary>
		public int Day => Mathf.FloorToInt(timestamp / HoursPerDay % DaysPerWeek + 1);
		
		/// <summary>
		/// Week of the month, starting at 1.
		/// </summary>
		public int Week => Mathf.FloorToInt(timestamp / (HoursPerDay * DaysPerWeek) % WeeksPerMonth + 1);
		
		/// <summary>
		/// Month of the year, starting at 1.
		/// </summary>
		public int Month => Mathf.FloorToInt(timestamp / (HoursPerDay * DaysPerWeek * WeeksPerMonth) % MonthsPerYear + 1);
		
		/// <summary>
		/// Quarter of the year, starting at 1.
		/// </summary>
		public int Quarter => Mathf.FloorToInt(timestamp / (HoursPerDay * DaysPerWeek * WeeksPerMonth * MonthsPerQuarter) % QuartersPerYear + 1);

		/// <summary>
		/// Semester of the year, starting at 1.
		/// </summary>
		public int Semester => Mathf.FloorToInt(timestamp / (HoursPerDay * DaysPerWeek * WeeksPerMonth * MonthsPerSemester) % SemesterPerYear + 1);
		
		/// <summary>
		/// Years since the epoch.
		/// </summary>
		public int Year => Mathf.FloorToInt(timestamp / (HoursPerDay * DaysPerWeek * WeeksPerMonth * MonthsPerYear) + 1);
		
		/// <summary>
		/// Decade of the year.
		/// </summary>
		public int Decade => Year - Year % 10; // Get decade
		
		/// <summary>
		/// Total hours since the epoch.
		/// </summary>
		public int TotalHours => Mathf.FloorToInt(timestamp);
		
		/// <summary>
		/// Total days since the epoch.
		/// </summary>
		public float TotalDays => (timestamp / (HoursPerDay));
		
		/// <summary>
		/// Total weeks since the epoch.
		/// </summary>
		public float TotalWeeks => (timestamp / (HoursPerDay * DaysPerWeek));
		
		/// <summary>
		/// Total months since the epoch.
		/// </summary>
		public float TotalMonths => (timestamp / (HoursPerDay * DaysPerWeek * WeeksPerMonth));
		
		/// <summary>
		/// Total quarters since the epoch.
		/// </summary>
		public float TotalQuarters => (timestamp / (HoursPerDay * DaysPerWeek * WeeksPerMonth * MonthsPerQuarter));
		
		/// <summary>
		/// Total years since the epoch.
		/// </summary>
		public float TotalYears => (timestamp / (HoursPerDay * DaysPerWeek * WeeksPerMonth * MonthsPerYear));

		/// <summary>
		/// Day within the year, starting at 0.
		/// </summary>
		public int DayOfYear => Mathf.FloorToInt(timestamp / HoursPerDay % (DaysPerYear));

		/// <summary>
		/// Day within the month, starting at 0.
		/// </summary>
		public int DayOfMonth => Mathf.FloorToInt(timestamp / HoursPerDay % DaysPerMonth);

		/// <summary>
		/// % of day passed
		/// </summary>
		public float DayProgress => Hour / HoursPerDay;

		/// <summary>
		/// % of month passed
		/// </summary>
		public float MonthProgress => ((Week - 1) * DaysPerWeek + (Day - 1) + this.DayProgress) / DaysPerMonth;

		/// <summary>
		/// % of year passed
		/// </summary>
		public float YearProgress => ((Month - 1) + this.MonthProgress) / MonthsPerYear;

		/// <summary>
		/// All parts are 1-based except hour, and values past their range carry over. Month 13 of
		/// year 1 equals month 1 of year 2, both 8064 hours.
		/// </summary>
		public Date(int year, int month, int week = 1, int day = 1, int hour = 0)
			{
			month += (year - 1) * MonthsPerYear;
			week += (month - 1) * WeeksPerMonth;
			day += (week - 1) * DaysPerWeek;
			timestamp = hour + (day - 1) * HoursPerDay;
			}
		
		public Date(float hour)
			{
			timestamp = hour;
			}

		/// <returns>New Timestamp with the sum of hours</returns>
		public Date AddHours(float hours) { return new Date(timestamp + hours); }

		/// <returns>New Timestamp with the sum of days</returns>
		public Date AddDays(int days) { return new Date(timestamp + days * HoursPerDay); }

		/// <returns>New Timestamp with the sum of operationals months (ie. 4 weeks, also includes days & hours formating)</returns>
		public Date AddMonths(int months) { return new Date(timestamp + months * WeeksPerMonth * DaysPerWeek * HoursPerDay); }

		/// <returns>New Timestamp with hour at 0h00</returns>
		public Date StripHours() { return new Date(timestamp - (timestamp % HoursPerDay)); }

		/// <returns>New Timestamp going back in time (or leave unchanged) so that this time is the first day of its week.</returns>
		public Date StripDays() { return AddDays(-(Mathf.Max(this.Day, 1) - 1)); }

		/// <summary>
		/// Parses a string of format YYY/MM/WW/DD/HH (non-existent pieces default to 1, hour to 0)
		/// </summary>
		public static Date Parse(string s)
			{
			// TryParse leaves result at default on failure, so a malformed string silently becomes
			// hour 0.
			TryParse(s, out Date result);
			return result;
			}

		/// <summary>
		/// Reads "Y-MM-DDTHH". All three '-' parts and the 'T' hour are required, or the indexing
		/// throws. A non-numeric piece becomes 0.
		/// </summary>
		public static Date ParseIso(string s)
			{
			string[] split = s.Split('-');
			int.TryParse(split[0], out int year);
			int.TryParse(split[1], out int month);

			split = split[2].Split('T');
			int.TryParse(split[0], out int day);
			int.TryParse(split[1], out int hour);

			// The day of the month (1-28) is split into week and weekday. Day 17 gives week 3, day
			// 3.
			int week = (day - 1) / DaysPerWeek + 1;
			day = (day - 1) % DaysPerWeek + 1;
			
			return new Date(year, month, week, day, hour);
			}

		public static bool TryParse(string s, out Date result)
			{
			using ProfilerMarker.AutoScope _ = markerTryParse.Auto();
			result = default;
			
			int year   = 1,
			    month  = 1,
			    week   = 1,
			    day    = 1,
			    hour   = 0;
			int ptr = 0;
			// An empty string yields one empty token, which fails to parse. Missing trailing
			// pieces keep their defaults: 1, or 0 for the hour.
			foreach (ReadOnlySpan<char> token in s.Split('/'))
				{
				if (!int.TryParse(token, out int val)) return false;
				// Pieces after the fifth must still be integers but are ignored.
				switch (ptr++)
					{
					case 0: year  = val; continue;
					case 1: month = val; continue;
					case 2: week  = val; continue;
					case 3: day   = val; continue;
					case 4: hour  = val; continue;
					}
				}

			result = new Date(year, month, week, day, hour);
			return true;
			}

		/// <summary>
		/// Month is 1-12 for non-negative timestamps, so the index stays in range.
		/// </summary>
		public string GetMonthString() => LocSvc.I.Get(MonthNames[Month - 1]);
		public override string ToString() => ToString(DateFormat.Base);

		public int CompareTo(object obj)
			{
			// A null sorts before any Date.
			if (obj == null) return 1;
			if (!(obj is Date)) throw new ArgumentException("Object is not a Date");
			Date other = (Date)obj;
			return this.timestamp.CompareTo(other.timestamp);
			}

		/// <summary>
		/// Iso writes the day of the month as (Week-1)*7+Day, which ParseIso splits back. Base
		/// round-trips through TryParse only for whole hours, because TryParse reads integers.
		/// </summary>
		public string ToString(DateFormat format)
			{
			return format switch
				{
				DateFormat.Base => $"{this.Year}/{this.Month}/{this.Week}/{this.Day}/{this.Hour}",
				DateFormat.Full => $"Y{this.Year}/M{this.Month}/W{this.Week}/D{this.Day}/H{this.Hour}",
				DateFormat.Readable => $"Y{this.Year} M{this.Month} W{this.Week}",
				DateFormat.Iso => $"{this.Year}-{this.Month:D2}-{(this.Week - 1) * DaysPerWeek + this.Day:D2}T{(int)this.Hour:D2}",
				_ => timestamp.ToString(CultureInfo.InvariantCulture)
				};
			}

		public override bool Equals(object value) => value is Date date && timestamp == date.timestamp;
		/// <summary>
		/// Truncates to the hour. Equal dates hash equally, and dates within the same hour share a
		/// hash.
		/// </summary>
		public override int GetHashCode() => (int)timestamp;

		/// <summary>
		/// Clamped so a sum with Duration.MaxValue stays at Date.MaxValue.
		/// </summary>
		public static Date operator +(Date d1, Duration d2) => new Date(Mathf.Min(int.MaxValue, d1.timestamp + d2.TotalHours));
		public static Date operator -(Date d1, Duration d2) => new Date(Mathf.Max(int.MinValue, d1.timestamp - d2.TotalHours));
		/// <summary>
		/// Negative when d2 is later than d1.
		/// </summary>
		public static Duration operator -(Date d1, Date d2) => new(0, 0, 0, 0, Mathf.Max(int.MinValue, d1.timestamp - d2.timestamp));
		public static bool operator ==(Date d1, Date d2) => d1.timestamp == d2.timestamp;
		public static bool operator !=(Date d1, Date d2) => d1.timestamp != d2.timestamp;
		public static bool operator <(Date d1, Date d2) => d1.timestamp < d2.timestamp;
		public static bool operator >(Date d1, Date d2) => d1.timestamp > d2.timestamp;
		public static bool operator <=(Date d1, Date d2) => d1.timestamp <= d2.timestamp;
		public static bool operator >=(Date d1, Date d2) => d1.timestamp >= d2.timestamp;

		private static readonly ProfilerMarker markerTryParse = new("Date.TryParse");
		public enum Periodicity
			{
			Monthly,
			Quarterly,
			Yearly,
			}

		/// <summary>
		/// An unknown periodicity fills nothing and returns 0.
		/// </summary>
		public static int Slice(Date from, Date to, Periodicity periodicity, (Date, Date)[] result)
			{
			switch (periodicity)
				{
				case Periodicity.Monthly: return Slice(from, to, DaysPerMonth, result);
				case Periodicity.Quarterly: return Slice(from, to, DaysPerMonth * MonthsPerQuarter, result);
				case Periodicity.Yearly: return Slice(from, to, DaysPerYear, result);
				}
			return 0;
			}

		/// <summary>
		/// Slices are aligned to multiples of daysInSlice counted from the start of from's year,
		/// not from from itself. The first slice can start before from. Returns how many entries of
		/// result were filled, capped by its length and by 1000 iterations.
		/// </summary>
		public static int Slice(Date from, Date to, int daysInSlice, (Date, Date)[] result)
			{
			Date    rangeStart = new Date(from.Year, 1, 1);
			int     ptr        = from.TotalHours - rangeStart.TotalHours;
			int     count      = 0;
			int     limit      = 1000;
			while (ptr <= (to.TotalHours - rangeStart.TotalHours) 
			    && count < result.Length && limit-- > 0)
				{
				// Integer division picks the aligned slice that holds ptr.
				int index = ptr / (daysInSlice * HoursPerDay);
				Date slice = rangeStart.AddDays(index * daysInSlice);
				// A slice ends at hour 23 of its last day. With 28-day slices, slice 1 runs from
				// day 28 hour 0 to day 55 hour 23.
				Date sliceEnd = rangeStart.AddDays(((index + 1) * daysInSlice) - 1).AddHours(23);
				// The last slice is clipped to end exactly at to.
				if (sliceEnd > to) sliceEnd = to;
				result[count++] = new ValueTuple<Date, Date>(slice, sliceEnd);
				// no need to fix timestamp as date is sliced directly on a modulo boundary
				ptr = ((index + 1) * daysInSlice) * Date.HoursPerDay; 
				}
			return count;
			}
		}
	}
