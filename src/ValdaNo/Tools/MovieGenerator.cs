/*
 * Builds synthetic PlayerMovie instances and can write a batch of them as CSV rows under a
 * TestRuns folder beside the project data path. Generate runs its stage steps in order
 * (pre-production, planning, distribution, marketing, release) and returns after the stage named
 * by States; outside batch mode it also starts each ProductionRules stage and force-completes the
 * movie's task chains between stages. Every choice comes from a Profile field, resolved by
 * Categorize. BatchGenerate loads data, derives register columns from DB rulesets, then writes a
 * header and one row per movie.
 */
using System;
using WelraNix.FileLoader;
using ValdaNo.Data;
using ValdaNo.Extensions;
using ValdaNo.Research;
using ValdaNo.Rules;
using ValdaNo.Services;
using ValdaNo.Tasks;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace ValdaNo.Tools
{
    public static class MovieGenerator
    {
        /// <summary>
        /// Policy for an unset field typed with All, read from its def: Any always picks at random,
        /// None leaves it empty, AnyOrNone does either with equal odds. AnyOrNone is the default
        /// value of def, so genre02 and actor02 are empty about half the time unless configured.
        /// </summary>
        public enum All
        {
            AnyOrNone,
            Any,
            None
        }

        public enum Any
        {
            Any
        }

        /// <summary>
        /// Value is used only when isSet is true; otherwise it is ignored and the enum type, plus
        /// def for All, decides. So preset ranges such as director 1..4 have no effect until isSet
        /// is turned on.
        /// </summary>
        public class OptField<TV, TE> where TE : Enum
        {
            public bool isSet;
            public TV value;
            public TE def;
        }

        /// <summary>
        /// OptId carries a fixed key; OptRange carries an inclusive x..y integer range.
        /// </summary>
        public class OptId<TE> : OptField<string, TE> where TE : Enum { }
        public class OptRange<TE> : OptField<Vector2Int, TE> where TE : Enum { }

        /// <summary>
        /// creationDate replaces the random creation year unless it equals Date.MinValue;
        /// movieCount is the number of rows BatchGenerate writes.
        /// </summary>
        public class Profile
        {
            public Date creationDate;
            public int movieCount = 100;
            public readonly OptRange<Any> prestige = new () { value = new Vector2Int(0, 5) };
            public readonly OptId<Any> theme = new ();
            public readonly OptId<Any> genre01 = new ();
            public readonly OptId<All> genre02 = new ();
            public readonly OptId<Any> rating = new () { value = "pg" };
            public readonly OptId<Any> size = new () { value = "small" };
            public readonly OptRange<Any> director = new () { value = new Vector2Int(1, 4) };
            public readonly OptRange<Any> actor01 = new () { value = new Vector2Int(1, 4) };
            public readonly OptRange<All> actor02 = new () { value = new Vector2Int(1, 4) };
            public readonly OptRange<Any> creationYear = new () { value = new Vector2Int(1970, 2020) };
            public readonly OptRange<Any> releaseMonth = new () { value = new Vector2Int(1, 12) };
        }

        public enum States
        {
            PreProd,
            Planning,
            Distrib,
            Marketing,
            Release
        }

        /// <summary>
        /// Fixed CSV column names; their order must match the first 17 values WriteMovieRecord
        /// writes, where the name columns hold talent ids.
        /// </summary>
        private static readonly string[] baseFields =
        {
            "id",
            "theme",
            "genre01",
            "genre02",
            "rating",
            "size",
            "director-name",
            "director-dom-popularity",
            "actor01-name",
            "actor01-dom-popularity",
            "actor02-name",
            "actor02-dom-popularity",
            "creation-date",
            "release-date",
            "budget-base",
            "budget-talent",
            "budget-total"
        };

        /// <summary>
        /// Column names of the form prefix.rule, rebuilt in BatchGenerate and read by both
        /// WriteHeaders and WriteMovieRecord so header and rows stay aligned.
        /// </summary>
        private static readonly List<string> audienceFields = new();
        private static readonly List<string> criticsFields = new();
        private static readonly List<string> domBoFields = new();
        private static readonly List<string> itlBoFields = new();
        private static readonly List<string> prestigeFields = new();

        /// <summary>
        /// Recreated on each BatchGenerate; only watches[0] is started here, around the generation
        /// loop.
        /// </summary>
        public static readonly Stopwatch[] watches = new Stopwatch[10];
        private static bool isDataLoaded;

        /// <summary>
        /// Lazily yields the prefix, a '.', and each rule's name for every entry of each node's
        /// ruleset array, in order; prefix audience with a rule named base yields audience.base.
        /// </summary>
        private static IEnumerable<string> CollectKeys(string prefix, params JsonNode[] rulesets)
        {
            foreach (var rules in rulesets)
            {
                var ruleset = rules["ruleset"];
                foreach (JsonNode rule in ruleset)
                {
                    yield return prefix + "." + ((string)rule["name"]);
                }
            }
        }
        
        /// <summary>
        /// Baseline rules come before modifier rules, which fixes the column order.
        /// </summary>
        private static IEnumerable<string> CollectAudienceKeys()
        {
            return CollectKeys(
                "audience",
                DB.audience["baseline"],
                DB.audience["modifier"]
            );
        }

        private static IEnumerable<string> CollectCriticsKeys()
        {
            return CollectKeys(
                "critics",
                DB.critics["baseline"],
                DB.critics["modifier"]
            );
        }

        private static IEnumerable<string> CollectDomBoKeys()
        {
            return CollectKeys(
                "domestic",
                DB.markets["domestic"]["bo-baseline"],
                DB.markets["domestic"]["bo-modifier"]
            );
        }

        private static IEnumerable<string> CollectItlBoKeys()
        {
            return CollectKeys(
                "international",
                DB.markets["international"]["bo-baseline"],
                DB.markets["international"]["bo-modifier"]
            );
        }

        private static IEnumerable<string> CollectMoviePrestigeKeys()
        {
            return CollectKeys(
                "prestige",
                DB.prestige["baseline"]
            );
        }

        /// <summary>
        /// Reinitializes the file loader and DB, then loads the shared data set followed by the
        /// current industry set from World.I.
        /// </summary>
        private static void LoadData(FileLibrary fileLibrary)
        {
            if (isDataLoaded)
                return;

            //Clear past filters
            FileLoader.Init(fileLibrary, DataSvc.Sorter);

            //Init processors  
            FileLoader.AddProcessor(DataSvc.JsonFilter, DataSvc.JsonProcessor);
            // Processors are registered before Bootstrap and Load so the loads that follow can
            // pass JSON and localization files through them.
            FileLoader.AddProcessor(DataSvc.LocFilter, DataSvc.LocProcessor);

            //Reload DB
            DB.Reset();
            FileLoader.Bootstrap();
            FileLoader.Load("shared");

            //Shake datasets and load
            TechSvc.ExpandImports();
            FileLoader.Load(World.I.industryId);
        }

        /// <summary>
        /// Writes profile.movieCount fully released movies to the CSV; progress receives the
        /// zero-based row index and the total after each row.
        /// </summary>
        public static void BatchGenerate(Profile profile, string filename, FileLibrary fileLibrary, Action<int, int> progress = null)
        {
            //Load data
            LoadData(fileLibrary);

            //Init watches
            for (var i = 0; i < watches.Length; i++)
            {
                watches[i] = new Stopwatch();
            }

            //Define path & file
            string path = Path.Combine(Directory.GetParent(Application.dataPath)?.ToString(), "TestRuns", filename);
            Debug.Log("Writing test run to " + path);

            // Ensures the folder exists and empties any previous file before the writer opens it.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "");

            //Fill fields
            audienceFields.FillFromRange(CollectAudienceKeys());
            criticsFields.FillFromRange(CollectCriticsKeys());
            domBoFields.FillFromRange(CollectDomBoKeys());
            itlBoFields.FillFromRange(CollectItlBoKeys());
            prestigeFields.FillFromRange(CollectMoviePrestigeKeys());

            using var writer = new StreamWriter(path);
            WriteHeaders(writer);

            watches[0].Start();

            //Generate!
            for (var i = 0; i < profile.movieCount; i++)
            {
                // Batch mode always generates through Release, skipping the interactive task
                // starts.
                var movie = Generate(profile, States.Release, true);
                WriteMovieRecord(i, movie, writer);
                progress?.Invoke(i, profile.movieCount);
            }

            watches[0].Stop();
        }

        /// <summary>
        /// Appends each name with a trailing comma, in the same group order as WriteMovieRecord, so
        /// the header line also ends with a comma.
        /// </summary>
        private static void WriteHeaders(TextWriter writer)
        {
            string headers = "";

            headers = baseFields.Aggregate(headers, (current, field) => current + (field + ","));
            headers = audienceFields.Aggregate(headers, (current, field) => current + (field + ","));
            headers = criticsFields.Aggregate(headers, (current, field) => current + (field + ","));
            headers = domBoFields.Aggregate(headers, (current, field) => current + (field + ","));
            headers = itlBoFields.Aggregate(headers, (current, field) => current + (field + ","));
            headers = prestigeFields.Aggregate(headers, (current, field) => current + (field + ","));

            writer.WriteLine(headers);
        }

        /// <summary>
        /// The id column gets the batch index passed in, not movie.id.
        /// </summary>
        private static void WriteMovieRecord(int id, PlayerMovie movie, TextWriter writer)
        {
            string record = "";

            record += id + ",";
            record += movie.theme + ",";
            record += movie.genre01 + ",";
            record += movie.genre02 + ",";
            record += movie.rating + ",";
            record += movie.size + ",";
            record += movie.directorId + ",";
            record += movie.director.domPopularity + ",";
            record += movie.actorLeadId + ",";
            record += movie.actorLead.domPopularity + ",";
            record += movie.actorSuppId + ",";
            record += movie.actorSupp.domPopularity + ",";

            record += movie.creationDate.ToString(DateFormat.Iso) + ",";
            record += movie.releaseDate.ToString(DateFormat.Iso) + ",";

            record += movie.productionTaskCostMod + ",";
            record += movie.productionTalentCost + ",";
            record += movie.fullProductionBudget + ",";

            // The column prefix is cut at the first '.', e.g. audience.base looks up base in the
            // audience register; a missing value leaves an empty cell so columns stay aligned, and
            // invariant culture keeps a decimal comma from splitting a cell.
            foreach (string field in audienceFields)
                record += (movie.GetRegister("audience").TryGetValue(field.Substring(field.IndexOf('.') + 1), out float val) ? val.ToString(CultureInfo.InvariantCulture) : "") + ",";

            foreach (string field in criticsFields)
                record += (movie.GetRegister("critics").TryGetValue(field.Substring(field.IndexOf('.') + 1), out float val) ? val.ToString(CultureInfo.InvariantCulture) : "") + ",";

            foreach (string field in domBoFields)
                record += (movie.GetRegister("domestic").TryGetValue(field.Substring(field.IndexOf('.') + 1), out float val) ? val.ToString(CultureInfo.InvariantCulture) : "") + ",";

            foreach (string field in itlBoFields)
                record += (movie.GetRegister("international").TryGetValue(field.Substring(field.IndexOf('.') + 1), out float val) ? val.ToString(CultureInfo.InvariantCulture) : "") + ",";

            foreach (string field in prestigeFields)
                record += (movie.GetRegister("prestige").TryGetValue(field.Substring(field.IndexOf('.') + 1), out float val) ? val.ToString(CultureInfo.InvariantCulture) : "") + ",";

            writer.WriteLine(record);
        }

        /// <summary>
        /// Builds one movie up to the given state; with batchMode the ProductionRules stage starts
        /// and ForceChainComplete calls are skipped, but StartRelease still runs when state is
        /// Release.
        /// </summary>
        public static PlayerMovie Generate(Profile profile, States state, bool batchMode)
        {
            //Get date
            Date creationDate = profile.creationDate != Date.MinValue ? profile.creationDate :
                new Date(SelectVal(profile.creationYear, 1970, 2020), 1, 1, 1, 0);

            //Start PreProd
            var movie = new PlayerMovie(creationDate, "gen-" + movieId++.ToString("00000"));

            PreProdStep(movie, profile);

            ProductionRules.InitializeNewMovie(movie, creationDate);

            if (!batchMode)
                ProductionRules.StartPreProd(movie);

            //Check state
            if (state == States.PreProd)
                return movie;

            // Completes the movie's current task chain before the next stage's values are set.
            if (!batchMode)
                TaskSvc.ForceChainComplete(movie);

            //Start Planning
            PlanningStep(movie, profile);

            if (!batchMode)
                ProductionRules.StartProduction(movie);

            //Check state
            if (state == States.Planning)
                return movie;

            if (!batchMode)
                TaskSvc.ForceChainComplete(movie);
            
            //Start Distribution
            //Override time
            Game.batchDateOverride = creationDate;
            DistributionStep(movie, profile);
            Game.batchDateOverride = Date.MinValue;
            
            if (!batchMode)
                ProductionRules.StartDistribution(movie, null);

            //Check state
            if (state == States.Distrib)
                return movie;

            if (!batchMode)
                TaskSvc.ForceChainComplete(movie);

            //Start Marketing
            MarketingStep(movie, profile);

            if (!batchMode)
            {
                ProductionRules.Start3rdPartyPromotion(movie);
                ProductionRules.StartSelfPromotion(movie);
            }

            //Check state
            if (state == States.Marketing)
                return movie;

            if (!batchMode)
                TaskSvc.ForceChainComplete(movie);

            //Start Release
            ProductionRules.StartRelease(movie);

            return movie;
        }

        private static void PreProdStep(PlayerMovie movie, Profile profile)
        {
            //Get date
            Date creationDate = movie.creationDate;

            // Title uses a random number from 0 to 999999, zero-padded, e.g. 42 gives Generated -
            // 000042.
            int rndTitle = UnityEngine.Random.Range(0, 1000000);
            movie.title = string.Format("Generated - {0:000000}", rndTitle);

            //Select dataset values. Categories
            movie.theme          = SelectKey(profile.theme,   DB.themes.keys,   creationDate);
            // Categories are chosen from data keys; genre02 is passed genre01 as the excluded key.
            movie.genre01        = SelectKey(profile.genre01, DB.genres.keys,   creationDate);
            movie.genre02        = SelectKey(profile.genre02, DB.genres.keys,   creationDate, movie.genre01);
            movie.rating         = SelectKey(profile.rating,  DB.ratings.keys,  creationDate);
            movie.size           = SelectKey(profile.size,    DB.sizes.keys,    creationDate);

            //Select dataset values. Talent
            movie.directorId     = SelectKey(profile.director, DB.directors, creationDate, TalentFilter);
            // Talent uses popularity ranges; the supporting actor is passed the lead actor's id as
            // the excluded key.
            movie.actorLeadId    = SelectKey(profile.actor01,  DB.actors,    creationDate, TalentFilter);
            movie.actorSuppId    = SelectKey(profile.actor02,  DB.actors,    creationDate, TalentFilter, movie.actorLeadId);
        }

        private static void PlanningStep(PlayerMovie movie, Profile profile)
        {
            //Randomize planning values
            RandomizePlanningValues(movie, 10, 70, PlanningTypes.Writing, PlanningTypes.Costume, PlanningTypes.SetDesign);
            RandomizePlanningValues(movie, 10, 70, PlanningTypes.SpecialEffect, PlanningTypes.Sound, PlanningTypes.Editing);
        }

        private static readonly List<PlanningTypes> candidates = new ();
        private static int movieId;

        /// <summary>
        /// Sets every type to baseVal, then spends points in steps of 5 on random candidates; 70
        /// points is 14 steps, so a group's total rises from 30 to 100. A type that reaches 100
        /// stops receiving points. Points that are not a multiple of 5 round up, e.g. 72 spends 75.
        /// </summary>
        private static void RandomizePlanningValues(PlayerMovie movie, int baseVal, int points, params PlanningTypes[] types)
        {
            candidates.Clear();
            candidates.AddRange(types);
            foreach (var type in types)
                movie.planning[type] = baseVal;

            while (points > 0)
            {
                var idx = UnityEngine.Random.Range(0, candidates.Count);
                movie.planning[candidates[idx]] += 5;

                points -= 5;

                if (movie.planning[candidates[idx]] >= 100)
                    candidates.RemoveAt(idx);
            }
        }

        /// <summary>
        /// Opens both markets, prepares marketing data and targets, then picks a distributor offer
        /// that sets the release date.
        /// </summary>
        private static void DistributionStep(PlayerMovie movie, Profile profile)
        {
            movie.markets.ForceFill(new[] { "domestic", "international" });
            MarketingSvc.I.InitializeData(movie);
            MarketingSvc.I.ComputeTargets(movie);
            SetDistributorChoiceData(movie, profile, true);
        }

        private static void MarketingStep(PlayerMovie movie, Profile profile)
        {
            // Stores each market's third-party reach in that market's register under market-reach.
            foreach (string market in movie.markets)
                movie.GetRegister(market)["market-reach"] = MarketingSvc.I.Compute3rdPartyReach(movie, market);
        }

        /// <summary>
        /// Generates offers, picks one at random and copies its fee and date; with
        /// useRealReleaseDate false the current game time is used instead, and DistributionStep
        /// passes true.
        /// </summary>
        private static void SetDistributorChoiceData(PlayerMovie movie, Profile profile, bool useRealReleaseDate)
        {
            //Create some valid offers
            DistribSvc.I.GenerateOffers(movie, 22);

            var offer = movie.distributionOffers.Random();

            movie.distributionFeeRatio = offer.fee;
            movie.releaseDate = useRealReleaseDate ? offer.at :  Game.time.current;
        }

        private delegate IEnumerable<string> RangeFilter(JsonNode from, Vector2Int criteria);

        /// <summary>
        /// A set field returns value(); an unset Any field returns any(); an unset All field
        /// follows def. The none result is null for keys and -1 for SelectVal.
        /// </summary>
        private static TF Categorize<TV, TE, TF>(OptField<TV, TE> field, TF none, Func<TF> any, Func<TF> value) where TE : Enum
        {
            if (field.isSet)
                return value();

            if (typeof(TE) == typeof(Any))
                return any();

            if (typeof(TE) == typeof(All))
            {
                switch ((All)(object)field.def)
                {
                    case All.Any: return any();
                    case All.None: return none;
                    case All.AnyOrNone: return UnityEngine.Random.value > 0.5f ? none : any();
                }
            }

            return default;
        }

        /// <summary>
        /// Range units are steps of 20 popularity, inclusive: 1..4 keeps talent with domPopularity
        /// from 20 to 80.
        /// </summary>
        private static IEnumerable<string> TalentFilter(JsonNode source, Vector2Int field)
        {
            return source.keys.Where(t => ((Talent)source[t]).domPopularity >= field.x * 20 && ((Talent)source[t]).domPopularity <= field.y * 20);
        }

        /// <summary>
        /// Keeps ids whose item has an entry named by the year, e.g. the key 1985 for a 1985 date.
        /// </summary>
        private static IEnumerable<string> At(this JsonNode dataSource, Date at)
        {
            return dataSource.keys.Where(id =>
            {
                var item = dataSource[id];
                return item.Contains(at.Year.ToString());
            });
        }

        /// <summary>
        /// Set: random key passing the range filter. Unset pick: random key available in the
        /// creation year, with no range filter; excluded is passed to Random in both.
        /// </summary>
        private static string SelectKey<TE>(OptRange<TE> field, JsonNode from, Date at, RangeFilter filter, string excluded = null) where TE : Enum
        {
            return Categorize(field, null, () => from.At(at).Random(excluded), () => filter(from, field.value).Random(excluded));
        }

        /// <summary>
        /// Set: the fixed id as given. Unset pick: random key from the list.
        /// </summary>
        private static string SelectKey<TE>(OptId<TE> field, IEnumerable<string> from, Date at, string excluded = null) where TE : Enum
        {
            return Categorize(field, null, () => from.Random(excluded), () => field.value);
        }

        /// <summary>
        /// Random.Range for ints excludes its maximum, so +1 makes both caps inclusive, e.g.
        /// 1970..2020 can yield 2020.
        /// </summary>
        private static int SelectVal<TE>(OptRange<TE> field, int minCap, int maxCap) where TE : Enum
        {
            return Categorize(field, -1, () => UnityEngine.Random.Range(minCap, maxCap + 1),
                () => UnityEngine.Random.Range(field.value.x, field.value.y + 1));
        }
    }
}
