/*
 * Decides which tutorial step to show and shows it. Update does nothing while loading, paused,
 * with no studio, with the tutorial off, or during a GUI transition. Otherwise it walks
 * activeBlocks in order, triggers the first step that is not yet done and whose requirements hold,
 * and marks it done in the studio at once. While that step is on screen, isInTutorialUi blocks
 * further triggers until SignalStepValidation or Clear. HUD_RESET clears everything, including
 * registered focuses.
 */
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Data;
using ValdaNo.Messaging;
using UnityEngine;
using Messages = ValdaNo.Messaging.Messages;

namespace ValdaNo.UI.Tutorials
{
public class TutorialSvc : MonoBehaviour, IMessageSubscriber<Messages>
{
    public static TutorialSvc I { get; private set; }

    public float directionalOffset;
    public float anchorMargin;

    public bool isInTutorialUi { get; private set; }

    private readonly Dictionary<string, List<TutorialFocus>> focuses =
        new Dictionary<string, List<TutorialFocus>>();

    [Space]
    public List<TutorialBlock> activeBlocks;

    private TutorialWidget currentWidget;
    private TutorialFocus currentFocus;

    private void Awake()
    {
        I = this;
        GameStateBus.I.Register(this);
    }

    private void Update()
    {
        if (Game.isLoading || Game.isPaused || Game.studio == null || !Game.studio.isTutorialActive) return;
        if (GuiFlags.isInTransition) return;

        if (CheckForTrigger(out string id)) Game.studio.MarkTutorialStepDone(id);
    }

    public void Clear()
    {
        isInTutorialUi = false;
        currentFocus?.SetCallback(null);
        currentWidget?.SetCallback(null);
        currentWidget?.Hide();

        currentFocus  = null;
        currentWidget = null;

        // Focuses that stay enabled are not registered again until they are re-enabled.
        focuses.Clear();
    }

    public void RegisterFocus(TutorialFocus focus) => focuses.ForceGet(focus.stepId).AddUnique(focus);

    /// <summary>
    /// An emptied list is removed, so Evaluate then treats the step as having no focus.
    /// </summary>
    public void UnregisterFocus(TutorialFocus focus)
    {
        if (focuses.TryGetValue(focus.stepId, out var list))
        {
            list.Remove(focus);
            if (list.Count == 0) focuses.Remove(focus.stepId);
        }
    }

    public bool CheckForTrigger(out string key)
    {
        key = null;
        if (isInTutorialUi) return false;

        foreach (var block in activeBlocks)
        foreach (var step in block.steps)
            if (Evaluate(step, out var info))
            {
                key = Trigger(step, info);
                return true;
            }

        return false;
    }

    /// <summary>
    /// Reached through the callbacks wired in Trigger, so a widget is current when it runs.
    /// </summary>
    public void SignalStepValidation()
    {
        isInTutorialUi = false;

        currentFocus?.SetCallback(null);
        currentWidget.SetCallback(null);
        currentWidget.Hide();

        currentFocus  = null;
        currentWidget = null;
    }

    private bool Evaluate(TutorialBlock.Step step, out TutorialFocus focus)
    {
        focus = null;

        if (IsCompleted(step.stepId)) return false;

        // A GUI step needs a registered focus that is interactable and either has no window or
        // sits in a window WindowStacker reports; the first such focus in registration order is
        // taken. Other step types are always ready once not completed.
        if (step.type == BlockTypes.GUI)
        {
            if (!focuses.TryGetValue(step.stepId, out var list)) return false;
            focus = list.Where(f => f.window == null || WindowStacker.I.IsIn(f.window))
                        .FirstOrDefault(f => f.interactable);
            return focus != null;
        }

        return true;
    }

    private string Trigger(TutorialBlock.Step step, TutorialFocus focus)
    {
        isInTutorialUi = true;

        var widget = TutorialCanvas.GetWidget(step.type);

        currentFocus  = focus;
        currentWidget = widget;
        // A focus with a watched control validates the step itself, and the widget's buttons are
        // hidden; otherwise the widget buttons validate. This runs before Show, which reads the
        // callback to decide whether clicks pass through the cutout.
        focus?.SetCallback(focus.hasWatch ? SignalStepValidation : null);
        widget.SetCallback(focus == null || !focus.hasWatch ? SignalStepValidation : null);
        widget.Show(step.contentKey, focus);

        return step.stepId;
    }

    private bool IsCompleted(string id) => Game.studio.IsTutorialStepDone(id);

    public void Process(Messages message)
    {
        if (message == Messages.HUD_RESET) Clear();
    }
}
}
