/*
 * Defines the base type for MicroFx effects and a DOTween effect that punches scale or rotation,
 * rotates in from an angle, or fades in a CanvasGroup. Before starting, a run completes and kills
 * any earlier scale tween on the control, plus any earlier rotation or alpha tween when it starts
 * one of those. Completing fires the earlier OnKill restore, and only then are the current scale,
 * rotation or alpha captured, so the restore values are resting values rather than mid-animation
 * ones. Tweens carry a per-kind id and run on the normal update, independent of time scale.
 */
using DG.Tweening;
using UnityEngine;

namespace WelraNix.UI.LiveControls
{
    [System.Serializable]
    public class MicroFxEvent : UnityEngine.Events.UnityEvent<MicroFxBase>
    {

    }

    /// <summary>
    /// Effects are assets referenced from profile lists, so Run receives the control to act on each
    /// time.
    /// </summary>
    public abstract class MicroFxBase : ScriptableObject
    {
        public abstract bool Validate(ILiveControl widget);
        public abstract void Run(ILiveControl control);
    }

    // Default macro punches for many objects
    [CreateAssetMenu(fileName = "MfxTweenTransform", menuName = "WelraNix/LiveControls/MicroFx/Tween Transform")]
    public class MfxTweenTransform : MicroFxBase
    {
        public enum Types
        {
            // Scale
            PunchScale,
            // Rotation
            PunchRotation,
            FromRotation,
            // Alpha
            FromAlpha
        }

        /// <summary>
        /// These are tween ids. Combined with the target in DOTween.Kill, they stop only this kind
        /// of tween on that target.
        /// </summary>
        const int SCALE = 1000;
        const int ROTATION = 2000;
        const int ALPHA = 3000;
        const int COLOR = 4000;

        public Types type;
        public float duration = 0.5f;

        [Range(-1f, 1f)]
        public float punchScaleRatio = 1f;
        [Range(0, 10)]
        public int vibrato = 1;
        [Range(0, 1)]
        public float elasticity;
        public Vector3 punchRotationAngle = new Vector3(0,0,360);

        public Vector3 fromRotationAngle = new Vector3(0,-90,0);
        [Range(0, 1)]
        public float fromAlpha;

        public override bool Validate(ILiveControl widget)
        {
            return true;
        }

        public override void Run(ILiveControl control)
        {
            // The scale tween is always completed, even for rotation or alpha effects, which
            // restores the original scale first.
            DOTween.Kill(control.transform, SCALE, true); // default ID for now...
            if (type is Types.PunchRotation or Types.FromRotation)
                DOTween.Kill(control.transform, ROTATION, true);
            var scale = control.transform.localScale;
            var rotation = control.transform.localRotation;

            switch (type)
            {
                case Types.PunchScale:
                    // For example, a ratio of 0.2 punches each axis up to 0.2 past the current
                    // scale before it oscillates back, with vibrato and elasticity shaping the
                    // wobble.
                    var scalePunch = new Vector3(punchScaleRatio, punchScaleRatio, punchScaleRatio);
                    control.transform.DOPunchScale(scalePunch, duration, vibrato, elasticity)
                        .SetId(SCALE)
                        .SetUpdate(UpdateType.Normal, true)
                        .OnKill(() =>
                    {
                        control.transform.localScale = scale;
                    });
                    break;
                case Types.PunchRotation:
                    control.transform.DOPunchRotation(punchRotationAngle, duration, vibrato, elasticity)
                        .SetId(ROTATION)
                        .SetUpdate(UpdateType.Normal, true)
                        .OnKill(() =>
                    {
                        control.transform.localRotation = rotation;
                    });
                    break;
                case Types.FromRotation:
                    // The transform snaps to the start angle, then tweens back to the rotation
                    // captured before the snap.
                    control.transform.localRotation = Quaternion.Euler(fromRotationAngle);
                    control.transform.DOLocalRotate(rotation.eulerAngles, duration)
                        .SetId(ROTATION)
                        .SetUpdate(UpdateType.Normal, true)
                        .OnKill(() =>
                    {
                        control.transform.localRotation = rotation;
                    });
                    break;
                case Types.FromAlpha:
                    // Without a CanvasGroup the fade does nothing. The alpha tween is keyed on the
                    // group rather than the transform.
                    var group = control.transform.GetComponent<CanvasGroup>();
                    if (group != null)
                    {
                        DOTween.Kill(group, ALPHA, true);
                        var alpha = group.alpha;
                        group.alpha = fromAlpha;
                        group.DOFade(alpha, duration)
                            .SetId(ALPHA)
                            .SetUpdate(UpdateType.Normal, true)
                            .OnKill(() =>
                        {
                            group.alpha = alpha;
                        });
                    }
                    break;
            }
        }
    }
}
