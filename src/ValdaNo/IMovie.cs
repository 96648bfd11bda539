/*
 * Read-only movie view: tags, talent as both ids and Talent objects, release date, critic and
 * audience scores, box office and budgets.
 */
namespace ValdaNo {
	public interface IMovie {
		string franchise { get; }
		string theme { get; }
		string genre01 { get; }
		string genre02 { get; }
		string rating { get; }
		string size { get; }
		string directorId { get; }
		string actorLeadId { get; }
		string actorSuppId { get; }
		ValdaNo.Data.Talent director { get; }
		ValdaNo.Data.Talent actorLead { get; }
		ValdaNo.Data.Talent actorSupp { get; }
		Date releaseDate { get; }
		float criticsScore { get; }
		float audienceScore { get; }
		/// <summary>
		/// Box office is read per string id here, and totalBoxOffice is exposed separately.
		/// </summary>
		ValdaNo.IIndexer<long> boxOffice { get; }
		bool isWorldwide { get; }
		bool dualGenres { get; }
		long totalBoxOffice { get; }
		long fullProductionBudget { get; }
		long baseProductionBudget { get; }
	}
}
