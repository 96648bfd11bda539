namespace ValdaNo.Accounting {
	/// <summary>
	/// Members take implicit values from 0 in declaration order, so reordering changes any stored
	/// or indexed value.
	/// </summary>
	public enum Sums { BALANCE, CREDIT, DEBIT }
	// In order of appearance in the game chart
	// Which eventually follows the accounting system
	public enum GlobalAccounts { Production, DirectorShare, Actor01Share, Actor02Share }
	public enum RegionAccounts {
		Theatrical, HomeVideoPhysical, HomeVideoDigital, PayTV, FreeTV, Airlines, DistributionFee, Marketing, HomeVideoMarketing, HomeVideoResiduals, TvResiduals
	}
	public enum CompanyAccounts { Rent, Salaries, Misc, DebtProceeds, DebtRepayment }
}
