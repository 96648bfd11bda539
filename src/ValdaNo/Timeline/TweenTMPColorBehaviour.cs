/*
 * Closes DoTweenBehaviour over TMP_Text, adding no members of its own.
 */
namespace ValdaNo.Timeline
{
    using TMPro;

    public class TweenTMPColorBehaviour : DoTweenBehaviour<TMP_Text>
    {
    }
}
