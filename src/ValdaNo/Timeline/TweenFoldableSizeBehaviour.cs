/*
 * Closes DoTweenBehaviour over FoldablePanel, adding no members of its own.
 */
namespace ValdaNo.Timeline
{
    using ValdaNo.UI;

    public class TweenFoldableSizeBehaviour : DoTweenBehaviour<FoldablePanel>
    {
    }
}
