namespace ValdaNo.Gameplay {

	public interface IStatusEffect {
		void Start(float value);
		void Stop(float value);
	}

	public static class QuestConstants {

		// NOTE: Titles, description wrappers and separator are NOT localization keys, but I intentionally left a dot in them so it
		// doesn't create any conflict or issue with the localization of actions/rules
		
		public const string TT_REWARD_WRAPPER_REQ = "TT.Quests.RewardDescReq";
		/// <summary>
		/// Rewards and penalties each have a Req and an Opt wrapper; adding a variant for one side
		/// leaves the other unmatched.
		/// </summary>
		public const string TT_REWARD_WRAPPER_OPT = "TT.Quests.RewardDescOpt";
		public const string TT_PENALTY_WRAPPER_REQ = "TT.Quests.PenaltyDescReq";
		public const string TT_PENALTY_WRAPPER_OPT = "TT.Quests.PenaltyDescOpt";
		public const string TT_SUCCESS = "TT.Quests.Success";
		public const string TT_FAILURE = "TT.Quests.Failure";
		public const string TT_DURATION = "TT.Quests.Duration";
		/// <summary>
		/// Ends with a dot, so appending an action name gives a key like "TT.Quests.Action.X".
		/// </summary>
		public const string TT_ACTION_PREFIX = "TT.Quests.Action.";

		public const string OBJECTIVE_WRAPPER_NO_COUNT = "Quests.Objective.Wrapper.NoCount";
		public const string OBJECTIVE_WRAPPER_COUNT = "Quests.Objective.Wrapper.Count";

		/// <summary>
		/// These tokens start with '#', unlike the dotted keys above, so they cannot collide with
		/// them.
		/// </summary>
		public const string MOVIE = "#movie";
		public const string STAFF = "#staff";
		public const string DELAY = "#delay";
		public const string TECH = "#tech";
	}

}
