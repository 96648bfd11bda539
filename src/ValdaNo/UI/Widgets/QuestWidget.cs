/*
 * Displays one quest: its description, a penalty marker, a countdown in whole months, and
 * objective rows split into required and optional containers. It also plays success or failure
 * timelines on a shared director, and acts as a tooltip source. `Set` reads the quest template and
 * caches the deadline, which `Update` and `GetContent` then read, so it should run before either
 * of them. The tooltip lists the success and failure action branches that the quest engine
 * collects from the template. Each line is worded as required or optional, based on its tracker.
 */
using System.Collections.Generic;
using System.Linq;
using WelraNix.Quests;
using FuseBox;
using ValdaNo.Data;
using ValdaNo.Gameplay;
using ValdaNo.Localization;
using ValdaNo.UI.Tooltips;
using UnityEngine;
using UnityEngine.Playables;

namespace ValdaNo.UI
{
	public class QuestWidget : MonoBehaviour, ITooltipSource
	{
		public GuiPanel guiPanel;

		public LocTextWidget description;
		public RawIconWidgetOLD penaltyIcon;
		public RawTextWidget timeout;

		[Space]
		public RectTransform objectives;
		public RectTransform optionalsHeader;
		public RectTransform optionals;

		[Space]
		public PlayableDirector feedbackDirector;
		public PlayableAsset success;
		public PlayableAsset failure;

		JsonNode node;
		IQuest quest;

		Date timeoutBy;
		bool hasOptionals;

		public void OnEnable()
		{
			feedbackDirector.Stop();
			feedbackDirector.playableAsset = null;
		}

		public void OnDisable()
		{
			// Only a feedback timeline that was assigned gets finished. The director jumps to time
			// 1 and evaluates, so the clip's end state is applied before the asset is cleared.
			if( feedbackDirector.playableAsset == null ) return;

			feedbackDirector.time = 1;
			feedbackDirector.Evaluate();
			feedbackDirector.Stop();
			feedbackDirector.playableAsset = null;
		}

		public void Set( IQuest quest )
		{
			this.quest = quest;
			node = quest.template;

			description?.Set( (string)node["desc-key"] );

			timeoutBy = GetTimeout();
			penaltyIcon?.gameObject.SetActive( HasPenalty() );
		}

		public void ShowSuccess()
		{
			feedbackDirector.playableAsset = success;
			feedbackDirector.Play();
		}

		public void ShowFailure()
		{
			feedbackDirector.playableAsset = failure;
			feedbackDirector.Play();
		}

		/// <summary>
		/// Scans the failure branches whose `if` equals the time key and returns from the first one
		/// that has a deadline. A `duration` is added to the quest's start date, while `before` is
		/// taken as an absolute date. Branches with neither key are skipped. `Date.MinValue` means
		/// no deadline, and every reader checks for it.
		/// </summary>
		Date GetTimeout()
		{
			if( !node.Contains( LK.failure ) ) return Date.MinValue;

			foreach( var branch in node[LK.failure].Where( c => c.Contains( LK.@if ) && (string)c[LK.@if] == LK.time ) )
			{
				if( branch.Contains( LK.duration ) )
				{
					return Date.ParseIso( quest.Get( "#start" ) ) + Duration.Parse( branch[LK.duration] );
				}
				else if( branch.Contains( LK.before ) )
				{
					return Date.Parse( branch[LK.before] );
				}
			}

			return Date.MinValue;
		}

		bool HasPenalty()
		{
			// A penalty exists when any failure branch carries a `do` entry.
			return node.Contains( LK.failure ) && node[LK.failure].Any( c => c.Contains( LK.@do ) );
		}

		public QuestObjectiveWidget AddObjective( IQuest quest, string path, QuestObjectiveWidget prefab )
		{
			var template = QuestSvc.I.engine.GetTemplate( quest, path );
			this.quest = quest;    // In case AddObjective is called before Set.

			// Objectives without an optional flag count as required. Once any optional objective
			// is added, `hasOptionals` stays true, so the optionals header stays visible for all
			// later additions.
			var isOptional = template.Get( LK.optional, false );
			hasOptionals |= isOptional;
			var widget = Instantiate( prefab, isOptional ? optionals : objectives );
			optionalsHeader?.gameObject.SetActive( hasOptionals );

			widget.Set( template, quest.states[path] );

			var progress = QuestSvc.I.engine.GetProgress( quest, path ).Item2;
			// Progress is pushed only when positive, with 0 as the starting value, so objectives
			// that have made no progress keep their default display.
			if( progress > 0 ) widget.SetProgress( 0, progress );

			return widget;
		}

		void Update()
		{
			// The int cast truncates toward zero, so 2.7 months shows as "2". With no deadline,
			// null is passed to the text widget.
			timeout?.Set( timeoutBy != Date.MinValue ? ((int)( timeoutBy - Game.time.current ).TotalMonths).ToString() : null );
		}

		#region ITooltipSource

		public bool isActive => true;
		readonly List<JsonNode> buffer = new();
		readonly List<(JsonNode tracker, JsonNode node)> buffer02 = new();

		public string GetHeader()
		{
			return null;
		}

		/// <summary> Builds tooltip content by iterating quest state tree and showing all nested conditions. </summary>
		public string GetContent()
		{
			var content = "";

			//Deadline is specified in integer months.
			if( timeoutBy != Date.MinValue )
			{
				var dur = timeoutBy - Game.time.current;
				var mo = Mathf.FloorToInt( dur.TotalMonths );
				// Leftover days are rebuilt from the duration's week and day parts. For example,
				// Week 1 and Day 3 give DaysPerWeek + 3.
				var daysSinceLastMonth = dur.Week * Date.DaysPerWeek + dur.Day;

				content += LocSvc.I.Get( "TT.Quests.Duration", null, null, mo, daysSinceLastMonth ) + "\n\n";
			}

			//Then we iterate conditions.
			content += BuildStateTooltip( LK.success, "TT.Quests.Success", "TT.Quests.RewardDescReq", "TT.Quests.RewardDescOpt" );
			content += BuildStateTooltip( LK.failure, "TT.Quests.Failure", "TT.Quests.PenaltyDescReq", "TT.Quests.PenaltyDescOpt" );

			return content;
		}

		/// <summary> Builds tooltip content by iterating quest state tree and showing all nested conditions. </summary>
		string BuildStateTooltip( string stateKey, string headerKey, string reqKey, string optKey )
		{
			string content = "";

			// The shared buffer is cleared so that entries from the previous branch, success or
			// failure, do not carry over.
			buffer02.Clear();
			QuestSvc.I.engine.CollateStates( node, stateKey, buffer02, StateDefs.ACTION );

			//No penalties? Show nothing, not even headers.
			if( buffer02.Count == 0 ) return "";

			content += LocSvc.I.Get( headerKey ) + "\n";

			foreach( var (tracker, action) in buffer02 )
			{
				//Need to iterate all encapsulators to build statement.
				var tt = QuestSvc.I.engine.BuildTooltip( quest, action );
				string lineKey = tracker.Get( LK.optional, false ) ? optKey : reqKey; //Optional?
				// Actions whose tooltip comes back null are skipped, but the header is still
				// emitted for them.
				if( tt != null ) content += LocSvc.I.Get( lineKey, null, null, tt ) + "\n";
			}

			return content;
		}

		#endregion
	}
}
