/*
 * Timeline clip asset that tweens a RectTransform's anchoredPosition, so the movement is measured
 * relative to its anchors.
 */
namespace ValdaNo.Timeline
{
	using System.ComponentModel;
	using DG.Tweening;
	using UnityEngine;
	using UnityEngine.Playables;

	[DisplayName("Position Tween")]
	public class TweenRectPositionAsset : RectTransformTweenAsset
	{
		public Vector3 from;
		public Vector3 to;

		public Ease ease = Ease.InOutQuad;
		public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
		{
			ScriptPlayable<TweenRectPositionBehaviour> playable = ScriptPlayable<TweenRectPositionBehaviour>.Create(graph);
			// anchoredPosition is a Vector2, so the Vector3 converts implicitly and its z
			// component is dropped.
			playable.GetBehaviour().Bind(from, to, (t, v) => t.anchoredPosition = v, ease, owner);
			return playable;
		}
	}
}
