/*
 * Timeline clip asset that fades only the alpha of the bound subject's color from one float to
 * another.
 */
namespace ValdaNo.Timeline
{
    using System.ComponentModel;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.Playables;
	using UnityEngine.UI;

    [DisplayName("Alpha Tween")]
    public class TweenImageAlphaAsset : ImageTweenAsset
    {
        public float from;
        public float to;

	    public Ease ease = Ease.InOutQuad;
		public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            ScriptPlayable<TweenImageAlphaBehaviour> playable = ScriptPlayable<TweenImageAlphaBehaviour>.Create(graph);
			// The red, green and blue channels are read back from the current color on each frame,
			// so only alpha changes. Example: a color of (1,0,0,1) with v 0.5 becomes (1,0,0,0.5).
			playable.GetBehaviour().Bind(from, to, (i,v) => i.color = new Color(i.color.r, i.color.g, i.color.b, v), ease, owner);
            return playable;
        }
    }
}
