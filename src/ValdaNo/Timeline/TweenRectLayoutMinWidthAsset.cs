/*
 * Timeline clip asset that tweens the minWidth of a LayoutElement on the bound subject, so a
 * layout group can widen or narrow around it.
 */
namespace ValdaNo.Timeline
{
    using System.ComponentModel;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.Playables;
    using UnityEngine.UI;

    [DisplayName("Min Width Tween")]
    public class TweenRectLayoutMinWidthAsset : RectTransformTweenAsset
    {
        public float from;
        public float to;

	    public Ease ease = Ease.InOutQuad;
		public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            ScriptPlayable<TweenRectLayoutMinWidthBehaviour> playable = ScriptPlayable<TweenRectLayoutMinWidthBehaviour>.Create(graph);
			// GetComponent is called on every frame; the subject needs a LayoutElement for as long
			// as the clip plays.
			playable.GetBehaviour().Bind(from, to, (t,v) => t.GetComponent<LayoutElement>().minWidth = v, ease, owner);
            return playable;
        }
    }
}
