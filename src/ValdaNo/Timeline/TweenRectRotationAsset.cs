/*
 * Timeline clip asset that tweens Euler angles and applies them as a RectTransform's world
 * rotation.
 */
namespace ValdaNo.Timeline
{
    using System.ComponentModel;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.Playables;

    [DisplayName("Rotation Tween")]
    public class TweenRectRotationAsset : RectTransformTweenAsset
    {
        public Vector3 fromRotation;
        public Vector3 toRotation;

	    public Ease ease = Ease.InOutQuad;
		public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            ScriptPlayable<TweenRectRotationBehaviour> playable = ScriptPlayable<TweenRectRotationBehaviour>.Create(graph);
			// The tween moves the angles one component at a time before Quaternion.Euler converts
			// them. For example, 0 to 360 on z turns a full circle instead of standing still.
			playable.GetBehaviour().Bind(fromRotation, toRotation, (rt,r) => rt.rotation = Quaternion.Euler(r), ease, owner);
            return playable;
        }
    }
}
