/*
 * Context-menu commands call WelraNix.UI RectTransform extensions on self: they read its
 * root-space position or rect into the tgt fields, write those fields back, constrain it to the
 * canvas, or fit it to other, using tgtOffset.
 */
using UnityEngine;
using WelraNix.UI;

public class TestUiToolbox : MonoBehaviour
{
    public RectTransform self;
    public RectTransform other;

    public Vector3 tgtPosition;
    public Rect tgtRect;
    public Vector2 tgtOffset;

    void Reset()
    {
        // Runs when the component is added or reset; the cast gives null if the transform isn't a
        // RectTransform.
        self = transform as RectTransform;
    }

    [ContextMenu("Get Root Position")]
    public void GetRootPos()
    {
        tgtPosition = self.GetRootSpacePosition();
    }

    [ContextMenu("Set Root Position")]
    public void SetRootPos()
    {
        self.SetRootSpacePosition(tgtPosition);
    }

    [ContextMenu("Get Root Rect")]
    public void GetRootRect()
    {
        tgtRect = self.GetRootSpaceRect();
    }

    [ContextMenu("Set Root Rect")]
    public void SetRootRect()
    {
        self.SetRootSpaceRect(tgtRect);
    }

    [ContextMenu("Constrain To Canvas")]
    public void Constrain()
    {
        self.ConstrainToCanvas(tgtOffset);
    }

    [ContextMenu("Fit Other")]
    public void FitOther()
    {
        self.FitToOther(other, tgtOffset);
    }
}
