/*
 * Timeline clip asset that tweens one dimension of a RectTransform, chosen by axis, through its
 * current anchors.
 */
namespace ValdaNo.Timeline
{
    using System.ComponentModel;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.Playables;

    [DisplayName("Size Tween")]
    public class TweenRectSizeAsset : RectTransformTweenAsset
    {
        public RectTransform.Axis axis;
        public float from;
        public float to;

	    public Ease ease = Ease.InOutQuad;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            ScriptPlayable<TweenRectSizeBehaviour> playable = ScriptPlayable<TweenRectSizeBehaviour>.Create(graph);
			// The method group captures this asset, so UpdateValue reads the current axis field on
			// every frame.
			playable.GetBehaviour().Bind(from, to, UpdateValue, ease, owner);
            return playable;
        }

        private void UpdateValue(RectTransform rt, float value)
        {
            // SetSizeWithCurrentAnchors changes only the chosen axis and keeps the anchors as they
            // are; the other axis is untouched.
            rt.SetSizeWithCurrentAnchors(axis, value);
        }
    }
}
