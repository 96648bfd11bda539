/*
 * Extension helpers that each apply one optional transform from a JSON config to a float,
 * returning the value unchanged when their config key is absent, plus routines that turn config
 * entries into offer generation and into movie, studio or task mods. The transforms cover bracket
 * and bucket tables, PMO blocks whose multiplier is raised by world mods, a year polynomial, a
 * monthly spread table, yearly discounting and a final multiplier that may be a metric read
 * through RulesUtils.GetMetric. Callers chain them on one value in whatever order they need;
 * CreditAccount then books the result into a movie account.
 */
using ValdaNo.Data;
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.Rules
{
    public static class RuleOps
    {
        /// <summary>
        /// Config keys and the default row id shared by the bracket and bucket lookups.
        /// </summary>
        public const string BRACKETS = "brackets";
        public const string BUCKETS = "buckets";

        public const string TABLE = "table";
        public const string HEADER = "header";

        public const string DEFAULT = "default";
        
        /// <summary>
        /// Hands value, the "header" key and rowId to the "brackets" node's own BracketLerp, so
        /// rowId falls back to "default".
        /// </summary>
        public static float BracketLerp(this JsonNode cfg, float value, string rowId = DEFAULT)
        {
            if (!cfg.Contains(BRACKETS))
                return value;
            return cfg[BRACKETS].BracketLerp(value, HEADER, rowId);
        }

        /// <summary>
        /// Same shape as BracketLerp but delegates to the "buckets" node's BucketStep.
        /// </summary>
        public static float BucketStep(this JsonNode cfg, float value, string rowId = DEFAULT)
        {
            if (!cfg.Contains(BUCKETS))
                return value;
            return cfg[BUCKETS].BucketStep(value, HEADER, rowId);
        }

        /// <summary>
        /// Builds a PmoBlock from "base", adds World.I.mods for each entry in base.mods to its
        /// multiplier and transforms value; a multiplier of 1 with mods worth 0.1 and 0.2
        /// transforms with 1.3.
        /// </summary>
        public static float Pmo(this JsonNode cfg, float value)
        {
            if (!cfg.Contains("base"))
                return value;
            PmoBlock block = cfg["base"].As<PmoBlock>();
            foreach (JsonNode node in cfg["base"]["mods"])
                block.multiplier += World.I.mods[node];
            return block.Transform(value);
        }

        /// <summary>
        /// Same as the "base" overload but reads the block under name, so one config can hold
        /// several PMO blocks.
        /// </summary>
        public static float Pmo(this JsonNode cfg, float value, string name)
        {
            if (!cfg.Contains(name))
                return value;
            PmoBlock block = cfg[name].As<PmoBlock>();
            foreach (JsonNode node in cfg[name]["mods"])
                block.multiplier += World.I.mods[node];
            return block.Transform(value);
        }

        /// <summary>
        /// Scales value by a polynomial of fractional years since 1970: for month 3 of 1995, year =
        /// 25 + 3/12 = 25.25, and the result is value times Transform(25.25).
        /// </summary>
        public static float YearMod(this JsonNode cfg, float value, Date at)
        {
            if (!cfg.Contains("year"))
                return value;
            float year = at.Year - 1970 + at.Month / 12f;
            PolynomialBlock block = cfg["year"].As<PolynomialBlock>();
            return value * block.Transform(year);
        }

        /// <summary>
        /// Multiplies value by the "spread" entry for the whole months since from, or by 0 once
        /// months reaches the table length; spread [0.5, 0.3, 0.2] gives value*0.3 after 1 month
        /// and 0 after 5.
        /// </summary>
        public static float MonthSpread(this JsonNode cfg, float value, Date from)
        {
            if (!cfg.Contains("spread"))
                return value;
            int months = (int)(GameTimeSvc.I.current - from).TotalMonths;
            return value * (months < cfg["spread"].Count ? (float)cfg["spread"][months] : 0f);
        }

        /// <summary>
        /// Not an extension, unlike its neighbours. Multiplies by discount raised to months/12,
        /// with negative ages clamped to 0: discount 0.9 after 24 months gives 0.81, after 18
        /// months 0.9^1.5.
        /// </summary>
        public static float TimeDiscount(JsonNode cfg, float value, Date from)
        {
            if (!cfg.Contains("discount"))
                return value;
            int months = (int)(GameTimeSvc.I.current - from).TotalMonths;
            float factor = Mathf.Pow((float)cfg["discount"], Mathf.Max(0, months / 12f));
            return value * factor;
        }

        /// <summary>
        /// A string "mult" is a metric name resolved for this movie and registerId through
        /// RulesUtils.GetMetric; any other value is read as a number.
        /// </summary>
        public static float FinalMult(this JsonNode cfg, float value, IMovie movie, string registerId)
        {
            if (!cfg.Contains("mult"))
                return value;
            float mult = cfg["mult"].backend is string metric
                ? RulesUtils.GetMetric(movie, metric, registerId)
                : (float)cfg["mult"];
            return value * mult;
        }

        /// <summary>
        /// Skips configs without "account" and movies that are not player movies; GetMovieAccount
        /// may return null, in which case nothing is credited, otherwise the credit is labelled
        /// with the config's "name".
        /// </summary>
        public static void CreditAccount(this JsonNode cfg, float value, IMovie movie)
        {
            if (!cfg.Contains("account") || movie is not PlayerMovie player)
                return;
            RulesUtils.GetMovieAccount(player, (string)cfg["account"])?.Credit(value, (string)cfg["name"]);
        }

        /// <summary>
        /// Runs only the two action keys it knows and ignores the rest; the release-date spread for
        /// third-party offers is looked up by the movie's size, and ancillary offers receive the
        /// task's mods.
        /// </summary>
        public static void RunActions(Tasks.RunningTask task, JsonNode actions, PlayerMovie movie)
        {
            foreach (string action in actions.keys)
                switch (action)
                {
                    case "generate-3rd-party-distrib-offers":
                        DistribSvc.I.GenerateOffers(movie, (int)actions[action]["release-date-spread"][movie.size]);
                        break;
                    case "generate-ancillary-deal-offers":
                        AncillariesSvc.I.GenerateOffers(actions[action]["type"], task.mods);
                        break;
                }
        }
        
        /// <summary>
        /// For each known key, reads the row for score and stores it as a mod: movie keys overwrite
        /// the player movie's mods, studio keys overwrite Game.studio mods, and task keys add to
        /// task.mods. Movie keys need movieId to name a player movie, and task keys need a task,
        /// since it defaults to null.
        /// </summary>
        public static void ComputeSkillMod(JsonNode skillReqs, int score, string movieId, Tasks.RunningTask task = null)
        {
            PlayerMovie movie = MoviesSvc.I[movieId] as PlayerMovie;
            
            foreach (string key in skillReqs.keys)
                switch (key)
                {
                    case "movie.cost-mod":
                        movie.mods["prod-cost"] = skillReqs[key][score];
                        break;
                    case "movie.feature-pool":
                        movie.mods["features-pool-size"] = skillReqs[key][score];
                        break;
                    case "movie.talent-cap-mod":
                        movie.mods["talent-cap-mod"] = skillReqs[key][score];
                        break;
                    case "movie.talent-pool-mod":
                        movie.mods["talent-pool-mod"] = skillReqs[key][score];
                        break;
                    case "movie.prod-time-mod":
                        movie.mods["task-duration-by-type-production"] = skillReqs[key][score];
                        break;
                    case "movie.marketing-campaign-cost-mod":
                        movie.mods["marketing-campaign-cost"] = skillReqs[key][score];
                        break;
                    case "movie.marketing-campaign-coverage-mod":
                        movie.mods["marketing-campaign-coverage"] = skillReqs[key][score];
                        break;
                    case "studio.trends-themes-breadth-mod":
                        Game.studio.mods["themes-breadth"] = skillReqs[key][score];
                        break;
                    case "studio.trends-genres-breadth-mod":
                        Game.studio.mods["genres-breadth"] = skillReqs[key][score];
                        break;
                    case "studio.trends-themes-depth-mod":
                        // Writes one depth mod per step of TrendsSvc.advanceSpan, padding missing
                        // entries with 0: advanceSpan 3 and row [0.2, 0.1] give depth-0 0.2,
                        // depth-1 0.1, depth-2 0.
                        for (int i = 0; i < TrendsSvc.advanceSpan; i++)
                            Game.studio.mods["themes-depth-" + i] = skillReqs[key][score].Count > i ? skillReqs[key][score][i] : 0f;
                        break;
                    case "studio.trends-genres-depth-mod":
                        for (int i = 0; i < TrendsSvc.advanceSpan; i++)
                            Game.studio.mods["genres-depth-" + i] = skillReqs[key][score].Count > i ? skillReqs[key][score][i] : 0f;
                        break;
                    case "movie.distrib-deal-count-mod":
                        movie.mods["distrib-deals-pool-size"] = skillReqs[key][score];
                        break;
                    case "movie.distrib-deal-fee-mod":
                        movie.mods["distrib-deals-fee"] = skillReqs[key][score];
                        break;
                    case "movie.distrib-deal-prestige-mod":
                        movie.mods["distrib-deals-prestige"] = skillReqs[key][score];
                        break;
                    case "movie.distrib-deal-shiny-chance":
                        movie.mods["distrib-deals-shiny-chance"] = skillReqs[key][score];
                        break;
                    // The task cases use += so repeated calls stack, unlike the movie and studio
                    // cases, which overwrite.
                    case "task.offers-count-mod":
                        task.mods["offers-pool-size"] += skillReqs[key][score];
                        break;
                    case "task.offers-shiny-chance":
                        task.mods["offers-deal-shiny-chance"] += skillReqs[key][score];
                        break;
                    case "task.home-ent-breakage-mod":
                        task.mods["offers-deal-breakage-fee"] += skillReqs[key][score];
                        break;
                }
        }
    }
}
