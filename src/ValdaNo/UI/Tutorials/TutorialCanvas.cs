/*
 * Keeps a static list of enabled tutorial canvases, each tagged with a BlockTypes value, and hides
 * a canvas's widget instantly on enable and disable. GetWidget returns the widget of the first
 * registered canvas whose type matches, or null when none does.
 */
using System.Collections.Generic;
using System.Linq;
using WelraNix;
using UnityEngine;

namespace ValdaNo.UI.Tutorials
{
[RequireComponent(typeof(Canvas))]
public class TutorialCanvas : MonoBehaviour
{
    private static readonly List<TutorialCanvas> providers = new List<TutorialCanvas>();

    private static void Register(TutorialCanvas canvas)
    {
        canvas.widget.Hide(true);

        if(!providers.Contains(canvas)) providers.Add(canvas);
    }

    private static void Unregister(TutorialCanvas canvas)
    {
        if(providers.Contains(canvas)) providers.Remove(canvas);
        canvas.widget.Hide(true);
    }


    public BlockTypes      type;
    public TutorialWidget widget;

    public static TutorialWidget GetWidget(BlockTypes type)
    {
        var canvas = providers.FirstOrDefault(p => p.type == type);
        return canvas?.widget;
    }

    private void OnEnable() => Register(this);

    private void OnDisable() => Unregister(this);
}
}
