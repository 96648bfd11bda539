using System.Collections.Generic;
using System.Linq;
using WelraNix.Quests;
using FuseBox;
using ValdaNo.Data;
using ValdaNo.Gameplay;
using ValdaNo.Messaging;
using ValdaNo.UI;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI {
/// <summary>
/// Keeps one widget per visible active quest and one per visible stage, keyed "questId.stage", in
/// step with QuestSvc every frame.
/// </summary>
public class QuestList : MonoBehaviour, IMessageSubscriber<Messages> {
	public RectTransform list;

	public QuestWidget questPrefab;
	public QuestObjectiveWidget objectivePrefab;

	readonly Dictionary<string, QuestWidget> quests = new();
	readonly Dictionary<string, QuestObjectiveWidget> objectives = new();


	readonly List<string> idBuffer = new();


	private void Awake() {
		GameStateBus.I.Register(this);
	}

	public void Clear() {
		quests.Clear();
		objectives.Clear();
		TransformX.DestroyChildren(list);
	}

	void Update() {
		// Show missing ui and remove updated ui
		// WARNING: the following code might be terrible for performance

		// 0. Do layout update so positions are correct
		LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)transform);

		// 1. Go through active quests, ignoring hidden quests
		// a. Create quest if not existing
		foreach (var quest in QuestSvc.I.GetActiveQuests().Where(x => quests.ContainsKey(x.id) == false && x.template.Get("hidden", false) == false)) {
			ShowQuest(quest);
		}

		// 2. Go through active quests, ignoring hidden quests
		// a. Go through stages, create missing,
		foreach (var quest in QuestSvc.I.GetActiveQuests().Where(x => x.template.Get("hidden", false) == false)) {
			// a. create missing objective
			foreach (var p in QuestSvc.I.GetActiveStages(quest).Where(p => objectives.ContainsKey(quest.id + "." + p) == false)) {
				ShowObjective(quest, p);
			}

			// b. update existing objectives
			foreach (var p in QuestSvc.I.GetAllStages(quest)) {
				if (objectives.ContainsKey(quest.id + "." + p)) {
					UpdateObjective(quest, p);
				}
			}
		}

		// 3. go through inactive quests, hide all
		// a. go through objectives, remove (with effect)
		// b. remove quest (with effect)
		foreach (var quest in QuestSvc.I.GetInactiveQuests().Where(x => quests.ContainsKey(x.id))) {
			foreach (var p in QuestSvc.I.GetAllStages(quest)) {
				if (objectives.ContainsKey(quest.id + "." + p)) {
					UpdateObjective(quest, p);
				}
			}
			// Finished quests leave only while no window is stacked, so their success or failure
			// effect is seen; until then their objectives keep updating.
			if (WindowStacker.I.isInStack == false) {
				HideQuest(quest);
			}
		}

		// 4. go through quests that shouldn't exist, remove (without effect)
		foreach (var id in quests.Keys.Where(id => Game.studio.quests.ContainsKey(id) == false).ToList()) {
			HideQuest(id, true);
		}
	}

	private void ShowQuest(IQuest quest) {
		var widget = Instantiate(questPrefab, list);
		widget.guiPanel.Open();
		quests.Add(quest.id, widget);
		widget.Set(quest);
	}

	private void HideQuest(IQuest quest) {
		if (!quests.ContainsKey(quest.id)) {
			return;
		}
		// Any state other than SUCCESS shows as failure.
		var success = QuestSvc.I.engine.GetState(quest) == QuestStates.SUCCESS;
		var widget = quests[quest.id];
		if (success) {
			widget.ShowSuccess();
		} else {
			widget.ShowFailure();
		}
		HideQuest(quest.id);
	}

	private void HideQuest(string id, bool instant = false) {
		var widget = quests[id];
		// The widget is destroyed once its panel reports closed, so a normal close can finish
		// first.
		widget.guiPanel.onClosed.AddListener(() => Destroy(widget.gameObject));
		if (instant) {
			widget.guiPanel.InstantClose();
		} else {
			widget.guiPanel.Close();;
		}
		quests.Remove(id);
		// The trailing dot keeps quest "a" from dropping objectives of quest "ab". Keys are copied
		// into idBuffer first, because the dictionary cannot change while it is enumerated.
		idBuffer.ForceFill(objectives.Keys.Where(k => k.StartsWith(id + ".")));
		foreach (var p in idBuffer) {
			objectives.Remove(p);
		}
	}

	private void ShowObjective(IQuest quest, string path) {
		var questWidget = quests[quest.id];
		// Hidden stages get no widget, so Update calls this for them again every frame.
		if (QuestSvc.I.engine.GetTemplate(quest, path).Get("hidden", false)) {
			return;
		}
		objectives.Add(quest.id + "." + path, questWidget.AddObjective(quest, path, objectivePrefab));
	}

	private void UpdateObjective(IQuest quest, string path) {
		var objectiveWidget = objectives[quest.id + "." + path];
		if (objectiveWidget == null) {
			Debug.LogError("Failed to update quest list for " + quest.id + "." + path + ": missing widget");
			return;
		}
		objectiveWidget.SetState(quest.states[path]);
		var progress = QuestSvc.I.engine.GetProgress(quest, path);
		int cur = progress.current;
		int max = progress.maximum;
		// A maximum of 0 or less leaves the progress unset.
		if (max > 0) {
			objectiveWidget.SetProgress(cur, max);
		}
	}

	public void Process(Messages message) {
		switch (message) {
			// All widgets are dropped; Update rebuilds the active ones on the next frame.
			case Messages.HUD_RESET:
				Clear();
				break;
		}
	}

}
}
