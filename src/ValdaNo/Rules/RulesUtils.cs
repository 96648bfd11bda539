/*
 * Evaluates named rulesets for a movie: Compute sums each step's rule from RulesRepository, passes
 * the sum through the block's PMO, and stores every step value and the total in a register. Player
 * movies supply their own registers; other movies, or a player movie with no register, write to
 * one shared scratch dictionary. GetMetric and GetMovieAccount turn string references, optionally
 * written "scope.key", into metric values, register averages or ledger accounts. A log buffer
 * fills only between OpenLog and CloseLog when player settings enable that block's log; all of
 * this state lives in static fields shared by every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ValdaNo.Accounting;
using ValdaNo.Data;
using ValdaNo.Services;
using RunningTask = ValdaNo.Tasks.RunningTask;
using UnityEngine;

namespace ValdaNo.Rules
{
    public static class RulesUtils
    {
        /// <summary>
        /// Keys read from a ruleset block and its steps: the step list, a step's rule id, the
        /// block's PMO and a step's name.
        /// </summary>
        public const string RULESET = "ruleset";
        public const string RULE = "rule";
        public const string PMO = "pmo";

        public const string NAME = "name";

        // --------------------------------------------------------------------

        private static readonly IDictionary<string, float> tmpRegister = new Dictionary<string, float>();

        /// <summary>
        /// Returns 0 when cfg has no block for rulesetId. Otherwise, steps yielding 10 and 5 sum to
        /// 15, the PMO block transforms 15, and that result is stored under rulesetId after each
        /// step value was stored under its own name.
        /// </summary>
        public static float Compute(JsonNode cfg, string rulesetId, string movieId, string registerId = null)
        {
            JsonNode block = cfg[rulesetId];
            if (block.isNull)
                return 0f;
            IMovie movie = MoviesSvc.I[movieId];

            LogRuleset(rulesetId);
            // Steps run in list order, and each writes its register entry as a side effect of the
            // sum.
            float value = block[RULESET].Sum(step => ComputeStep(step, movie, registerId));
            value = block[PMO].As<PmoBlock>().Transform(value);

            LogResult(value);

            GetRegister(registerId, movie)?.ForceAdd(rulesetId, value);

            return value;
        }

        /// <summary>
        /// A step whose rule is not in RulesRepository contributes 0 and writes nothing to the
        /// register or the log.
        /// </summary>
        private static float ComputeStep(JsonNode step, IMovie movie, string registerId)
        {
            if (!RulesRepository.TryGet(step[RULE], out IMovieRule rule)) return 0f;

            float value = rule.Compute(step, movie, registerId);

            GetRegister(registerId, movie)?.ForceAdd(step[NAME], value);

            LogStep(step, value);

            return value;
        }

        /// <summary>
        /// Non-player movies and null player registers fall back to tmpRegister, so their values
        /// share one dictionary.
        /// </summary>
        private static IDictionary<string, float> GetRegister(string registerId, IMovie movie)
        {
            return (movie as PlayerMovie)?.GetRegister(registerId) ?? tmpRegister;
        }

        // --------------------------------------------------------------------

        public static string GetKey(IMovie movie, string name)
        {
            // Maps a config key name to the movie's genre, rating or size string; a null name
            // returns null quietly, an unknown one logs a warning and also returns null.
            if (name == null)
                return null;

            switch (name)
            {
                case "genre-01":
                    return movie.genre01;
                case "genre-02":
                    return movie.genre02;
                case "rating":
                    return movie.rating;
                case "movie-size":
                    return movie.size;
            }

            Debug.LogWarning("Trying to retrieve unknown movie key " + name);

            return null;
        }

        // --------------------------------------------------------------------

        public static float GetMetric(IMovie movie, string reference, string registerId = null)
        {
            // Named metrics are checked first; those that exist only on player movies give 0 for
            // other movies, and marketing-fee-mult is 1 only when registerId is one of the movie's
            // self markets.
            switch (reference)
            {
                case "production-budget":
                    return movie.baseProductionBudget;
                case "distribution-fee-mult":
                    return (movie as PlayerMovie)?.distributionFeeRatio ?? 0f;
                case "marketing-fee-mult":
                    return (movie as PlayerMovie)?.marketsSelf.Contains(registerId) ?? false ? 1f : 0f;
                case "audience-score":
                    return (movie as PlayerMovie)?.audienceScore ?? 0f;
                case "critics-score":
                    return movie.criticsScore;
                case "box-office-bonus":
                    return (movie as PlayerMovie)?.mods["box-office"] ?? 0f;
                case "franchise-popularity":
                    return movie.franchise.IsFilled() ? FranchiseSvc.I[movie.franchise].popularity : 0f;
                case "franchise-fatigue":
                    return movie.franchise.IsFilled() ? FranchiseSvc.I[movie.franchise].fatigue : 0f;
                case "release-decade":
                    return movie.releaseDate.Decade;
                case "feature-delta":
                    return movie is PlayerMovie player ? FeatureSvc.I.ComputeDeltaComplexity(player.id) : 0;
                case "topic-boredom":
                    return movie is PlayerMovie boring && World.I.IsBoringMovie(boring.id) ? 1 : 0;
            }

            // Any other reference reads registers, so only player movies get a value: the key's
            // register values are averaged over the scopes, e.g. "markets.theatrical" with two
            // markets holding 100 and 300 gives 200.
            if (movie is not PlayerMovie playerMovie)
                return 0f;

            var (scopes, key) = ExplodeRef(movie, reference, registerId);

            return scopes.Sum(scope => GetRegister(scope, playerMovie).ForceGet(key)) / scopes.Count;
        }

        /// <summary>
        /// Resolves "scope.key" to one account in the player movie's books; a bare key with no
        /// scope, or a markets group of more than one market, logs a warning and returns null, and
        /// an unknown key returns null silently.
        /// </summary>
        public static Account GetMovieAccount(PlayerMovie movie, string reference)
        {
            var (scopes, key) = ExplodeRef(movie, reference, null);

            if (scopes.Count == 1 && scopes[0] == null)
            {
                Debug.LogWarning("Trying to retrieve account without a market scope: " + reference);
                return null;
            }

            if (scopes.Count > 1)
            {
                Debug.LogWarning("Scope groups not allowed for account access: " + reference);
                return null;
            }

            string scope = scopes[0];

            switch (key)
            {
                case "theatrical":
                    return movie.books[scope][RegionAccounts.Theatrical];
                case "tv-pay":
                    return movie.books[scope][RegionAccounts.PayTV];
                case "tv-free":
                    return movie.books[scope][RegionAccounts.FreeTV];
                case "airlines":
                    return movie.books[scope][RegionAccounts.Airlines];
                case "distribution":
                    return movie.books[scope][RegionAccounts.DistributionFee];
                case "marketing":
                    return movie.books[scope][RegionAccounts.Marketing];
                case "home-video":
                    return movie.books[scope][RegionAccounts.HomeVideoMarketing];
                case "home-video-residuals":
                    return movie.books[scope][RegionAccounts.HomeVideoResiduals];
                case "tv-residuals":
                    return movie.books[scope][RegionAccounts.TvResiduals];
            }

            return null;
        }

        /// <summary>
        /// Reused by every ExplodeRef call, so the list it returns is valid only until the next
        /// call; both callers use it right away.
        /// </summary>
        private static readonly List<string> scopesBuffer = new();

        /// <summary>
        /// Splits the reference at dots; with exactly two parts the first is the scope, otherwise
        /// the whole reference is the key and defaultScope applies. "markets" expands to the player
        /// movie's markets, or to nothing for other movies: "eu.theatrical" gives ([eu],
        /// theatrical), and "theatrical" with a null default gives ([null], theatrical).
        /// </summary>
        private static (IList<string> scopes, string key) ExplodeRef(IMovie movie, string reference, string defaultScope)
        {
            string[] parts = reference.Split('.');
            string scope = parts.Length == 2 ? parts[0] : defaultScope;
            string key = parts.Length == 2 ? parts[1] : reference;

            PlayerMovie playerMovie = movie as PlayerMovie;

            scopesBuffer.Clear();

            if (scope == "markets")
            {
                if (playerMovie != null)
                    scopesBuffer.AddRange(playerMovie.markets);
            }
            else
            {
                scopesBuffer.Add(scope);
            }

            return (scopesBuffer, key);
        }

        // --------------------------------------------------------------------

        private static bool logActive;
        /// <summary>
        /// Collects one log block between OpenLog and CloseLog; logActive gates every append.
        /// </summary>
        private static readonly StringBuilder log = new();

        /// <summary>
        /// Enables logging only if player settings turn on logs for blockId, then writes a header
        /// with the current game date and movie id.
        /// </summary>
        public static void OpenLog(string blockId, string movieId)
        {
            logActive = PlayerSettingsSvc.I.logs[blockId];

            if (!logActive)
                return;

            log.Append("[RULESET] ");
            log.Append("[" + GameTimeSvc.I.current.ToString(DateFormat.Iso) + "] ");
            log.Append("[" + movieId + "] ");
            log.Append("Computing " + blockId + ":\n");
        }

        private static void LogRuleset(string rulesetId)
        {
            if (!logActive)
                return;

            log.Append("    * ruleset " + rulesetId + ":\n");
        }

        public static void LogResult(float value)
        {
            if (!logActive)
                return;

            log.Append("    => total: " + value + ":\n");
        }

        private static void LogStep(JsonNode step, float value)
        {
            if (!logActive)
                return;

            log.Append("        - step " + (string)step[NAME] + ": " + (string)step[RULE] + " => " + value + "\n");
        }

        /// <summary>
        /// Public overload that lets rules add free-text step lines to the open log.
        /// </summary>
        public static void LogStep(string msg)
        {
            if (!logActive)
                return;

            log.Append("        - step " + msg + "\n");
        }

        /// <summary>
        /// Prints and clears the buffer only when logging was active, then always turns logging
        /// off, so log calls after closing do nothing until the next OpenLog.
        /// </summary>
        public static void CloseLog(float value)
        {
            if (logActive)
            {
                log.Append("Total: " + value + ":\n");
                Debug.Log(log);
                log.Clear();
            }

            logActive = false;
        }
    }
}
