/*
 * Serves the distributor table from the markets data: ids, localized names and company stats, with
 * "player-studio" standing for the player's own studio. GenerateOffers refills a movie's
 * distribution offers with random distributors, fees and dates. TheaterRunRatio reports how far a
 * released movie is through its theatrical run.
 */
using System.Collections.Generic;
using UnityEngine;

using ValdaNo.Data;
using ValdaNo.Entities;
using ValdaNo.Extensions;
using ValdaNo.Localization;

namespace ValdaNo.Services
{
    // The third-party distributors of the industry, and their offers to distribute the studio's movies.
    public class DistribSvc : MonoBehaviour, ILocalizationScope
    {
        /// <summary>
        /// Wraps one distributor's JSON node; each property reads the node when it is accessed.
        /// </summary>
        public class Company : ICompany
        {
            JsonNode root;

            public static implicit operator Company(JsonNode n) => new Company { root = n };

            public string logo => root["logo"];
            public float prestige => root["prestige"];
            public float finScore => root["fin-score"];
        }

        public static DistribSvc I { get; private set; }

        static JsonNode root => DB.markets["distributors"];
        string ILocalizationScope.prefix => root["loc-prefix"];

        void Awake()
        {
            I = this;
        }

        public IEnumerable<string> DistributorIds() => root.keys;

        /// <summary>
        /// For "player-studio" the studio itself is returned, so callers read its prestige and
        /// scores through the same ICompany interface.
        /// </summary>
        public ICompany Distributor(string id) => id == "player-studio" ? Game.studio : (Company)root[id];

        public string Name(string id) => id == "player-studio" ? Game.studio.name : LocSvc.I.Get(id, this);

        public void GenerateOffers(PlayerMovie movie, int releaseDateSpread)
        {
            // Pool size is the data's base count plus the movie's mod, truncated to int; a total
            // of zero or less leaves the offers list empty.
            int count = (int)root["offers-pool-size"] + (int)movie.mods[Mods.DISTRIB_DEALS_POOL_SIZE];

            movie.distributionOffers.Clear();
            for (int i = 0; i < count; i++)
            {
                // Each offer draws its distributor on its own, so one distributor can appear more
                // than once. The fee is a uniform draw between fee-min and fee-max plus the fee
                // mod, clamped to 0..1. The date is the batch override when set, otherwise now,
                // plus the movie's distribution time and 0 to releaseDateSpread weeks; integer
                // Random.Range excludes its upper bound, hence the +1.
                movie.distributionOffers.Add(new PlayerMovie.DistributionOffer
                {
                    distributorId = DistributorIds().Random(),
                    fee = Mathf.Clamp01(Random.Range((float)root["fee-min"], (float)root["fee-max"]) + movie.mods[Mods.DISTRIB_DEALS_FEE]),
                    at = (Game.batchDateOverride == Date.MinValue ? Game.time.current : Game.batchDateOverride) + movie.distributionTime + new Duration(weeks: Random.Range(0, releaseDateSpread + 1))
                });
            }
        }

        // How much of its theatrical run the movie has had: 0 until its release, 1 once it left the theaters.
        public float TheaterRunRatio(string movieId)
        {
            var movie = Game.studio.Movie(movieId);
            if (movie.releaseDate == Date.MinValue || movie.releaseDate > Game.time.current) return 0f;
            // Elapsed hours over the run's hours, with the run floored at one hour so there is no
            // division by zero. For example, 10 days into a 40-day run gives 240 / 960 = 0.25.
            return Mathf.Clamp01((Game.time.current - movie.releaseDate).TotalHours / Mathf.Max(1f, movie.theatricalTime.TotalHours));
        }
    }
}
