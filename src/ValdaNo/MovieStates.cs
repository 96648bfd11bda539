namespace ValdaNo {
	[System.Flags] // This is flag so it's easier to check for pre or post release
	public enum MovieStates {
		PRE_PROD = 1 << 0, 
		POST_PROD = 1 << 1, 
		DISTRIBUTION = 1 << 2, 
		THEATER_RUN = 1 << 3, 
		ANCILLARY = 1 << 4,
		RETIRED = 1 << 5,
		/// <summary>
		/// Alias sharing the DISTRIBUTION bit.
		/// </summary>
		MARKETING_CAMPAIGN = DISTRIBUTION,
		/// <summary>
		/// Test with (state &amp; PRE_RELEASE) != 0. RETIRED belongs to neither group.
		/// </summary>
		PRE_RELEASE = PRE_PROD | POST_PROD | DISTRIBUTION,
		POST_RELEASE = THEATER_RUN | ANCILLARY
	}
}
