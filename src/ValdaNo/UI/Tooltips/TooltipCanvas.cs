/*
 * Keeps a static list of enabled tooltip canvases: each adds itself on enable and removes itself
 * on disable, hiding its widget instantly both times. GetWidget returns the first registered
 * canvas's widget, or null when none is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValdaNo.UI.Tooltips
{
[RequireComponent(typeof(Canvas))]
public class TooltipCanvas : MonoBehaviour
{
    private static readonly List<TooltipCanvas> providers = new List<TooltipCanvas>();

    private static void Register(TooltipCanvas canvas)
    {
        canvas.widget.Hide(true);

        if(!providers.Contains(canvas)) providers.Add(canvas);
    }

    private static void Unregister(TooltipCanvas canvas)
    {
        if(providers.Contains(canvas)) providers.Remove(canvas);
        canvas.widget.Hide(true);
    }

    public TooltipWidget widget;

    public static TooltipWidget GetWidget() => providers.Count == 0 ? null : providers[0].widget;

    private void OnEnable() => Register(this);

    private void OnDisable() => Unregister(this);
}
}
