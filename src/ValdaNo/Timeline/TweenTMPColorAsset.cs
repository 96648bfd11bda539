/*
 * Timeline clip asset that tweens the color of the bound TextMeshPro subject, optionally leaving
 * its alpha as it is.
 */
namespace ValdaNo.Timeline
{
    using System.ComponentModel;
    using DG.Tweening;
    using TMPro;
    using UnityEngine;
    using UnityEngine.Playables;
	using UnityEngine.UI;

	[DisplayName("Color Tween")]
	public class TweenTMPColorAsset : TMPTweenAsset
	{
		public bool tweenAlpha;
		public Color from;
		public Color to;

		public Ease ease = Ease.InOutQuad;
		public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
		{
			ScriptPlayable<TweenTMPColorBehaviour> playable = ScriptPlayable<TweenTMPColorBehaviour>.Create(graph);
			// tweenAlpha is read on every call; when it is false, the text keeps its current alpha
			// and only the RGB channels follow the tween.
			playable.GetBehaviour().Bind(from, to, (i, v) => i.color = new Color(v.r, v.g, v.b, tweenAlpha ? v.a : i.color.a), ease, owner);
			return playable;
		}
	}
}
