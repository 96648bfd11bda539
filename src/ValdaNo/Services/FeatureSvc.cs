/*
 * Answers questions about movie features held in the DB.features JSON tree. It covers lookup by
 * id, grouping into sets and categories, availability through research requirements, and per-movie
 * validity, pool use, target scores and complexity totals. Awake sets the singleton and registers
 * with the game-state bus, so a DATA_RESET message rebuilds the set grouping. IsValidFor, the
 * planning-requirement test, is the shared check under the set, category and total complexity sums
 * and the invalid-feature checks. Every per-movie query reads the movie through Game.studio.Movie,
 * so results follow its current planning, scores and feature list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using ValdaNo.Data;
using ValdaNo.Research;
using ValdaNo.Localization;

using ValdaNo.Messaging;

namespace ValdaNo.Services
{
    public class FeatureSvc : MonoBehaviour, ILocalizationScope, IIconsScope, IMessageSubscriber<Messages>
    {
        // General
        public const string NAME_KEY = "name-key";
        public const string ICON_KEY = "icon-key";
        public const string SET_ID = "set-id";
        public const string SORT_PRIORITY = "sort-priority";
        public const string COST = "cost";
        public const string COMPLEXITY = "complexity";
        public const string TECH_REQS = "tech-reqs";
        public const string SCORE_REQS = "score-reqs";
        public const string PLANNING_REQS = "planning-reqs";
        public const string RATING_AFFINITY = "rating-affinity";
        public const string THEME_AFFINITY = "theme-affinity";

        // Set-only
        public const string SET_CATEGORY = "category";
        public const string SET_EXCLUSIVE = "exclusive";

        // Tooltips
        public const string TT_HEADER_KEY = "tooltip-header-key";
        public const string TT_CONTENT_KEY = "tooltip-content-key";

        /// <summary>
        /// Groups the feature "records" by their set-id value. GetSets enumerates it for set ids,
        /// and HasInvalidFeature indexes it by set id to get that set's feature ids.
        /// </summary>
        public GroupBy bySets { get; } = new GroupBy(() => DB.features["records"], SET_ID);

        // Singleton
        public static FeatureSvc I { get; private set; }

        private static JsonNode root { get => DB.features; }
        /// <summary>
        /// Casts the node stored under the id at the root of the feature data to Feature.
        /// </summary>
        public Feature this[string id] { get => (Feature)root[id]; }

        /// <summary>
        /// Scopes that use this service get their localization prefix from the data's "loc-prefix"
        /// entry.
        /// </summary>
        string ILocalizationScope.prefix => (string)root["loc-prefix"];
        /// <summary>
        /// IconsSvc.BuildKey prepends this "icon-prefix" value and a dot to icon keys looked up
        /// with this service as scope.
        /// </summary>
        string IIconsScope.prefix => (string)root["icon-prefix"];

        void Awake()
        {
            I = this;
            // Registration is what lets Process receive bus messages, so GameStateBus.I must
            // already exist when this Awake runs.
            GameStateBus.I.Register(this);
        }

        public IEnumerable<string> GetSets(string category)
        {
            return bySets.Where(id => ((FeatureSet)root["sets"][id]).category == category);
        }

        public FeatureSet GetSet(string id)
        {
            return (FeatureSet)root["sets"][id];
        }
        public bool IsAvailable(string id)
        {
            // Availability depends only on the feature's tech requirements, checked with a null
            // scope.
            return TechSvc.I.CheckReqs(this[id].techReqs, null);
        }

        public bool IsSetAvailable(string id)
        {
            var setData = GetSet(id);
             return TechSvc.I.CheckReqs(setData.techReqs, null);
        }

        /// <summary>
        /// Every planning requirement must be met, meaning movie.planning[key] is at least the
        /// required value. With a requirement of 3 and planning of 2.5 the result is false. A
        /// feature with no planning requirements is valid.
        /// </summary>
        public bool IsValidFor(string featureId, string movieId)
        {
            var feature = this[featureId];
            var movie = Game.studio.Movie(movieId);
            var valid = true;

            foreach(var key in feature.planningReqs.keys)
            {
                valid &= movie.planning[key] >= (float)feature.planningReqs[key];
            }

            return valid;
        }

        public bool HasInvalidFeature(string setId, string movieId)
        {
            var movie = Game.studio.Movie(movieId);
            var invalid = false;

            // Only the set's features that the movie has actually picked are checked, so a set
            // with none of them picked gives false.
            foreach(var feature in bySets[setId].Where(id => movie.featureIds.Contains(id)))
            {
                invalid |= !IsValidFor(feature, movieId);
            }

            return invalid;
        }

        public bool HasInvalidSet(string categoryId, string movieId)
        {
            var invalid = false;

            // Walks the keys of "sets" directly rather than bySets, keeping each set whose
            // category matches.
            foreach(var set in root["sets"].keys.Where(id => GetSet(id).category == categoryId))
            {
                invalid |= HasInvalidFeature(set, movieId);
            }

            return invalid;
        }

        public void Process(Messages message)
        {
            // Any other message is ignored.
            if(message == Messages.DATA_RESET)
            {
                bySets.Rebuild();
            }
        }

        public int GetPoolSize(string movieId)
        {
            // Pool size is the base from data plus the movie's "features-pool-size" mod; a base of
            // 6 and a mod of 2 give 8.
            return (int)root["feature-pool-base"] + (int)Game.studio.Movie(movieId).mods["features-pool-size"];
        }

        public int GetPoolUse(string movieId, string categoryId)
        {
            // Counts every picked feature whose set is in the category, valid or not.
            return Game.studio.Movie(movieId).featureIds.Count(id => GetSet(this[id].setId).category == categoryId);
        }

        public float ComputeTargetScore(string featureId, string scoreId, string movieId)
        {
            var baseReq = (float)this[featureId].scoreReqs[scoreId];
            var feature = this[featureId];
            var movie = Game.studio.Movie(movieId);
            var offsets = root["score-req-offsets"];

            // The base score requirement is raised by offsets looked up through the rating and
            // theme affinities, then clamped to 0.5–9.5. Each affinity maps the movie's rating or
            // theme to an index into "score-req-offsets". A null affinity adds 0. For example, a
            // base of 7 with offsets 2 and 1 gives 10, which is clamped to 9.5.
            return Mathf.Clamp(baseReq +
                               (feature.ratingAffinity.isNull ? 0 : (int)offsets[(int)feature.ratingAffinity[movie.rating]]) + 
                               (feature.themeAffinity.isNull  ? 0 : (int)offsets[(int)feature.themeAffinity[movie.theme]]), 0.5f, 9.5f);
        }

        public int ComputeValidSetCount(string setId, string movieId)
        {
            // Same filter as ComputeSetCount, but only features passing IsValidFor are counted.
            return Game.studio.Movie(movieId).featureIds.Where(id => this[id].setId == setId).Count(id => IsValidFor(id, movieId));
        }

        public int ComputeSetCount(string setId, string movieId)
        {
            return Game.studio.Movie(movieId).featureIds.Count(id => this[id].setId == setId);
        }

        public int ComputeTargetComplexity(string movieId)
        {
            var movie = Game.studio.Movie(movieId);
            // The target comes from "complexity-req" indexed by the movie's size.
            return (int)root["complexity-req"][movie.size];
        }

        public int ComputeSetComplexity(string setId, string movieId)
        {
            // Sums the complexity of the set's picked features that pass IsValidFor; invalid
            // features add nothing.
            return Game.studio.Movie(movieId).featureIds
                              .Where(id => this[id].setId == setId)
                              .Where(id => IsValidFor(id, movieId))
                              .Sum(id => this[id].complexity);
        }

        public int ComputeCategoryComplexity(string categoryId, string movieId)
        {
            return Game.studio.Movie(movieId).featureIds
                              .Where(id => GetSet(this[id].setId).category == categoryId)
                              .Where(id => IsValidFor(id, movieId))
                              .Sum(id => this[id].complexity);
        }

        public int ComputeTotalComplexity(string movieId)
        {
            return Game.studio.Movie(movieId).featureIds.Where(id => IsValidFor(id, movieId)).Sum(id => this[id].complexity);
        }

        /// <summary>
        /// Uses a different test from IsValidFor: a feature counts only if the movie meets every
        /// score requirement, computed through ComputeTargetScore.
        /// </summary>
        public int ComputeDeltaComplexity(string movieId)
        {
            var movie = Game.studio.Movie(movieId);
            int delta = 0;

            foreach(var feature in movie.featureIds)
            {
                var data = this[feature];
                bool valid = true;

                foreach(var score in data.scoreReqs.keys)
                {
                    var targetScore = ComputeTargetScore(feature, score, movieId);
                    // Only "audience" compares against the audience score; any other score key
                    // compares against the critics score.
                    var movieScore = score == "audience" ? movie.audienceScore : movie.criticsScore;

                    valid &= movieScore >= targetScore;
                }

                delta += valid ? data.complexity : 0; 
            }

            // A negative result means the counted complexity falls short of the size target.
            // Counted features of 3 and 4 against a target of 10 give -3.
            return delta - ComputeTargetComplexity(movieId);
        }

        public float GetCost(string featureId, string movieSize)
        {
            // Cost is read per movie size from the feature's cost table.
            return (float)this[featureId].cost[movieSize];
        }
    }
}
