using System;
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Accounting;
using ValdaNo.Entities;
using ValdaNo.Services;
using ValdaNo.Tasks;
using WelraNix.Quests;

namespace ValdaNo.Data
{
    // The player's company: everything a save keeps about it (see SavesSvc).
    [Serializable]
    public class Studio : ICompany
    {
        public static Studio I { get; private set; }
        /// <summary>
        /// Replaces the instance; anything still holding the old one keeps using it.
        /// </summary>
        public static void Reset() => I = new Studio();

        public string name;
        public string logoId;
        public Date startDate;
        public string officeId;
        public bool isTutorialActive;
        public List<string> tutorialStepsDone = new();

        public float prestige;
        public float researchPoints;
        public float finScore;
        public float bookValue;
        public Book ledger = new();
        public PDictionary<string, Date> loans = new();
        public string royaltyDealId;
        public Date royaltyDealEnd;
        public string homeEntDealId;
        public string tvDealId;
        public int nextCatalogDealId;
        public int nextFranchiseId;

        public List<string> staffIds = new();
        public List<string> candidateIds = new();
        public List<string> techIds = new();
        public List<RunningTask> tasks = new();
        public List<PlayerMovie> movies = new();
        public List<Franchise> franchises = new();
        public FloatRecords mods = new();
        public List<PDictionary<string, bool>> trendInsights = new();
        public Counters markers = new();

        public PDictionary<string, Quest> quests = new();
        public PDictionary<string, Quest> incidents = new();
        public PDictionary<string, float> incidentsPen = new();
        public Date incidentTimer;
        public int questIdCounter;

        [Serializable]
        public class Counters : PDictionary<string, int>
        {
            /// <summary>
            /// A missing counter reads as 0. Because new hides the base indexer, this default
            /// applies only through a Counters-typed reference.
            /// </summary>
            public new int this[string key] { get => TryGetValue(key, out int v) ? v : 0; set => base[key] = value; }
        }

        /// <summary>
        /// Adds the totals of every account in the studio ledger to those in each movie's books, so
        /// the cost of a read grows with the number of movies and accounts.
        /// </summary>
        public long cash => ledger.Values.Sum(a => a.Total()) + movies.Sum(m => m.books.Values.Sum(b => b.Values.Sum(a => a.Total())));
        public int staffSourcingJobsCap => (int)DB.staff["sourcing-jobs-cap"];
        public bool CanHire => staffIds.Count < (int)OfficeSvc.I.current["seats"];

        string ICompany.logo => logoId;
        float ICompany.prestige => prestige;
        float ICompany.finScore => finScore;

        public void AddResearchPoints(float points) => researchPoints += points;

        public void MarkTutorialStepDone(string stepId) => tutorialStepsDone.AddUnique(stepId);
        public bool IsTutorialStepDone(string stepId) => tutorialStepsDone.Contains(stepId);

        public PlayerMovie Movie(string id) => movies.FirstOrDefault(m => m.id == id);
        public IEnumerable<PlayerMovie> Movies() => movies;
        public IEnumerable<PlayerMovie> Movies(MovieStates states) => movies.Where(m => (m.state & states) != 0);
        /// <summary>
        /// Counts only movies that are not in PRE_RELEASE, and includes release dates equal to
        /// start or end.
        /// </summary>
        public IEnumerable<PlayerMovie> Movies(Date start, Date end) => Movies(~MovieStates.PRE_RELEASE).Where(m => m.releaseDate >= start && m.releaseDate <= end);
        public IEnumerable<PlayerMovie> AllMovies(Date start, Date end) => movies.Where(m => m.creationDate <= end);
        /// <summary>
        /// True when any of the given tags is among the movie's tags.
        /// </summary>
        public bool HasTag(string movieId, JsonNode tags) => tags.Any(t => Movie(movieId).tags.Contains(t));

        public Franchise Franchise(string id) => franchises.FirstOrDefault(f => f.id == id);
        public IEnumerable<string> Franchises() => franchises.Select(f => f.id);

        PDictionary<string, bool> Insights(int period)
        {
            // Example: with 2 periods stored, asking for period 4 appends periods 2, 3 and 4, each
            // with every genre and theme id set to false.
            while (trendInsights.Count <= period)
            {
                var semester = new PDictionary<string, bool>();
                foreach (string id in DB.genres.keys.Concat(DB.themes.keys))
                    semester.Add(id, false);
                trendInsights.Add(semester);
            }
            return trendInsights[period];
        }

        /// <summary>
        /// A negative period is reported as unknown without adding periods, and an id absent from a
        /// period also counts as unknown.
        /// </summary>
        public bool IsTrendInsightKnown(string id, int period) => period >= 0 && Insights(period).TryGetValue(id, out bool known) && known;
        public void SetTrendKnown(string id, int period) => Insights(period)[id] = true;
        /// <summary>
        /// Returns null until the insight is known, then asks World for the trend.
        /// </summary>
        public AffinityLevels? GetTrendInsight(string id, int period) => IsTrendInsightKnown(id, period) ? World.I.GetTrend(id, period) : null;
    }
}
