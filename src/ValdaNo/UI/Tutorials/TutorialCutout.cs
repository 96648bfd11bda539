/*
 * Shows a cutout mask around a target rect with a margin and refits it every frame while an area
 * is set. The raycast filter is enabled only when allowRaycast is true. Show with a null area
 * leaves the mask unfitted; Hide clears the area and deactivates the object.
 */
using WelraNix.UI;
using Coffee.UIExtensions;
using UnityEngine;

namespace ValdaNo.UI.Tutorials
{
public class TutorialCutout : MonoBehaviour
{
    public CutoutMask   cutoutMask;
    public CutoutFilter raycastFilter;

    private RectTransform area;

    private RectTransform maskRt;
    private float         margin;

    private void Update()
    {
        if(area == null) return;

        area.hasChanged = false;
        maskRt.FitToOther(area, margin);
    }

    public void Show(RectTransform area, bool allowRaycast, float margin)
    {
        this.margin = margin;

        gameObject.SetActive(true);

        raycastFilter.enabled = allowRaycast;

        this.area = area;

        maskRt = cutoutMask.transform as RectTransform;
        if (area != null) maskRt.FitToOther(this.area, this.margin);
    }

    public void Hide()
    {
        area = null;
        gameObject.SetActive(false);
    }
}
}
