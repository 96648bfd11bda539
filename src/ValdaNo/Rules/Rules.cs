/*
 * Contracts for pluggable rules: movie rules compute a float from a JSON config, task rules hook
 * into each stage of a task, and quest rules run or describe actions and evaluate triggers.
 */
using UnityEngine;
using System.Collections.Generic;
using WelraNix.Quests;
using ValdaNo.Tasks;

namespace ValdaNo.Rules {

	public interface IMovieRule {
		float Compute(Data.JsonNode cfg, IMovie movie, string registerId);
	}
	
	public enum PlanningTypes { Writing, Costume, SetDesign, SpecialEffect, Sound, Editing }

	public interface ITaskRule {
		/// <summary>
		/// Preview works from template, staff and movie ids rather than from a RunningTask.
		/// </summary>
		void Preview(string templateId, IEnumerable<string> staffIds, string movieId);
		// Methods
		void Initialize(RunningTask task);
		/// <summary>
		/// These hooks match the TaskEvents stages one to one, and interactive defaults to true.
		/// </summary>
		void Start(RunningTask task, bool interactive=true);
		void UpdateDay(RunningTask task, bool interactive=true);
		void UpdateMonth(RunningTask task, bool interactive=true);
		void Complete(RunningTask task, bool interactive=true);
		void ChainNext(RunningTask task);
		void Abort(RunningTask task);
		/// <summary>
		/// Returns the description argument at the given index for this task.
		/// </summary>
		string GetDescArg(RunningTask task, int idx);
	}

	public interface IQuestActionRule {
		void Execute(IQuest quest, ValdaNo.Data.JsonNode node);
		string Tooltip(IQuest quest, ValdaNo.Data.JsonNode node);
	}

	public interface IQuestTriggerRule {
		bool Evaluate(IQuest quest, ValdaNo.Data.JsonNode node);
	}
}
