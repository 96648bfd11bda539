namespace ValdaNo.Localization {     // Stands for “Inversion of Control”
	//! Interface Class Relations
	public interface ILocalizationScope {
		string prefix {get;}
	}
}
