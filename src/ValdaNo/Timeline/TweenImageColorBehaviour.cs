/*
 * Closes DoTweenBehaviour over Image, adding no members of its own.
 */
namespace ValdaNo.Timeline
{
    using UnityEngine.UI;

    public class TweenImageColorBehaviour : DoTweenBehaviour<Image>
    {
    }
}
