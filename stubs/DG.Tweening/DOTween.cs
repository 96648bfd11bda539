// Stand-in for DOTween (Demigiant): DOTween entry points, settings and shortcut extensions, and the per-frame updater.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration) => TweenManager.Add(new TweenerCore<T>(getter, setter, endValue, duration, TweenMath.Lerp));

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) => To(() => startValue, setter, endValue, duration);

        public static Sequence Sequence() => TweenManager.Add(new Sequence());

        /// <summary>
        /// Returns nothing here, while DOTween's Kill returns the number of tweens it killed.
        /// </summary>
        public static void Kill(object target, object id, bool complete)
        {
            foreach (var t in TweenManager.active.ToArray())
                if (Equals(t.target, target) && Equals(t.id, id))
                    t.Kill(complete);
        }
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> active = new List<Tween>();
        static DOTweenUpdater updater;

        internal static T Add<T>(T t) where T : Tween
        {
            if (!updater)
            {
                if (!ReferenceEquals(updater, null))
                    active.Clear();
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenUpdater>();
            }
            active.Add(t);
            return t;
        }

        internal static void Update()
        {
            foreach (var t in active.ToArray())
            {
                if (t.target is Object o && !o)
                    t.Kill();
                else if (t.playing && !t.killed && !t.manual && t.sequence == null)
                    t.Tick(t.independent ? Time.unscaledDeltaTime : Time.deltaTime);
            }
        }
    }

    internal sealed class DOTweenUpdater : MonoBehaviour
    {
        void Update() => TweenManager.Update();
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.independent = isIndependentUpdate;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            // A Manual tween is skipped by TweenManager.Update, and this stub has no
            // DOTween.ManualUpdate, so it moves only through Goto, Complete or a parent sequence;
            // in DOTween, DOTween.ManualUpdate advances it.
            t.manual = updateType == UpdateType.Manual;
            t.independent = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) => DOTween.To(() => target.alpha, a => target.alpha = a, endValue, duration).SetTarget(target);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) => DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration).SetTarget(target);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) => Rotation(target, endValue, duration, TweenMath.LerpAngles);

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity) =>
            TweenManager.Add(new TweenerCore<Vector3>(() => target.localScale, v => target.localScale = v, punch, duration, TweenMath.Punch(vibrato, elasticity))).SetEase(Ease.Linear).SetTarget(target);

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity) =>
            Rotation(target, punch, duration, TweenMath.Punch(vibrato, elasticity)).SetEase(Ease.Linear);

        static Tweener Rotation(Transform target, Vector3 end, float duration, System.Func<Vector3, Vector3, float, Vector3> lerp) =>
            TweenManager.Add(new TweenerCore<Vector3>(() => target.localRotation.eulerAngles, v => target.localRotation = Quaternion.Euler(v), end, duration, lerp)).SetTarget(target);
    }
}
