using System;
using System.Globalization;
using UnityEngine;

namespace ValdaNo
	{
	/// <summary>
	/// Used to transform a currency value into a pretty, displayable string.
	/// </summary>
	public static class Currency
		{
		private static readonly string[] dividers = { "", ",", ",,", ",,," };
		private static readonly string[] decimals = { "", ".0", ".00", ".000" };
		private static readonly string[] qualifiers = { "", "K", "M", "G" };

		/// <summary>
		/// Will simplify with K/M/G if needed.
		/// </summary>
		public static string Format(long amount, bool absolute = false, bool showDollarSign = true, int decimalPlaces = 2, bool simplify = true)
			{
			int divider = 0;
			if (simplify)
				{
				// Digit count; the 0.5 floor keeps the log defined at zero. For example, 1,234,567
				// has 7 digits, giving group 2: ",," divides by a million, so it shows "1.23M$".
				divider = (int)(Math.Log10(Math.Max((double)Math.Abs(amount), 0.5)) + 1);
				divider = (int)Math.Floor((divider - 1) / 3f);
				divider = Mathf.Clamp(divider, 0, dividers.Length - 1);
				}

			// decimalPlaces must be 0 to 3.
			string format = $"#,0{dividers[divider]}{decimals[decimalPlaces]}{qualifiers[divider]}{(showDollarSign ? "$" : "")}";
			// The second section formats negatives; when absolute is set, they print without a
			// minus.
			format = $"{format};" + (absolute ? "" : "-") + format;
			return amount.ToString(format, CultureInfo.InvariantCulture);
			}
		}
	}
