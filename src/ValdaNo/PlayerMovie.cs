/*
 * Holds the saved record of one player movie: identity, topics, talent ids, planning, accounting
 * books, box office by market and per-id float registers, serialized through public fields and
 * field-backed properties. Derived properties compute budgets, cash, dates and talent data on each
 * read instead of storing them. The movie also acts as an IP license candidate: its license
 * members read franchise data once the movie has a franchise, and otherwise use the movie's own
 * title, fame and scores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ValdaNo.Accounting;
using ValdaNo.Data;
using ValdaNo.Rules;
using ValdaNo.Services;

namespace ValdaNo
{
    // A movie of the player's studio, from its draft in pre-production to its ancillary life.
    [Serializable]
    public class PlayerMovie : IMovie, IIpLicense
    {
        [Serializable]
        public class Records : PDictionary<string, long>, IIndexer<long>
        {
            /// <summary>
            /// A missing id reads as 0 instead of throwing, so markets with no takings add nothing
            /// to totals; the new indexer applies only when accessed through this type.
            /// </summary>
            public new long this[string id]
            {
                get => TryGetValue(id, out long value) ? value : 0;
                set => base[id] = value;
            }
        }

        [Serializable]
        public class Register : PDictionary<string, float>
        {
            /// <summary>
            /// Same rule as Records: absent ids read as 0, which lets += start a new entry from
            /// zero.
            /// </summary>
            public new float this[string id]
            {
                get => TryGetValue(id, out float value) ? value : 0;
                set => base[id] = value;
            }
        }

        [Serializable]
        public class DistributionOffer
        {
            public string distributorId;
            public float fee;
            public Date at;
        }

        public string id;
        public string title;
        public string entryType;
        public string specialEdition;
        public Date creationDate;
        public MovieStates state = MovieStates.PRE_PROD;
        public bool reportUnlocked;
        public float prestige;
        public float distributionFeeRatio;
        public float productionTaskCostBase, productionTaskCostMod, productionTalentCost;
        public Duration distributionTime, theatricalTime;

        public List<string> producerIds = new();
        public List<string> distributionStaffIds = new();
        public List<string> featureIds = new();
        public List<string> markets = new();
        public List<string> marketsSelf = new();
        public List<string> marketCampaigns = new();
        public List<string> tags = new();
        public List<ReviewRecord> magReviews = new();
        public List<DistributionOffer> distributionOffers = new();

        public PlanningValues planning = new();
        public FloatRecords mods = new();
        public Books books = new();
        public Records boxOffice = new();
        [SerializeField] PDictionary<string, Register> registers = new();
        /// <summary>
        /// Private; exposed through ipTitle, which falls back to title while this is empty.
        /// </summary>
        [SerializeField] string ipName;

        [field: SerializeField] public string franchise { get; set; }
        [field: SerializeField] public string theme { get; set; }
        [field: SerializeField] public string genre01 { get; set; }
        [field: SerializeField] public string genre02 { get; set; }
        [field: SerializeField] public string rating { get; set; }
        [field: SerializeField] public string size { get; set; }
        [field: SerializeField] public string directorId { get; set; }
        [field: SerializeField] public string actorLeadId { get; set; }
        [field: SerializeField] public string actorSuppId { get; set; }
        [field: SerializeField] public Date releaseDate { get; set; }
        [field: SerializeField] public float criticsScore { get; set; }
        [field: SerializeField] public float audienceScore { get; set; }

        PlayerMovie() { }

        public PlayerMovie(Date creationDate, string id)
        {
            this.creationDate = creationDate;
            this.id = id;
        }

        public Talent director => TalentAt(DB.directors, directorId);
        public Talent actorLead => TalentAt(DB.actors, actorLeadId);
        public Talent actorSupp => TalentAt(DB.actors, actorSuppId);

        Talent TalentAt(JsonNode source, string talentId) =>
            (Talent)(source[talentId].isNull ? source[talentId] : source[talentId].Extend(DB.GetYearFilter(creationDate.Year)));

        IIndexer<long> IMovie.boxOffice => boxOffice;
        public bool isWorldwide => markets.Contains(TargetDefs.international);
        public bool dualGenres => genre02.IsFilled();
        public long totalBoxOffice => boxOffice.Values.Sum();
        /// <summary>
        /// The full budget uses the modified task cost and the base budget the unmodified one; both
        /// add the same talent cost, and the cast truncates toward zero.
        /// </summary>
        public long fullProductionBudget => (long)(productionTaskCostMod + productionTalentCost);
        public long baseProductionBudget => (long)(productionTaskCostBase + productionTalentCost);
        /// <summary>
        /// Adds every account's total across all books; with no books it is 0.
        /// </summary>
        public long cashBalance => books.Values.Sum(book => book.Values.Sum(account => account.Total()));

        /// <summary>
        /// Recomputed from the production rules on every read, so later changes to the movie move
        /// this date.
        /// </summary>
        public Date endProductionDate => creationDate + ProductionRules.ComputeDuration(this);
        /// <summary>
        /// Date.MinValue marks an unreleased movie and is passed through rather than having a span
        /// added to it; timeout follows the same rule.
        /// </summary>
        public Date endTheatricalDate => releaseDate == Date.MinValue ? Date.MinValue : releaseDate + theatricalTime;
        public int campaignsCount => distributionStaffIds.Count;
        /// <summary>
        /// Scans all studio tasks for an unfinished analyze-movie task aimed at this id.
        /// </summary>
        public bool reportInProgress => Game.studio.tasks.Any(t => t.templateId == "analyze-movie" && t.targetId == id && !t.done);

        public Register GetRegister(string registerId) =>
            registerId == null ? null : registers.ForceGet(registerId, () => new Register());

        public void SetReleaseDate(Date date) => releaseDate = date;

        // As a franchise candidate, and as the IP license of a franchise started from it.
        public string ipTitle { get => ipName.IsFilled() ? ipName : title; set => ipName = value; }
        /// <summary>
        /// Once franchise is set, the franchise's own data is used, so FranchiseSvc.I must know
        /// that id.
        /// </summary>
        public string franchiseTitle => franchise.IsFilled() ? FranchiseSvc.I[franchise].title : title;
        public string ipSource => id;
        public float popularity => franchise.IsFilled() ? FranchiseSvc.I[franchise].popularity : fame;
        public float fatigue => franchise.IsFilled() ? FranchiseSvc.I[franchise].fatigue : 0f;
        public Date timeout => releaseDate == Date.MinValue ? Date.MinValue : releaseDate + reqPeriod;
        public IReadOnlyList<string> ratings => new[] { rating };
        public IReadOnlyList<string> themes => new[] { theme };
        /// <summary>
        /// Has one or two entries depending on genre02, while ratings and themes always hold
        /// exactly one.
        /// </summary>
        public IReadOnlyList<string> genres => dualGenres ? new[] { genre01, genre02 } : new[] { genre01 };
        public string leadActor => actorLeadId;
        public string suppActor => actorSuppId;
        public Duration reqPeriod => DB.ipLicenses["movie-req-period"];
        /// <summary>
        /// The scores a license from this movie requires are the movie's own scores times a data
        /// ratio; for example, 80 critics at a 0.9 ratio requires 72.
        /// </summary>
        public float reqCritics => criticsScore * (float)DB.ipLicenses["movie-req-score-ratio"];
        public float reqAudience => audienceScore * (float)DB.ipLicenses["movie-req-score-ratio"];
        public float price => 0f;
        /// <summary>
        /// Recomputed by FranchiseSvc on every read; popularity uses it only while the movie has no
        /// franchise.
        /// </summary>
        public float fame => FranchiseSvc.I.ComputeStartFame(this);
    }
}
