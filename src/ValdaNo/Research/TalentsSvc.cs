/*
 * Serves director and actor records from the data tables, resolved for a given date, and answers
 * whether talent is alive, active or available. A DATA_RESET message on the game-state bus
 * rebuilds per-year lists of selectable active talent with their popularity, and a string hash per
 * id. Availability XORs that id hash with a value seeded by the current refresh period, so it
 * holds within a period and reshuffles between periods. ComputeParticipation charges talent profit
 * shares to a movie's production book.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Localization;
using ValdaNo.Data;
using ValdaNo.Messaging;
using ValdaNo.UI;
using ValdaNo.Accounting;

namespace ValdaNo.Research {
	public class TalentsSvc : MonoBehaviour, ILocalizationScope, IIconsScope, IMessageSubscriber<Messages> {
		public const string NAME = "name";
		public const string GENDER = "gender";
		public const string SELECTABLE = "selectable";
		public const string DATE_OF_BIRTH = "date-of-birth";
		public const string DATE_OF_DEATH = "date-of-death";
		public const string LEAD_COST = "lead-cost";
		public const string SUPP_COST = "supp-cost";
		public const string LEAD_PARTICIPATION = "lead-participation";
		public const string SUPP_PARTICIPATION = "supp-participation";
		public const string DOM_BO_SCORE = "dom-bo-score";
		public const string ITL_BO_SCORE = "itl-bo-score";
		public const string DOM_POPULARITY = "dom-popularity";
		public const string ITL_POPULARITY = "itl-popularity";
		public const string CRITICS_SCORE = "critics-score";
		public const string AUDIENCE_SCORE = "audience-score";
		public const string GENRE_SCORE = "genre-score";
		public const string THEME_SCORE = "theme-score";
		public const string AFFINITIES = "affinities";

		/// <summary>
		/// Availability cut: a combined hash at or below 0.3 of uint.MaxValue passes, which is
		/// about 30% of talent if the hashes spread evenly.
		/// </summary>
		private const float availability = 0.3f;
		public static TalentsSvc I { get; private set; }

		#region IIconsScope.prefix
		string IIconsScope.prefix { get { return DB.directors["icon-prefix"]; } }
		#endregion
		#region ILocalizationScope.prefix
		string ILocalizationScope.prefix { get { return DB.directors["loc-prefix"]; } }
		#endregion

		private readonly List<string> idBuffer = new List<string>();
		/// <summary>
		/// Per game year, the selectable active directors with their popularity as an int, computed
		/// at January of that year.
		/// </summary>
		private readonly Dictionary<int, List<(string, int)>> activeDirectorsCache = new Dictionary<int, List<(string, int)>>();
		private readonly Dictionary<int, List<(string, int)>> activeActorsCache = new Dictionary<int, List<(string, int)>>();
		private readonly Dictionary<string, uint> directorHashes = new Dictionary<string, uint>();
		private readonly Dictionary<string, uint> actorHashes = new Dictionary<string, uint>();
		private readonly Dictionary<int, uint> timeHashes = new Dictionary<int, uint>();

		/// <summary>
		/// Every year from the start to the end game year gets an entry, so id queries for those
		/// years succeed; any other year throws KeyNotFoundException in DirectorIds or ActorIds.
		/// </summary>
		private void RebuildCaches() {
			activeDirectorsCache.Clear();
			for(var year = GameTimeSvc.I.startGameYear; year <= GameTimeSvc.I.endGameYear; ++year)
				activeDirectorsCache.ForceGet(year, () => new List<(string, int)>()).AddRange(DB.directors.keys.Where((id) => ActiveDirectorFilter(id, year)).Select((id) => (id, (int)MinPop(Director(id, new Date(year, 1))))));

			activeActorsCache.Clear();
			for(var year = GameTimeSvc.I.startGameYear; year <= GameTimeSvc.I.endGameYear; ++year)
				activeActorsCache.ForceGet(year, () => new List<(string, int)>()).AddRange(DB.actors.keys.Where((id) => ActiveActorFilter(id, year)).Select((id) => (id, (int)MinPop(Actor(id, new Date(year, 1))))));

			directorHashes.Clear();
			// Because Add follows Clear, a duplicate id would throw; the int from
			// Animator.StringToHash is reinterpreted as uint.
			DB.directors.keys.ForEach((id) => directorHashes.Add(id, (uint)Animator.StringToHash(id)));

			actorHashes.Clear();
			DB.actors.keys.ForEach((id) => actorHashes.Add(id, (uint)Animator.StringToHash(id)));
		}

		private bool ActiveDirectorFilter(string id, int year) {
			var director = (Talent)DB.directors[id];
			return !director.isNull && director.selectable && IsDirectorActive(id, year);
		}

		private bool ActiveActorFilter(string id, int year) {
			var actor = (Talent)DB.actors[id];
			return !actor.isNull && actor.selectable && IsActorActive(id, year);
		}

		/// <summary>
		/// Months fall into periods of the configured length: with 6, months 0 to 5 are period 0
		/// and month 13 is period 2. The period index seeds Random to give a repeatable value, the
		/// prior Random state is restored so other random draws are unaffected, and the value is
		/// cached.
		/// </summary>
		private uint GetTimeHash(int month) {
			var node = DB.settings["production-rules"];
			var refresh = node["talent-availability-refresh-period"];
			var period = month / (int)refresh;
			if(timeHashes.TryGetValue(period, out var hash)) return hash;
			var rndState = Random.state;
			Random.InitState(period);
			hash = (uint)(Random.value * uint.MaxValue);
			Random.state = rndState;
			timeHashes.Add(period, hash);
			return hash;
		}

		private void Awake() {
			I = this;
			GameStateBus.I.Register(this);
		}
		/// <summary>
		/// Takes the larger of domestic and international popularity, truncated to an int.
		/// </summary>
		private int MinPop(Talent talent) { return (int)Mathf.Max(talent.domPopularity, talent.itlPopularity); }

		public Talent this[string id] { get { return DB.directors.Contains(id) ? Director(id) : Actor(id); } }
		private IEnumerable<string> ByYear(JsonNode dataSource, string year) { return dataSource.keys.Where((id) => dataSource[id].Contains(year)); }
		public string Name(string id, TalentRoles role) { return (role == TalentRoles.DIRECTOR) ? DirectorName(id) : ActorName(id); }
		public Talent Director(string id) { return Director(id, GameTimeSvc.I.current); }
		public Talent Director(string id, Date at) { return (Talent)DB.directors[id].Extend(DB.GetYearFilter(at.Year)); }
		public IEnumerable<string> DirectorIds(float maxPopularity = 100f, int count = -1) { return DirectorIds(GameTimeSvc.I.current, maxPopularity, count); }
		/// <summary>
		/// Filters by the year's cached popularity. With count -1 all matches come back in cache
		/// order; otherwise they are sorted by availability hash, lowest and so most available
		/// first, and the first count are taken. The sort uses the current date's period, not at.
		/// </summary>
		public IEnumerable<string> DirectorIds(Date at, float maxPopularity = 100f, int count = -1) {
			var result = activeDirectorsCache[at.Year].Where((r) => r.Item2 <= maxPopularity).Select((r) => r.Item1);
			return (count == -1) ? result : result.OrderBy((id) => DirectorAvailability(id)).Take(count);
		}
		/// <summary>
		/// For example, a combined value of 0x20000000 is 12.5% of the range and passes the 30%
		/// cut.
		/// </summary>
		public bool IsActorAvailable(string actorId) { return ActorAvailability(actorId) <= (uint)(availability * uint.MaxValue); }
		public uint ActorAvailability(string actorId) { return actorHashes[actorId] ^ GetTimeHash((int)GameTimeSvc.I.current.TotalMonths); }
		public bool IsDirectorAvailable(string directorId) { return DirectorAvailability(directorId) <= (uint)(availability * uint.MaxValue); }
		public uint DirectorAvailability(string directorId) { return directorHashes[directorId] ^ GetTimeHash((int)GameTimeSvc.I.current.TotalMonths); }

		public string DirectorName(string id) { return LocSvc.I.Get(id, DB.directors); }
		/// <summary>
		/// Date.MinValue marks no death; otherwise talent is alive only in years before the death
		/// year, so a talent dying in 1950 is alive for 1949 but not for 1950.
		/// </summary>
		public bool IsDirectorAlive(string id, int year) { return ((Talent)DB.directors[id]).deathDate == Date.MinValue || ((Talent)DB.directors[id]).deathDate.Year > year; }
		/// <summary>
		/// Being active also requires a key equal to the year as text, such as "1955".
		/// </summary>
		public bool IsDirectorActive(string id, int year) { return IsDirectorAlive(id, year) && DB.directors[id].Contains(year.ToString()); }
		
		public Talent Actor(string id) { return Actor(id, GameTimeSvc.I.current); }
		public Talent Actor(string id, Date at) { return (Talent)DB.actors[id].Extend(DB.GetYearFilter(at.Year)); }
		public IEnumerable<string> ActorIds(float maxPopularity = 100f, int count = -1) { return ActorIds(GameTimeSvc.I.current, maxPopularity, count); }
		public IEnumerable<string> ActorIds(Date at, float maxPopularity = 100f, int count = -1) {
			var result = activeActorsCache[at.Year].Where((r) => r.Item2 <= maxPopularity).Select((r) => r.Item1);
			return (count == -1) ? result : result.OrderBy((id) => ActorAvailability(id)).Take(count);
		}

		public string ActorName(string id) { return LocSvc.I.Get(id, DB.actors); }
		public bool IsActorAlive(string id) { return IsActorAlive(id, GameTimeSvc.I.current.Year); }
		public bool IsActorAlive(string id, int year) { return ((Talent)DB.actors[id]).deathDate == Date.MinValue || ((Talent)DB.actors[id]).deathDate.Year > year; }
		public bool IsActorActive(string id) { return IsActorActive(id, GameTimeSvc.I.current.Year); }
		public bool IsActorActive(string id, int year) { return IsActorAlive(id, year) && DB.actors[id].Contains(year.ToString()); }

		/// <summary>
		/// Takes the smaller of the two TotalProfit audits, floored at zero, so a loss debits
		/// nothing; for example, audits of 1000 and 200 with a director lead participation of 0.1
		/// debit 20. The supporting share is charged only when a supporting actor is set.
		/// </summary>
		public void ComputeParticipation(PlayerMovie movie) {
			var audit = FinancialAuditor.AuditMovie(movie, GameTimeSvc.I.current);
			var audit1Day = FinancialAuditor.AuditMovie(movie, GameTimeSvc.I.current.AddDays(-1), GameTimeSvc.I.current);
			var totalProfit = Mathf.Max(0, Mathf.Min(audit.items[AuditLines.TotalProfit], audit1Day.items[AuditLines.TotalProfit]));
			movie.books["production"][GlobalAccounts.DirectorShare].Debit(totalProfit * I[movie.directorId].leadParticipation);
			movie.books["production"][GlobalAccounts.Actor01Share].Debit(totalProfit * I[movie.actorLeadId].leadParticipation);
			if(movie.actorSuppId.IsFilled()) movie.books["production"][GlobalAccounts.Actor02Share].Debit(totalProfit * I[movie.actorSuppId].suppParticipation);
		}

		public void Process(Messages message) {
			if(message == Messages.DATA_RESET)
				RebuildCaches();
		}
	}
}
