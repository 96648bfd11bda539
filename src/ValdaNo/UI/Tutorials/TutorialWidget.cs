/*
 * Presents one tutorial step. Show pauses game time, passing itself to ToggleUiPause, stacks the
 * modal window and shows the overlay. It sets header and content from locKey with ".Header" and
 * ".Content" suffixes, opens the cutout around the focus area and places itself beside it. Hide
 * undoes each of these. The callback set by TutorialSvc runs from the Next and Skip buttons.
 */
using System;
using WelraNix.UI;
using ValdaNo.Audio;
using ValdaNo.Data;
using ValdaNo.Services;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ValdaNo.UI.Tutorials
{
public class TutorialWidget : MonoBehaviour
{
    public GuiWindow   modalWindow;
    public GuiPanel    overlayPanel;

    [Space]
    public LocTextWidget header;
    public LocTextWidget content;

    [Space]
    public RectTransform buttonBar;

    [Space]
    public TutorialCutout cutout;

    private RectTransform target;
    private WelraNix.UI.AlignmentAxis               anchor;

    private RectTransform rt;
    private Action          callback;
    private bool            initialized;

    /// <summary>
    /// rt is cached on the first Show rather than in Awake, so Show works even before Awake has
    /// run.
    /// </summary>
    private void Init()
    {
        initialized = true;
        rt          = (RectTransform) transform;
    }

    public void NextTutorialCmd() => callback?.Invoke();

    /// <summary>
    /// Turns the whole tutorial off in the studio before validating the current step.
    /// </summary>
    public void SkipTutorialCmd()
    {
        Game.studio.isTutorialActive = false;
        callback?.Invoke();
    }

    public void SetCallback(Action callback)
    {
        this.callback = callback;
        buttonBar.gameObject.SetActive(callback != null);
    }

    public void Show(string locKey, TutorialFocus focus)
    {
        if (!initialized) Init();

        GameTimeSvc.I.ToggleUiPause(true, this);

        target   = focus?.area;
        anchor   = focus != null ? focus.anchor : WelraNix.UI.AlignmentAxis.Top;
        // A focus without referenceRect gets margin 0; with one, Get receives anchorMargin. With
        // no focus the anchor is Top and the offset is 0.
        float margin = focus?.referenceRect == null ? 0 : focus!.margin.Get(TutorialSvc.I.anchorMargin);
        float offset = focus != null ? focus.offset.Get(TutorialSvc.I.directionalOffset) : 0;

        modalWindow?.Stack();
        overlayPanel?.SetTargetState(true);
        header?.Set(locKey, suffix: ".Header");
        content?.Set(locKey, suffix: ".Content");
        // Clicks reach the target only when the widget has no callback, that is, when the focus
        // watches a control.
        cutout?.Show(target, callback == null, margin);
        if (target != null) rt.AlignToOther(target, anchor, offset);
    }

    public void Hide(bool instant = false)
    {
        GameTimeSvc.I.ToggleUiPause(false, this);
        modalWindow?.Destack();
        overlayPanel?.SetTargetState(false, instant);
        cutout?.Hide();
    }

    public void ConstrainToScreen() => rt.ConstrainToCanvas();
}
}
