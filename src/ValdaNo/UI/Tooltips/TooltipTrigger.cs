/*
 * Makes a UI element show a tooltip on hover. On pointer enter it builds a header and content
 * either from localization or from an ITooltipSource on dynamicSource. Localized text uses key
 * with ".Header" and ".Content" suffixes plus up to three data strings from SetData. The trigger
 * hands itself to TooltipManager only when at least one part passes IsFilled. Pointer exit and
 * disable cancel it.
 */
using ValdaNo.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ValdaNo.UI.Tooltips
{
public class TooltipTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string          key   = "UNSET";
    public OptFloat delay = 0.25f;

    public Component  dynamicSource;
    public bool       dynamicHeader;
    public bool       dynamicContent;

    [Space]
    [FormerlySerializedAs("_stickSide")]
    public WelraNix.UI.AlignmentAxis anchor;

    private string data01;
    private string data02;
    private string data03;

    /// <summary>
    /// Each part is chosen on its own, so a static header can pair with dynamic content.
    /// </summary>
    public (string header, string content) GetContents()
    {
        ITooltipSource source  = GetSource(dynamicSource);
        string         header  = dynamicHeader ? source.GetHeader() : LocSvc.I.Get(key, null, ".Header", data01, data02, data03);
        string         content = dynamicContent ? source.GetContent() : LocSvc.I.Get(key, null, ".Content", data01, data02, data03);
        return (header, content);
    }

    public void SetData(string data01, string data02 = null, string data03 = null)
    {
        this.data01 = data01;
        this.data02 = data02;
        this.data03 = data03;
    }

    /// <summary>
    /// With both flags off the trigger is always active; otherwise a source must be found, and its
    /// isActive decides.
    /// </summary>
    public bool GetActive()
    {
        ITooltipSource source = GetSource(dynamicSource);
        return (!dynamicHeader && !dynamicContent) || source.isActive;
    }

    private void OnDisable() => TooltipManager.instance.Cancel(this);

    private ITooltipSource GetSource(Component component) =>
        component as ITooltipSource ?? (component == null ? null : component.GetComponent<ITooltipSource>());

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!GetActive()) return;
        (string header, string content) = GetContents();
        if (header.IsFilled() || content.IsFilled()) TooltipManager.instance.SetActive(this);
    }

    public void OnPointerExit(PointerEventData eventData) => TooltipManager.instance.Cancel(this);
}
}
