/*
 * Timeline clip asset that tweens the minHeight of a LayoutElement found on the bound subject,
 * letting layout groups resize around it.
 */
namespace ValdaNo.Timeline
{
    using System.ComponentModel;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.Playables;
    using UnityEngine.UI;

    [DisplayName("Min Height Tween")]
    public class TweenRectLayoutMinHeightAsset : RectTransformTweenAsset
    {
        public float from;
        public float to;

	    public Ease ease = Ease.InOutQuad;
		public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            ScriptPlayable<TweenRectLayoutMinHeightBehaviour> playable = ScriptPlayable<TweenRectLayoutMinHeightBehaviour>.Create(graph);
			// GetComponent runs on every frame rather than once, so the subject must carry a
			// LayoutElement for as long as the clip plays.
			playable.GetBehaviour().Bind(from, to, (t,v) => t.GetComponent<LayoutElement>().minHeight = v, ease, owner);
            return playable;
        }
    }
}
