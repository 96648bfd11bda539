/*
 * Tracks research progress: a tech is unlocked once its key, optionally scope-prefixed, is in the
 * studio's tech id set. A locked tech is unlockable only when four requirement checks all pass:
 * prerequisite techs, a date window, minimum prestige and minimum office level. Unlock records the
 * key, deducts its cost unless free and publishes a TECH_UNLOCK core-loop message. Imports can
 * generate records from the theme list, and groups are rebuilt on each data reset.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Messaging;
using ValdaNo.Services;

namespace ValdaNo.Research{
	public struct TimeResearchReq : IResearchReq {
		public JsonNode root;
		public Date after { get { return root["lock-after"]; } }
		public Date before { get { return root["lock-before"]; } }
		/// <summary>
		/// Open when the current date is on or before lock-after and on or after lock-before; a
		/// default Date leaves that side unbounded.
		/// </summary>
		public bool open { get { return ((after == default(Date)) || (GameTimeSvc.I.current <= after)) && ((before == default(Date)) || (GameTimeSvc.I.current >= before)); } }
	}
	public struct PrestigeResearchReq : IResearchReq {
		public JsonNode root;
		public float minLevel { get { return root["lock-min-prestige"]; } }
		public bool open { get { return Game.studio.prestige >= minLevel; } }
	}
	public struct OfficeResearchReq : IResearchReq {
		public JsonNode root;
		public int minSize { get { return root["lock-min-office"]; } }
		public bool open { get { return (int)OfficeSvc.I.current["level"] >= minSize; } }
	}
	public struct TechResearchReq : IResearchReq {
		public JsonNode root;
		public IEnumerable<string> techs { get { return root["lock-research"].keys; } }
		/// <summary>
		/// Needs every listed tech in the studio's set; an empty list is open.
		/// </summary>
		public bool open { get { return techs.All((r) => Game.studio.techIds.Contains(r)); } }
	}

	public class TechSvc : MonoBehaviour, ILocalizationScope, IIconsScope, ITechScope, IMessageSubscriber<Messages> {
		public static TechSvc I { get; private set; }
		public GroupBy groups { get; } = new GroupBy(() => root["records"], "group");

		#region const
		public const string COST = "cost";
		public const string LOC_KEY = "loc-key";
		public const string LOCK_RESEARCH = "lock-research";
		public const string LOCK_BEFORE = "lock-before";
		public const string LOCK_AFTER = "lock-after";
		public const string LOCK_MIN_PRESTIGE = "lock-min-prestige";
		public const string LOCK_MIN_OFFICE = "lock-min-office";
		public const string TECH_CAROUSEL_SIZE = "theme-carousel-size";
		public const string TECH_CAROUSEL_PICK = "theme-carousel-pick";
		public const string TECH_POSTFIX_DESC = "tech-postfix-desc";
		public const string TECH_POSTFIX_SHORT = "tech-postfix-short";
		#endregion

		#region IIconsScope.prefix
		string IIconsScope.prefix { get { return root["icon-prefix"]; } }
		#endregion
		#region ILocalizationScope.prefix
		string ILocalizationScope.prefix { get { return root["loc-prefix"]; } }
		#endregion
		#region ITechScope.prefix
		string ITechScope.prefix { get { return root["tech-prefix"]; } }
		#endregion

		private static JsonNode root { get { return DB.techs; } }
		public JsonNode this[string id] { get { return root[id]; } }

		private void Awake() {
			I = this;
			GameStateBus.I.Register(this);
		}

		public static void ExpandImports() {
			root["imports"].Parse<string, JsonNode>(ImportParser);
		}

		/// <summary>
		/// Only imports whose source is themes expand; others return false. Each theme key becomes
		/// a record named prefix plus the lowercased key, so "t-" and "Drama" give "t-drama", and
		/// each record copies the import's cost and group.
		/// </summary>
		private static (bool, string, JsonNode) ImportParser(JsonNode node) {
			IReadOnlyList<string> keys = null;
			if((string)node["source"] == "themes")
				keys = DB.themes.keys;
			if(keys == null)
				return (false, null, default(JsonNode));

			foreach(var rawKey in keys) {
				var key = (string)node["prefix"] + rawKey.ToLowerInvariant();
				var record = root["records"].Add(key);
				record.Add(COST, node[COST]);
				record.Add("group", node["group"]);
			}

			return (true, null, node);
		}

		/// <summary>
		/// An unlocked tech takes precedence; otherwise all four checks run, via the
		/// non-short-circuit &amp;, and all must be open for UNLOCKABLE.
		/// </summary>
		public TechStates GetState(string techId, ITechScope scope = null) {
			techId = BuildKey(scope, techId);
			var node = root[techId];
			if(Game.studio.techIds.Contains(techId))
				return TechStates.UNLOCKED;
			if(new TechResearchReq() { root = node }.open & new TimeResearchReq() { root = node }.open & new PrestigeResearchReq() { root = node }.open & new OfficeResearchReq() { root = node }.open)
				return TechStates.UNLOCKABLE;
			return TechStates.LOCKED;
		}

		/// <summary>
		/// True for an empty list, or when any one entry is unlocked, unlike the all-of rule of
		/// TechResearchReq.
		/// </summary>
		public bool CheckReqs(JsonNode reqs, ITechScope scope = null) {
			var result = reqs.Count == 0;
			foreach(var req in reqs)
				result |= IsUnlocked(req, scope);
			return result;
		}

		/// <summary>
		/// The key is built once here, and GetState gets no scope, so the key is not prefixed
		/// again.
		/// </summary>
		public bool CanUnlock(string techId, ITechScope scope = null) {
			techId = BuildKey(scope, techId);
			return I.GetState(techId) == TechStates.UNLOCKABLE && Game.studio.researchPoints >= (float)root[techId][COST];
		}

		/// <summary>
		/// An empty id counts as unlocked; otherwise the id must match an unlocked tech directly,
		/// or name a group with any unlocked member.
		/// </summary>
		public bool IsUnlocked(string techOrGroupId, ITechScope scope = null) {
			return (!techOrGroupId.IsFilled()) || (Game.studio.techIds.Contains(BuildKey(scope, techOrGroupId)) || (groups.HasGroup(techOrGroupId) && groups[techOrGroupId].Any((techId) => Game.studio.techIds.Contains(BuildKey(scope, techId)))));
		}

		/// <summary>
		/// Adds one entry per lock kind the record sets: a non-empty prerequisite list, either
		/// date, or a non-zero prestige or office minimum.
		/// </summary>
		public void GetLocks(string techId, List<IResearchReq> results, ITechScope scope = null) {
			results.Clear();
			techId = BuildKey(scope, techId);
			var node = DB.techs[techId];
			var reqResearch = node[LOCK_RESEARCH];
			if(reqResearch.Count > 0)
				results.Add(new TechResearchReq { root = node });
			var reqAfter = node[LOCK_AFTER];
			var reqBefore = node[LOCK_BEFORE];
			if(!reqAfter.isNull || !reqBefore.isNull)
				results.Add(new TimeResearchReq { root = node });
			if((int)node[LOCK_MIN_PRESTIGE] != 0)
				results.Add(new PrestigeResearchReq { root = node });
			if((int)node[LOCK_MIN_OFFICE] != 0)
				results.Add(new OfficeResearchReq { root = node });
		}

		public int GetCost(string techId, ITechScope scope = null) {
			var node = DB.techs[BuildKey(scope, techId)];
			return node[COST];
		}

		public int UnlockCount(IEnumerable<string> ids, ITechScope scope = null) {
			return ids.Count((id) => I.GetState(id, scope) == TechStates.UNLOCKED);
		}

		/// <summary>
		/// Returning early keeps a second unlock from spending points or publishing the message
		/// again.
		/// </summary>
		public void Unlock(string techId, ITechScope scope = null, bool free = false) {
			techId = BuildKey(scope, techId);
			if(Game.studio.techIds.Contains(techId))
				return;

			Game.studio.techIds.Add(techId);
			if(!free) Game.studio.researchPoints -= (float)DB.techs[techId][COST];
			CoreLoopBus.I.Publish(new CoreLoopMsg(CoreLoopEvents.TECH_UNLOCK, techId));
		}

		public void NewGameSetup(DifficultySetting difficulty) {
			I.UnlockRandom(difficulty.unlockedThemes, true, "themes");
		}

		/// <summary>
		/// Unlocks up to count shuffled unlockable techs, or all of them if fewer qualify; ids are
		/// passed without a scope, so they must already be full keys.
		/// </summary>
		public void UnlockRandom(int count = 1, bool free = false, params string[] scope) {
			var results = GetByScope(scope).Where((id) => GetState(id) == TechStates.UNLOCKABLE).ToList();
			results.Shuffle();
			for(var i = 0; i < Mathf.Min(count, results.Count); ++i)
				Unlock(results[i], null, free);
		}

		/// <summary>
		/// An empty scope yields every tech key. Group names expand to their members; other
		/// elements are yielded as they are, without a check.
		/// </summary>
		public IEnumerable<string> GetByScope(IEnumerable<string> scope) {
			if(!scope.Any())
				foreach(var tech in DB.techs.keys)
					yield return tech;
			foreach(var element in scope)
				if(groups.HasGroup(element))
					foreach(var techId in groups[element])
						yield return techId;
				else
					yield return element;
		}

		/// <summary>
		/// Joins the lowercased scope prefix and the non-empty elements with single hyphens,
		/// trimming their outer hyphens: prefix "Theme-" and element "-Drama" give "theme-drama".
		/// </summary>
		private static string BuildKey(ITechScope scope, params string[] elements) {
			var key = scope == null || scope.prefix == null ? "" : scope.prefix.ToLowerInvariant().Trim('-') + "-";
			foreach(var element in elements) {
				if(element.IsFilled()) {
					if(key != "" && !key.EndsWith("-"))
						key += "-";
					key += element.ToLowerInvariant().Trim('-');
				}
			}
			return key;
		}

		public void Process(Messages message) {
			if(message == Messages.DATA_RESET)
				groups.Rebuild();
		}
	}
}
