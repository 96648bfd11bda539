/*
 * Timeline clip asset that tweens a Vector3 and assigns it to the RectTransform's localScale on
 * every frame.
 */
namespace ValdaNo.Timeline
{
    using System.ComponentModel;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.Playables;

    [DisplayName("Scale Tween")]
    public class TweenRectScaleAsset : RectTransformTweenAsset
    {
        public Vector3 from;
        public Vector3 to;

	    public Ease ease = Ease.InOutQuad;
		public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            ScriptPlayable<TweenRectScaleBehaviour> playable = ScriptPlayable<TweenRectScaleBehaviour>.Create(graph);
			// All three axes are overwritten on every frame, including z, which a flat UI element
			// usually does not show.
			playable.GetBehaviour().Bind(from, to, (t,v) => t.localScale = v, ease, owner);
            return playable;
        }
    }
}
