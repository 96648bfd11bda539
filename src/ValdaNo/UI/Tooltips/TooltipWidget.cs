/*
 * Fills and places the tooltip panel. Show hides the header or content object when its text fails
 * IsFilled. It then positions the panel beside target on the anchor side, or at the pointer when
 * target is null, in which case Update repositions it each frame.
 */
using WelraNix.UI;
using UnityEngine;

namespace ValdaNo.UI.Tooltips
{
public class TooltipWidget : MonoBehaviour
{
    public GuiPanel panel;
    public RawTextWidget header;
    public RawTextWidget content;

    private RectTransform target;
    private WelraNix.UI.AlignmentAxis anchor;

    private RectTransform rt;

    private void Awake() => rt = (RectTransform) transform;

    private void Update() { if (target == null) UpdatePosition(); }

    public void Show(string header, string content, RectTransform target, WelraNix.UI.AlignmentAxis anchor)
    {
        this.target = target;
        this.anchor = anchor;
        panel.SetTargetState(true);
        this.header?.gameObject.SetActive(header.IsFilled());
        this.content?.gameObject.SetActive(content.IsFilled());
        this.header?.Set(header);
        this.content?.Set(content);
        UpdatePosition();
    }

    public void Hide(bool instant = false) => panel.SetTargetState(false, instant);

    /// <summary>
    /// The fixed offset and canvas clamping come after alignment, so the clamp sees the final
    /// position.
    /// </summary>
    private void UpdatePosition()
    {
        TooltipManager instance = TooltipManager.instance;
        if (target == null) rt.AlignToPosition(instance.GetPointerPosition(), anchor, instance.directionalOffset);
        else rt.AlignToOther(target, anchor, instance.directionalOffset);
        rt.OffsetRootSpacePosition(instance.fixedOffset);
        rt.ConstrainToCanvas();
    }
}
}
