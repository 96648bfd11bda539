/*
 * Keeps a movie's marketing figures in its per-market registers under "target-" and "coverage-"
 * keys, one of each per segment of the marketing data. InitializeData clears the campaigns and
 * zeroes coverage. ComputeTargets averages the genres' targets, and ComputeCoverage sums the
 * chosen campaigns for self-distributed markets. ComputeSelfReach compares the two; third-party
 * reach is read from the distribution fee instead.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Rules;
using ValdaNo.Tasks;

namespace ValdaNo.Services
{
    // Marketing of a movie by audience segment: the coverage its genres need in each market (targets), the coverage
    // the chosen campaigns give, and the market reach that follows, by self-promotion or by a third-party distributor.
    public class MarketingSvc : MonoBehaviour, ILocalizationScope, IIconsScope
    {
        public static MarketingSvc I { get; private set; }

        static JsonNode root => DB.marketing;
        string ILocalizationScope.prefix => root["loc-prefix"];
        string IIconsScope.prefix => root["icon-prefix"];

        public static float campaignSegmentSize => root["campaign-segment-size"];

        /// <summary>
        /// Segment order follows the keys of the "segments" node, and position i indexes the
        /// per-genre target arrays and the per-campaign coverage arrays.
        /// </summary>
        static List<string> segments => root["segments"].keys;

        void Awake()
        {
            I = this;
        }

        public void InitializeData(PlayerMovie movie)
        {
            movie.marketCampaigns.Clear();
            foreach (var market in movie.markets)
                foreach (var segment in segments)
                    movie.GetRegister(market)["coverage-" + segment] = 0f;
        }

        public void ComputeTargets(PlayerMovie movie)
        {
            var genres = movie.dualGenres ? new[] { movie.genre01, movie.genre02 } : new[] { movie.genre01 };
            foreach (var market in movie.markets)
                for (int i = 0; i < segments.Count; i++)
                    movie.GetRegister(market)["target-" + segments[i]] = genres.Average(g => (float)root["targets"][g][i]);
        }

        public List<float> GetTargets(string marketId, PlayerMovie movie) =>
            segments.Select(s => movie.GetRegister(marketId).ForceGet("target-" + s)).ToList();

        public List<float> GetCoverage(string marketId, PlayerMovie movie) =>
            segments.Select(s => movie.GetRegister(marketId).ForceGet("coverage-" + s)).ToList();

        /// <summary>
        /// The campaign template's base coverage for that market and segment, scaled by one plus
        /// the movie's coverage mod: a mod of 0.2 turns 30 into 36.
        /// </summary>
        public float GetCoverage(PlayerMovie movie, string marketId, string templateId, int segmentIdx) =>
            (float)TaskSvc.I.Template(templateId).root["coverage"][marketId][segmentIdx] * (1f + movie.mods[Mods.MARKETING_CAMPAIGN_COVERAGE]);

        public void ComputeCoverage(PlayerMovie movie, IEnumerable<string> campaigns)
        {
            // Only self-distributed markets get coverage here; other markets keep whatever their
            // registers already hold.
            foreach (var market in movie.marketsSelf)
                for (int i = 0; i < segments.Count; i++)
                    movie.GetRegister(market)["coverage-" + segments[i]] = campaigns.Sum(c => GetCoverage(movie, market, c, i));
        }

        public float ComputeSelfReach(PlayerMovie movie, string marketId)
        {
            var targets = GetTargets(marketId, movie);
            var coverage = GetCoverage(marketId, movie);
            // The segments' average of coverage over target, each capped at 1; a segment with no
            // target counts as fully reached. Targets 50 and 0 with coverage 25 and 10 give (0.5 +
            // 1) / 2 = 0.75.
            return targets.Select((t, i) => t <= 0f ? 1f : Mathf.Min(1f, coverage[i] / t)).Average();
        }

        /// <summary>
        /// Reads the market's reach table at the movie's distribution fee ratio.
        /// </summary>
        public float Compute3rdPartyReach(PlayerMovie movie, string marketId) =>
            root["third-party-reach"][marketId].BracketLerp(movie.distributionFeeRatio);
    }
}
