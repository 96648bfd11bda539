/*
 * Timeline clip asset that tweens all four edge offsets of a RectTransform at once by packing them
 * into one Vector4 tween. UpdateValue then unpacks that Vector4 into offsetMin and offsetMax.
 */
namespace ValdaNo.Timeline
{
    using System.ComponentModel;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.Playables;

    [DisplayName("Offset Tween")]
    public class TweenRectOffsetAsset : RectTransformTweenAsset
    {
        public Vector2 fromLeftRight;
        public Vector2 fromTopBottom;
        public Vector2 toLeftRight;
        public Vector2 toTopBottom;

        /// <summary>
        /// Packed order is (left, right, top, bottom), taken from the x and y of each pair; these
        /// fields are rebuilt on every CreatePlayable call.
        /// </summary>
        private Vector4 packedFrom;
        private Vector4 packedTo;

	    public Ease ease = Ease.InOutQuad;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            packedFrom = new Vector4(fromLeftRight.x, fromLeftRight.y, fromTopBottom.x, fromTopBottom.y);
            packedTo = new Vector4(toLeftRight.x, toLeftRight.y, toTopBottom.x, toTopBottom.y);
            ScriptPlayable<TweenRectOffsetBehaviour> playable = ScriptPlayable<TweenRectOffsetBehaviour>.Create(graph);
			playable.GetBehaviour().Bind(packedFrom, packedTo, UpdateValue, ease, owner);
            return playable;
        }

        /// <summary>
        /// Example: packed (10,20,5,15) gives offsetMin (10,15), which is left and bottom, and
        /// offsetMax (20,5), which is right and top.
        /// </summary>
        private void UpdateValue(RectTransform rt, Vector4 packed)
        {
	        rt.offsetMin = new Vector2(packed.x, packed.w);
	        rt.offsetMax = new Vector2(packed.y, packed.z);
        }
    }
}
