/*
 * Closes DoTweenBehaviour over RectTransform, adding no members of its own.
 */
namespace ValdaNo.Timeline
{
    using UnityEngine;

    public class TweenRectScaleBehaviour : DoTweenBehaviour<RectTransform>
    {
    }
}
