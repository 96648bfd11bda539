/*
 * Runs a hover delay for tooltips. A trigger reports itself through SetActive, and Update counts
 * the delay down in unscaled time, so it keeps running when game time is scaled. When the delay
 * reaches zero, ShowCurrent fetches the first registered canvas widget and shows the trigger's
 * text there. Any window transition, or the current trigger becoming disabled, cancels and hides
 * the tooltip.
 */
using WelraNix;
using UnityEngine;

namespace ValdaNo.UI.Tooltips
{
public class TooltipManager : MonoBehaviour
{
    public static TooltipManager instance { get; private set; }

    /// <summary>
    /// When set, tooltips ignore the trigger's rect and anchor and follow the pointer, centered.
    /// </summary>
    public bool floating;
    [Space]
    public float directionalOffset;
    public float tooltipDelay = 0.25f;
    public Vector2 fixedOffset;

    private TooltipWidget    widget;
    private TooltipTrigger current;
    private float          timer;

    private void Awake() => instance = this;

    private void Update()
    {
        if (!WindowStacker.I.isInTransition && timer >= 0 && current != null)
        {
            timer -= Time.unscaledDeltaTime;
            if (timer <= 0) ShowCurrent();
        }

        if (WindowStacker.I.isInTransition || (current != null && !current.enabled)) CancelCurrent();
    }

    public void SetActive(TooltipTrigger area)
    {
        if (area == current) return;
        if (area != null && current == null) timer = area.delay.Get(tooltipDelay);
        if (area == null && current != null) CancelCurrent();
        current = area;
    }

    public void Cancel(TooltipTrigger area)
    {
        if (area == current) CancelCurrent();
    }

    private void ShowCurrent()
    {
        widget = TooltipCanvas.GetWidget();

        (string header, string content) = current.GetContents();

        var target = floating ? null : (RectTransform) current.transform;
        var side = floating ? WelraNix.UI.AlignmentAxis.Center : current.anchor;

        widget.Show(header, content, target, side);
    }

    private void CancelCurrent()
    {
        widget?.Hide();
        current = null;
    }

    public Vector2 GetPointerPosition() => InputSvc.I.pointerPos;
}
}
