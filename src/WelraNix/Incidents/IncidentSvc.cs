/*
 * Owns the QuestEngine that runs incidents and exposes itself through the static I. Awake must run
 * before any other member is used. StartIncident builds a context and asks the engine to create a
 * quest. The builder callback then registers that quest in the studio's incidents table. When the
 * engine reports a running stage, top-level stages open a decision or report screen in the UI. The
 * service also subscribes to the game state bus and rebuilds its incident pools when data is
 * reset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using WelraNix.Incidents;
using WelraNix.Quests;
using UnityEngine;
using ValdaNo;
using ValdaNo.Data;
using ValdaNo.Messaging;
using ValdaNo.Gameplay;
using ValdaNo.UI;

namespace WelraNix.Incidents
	{
	public class IncidentSvc : MonoBehaviour, IMessageSubscriber<Messages>
		{
		public const string VAR_START = "#start";
		public const string DELAY = "#delay"; // Override delay, value between 0...1

		public const string TYPE_STUDIO = "studio";
		public const string TYPE_MOVIE = "movie";
		public const string TYPE_HISTORY = "history";

		
		public static IncidentSvc I { get; private set; }
		public QuestEngine   engine { get; private set; }

		private readonly Dictionary<string, string> contextBuffer = new();

		private readonly List<Stage> buffer = new();

		/// <summary>
		/// Looks up an incident template by id in DB.incidents.
		/// </summary>
		private JsonNode this[string id] => DB.incidents[id];
		
		private void Awake()
			{
			I = this;
			GameStateBus.I.Register(this);
			this.engine = new QuestEngine()
				{
				builder = QuestBuilder
				};
			this.engine.onRunning += ProcessStage;
			}
		
		/// <summary>
		/// Every quest the engine builds is stored in the studio's incidents under its id.
		/// ProcessActiveIncidents and GetContextVal read it from there.
		/// </summary>
		private IQuest QuestBuilder(string id, string templateId)
			{
			Quest quest = new Quest(id, templateId);
			Game.studio.incidents.Add(quest.id, quest);
			return quest;
			}

		public IQuest StartIncident(string templateId, bool delayed = false, params (string key, string value)[] context)
			{
			// The counter is used and then incremented. For example, a value of 42 gives
			// "I00000042", and the next incident gets 43.
			string incidentId = "I" + Game.studio.questIdCounter++.ToString("00000000");
			contextBuffer.Clear();
			// Caller entries go through Dictionary.Add, so a key repeated within the context
			// throws. The shared buffer is cleared first, so entries never carry over from an
			// earlier call.
			context?.ForEach(t => contextBuffer.Add(t.key, t.value));
			// A delayed incident gets a random delay value from 0 to 1, and an immediate one gets
			// "0". The third argument to Create is the inverse of delayed.
			contextBuffer.ForceAdd(DELAY, delayed ? UnityEngine.Random.value.ToString(CultureInfo.InvariantCulture) : "0");
			contextBuffer.ForceAdd(VAR_START, GameTimeSvc.I.current.ToString(DateFormat.Iso));
			
			return engine.Create(incidentId, templateId, !delayed, contextBuffer);
			}

		/// <summary>
		/// Same steps as the tuple overload, fed from a dictionary. A null context adds only the
		/// delay and start entries.
		/// </summary>
		public IQuest StartIncident(string templateId, bool delayed = false,
																IDictionary<string, string> context = null)
			{
			string incidentId = "I" + Game.studio.questIdCounter++.ToString("00000000");
			contextBuffer.Clear();
			context?.ForEach(t => contextBuffer.Add(t.Key, t.Value));
			contextBuffer.ForceAdd(DELAY, delayed ? UnityEngine.Random.value.ToString(CultureInfo.InvariantCulture) : "0");
			contextBuffer.ForceAdd(VAR_START, GameTimeSvc.I.current.ToString(DateFormat.Iso));
			
			return engine.Create(incidentId, templateId, !delayed, contextBuffer);
			}
		
		public void ProcessActiveIncidents()
			{
			// Iterating a snapshot of the keys lets incidents be added or removed while each one
			// is processed without breaking the enumeration.
			foreach (string key in new List<string>(Game.studio.incidents.Keys))
				{
				engine.Process(Game.studio.incidents[key]);
				}
			}

		private void ProcessStage(Stage stage)
			{
			// Only top-level stages open a screen. Nested stages are ignored here.
			if(stage.depth != 0) return;
			buffer.Clear();
			engine.GetChildStages(stage, buffer);
			// A stage with child stages offers choices and opens the decision screen. A stage
			// without children opens the report screen.
			if(buffer.Count > 0)
				{
				// Open Decision Screen
				InGameUiManager.I.OpenIncidentDecision(stage);

				}
			else
				{
				// Open Info Screen
				InGameUiManager.I.OpenIncidentReport(stage);
				}	
			}

		public bool Evaluate(string templateId, string tag, params (string key, string value)[] context)
			{
			return engine.Evaluate(this[templateId], tag, true, context);
			}
			
		
		public void ResolveIncident(IQuest quest, string choiceId)
			{
			// Success is set twice, first with the chosen id and then with a null id, in that
			// order.
			engine.SetState(quest, QuestStates.SUCCESS, choiceId);
			engine.SetState(quest, QuestStates.SUCCESS, null);						
			}

		
		public PlayerMovie GetMovieTarget(IQuest incident)
			{
			// Reads the "#movie" context value. A missing or empty value gives null instead of a
			// movie lookup.
			string movieID = GetContextVal(incident.id, "#movie");
			return !movieID.IsFilled() ? null : Game.studio.Movie(movieID);
			}


		
		private string GetContextVal(string incidentID, string key)
			{
			if(!Game.studio.incidents.TryGetValue(incidentID, out var incident)) return null;
			// Returns null when the incident is not in the studio's table or the key is absent.
			return QuestUtils.Get(incident, key, (string)null);
			}
		
		public string GetTitleKey(IQuest incident)
			{
			// Falls back to "UNSET" when the template has no title key. The desc and image getters
			// below do the same.
			return incident.template.Get("title-key", "UNSET");
			}

		public string GetDescKey(IQuest incident)
			{
			return incident.template.Get("desc-key", "UNSET");
			}
		
		public string GetImageKey(IQuest incident)
			{
			return incident.template.Get("image-key", "UNSET");
			}
		
		public void Process(Messages message)
			{
			// Other messages are ignored.
			if(message == Messages.DATA_RESET) pools.Rebuild();
			}
		
		/// <summary>
		/// The records are passed as a delegate, so the DB.incidents lookup is deferred until
		/// GroupBy invokes it rather than fixed at construction.
		/// </summary>
		public GroupBy pools { get; } = new (() => DB.incidents["records"], "pool");	
		}
	}
