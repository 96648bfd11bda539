/*
 * Spawns incidents from three pools and keeps Game.studio.incidentsPen, a per-incident cooldown in
 * hours. Core loop messages drive it: each time update decays the cooldowns. Each day change tries
 * a studio incident once its timer has expired, then a historical one, then lets IncidentSvc
 * process active incidents. Each movie start rolls a size-based chance for a movie incident. A
 * pick must pass its valid condition and be absent from the pen, and it gets its cooldown just
 * before it starts.
 */
namespace WelraNix.Incidents
{
	using System.Collections.Generic;
	using System.Linq;

	using ValdaNo;
	using ValdaNo.Data;
	using ValdaNo.Gameplay;
	using ValdaNo.Messaging;
	using ValdaNo.Services;

	using UnityEngine;
	using System.Globalization;

	public class IncidentManager : MonoBehaviour, IMessageSubscriber<CoreLoopMsg>
	{

		#region Fields


		/// <summary>
		/// Reused list of pen keys; the loops go over it rather than the dictionary so values can
		/// change and entries be removed while iterating.
		/// </summary>
		private readonly List<string> idBuffers = new List<string>();

		#endregion

		#region Interface


		public static IncidentManager I { get; private set; } 
			
		private void Awake()
		{
			I = this;
		}

		#endregion


		public void NewGameSetup()
		{
			ResetTimer();
		}

		private void ResetTimer()
		{
			// The next studio incident falls at now plus the interval plus a random extra from 0
			// up to the variance's total hours, passed as the last Duration component.
			var variance = DB.incidents["studio-variance"].As<Duration>().TotalHours;
			Game.studio.incidentTimer = GameTimeSvc.I.current +  DB.incidents["studio-interval"].As<Duration>() +
								new Duration(0, 0, 0, 0, UnityEngine.Random.Range(0f, variance));
		}

		#region Messages


		public void Process(CoreLoopMsg message)
		{

			if(message.type == CoreLoopEvents.TIME_UPDATE)
				DecayIncidentsPen();

			if(message.type == CoreLoopEvents.DAY_CHANGE )
				SpawnStudio();

			if(message.type == CoreLoopEvents.DAY_CHANGE)
				SpawnHistorical();

			if(message.type == CoreLoopEvents.MOVIE_STARTED)
				SpawnMovie(message.entityId);

			if(message.type == CoreLoopEvents.DAY_CHANGE)
				IncidentSvc.I.ProcessActiveIncidents();
		}


		#endregion

		private void DecayIncidentsPen()
		{

			idBuffers.ForceFill(Game.studio.incidentsPen.Keys);
			foreach (var id in idBuffers)
				Game.studio.incidentsPen[id] -= GameTimeSvc.I.deltaHours;

			foreach (var id in idBuffers)
			{
				if(Game.studio.incidentsPen[id] <= 0)
					Game.studio.incidentsPen.Remove(id);
			}
		}

		private void SpawnStudio()
		{

			if(GameTimeSvc.I.current < Game.studio.incidentTimer)
				return;

			ResetTimer();

			// Where is lazy, so the valid conditions are evaluated only when Select enumerates the
			// pool.
			var selection = IncidentSvc.I.pools["studio"]
				.Where(id => IncidentSvc.I.Evaluate(id, "valid"))
				.Where(id => !Game.studio.incidentsPen.ContainsKey(id));

			if(selection.Select(out var select))
			{
				SetTimeout(select, false);
				IncidentSvc.I.StartIncident(select);
			}
		}


		private void SpawnMovie(string movieId)
		{
			var movie = MoviesSvc.I[movieId];
			// Chance is looked up by movie size; with 0.3, any roll above 0.3, about 70% of rolls,
			// spawns nothing.
			var localChance = (float) DB.incidents["movie-chance"][movie.size];
			if(UnityEngine.Random.value > localChance)
				return;

			// Invariant culture keeps the decimal point in #delay the same on every locale.
			var context = new (string key, string value)[]
			{
				("#movie", movieId),
				("#delay", UnityEngine.Random.value.ToString(CultureInfo.InvariantCulture))
			};

			var selection = IncidentSvc.I.pools["movie"]
				.Where(id => IncidentSvc.I.Evaluate(id, "valid", context))
				.Where(id => !Game.studio.incidentsPen.ContainsKey(id));

			if(selection.Select(out var select))
			{
				SetTimeout(select, false);
				IncidentSvc.I.StartIncident(select, true, context);
			}
		}

		private void SpawnHistorical()
		{

			var selection = IncidentSvc.I.pools["history"]
				.Where(id => IncidentSvc.I.Evaluate(id, "valid"))
				.Where(id => !Game.studio.incidentsPen.ContainsKey(id));

			if(selection.Select(out var select))
			{
				SetTimeout(select, true);
				IncidentSvc.I.StartIncident(select);
			}
		}

		private void SetTimeout(string id, bool unique)
		{

			var node = DB.incidents[id];
			// Unique incidents get the largest duration, so in effect they never leave the pen.
			// Others cool down for their periodicity, and those without one get no entry and can
			// repeat at once.
			if(unique)
				Game.studio.incidentsPen.Add(id, Duration.MaxValue.TotalHours);
			else if(node.Contains("periodicity"))
				Game.studio.incidentsPen.Add(id, ((Duration) node["periodicity"]).TotalHours);
		}

	}
}
