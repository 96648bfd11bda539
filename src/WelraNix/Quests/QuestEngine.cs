/*
 * Runs quests defined as JSON templates whose stages nest under objectives or choices lists. Each
 * stage is addressed by a dot-separated path of child indexes, and its state and progress live in
 * the quest's dictionaries under that path. Process walks down from the root on every call. A
 * stage changes state when the if entries under its running, stopped, success or failure tags
 * pass, and each change fires the matching callback and that tag's do actions. Create builds
 * quests through the builder delegate, which must be set first.
 */
namespace WelraNix.Quests
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using FuseBox;
	using ValdaNo;
	using ValdaNo.Data;
	using ValdaNo.Rules;
	using UnityEngine;
	using UnityEngine.Assertions;

    /// <summary>
    /// Value handle for one stage: the quest, the stage's path, its template node and its nesting
    /// depth, the root being depth 0 with an empty path.
    /// </summary>
    public struct Stage
    {
        public readonly IQuest quest;
        public readonly string selfPath;
        public readonly JsonNode template;
        public readonly int depth;

        public Stage(Stage root, string selfPath, JsonNode template)
        {
            this.quest = root.quest;
            this.selfPath = selfPath;
            this.template = template;
            this.depth = root.depth + 1;
        }

        public Stage(IQuest quest)
        {
            this.quest = quest;
            this.selfPath = QuestEngine.PATH_ROOT;
            this.template = quest.template;
            this.depth = 0;
        }

    }

	public class QuestEngine
	{

		#region Fields
		public const char SEP = '.';
		/// <summary>
		/// The root path is empty and NewPath joins indexes with SEP, so the second child of the
		/// root is "1" and its first child is "1.0".
		/// </summary>
		public const string PATH_ROOT = "";

		public const string TRG_RUNNING = "running";
		public const string TRG_STOPPED = "stopped";
		public const string TRG_SUCCESS = "success";
		public const string TRG_FAILURE = "failure";

		private const string TAG_IF = "if";
		private const string TAG_DO = "do";
		private const string TAG_OPTIONAL = "optional";
		private const string TAG_CHANCE = "chance";
		private const string TAG_COUNT = "count";

		/// <summary>
		/// Keys that hold child stages, checked in this order; GetTemplate and ProcessChildren use
		/// only the first key present, through GetFirstChild.
		/// </summary>
		private readonly string[] CHILD_NODE_KEYS = new string[] { "objectives", "choices" };
		/// <summary>
		/// Indexed by the key position GetFirstChild returns; true lets ProcessChildren start
		/// waiting children that have no running tag.
		/// </summary>
		private readonly bool[] CHILD_NODE_AUTO = new bool[] { true, true, true };


		/// <summary>
		/// Minimal quest used by the public Evaluate to hand a template and a context to trigger
		/// rules.
		/// </summary>
		private class DefaultQuest : IQuest
		{
			public string id { get; }
			public JsonNode template { get; set; }
			public IDictionary<string, QuestStates> states { get; } = new Dictionary<string, QuestStates>();
			public IDictionary<string, string> context { get; } = new Dictionary<string, string>();
			public IDictionary<string, int> progress { get; } = new Dictionary<string, int>();

			public DefaultQuest() { }
			public DefaultQuest(string id, JsonNode template)
			{
				this.id = id;
				this.template = template;
			}
		}

		#endregion

		#region Interface

		/// <summary>
		/// Receives the quest id and template id and returns a new quest; Create returns null when
		/// it is unset or returns null.
		/// </summary>
		public Func<string, string, IQuest> builder;

		public Action<Stage> onRunning;
		public Action<Stage> onStopped;
		public Action<Stage> onAdvance;
		public Action<Stage> onSuccess;
		public Action<Stage> onFailure;

		#region Creation & Context

		/// <summary>
		/// Context is added before the first state change so running actions and the first Process
		/// already see it. With autoStart the root is set RUNNING, firing its running actions;
		/// otherwise it waits for its running triggers.
		/// </summary>
		public IQuest Create(string questId, string templateId, bool autoStart = true, params (string, string)[] context)
		{

			var quest = builder?.Invoke(questId, templateId);
			if(quest == null)
				return null;

			AddToContext(quest, context);
			SetState(quest, autoStart ? QuestStates.RUNNING : QuestStates.WAITING);
			Process(quest);

			return quest;
		}

		public IQuest Create(
			string questId, string templateId, bool autoStart = true,
			IDictionary<string, string> context = null)
		{

			var quest = builder?.Invoke(questId, templateId);
			if(quest == null)
				return null;

			AddToContext(quest, context);
			SetState(quest, autoStart ? QuestStates.RUNNING : QuestStates.WAITING);
			Process(quest);

			return quest;
		}


		public void AddToContext(IQuest quest, params (string, string)[] context)
		{
			context?.ForEach(t => quest.context.ForceAdd(t.Item1, t.Item2));
		}


		public void AddToContext(IQuest quest, IDictionary<string, string> context)
		{
			context?.ForEach(t => quest.context.ForceAdd(t.Key, t.Value));
		}

		#endregion

		/// <summary>
		/// Process the root stage of the quest.
		/// </summary>
		public QuestStates Process(IQuest quest)
		{
			return Process(new Stage(quest));
		}

		#region lookups

		/// <summary>
		/// Follows a path like "0.2" from the root: index 0 in the root's first child list, then
		/// index 2 in that node's first child list. A null or empty path gives the root template.
		/// </summary>
		public JsonNode GetTemplate(IQuest quest, string path = null)
		{

			var template = quest.template;
			if(!path.IsFilled())
				return template;

			path = path.TrimStart(SEP);

			var indexes = path.Split(SEP, StringSplitOptions.None);
			foreach (var index in indexes)
			{
				GetFirstChild(template, CHILD_NODE_KEYS, out var children, out _);
				template = children[int.Parse(index)];
			}

			return template;
		}


		/// <summary>
		/// Pairs the current progress stored for the stage's path with its count tag as the target,
		/// which defaults to 0.
		/// </summary>
		public (int, int) GetProgress(Stage part) => (part.quest.progress.ForceGet(part.selfPath), part.template.Get<int>(TAG_COUNT, 0));

		public (int current, int maximum) GetProgress(IQuest quest, string path) => (quest.progress.ForceGet(path), GetTemplate(quest, path).Get<int>(TAG_COUNT, 0));


		public void SetContext(IQuest quest, string key, string value)
		{
			quest.context.ForceAdd(key, value);
		}


		public string GetContext(IQuest quest, string name)
		{
			return quest.context.ForceGet(name);
		}

		#endregion

		#region mutation

		public QuestStates GetState(IQuest quest, string stageId = null)
		{
			var stage = GetStageById(quest, stageId);
			return quest.states[stage.selfPath];
		}


		public void SetState(IQuest quest, QuestStates state, string stageId = null)
		{
			var stage = GetStageById(quest, stageId);
			SetState(stage, state);
		}

		#endregion

		#region actions

		public void RunAction(IQuest quest, JsonNode node)
		{
			var actionName = node[TAG_DO];
			if(RulesRepository.Get<IQuestActionRule>(actionName) is IQuestActionRule rule)
				rule.Execute(quest, node);
		}

		public string BuildTooltip(IQuest quest, JsonNode node)
		{
			return RulesRepository.Get<IQuestActionRule>(node[TAG_DO]) is IQuestActionRule rule
				? rule.Tooltip(quest, node)
				: null;
		}

		#endregion

		/// <summary>
		/// Returns defaultValue when the template lacks the tag. Otherwise it loads the shared
		/// staticWrapper with this template and the given pairs as context, dropping earlier pairs,
		/// and evaluates the tag's conditions against it.
		/// </summary>
		public bool Evaluate(JsonNode template, string tag, bool defaultValue, params (string key, string value)[] context)
		{

			if(!template.Contains(tag))
				return defaultValue;

			staticWrapper.context.Clear();

			staticWrapper.template = template;
			context.ForEach(t =>
			{
				var (k, v) = t;
				staticWrapper.context.Add(k, v);
			});

			return Evaluate(staticWrapper, template, tag, defaultValue);
		}


		/// <summary>
		/// Clears results, then pairs the root and every descendant, in depth-first order, with
		/// each entry under key that passes filter. Shares nodesBuffer01 and nodesBuffer02 across
		/// calls.
		/// </summary>
		public void CollateStates(
			JsonNode root, string key, List<(JsonNode, JsonNode)> results,
			StateDefs filter)
		{

			results.Clear();

			nodesBuffer01.Clear();
			nodesBuffer01.Add(root);
			GetChildNodes(root, nodesBuffer01);

			foreach (var node in nodesBuffer01)
			{
				nodesBuffer02.Clear();
				if(node.Contains(key))
					GetStateDef(node[key], nodesBuffer02, filter);

				foreach (var def in nodesBuffer02)
					results.Add((node, def));
			}
		}



		/// <summary>
		/// Lists up the sub-states of state that are actionable. these
		/// may be conditions or actions or both.
		/// </summary>
		public void GetStateDef(JsonNode state, IList<JsonNode> defs, StateDefs filter)
		{
			foreach (var node in state)
			{
				// An entry that matches both flags is still added only once.
				if(Bitmask.IsSet(filter, StateDefs.ACTION) && node.Contains(TAG_DO) ||
				   Bitmask.IsSet(filter, StateDefs.CONDITION) && node.Contains(TAG_IF))
					defs.Add(node);
			}
		}

		#endregion
		#region Helpers


		private void SetProgress(Stage stage, int current)
		{
			stage.quest.progress[stage.selfPath] = current;
		}


		/// <summary>
		/// Adds one to the stage's progress and reports whether it reached the count. With count 3
		/// and progress 2 it stores 3 and returns true; with no count (0) the first call already
		/// returns true.
		/// </summary>
		private bool Advance(Stage stage)
		{

			var (current, target) = GetProgress(stage);
			SetProgress(stage, current + 1);

			onAdvance?.Invoke(stage);
			return ++current >= target;
		}


		private Stage GetStageById(IQuest quest, string stageId = null)
		{
			if(!stageId.IsFilled())
				return new Stage(quest);

			foreach (var stage in GetChildStages(new Stage(quest)))
			{
				if(stage.template.Contains("id") && (string) stage.template["id"] == stageId)
					return stage;
			}

			// No matching id yields default(Stage), whose quest, path and template are null.
			return default;
		}


		private string NewPath(string src, int idx)
		{
			return (src.IsFilled() ? $"{src}{SEP}" : "") + idx.ToString();
		}


		/// <summary>
		/// Lists all the descendant nodes of a given node.
		/// </summary>
		private void GetChildNodes(JsonNode from, List<JsonNode> children)
		{
			// Appends descendants depth first, each node before its own children.
			var nodes = CHILD_NODE_KEYS.Where(from.Contains);
			foreach (var name in nodes)
			{
				for (int i = 0; i < from[name].Count; i++)
				{
					children.Add(from[name][i]);
					GetChildNodes(from[name][i], children);
				}
			}
		}

		/// <summary>
		/// Lazy depth-first walk that yields each descendant stage with its path, each before its
		/// children.
		/// </summary>
		private IEnumerable<Stage> GetChildStages(Stage stage)
		{
			var subNodeNames = CHILD_NODE_KEYS.Where(stage.template.Contains);
			foreach (var stageTag in subNodeNames)
			{
				for (int i = 0; i < stage.template[stageTag].Count; i++)
				{
					var node = stage.template[stageTag][i];
					var child = new Stage(stage, NewPath(stage.selfPath, i), node);
					yield return child;

					foreach (var childOfStage in GetChildStages(child))
						yield return childOfStage;
				}
			}
		}

		/// <summary>
		/// Writes descendants depth first into children from start and returns the next free index;
		/// the array must be large enough to hold all of them.
		/// </summary>
		private int GetChildStages(JsonNode from, JsonNode[] children, int start = 0)
        {
            var idx = start;
            var nodes = CHILD_NODE_KEYS.Where(from.Contains);
            foreach (var name in nodes)
            {
                for (int i = 0; i < from[name].Count; i++)
                {
                    children[idx++] = from[name][i];
                    idx = GetChildStages(from[name][i], children, idx);
                }
            }

            return idx;
        }


        public void GetChildStages(Stage stage, ICollection<Stage> children)
		{

			var nodes = CHILD_NODE_KEYS.Where(stage.template.Contains);
			foreach (var stageKey in nodes)
			{
				Stage child;
				for (int i = 0; i < stage.template[stageKey].Count; i++)
				{
					child = new Stage(stage, NewPath(stage.selfPath, i), stage.template[stageKey][i]);
					children.Add(child);

					GetChildStages(child, children);
				}
			}
		}

		#endregion

		#region State Engine

		/// <summary>
		/// Stores the new state, then fires effects only on edges: entering RUNNING runs the
		/// running actions and leaving it runs stopped, while entering SUCCESS or FAILURE runs
		/// those. Setting the same state again fires nothing, and going from RUNNING to SUCCESS
		/// fires stopped, then success.
		/// </summary>
		private void SetState(Stage stage, QuestStates state)
		{

			var currState = stage.quest.states.ForceGet(stage.selfPath, QuestStates.WAITING);
			stage.quest.states[stage.selfPath] = state;

			// By operator precedence, progress resets when RUNNING goes to WAITING, or whenever
			// the state is set to STOPPED.
			if(currState == QuestStates.RUNNING && state == QuestStates.WAITING || state == QuestStates.STOPPED)
				SetProgress(stage, 0);

			if(currState != QuestStates.RUNNING && state == QuestStates.RUNNING)
				RunActions(stage, TRG_RUNNING);

			if(currState == QuestStates.RUNNING && state != QuestStates.RUNNING)
				RunActions(stage, TRG_STOPPED);

			if(currState != QuestStates.SUCCESS && state == QuestStates.SUCCESS)
				RunActions(stage, TRG_SUCCESS);

			if(currState != QuestStates.FAILURE && state == QuestStates.FAILURE)
				RunActions(stage, TRG_FAILURE);
		}

		/// <summary>
		/// Terminal states return at once. A waiting stage starts when its running conditions pass,
		/// and a missing tag counts as false. A running stage falls back to WAITING when its
		/// stopped conditions pass, both in the same call. Only a stage still RUNNING goes on to
		/// its children and its own success and failure checks.
		/// </summary>
		private QuestStates Process(Stage stage)
		{

			var state = stage.quest.states.ForceGet(stage.selfPath, QuestStates.WAITING);
			if(state == QuestStates.STOPPED || state == QuestStates.FAILURE || state == QuestStates.SUCCESS)
				return state;

			if(state == QuestStates.WAITING && Evaluate(stage, TRG_RUNNING))
				state = QuestStates.RUNNING;

			if(state == QuestStates.RUNNING && Evaluate(stage, TRG_STOPPED))
				state = QuestStates.WAITING;

			SetState(stage, state);
			if(state != QuestStates.RUNNING)
				return state;

			// if the state is running actions should be processed
			// then children is evaluated
			var childrenState = ProcessChildren(stage);


			// then state is evaluated
			if(childrenState == QuestStates.SUCCESS || Evaluate(stage, TRG_SUCCESS))
				state = Advance(stage) ? QuestStates.SUCCESS : QuestStates.RUNNING;

			// Failure is checked after success, so when both hold the stage ends in FAILURE. A
			// success that has not yet reached its count leaves the stage RUNNING for the next
			// call.
			if(childrenState == QuestStates.FAILURE || Evaluate(stage, TRG_FAILURE))
				state = QuestStates.FAILURE;

			SetState(stage, state);

			stage.quest.states[stage.selfPath] = state;
			return state;
		}

		/// <summary>
		/// Only the first child list is processed. The result starts at SUCCESS and drops to the
		/// smallest QuestStates value among required children. Waiting, stopped and optional
		/// children are skipped, so when all are skipped the parent sees SUCCESS.
		/// </summary>
		private QuestStates ProcessChildren(Stage stage)
		{

			// if there are no children(objectives/choices), state is always running
			if(!GetFirstChild(stage.template, CHILD_NODE_KEYS, out var children, out var index))
				return QuestStates.RUNNING;

			// iterate through the childrens, resolving the internal states
			var state = QuestStates.SUCCESS;
			for (int i = 0; i < children.Count; ++i)
			{
				var child = new Stage(stage, NewPath(stage.selfPath, i), children[i]);

				// if there's no RUNNING tag and the index for objective(1)/choices(2) is configured to do so
				// then the state of the objective is set to RUNNING.
				if(!child.template.Contains(TRG_RUNNING) && CHILD_NODE_AUTO[index] && stage.quest.states.ForceGet(child.selfPath, QuestStates.WAITING) == QuestStates.WAITING)
					SetState(child, QuestStates.RUNNING);

				// Recurses, so each child and its subtree are processed fully, one after another,
				// within the parent's call.
				var childState = Process(child);

				if(childState == QuestStates.STOPPED || childState == QuestStates.WAITING)
					continue;

				if(child.template.Get<bool>(TAG_OPTIONAL, false))
					continue;

				state = (QuestStates) Mathf.Min((int) state, (int) childState);
			}

			return state;
		}

		/// <summary>
		/// Returns the first list among keys that the parent holds, with its key index, or false
		/// with index -1 when it holds none.
		/// </summary>
		private bool GetFirstChild(JsonNode parent, string[] keys, out JsonNode node, out int idx)
		{
			idx = 0;
			while (idx < keys.Length)
			{
				if(parent.Contains(keys[idx]))
				{
					node = parent[keys[idx]];
					return true;
				}
				idx++;
			}

			idx = -1;
			node = default;
			return false;
		}

		private bool Evaluate(Stage stage, string tag)
		{
			return Evaluate(stage.quest, stage.template, tag, false);
		}

		/// <summary>
		/// All if entries under the tag are ANDed. Entries naming no registered trigger rule are
		/// ignored, and a tag with no if entries gives defaultValue.
		/// </summary>
		private bool Evaluate(IQuest quest, JsonNode node, string tag, bool defaultValue)
		{

			if(!node.Contains(tag) || node[tag].Count(x => x.Contains(TAG_IF)) == 0)
				return defaultValue;

			// whilst a condition is true
			var state = true;

			foreach (var child in node[tag].Where(x => x.Contains(TAG_IF)))
			{
				if(RulesRepository.TryGet<IQuestTriggerRule>(child[TAG_IF], out var rule))
					state &= rule.Evaluate(quest, child);
			}

			return state;
		}


		/// <summary>
		/// Callbacks fire even when the template lacks the tag. The tag's chance is rolled once for
		/// all its do entries, so with chance 0.25 a roll of 0.6 skips every one of them.
		/// </summary>
		private void RunActions(Stage stage, string tag)
		{

			switch (tag)
			{
				case TRG_RUNNING:
					onRunning?.Invoke(stage);
					break;

				case TRG_STOPPED:
					onStopped?.Invoke(stage);
					break;

				case TRG_SUCCESS:
					onSuccess?.Invoke(stage);
					break;

				case TRG_FAILURE:
					onFailure?.Invoke(stage);
					break;
			}

			if(!stage.template.Contains(tag))
				return;

			var node = stage.template[tag];

			if(node.Contains(TAG_CHANCE) && UnityEngine.Random.value > (float) node[TAG_CHANCE])
				return;

			foreach (var child in stage.template[tag].Where(x => x.Contains(TAG_DO)))
				RunAction(stage.quest, child);
		}

		#endregion

		#region Attributes

		/// <summary>
		/// Scratch lists for CollateStates, shared by every call on this engine.
		/// </summary>
		private readonly List<JsonNode> nodesBuffer01 = new List<JsonNode>();
		private readonly List<JsonNode> nodesBuffer02 = new List<JsonNode>();
		private readonly JsonNode[] nodeBufferArray = new JsonNode[1000];
		private readonly DefaultQuest staticWrapper = new DefaultQuest();

		#endregion


	}
}
