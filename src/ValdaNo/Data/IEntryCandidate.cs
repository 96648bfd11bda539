/*
 * Read-only view of a candidate with titles, source, popularity, fatigue, timeout, tags, cast and
 * requirements; IIpLicense adds price and fame.
 */
namespace ValdaNo.Data {
	public interface IEntryCandidate {
		string ipTitle {get;}
		string franchiseTitle {get;}
		string ipSource {get;}
		float popularity {get;}
		float fatigue {get;}
		Date timeout {get;}
		string size {get;}
		/// <summary>
		/// Tag lists are IReadOnlyList, so callers can read and index them but not modify them
		/// through this interface.
		/// </summary>
		System.Collections.Generic.IReadOnlyList<string> ratings {get;}
		System.Collections.Generic.IReadOnlyList<string> themes {get;}
		System.Collections.Generic.IReadOnlyList<string> genres {get;}
		string leadActor {get;}
		string suppActor {get;}
		Duration reqPeriod {get;}
		float reqCritics {get;}
		float reqAudience {get;}
	}

	public interface IIpLicense : IEntryCandidate{
		float price {get;}
		float fame {get;}
	}
}
