// Stand-in for DOTween (Demigiant): Tween, Tweener, Sequence, Ease, UpdateType and the ease curves.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public enum Ease { Linear, InOutQuad, InCubic }

    /// <summary>
    /// DOTween also has Late and Fixed update types, while here every non-manual tween ticks in
    /// Update.
    /// </summary>
    public enum UpdateType { Normal, Manual }

    public abstract class Tween
    {
        internal object id, target;
        /// <summary>
        /// An ease that is never set stays Linear here, while DOTween's default ease is OutQuad,
        /// and this stub knows only three eases.
        /// </summary>
        internal Ease ease;
        internal float delay, duration, waited;
        internal bool independent, manual, autoKill = true, playing = true, backwards, started, complete, killed;
        internal Sequence sequence;
        internal TweenCallback onComplete, onKill;
        TaskCompletionSource<bool> done;

        public float position { get; private set; }

        public float Duration() => duration;

        public bool IsActive() => !killed;

        public bool IsComplete() => complete;

        internal virtual void Startup()
        {
        }

        internal abstract void Apply(float pos, bool callbacks);

        internal void MoveTo(float pos, bool callbacks = true)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            position = Math.Clamp(pos, 0, duration);
            Apply(position, callbacks);
            if (position < duration)
                complete = false;
            else if (!complete)
            {
                complete = true;
                onComplete?.Invoke();
                done?.TrySetResult(true);
            }
        }

        internal void Tick(float dt)
        {
            if (!backwards && waited < delay)
            {
                waited += dt;
                if (waited < delay)
                    return;
                dt = waited - delay;
            }
            MoveTo(position + (backwards ? -dt : dt));
            if (backwards ? position <= 0 : complete)
            {
                playing = false;
                if (complete && autoKill)
                    Kill();
            }
        }

        internal void PlayForward()
        {
            backwards = false;
            playing = !killed;
        }

        internal void PlayBackwards()
        {
            backwards = true;
            playing = !killed;
        }

        internal void Rewind()
        {
            playing = backwards = false;
            waited = 0;
            if (started && !killed)
                MoveTo(0);
        }

        public void Goto(float to, bool andPlay)
        {
            if (killed)
                return;
            playing = andPlay;
            backwards = false;
            waited = delay;
            MoveTo(to);
            if (complete && autoKill)
                Kill();
        }

        public void Complete()
        {
            if (killed)
                return;
            backwards = playing = false;
            waited = delay;
            MoveTo(duration, false);
            if (autoKill)
                Kill();
        }

        public void Kill(bool complete = false)
        {
            if (killed)
                return;
            if (complete)
                Complete();
            if (killed)
                return;
            killed = true;
            playing = false;
            TweenManager.active.Remove(this);
            OnKilled();
            onKill?.Invoke();
            done?.TrySetResult(true);
        }

        internal virtual void OnKilled()
        {
        }

        public Task AsyncWaitForCompletion()
        {
            if (killed || complete)
                return Task.CompletedTask;
            done ??= new TaskCompletionSource<bool>();
            return done.Task;
        }
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T end;
        readonly Func<T, T, float, T> lerp;
        T start;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Startup() => start = getter();

        internal override void Apply(float pos, bool callbacks) => setter(lerp(start, end, TweenMath.Evaluate(ease, duration > 0 ? pos / duration : 1)));
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> tweens = new List<(float, Tween)>();
        readonly List<(float at, TweenCallback callback)> callbacks = new List<(float, TweenCallback)>();
        float lastStart;
        int fired;

        public Sequence Append(Tween t) => Insert(lastStart = duration, t);

        public Sequence Join(Tween t) => Insert(lastStart, t);

        public Sequence AppendCallback(TweenCallback callback)
        {
            callbacks.Add((duration, callback));
            return this;
        }

        Sequence Insert(float at, Tween t)
        {
            t.sequence = this;
            TweenManager.active.Remove(t);
            tweens.Add((at, t));
            duration = Math.Max(duration, at + t.delay + t.duration);
            return this;
        }

        internal override void Apply(float pos, bool fire)
        {
            foreach (var (at, t) in tweens)
                if (pos >= at + t.delay || t.started)
                    t.MoveTo(pos - at - t.delay);
            while (fired < callbacks.Count && callbacks[fired].at <= pos)
            {
                var callback = callbacks[fired++].callback;
                if (fire)
                    callback();
            }
            while (fired > 0 && callbacks[fired - 1].at > pos)
                fired--;
        }

        internal override void OnKilled()
        {
            foreach (var (_, t) in tweens)
                t.Kill();
        }
    }

    internal static class TweenMath
    {
        internal static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.InOutQuad:
                    return t < .5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InCubic:
                    return t * t * t;
                default:
                    return t;
            }
        }

        internal static T Lerp<T>(T a, T b, float t) => (T)Lerp((object)a, b, t);

        static object Lerp(object a, object b, float t)
        {
            switch (b)
            {
                case float y:
                    var f = (float)a;
                    return f + (y - f) * t;
                case int y:
                    var i = (int)a;
                    return (int)Math.Round(i + (y - i) * (double)t);
                case Vector2 y:
                    var v2 = (Vector2)a;
                    return new Vector2(v2.x + (y.x - v2.x) * t, v2.y + (y.y - v2.y) * t);
                case Vector3 y:
                    var v3 = (Vector3)a;
                    return new Vector3(v3.x + (y.x - v3.x) * t, v3.y + (y.y - v3.y) * t, v3.z + (y.z - v3.z) * t);
                case Vector4 y:
                    var v4 = (Vector4)a;
                    return new Vector4(v4.x + (y.x - v4.x) * t, v4.y + (y.y - v4.y) * t, v4.z + (y.z - v4.z) * t, v4.w + (y.w - v4.w) * t);
                case Color y:
                    var c = (Color)a;
                    return new Color(c.r + (y.r - c.r) * t, c.g + (y.g - c.g) * t, c.b + (y.b - c.b) * t, c.a + (y.a - c.a) * t);
                case string y:
                    var s = (string)a;
                    int n = (int)Math.Round(y.Length * t);
                    return y.Substring(0, n) + (s.Length > n ? s.Substring(n) : "");
                default:
                    return t < 1 ? a : b;
            }
        }

        static float Angle(float a, float b, float t)
        {
            float d = ((b - a) % 360 + 540) % 360 - 180;
            return a + d * t;
        }

        internal static Vector3 LerpAngles(Vector3 a, Vector3 b, float t) => new Vector3(Angle(a.x, b.x, t), Angle(a.y, b.y, t), Angle(a.z, b.z, t));

        internal static Func<Vector3, Vector3, float, Vector3> Punch(int vibrato, float elasticity) => (start, punch, t) =>
        {
            float s = MathF.Sin(t * MathF.PI * (vibrato + 1)) * (1 - t);
            if (s < 0)
                s *= elasticity;
            return new Vector3(start.x + punch.x * s, start.y + punch.y * s, start.z + punch.z * s);
        };
    }
}
