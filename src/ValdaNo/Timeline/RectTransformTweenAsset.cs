/*
 * Declares an abstract Timeline PlayableAsset subtype with no members.
 */
namespace ValdaNo.Timeline
{
    using UnityEngine.Playables;

    public abstract class RectTransformTweenAsset : PlayableAsset
    {
    }
}
