/*
 * Resolves a movie id to an IMovie in three steps: the current draft, then the studio's movies,
 * then the external releases in the markets data. GetDraft creates and remembers a PlayerMovie
 * with the next sequential id. RegisterPlayerMovie adds it to the studio and clears the draft, so
 * a draft can be found by id before it is registered.
 */
using System.Linq;
using UnityEngine;

using ValdaNo.Data;
using ValdaNo.Localization;

namespace ValdaNo.Services
{
    // All movies by id: the draft in pre-production, the studio's movies and the other studios' releases.
    public class MoviesSvc : MonoBehaviour, ILocalizationScope
    {
        // A release of another studio, read from the "movies" records of the markets data.
        public class External : IMovie
        {
            /// <summary>
            /// Lets callers read box office by target id straight from the JSON node.
            /// </summary>
            class BoxOfficeIndexer : IIndexer<long>
            {
                public JsonNode root;
                public long this[string id] => (long)root[id];
            }

            JsonNode root;

            /// <summary>
            /// A null node gives null, so an unknown id yields null rather than an empty wrapper.
            /// </summary>
            public static implicit operator External(JsonNode n) => n.isNull ? null : new External { root = n };

            public string franchise => root["franchise"];
            public string theme => root["theme"];
            public string genre01 => root["genre01"];
            public string genre02 => root["genre02"];
            public string rating => root["rating"];
            public string size => root["size"];
            public string directorId => root["director"];
            public string actorLeadId => root["actor-lead"];
            public string actorSuppId => root["actor-supp"];
            public Talent director => TalentAt(DB.directors, directorId);
            public Talent actorLead => TalentAt(DB.actors, actorLeadId);
            public Talent actorSupp => TalentAt(DB.actors, actorSuppId);
            public Date releaseDate => root["release-date"];
            public float criticsScore => root["critics-score"];
            public float audienceScore => root["audience-score"];
            public IIndexer<long> boxOffice => new BoxOfficeIndexer { root = root["box-office"] };
            /// <summary>
            /// Counts as worldwide when the international box office is non-zero.
            /// </summary>
            public bool isWorldwide => boxOffice[TargetDefs.international] != 0;
            public bool dualGenres => genre02.IsFilled();
            public long totalBoxOffice => root["box-office"].Sum(n => (long)n);
            /// <summary>
            /// Both budgets read the same "budget" value, so external movies make no split between
            /// full and base budget.
            /// </summary>
            public long fullProductionBudget => root["budget"];
            public long baseProductionBudget => root["budget"];

            /// <summary>
            /// A missing talent node is cast as it is; otherwise the node is extended with the year
            /// filter for the movie's release year.
            /// </summary>
            Talent TalentAt(JsonNode source, string talentId) =>
                (Talent)(source[talentId].isNull ? source[talentId] : source[talentId].Extend(DB.GetYearFilter(releaseDate.Year)));
        }

        public static MoviesSvc I { get; private set; }

        static JsonNode root => DB.markets["movies"];
        string ILocalizationScope.prefix => root["loc-prefix"];

        PlayerMovie draft;

        void Awake()
        {
            I = this;
        }

        /// <summary>
        /// The draft is checked first; ?? falls through to the external data only when
        /// Game.studio.Movie gives null.
        /// </summary>
        public IMovie this[string id] =>
            draft?.id == id ? draft : (IMovie)Game.studio.Movie(id) ?? ExternalMovie(id);

        public External ExternalMovie(string id) => root[id];

        /// <summary>
        /// Numbered from the studio's movie count plus one, zero-padded to five digits, so with 3
        /// movies the id is "movie-00004". Calling this again before registering replaces the draft
        /// with a new one under the same id.
        /// </summary>
        public PlayerMovie GetDraft(Date at) => draft = new PlayerMovie(at, $"movie-{Game.studio.movies.Count + 1:00000}");

        public void RegisterPlayerMovie(PlayerMovie movie)
        {
            Game.studio.movies.AddUnique(movie);
            // The draft is cleared only when the registered movie is that draft.
            if (draft == movie) draft = null;
        }
    }
}
