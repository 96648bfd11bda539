/*
 * Exposes an award definition held in a JsonNode as typed read-only properties. Nothing is cached:
 * each property indexes the node by its key on every read and relies on JsonNode's implicit
 * conversions to Date, Duration, int, float and string. Lists and reward tables are returned as
 * raw nodes for the caller to walk.
 */
using WelraNix.Quests;
using ValdaNo;
using ValdaNo.Data;
using ValdaNo.Gameplay;
using UnityEngine;

namespace ValdaNo
	{
	public class Award
		{
		private JsonNode root;

		/// <summary>
		/// The wrapper keeps the node itself, so later reads see whatever the node holds at that
		/// time.
		/// </summary>
		public static implicit operator Award(JsonNode n) => new Award { root = n };

		public Date startDate => root["start-date"];

		public JsonNode eligibleSizes => root["eligible-sizes"];

		public JsonNode eligibleCriticsScore => root["eligible-critics-score"];

		public string nominationTitleKey => root["nomination-title-key"];

		public string nominationNotifDescKey => root["nomination-notif-desc-key"];

		public string nominationNotifIconKey => root["nomination-notif-icon-key"];

		public int nominationPrestigeReward => root["nomination-prestige-reward"];

		public JsonNode nominationModsRewards => root["nomination-mods-rewards"];

		public string ceremonyNotifDescKey => root["ceremony-notif-desc-key"];

		public string ceremonyNotifIconKey => root["ceremony-notif-icon-key"];

		public float ceremonyPrestigeReward => root["ceremony-prestige-reward"];

		public JsonNode ceremonyModsRewards => root["ceremony-mods-rewards"];

		/// <summary>
		/// The key is "nomination-date", but the value is read as a Duration, an offset rather than
		/// an absolute Date.
		/// </summary>
		public Duration nominationOffset => root["nomination-date"];

		public int nominationPeriodYears => root["nomination-period-years"];

		public Duration ceremonyDelay => root["ceremony-delay"];
		
		public int nominationPool => root["nomination-pool"];

		public int nominationCount => root["nomination-count"];

		public string cardBackImage => root["card-back-image"];

		public string smallIconImage => root["small-icon-image"];

		public string statueImage => root["statue-image"];

		public string statueVfxImage => root["statue-vfx-image"];
		}
	}
