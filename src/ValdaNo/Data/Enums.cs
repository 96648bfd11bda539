/*
 * Declares small data enums, a serializable record of two keys with previous and current Vector2
 * values, and Mods, a static class of string keys. Some Mods keys are complete, while the PREFIX_
 * ones end in a hyphen and need a suffix to form a key.
 */
using UnityEngine;
using System;

namespace ValdaNo.Data {
	/// <summary>
	/// Comma takes its value from the character itself and Tab uses code 9, the tab character, so
	/// casting a member to char gives the delimiter.
	/// </summary>
	public enum CsvDelimiter { Comma = (int)',', Tab = 9 }
	public enum FranchiseStates { VALID, LOST, SOLD }
	public enum InsightTypes { Undefined, GenreVsGenre, RatingVsGenre, ThemeVsGenre, PlanningVsGenre, EventVsGenre }
	public enum LossCauses { AUDIENCE, CRITICS, PERIOD }
	public enum Gender { MALE, FEMALE }
	public enum JsonTypes { NULL, ARRAY, DICT, LITERAL }
	/// <summary>
	/// Unknown comes after Excellent, so it has the highest value and sorts above every real level
	/// when ordered by value.
	/// </summary>
	public enum AffinityLevels { Bad, Neutral, Good, Excellent, Unknown }

	/// <summary>
	/// Serializable so Unity can serialize it; keyA and keyB name a pair, and each record holds a
	/// previous and a current Vector2.
	/// </summary>
	[Serializable] public struct InsightRecord {
		public string keyA;
		public string keyB;
		public Vector2 previous;
		public Vector2 current;
	}

	public static class Mods {
        public const string RESIDUALS_TV = "residuals-tv";
        public const string RESIDUALS_HV = "residuals-hv";

        public const string PREFIX_TASK_DURATION_BY_ID = "task-duration-by-id-";
        public const string PREFIX_TASK_DURATION_BY_TYPE = "task-duration-by-type-";
        public const string PREFIX_TASK_COST_BY_ID = "task-cost-by-id-";
		public const string PREFIX_TASK_COST_BY_TYPE = "task-cost-by-type-";
		public const string PREFIX_TAG_CHANCE = "tag-chance-";
		public const string PREFIX_TAG_REVENUE = "tag-revenue-";

		public const string HE_BASE_REVENUE = "he-base-revenue";

        public const string PROD_COST = "prod-cost";
        public const string FEATURES_POOL_SIZE = "features-pool-size";

        public const string TALENT_CAP_MOD = "talent-cap-mod";
        public const string TALENT_POOL_MOD = "talent-pool-mod";

        public const string CRITICS = "critics";
        public const string AUDIENCE = "audience";
        public const string BOX_OFFICE = "box-office";

        public const string DISTRIB_DEALS_POOL_SIZE = "distrib-deals-pool-size";
        public const string DISTRIB_DEALS_FEE = "distrib-deals-fee";
        public const string DISTRIB_DEALS_PRESTIGE = "distrib-deals-prestige";
        public const string DISTRIB_DEALS_SHINY_CHANCE = "distrib-deals-shiny-chance";

        public const string MARKETING_CAMPAIGN_COST = "marketing-campaign-cost";
        public const string MARKETING_CAMPAIGN_COVERAGE = "marketing-campaign-coverage";

        public const string THEMES_BREADTH = "themes-breadth";
        public const string PREFIX_THEMES_DEPTH = "themes-depth-";
		public const string GENRES_BREADTH = "genres-breadth";
		public const string PREFIX_GENRES_DEPTH = "genres-depth-";

        public const string OFFERS_POOL_SIZE = "offers-pool-size";
        /// <summary>
        /// The stored string includes "deal" although the constant name does not, so build lookups
        /// from the constant rather than from its name.
        /// </summary>
        public const string OFFERS_BREAKAGE_FEE = "offers-deal-breakage-fee";
        public const string OFFERS_SHINY_CHANCE = "offers-deal-shiny-chance";
    }
}
