/*
 * Closes DoTweenBehaviour over Transform, adding no members of its own.
 */
namespace ValdaNo.Timeline
{
    using UnityEngine;

    public class TweenScaleBehaviour : DoTweenBehaviour<Transform>
    {
    }
}
