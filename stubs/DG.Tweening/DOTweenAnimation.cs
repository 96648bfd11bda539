// Stand-in for DOTween Pro's DOTweenAnimation component: one inspector-configured tween played forward and backward.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum DOTweenAnimationType { None, LocalMove, LocalRotate, Scale, Fade }

    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public Component target;
        public float duration = 1;
        public float delay;
        public Ease easeType;
        public float endValueFloat;
        public Vector3 endValueV3;

        readonly List<Tween> tweens = new List<Tween>();

        public List<Tween> GetTweens() => tweens;

        public void DOPlayForward() => GetTween()?.PlayForward();

        public void DOPlayBackwards() => GetTween()?.PlayBackwards();

        public void DORewind() => GetTween()?.Rewind();

        public void DOComplete() => GetTween()?.Complete();

        void OnDestroy()
        {
            foreach (var t in tweens)
                t.Kill();
        }

        /// <summary>
        /// The tween is made on the first DO call, paused and kept after it completes; DOTween Pro
        /// builds it when the component starts and can autoplay or auto-kill it per its settings.
        /// </summary>
        Tween GetTween()
        {
            if (tweens.Count == 0 && animationType != DOTweenAnimationType.None)
            {
                var t = Create();
                t.playing = t.autoKill = false;
                t.delay = delay;
                t.ease = easeType;
                tweens.Add(t);
            }
            return tweens.Count > 0 ? tweens[0] : null;
        }

        Tween Create()
        {
            var tr = target ? target.transform : transform;
            switch (animationType)
            {
                case DOTweenAnimationType.LocalMove:
                    return DOTween.To(() => tr.localPosition, v => tr.localPosition = v, endValueV3, duration).SetTarget(tr);
                case DOTweenAnimationType.LocalRotate:
                    return tr.DOLocalRotate(endValueV3, duration);
                case DOTweenAnimationType.Scale:
                    return tr.DOScale(endValueV3, duration);
                default:
                    var group = target as CanvasGroup ?? GetComponent<CanvasGroup>();
                    if (group != null)
                        return group.DOFade(endValueFloat, duration);
                    var g = target as Graphic ?? GetComponent<Graphic>();
                    return DOTween.To(() => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), endValueFloat, duration).SetTarget(g);
            }
        }
    }
}
