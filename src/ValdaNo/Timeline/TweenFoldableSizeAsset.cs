/*
 * Timeline clip asset that tweens a float between from and to and writes it to the subject's ratio
 * on every frame.
 */
namespace ValdaNo.Timeline
{
    using System.ComponentModel;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.Playables;
	using UnityEngine.UI;

    [DisplayName("Foldable Size Tween")]
    public class TweenFoldableSizeAsset : FoldableTweenAsset
    {
        public float from;
        public float to;

	    public Ease ease = Ease.InOutQuad;
		public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            ScriptPlayable<TweenFoldableSizeBehaviour> playable = ScriptPlayable<TweenFoldableSizeBehaviour>.Create(graph);
			// The callback sets ratio directly, so the eased value replaces whatever ratio the
			// subject had before.
			playable.GetBehaviour().Bind(from, to, (f,v) => f.ratio = v, ease, owner);
            return playable;
        }
    }
}
