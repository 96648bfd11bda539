/*
 * Service enums plus a serializable review record holding a score and a blurb key.
 */
using UnityEngine;
using System;

namespace ValdaNo.Services {
	[Serializable] public struct ReviewRecord { public float score; public string blurbKey; }

	// return value for greenlight screening panel
	public enum EntryReqs { GENRE, THEME, SIZE, RATING, LEAD }
	public enum OfficeLocks { NONE, TECH, PRICE, LEVEL, FORBIDDEN }

	public enum StaffStatus { IDLE, PASSIVE, ACTIVE }
	/// <summary>
	/// The values do not follow size order: LARGE_90 is 0 and NONE is 2.
	/// </summary>
	public enum IconSizes { NONE=2, SMALL_24=1, MEDIUM_60=3, LARGE_90=0, CUSTOM = 4}

}
