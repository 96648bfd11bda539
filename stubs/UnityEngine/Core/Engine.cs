// Stand-in for Unity's player loop: the frame driver, message dispatch, destruction and the main-thread SynchronizationContext.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances the clock by exactly this sixtieth of a second, even with realTime
        /// pacing on, whereas Unity's deltaTime is the measured length of the last frame.
        /// </summary>
        const float frameDelta = 1f / 60;
        public static bool realTime;
        // Prefab layout, which the host gives by a field's type and name: where the wiring fills a component field.
        public enum Placement
        {
            Ancestor, // the nearest ancestor's component of that type, else one on a new child
            Beside,   // the nearest ancestor's, else one on the owner's own object (shared by the parts below it)
            Own,      // the one on the owner's own object (a part's own panel)
            Child,    // one on a new child (a panel of its own)
            Template, // one on a new inactive child (a prefab template; its clones are active)
        }

        public static Func<Type, string, Placement> placement = (type, name) => Placement.Ancestor;
        public static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        // The labels of the immediate-mode GUI buttons that the player presses in the next OnGUI pass.
        public static readonly List<string> guiPresses = new List<string>();

        internal enum Message
        {
            Awake,
            OnEnable,
            Start,
            Update,
            LateUpdate,
            OnDisable,
            OnDestroy,
            OnGUI,
        }

        static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Awaitable> waits = new List<Awaitable>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static MainThreadContext context;
        static Thread mainThread;
        static Stopwatch clock;
        static double nextFrameAt;
        internal static bool inEndPhase;

        static Engine() => InstallContext();

        public static IEnumerable<GameObject> AllObjects =>
            SceneManager.scenes.Where(s => s.loaded).Append(SceneManager.persistent).SelectMany(s => s.roots).ToArray();

        public static void Frame()
        {
            if (SynchronizationContext.Current != context)
            {
                SynchronizationContext.SetSynchronizationContext(context);
                mainThread = Thread.CurrentThread;
            }
            Time.Advance(frameDelta);
            RunStarts();
            foreach (var b in behaviours.ToArray())
            {
                if (b.started && b.live)
                {
                    Send(b, Message.Update);
                }
            }
            foreach (var op in operations.ToArray())
            {
                // An operation completes on the frame after it was requested in this stub, whereas
                // Unity's completion time depends on the work being done.
                if (op.requestedFrame < Time.frameCount)
                {
                    operations.Remove(op);
                    Guard(op.Finish);
                }
            }
            foreach (var c in coroutines.ToArray())
            {
                if (c.Ready())
                {
                    c.Step();
                }
            }
            Resume(false);
            context.Drain();
            foreach (var b in behaviours.ToArray())
            {
                if (b.started && b.live)
                {
                    Send(b, Message.LateUpdate);
                }
            }
            foreach (var b in behaviours.ToArray())
            {
                if (b.started && b.live)
                {
                    // OnGUI is sent once per frame here, while Unity calls it several times per
                    // frame, once for each GUI event such as layout and repaint.
                    Send(b, Message.OnGUI);
                }
            }
            guiPresses.Clear();
            inEndPhase = true;
            Resume(true);
            inEndPhase = false;
            while (pendingDestroys.Count > 0)
            {
                var batch = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (var target in batch)
                {
                    DestroyNow(target);
                }
            }
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
            if (realTime)
            {
                clock ??= Stopwatch.StartNew();
                var wait = nextFrameAt - clock.Elapsed.TotalSeconds;
                if (wait > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
                nextFrameAt = Math.Max(nextFrameAt, clock.Elapsed.TotalSeconds) + frameDelta;
            }
        }

        public static void Frames(int n)
        {
            for (var i = 0; i < n; i++)
            {
                Frame();
            }
        }

        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (var i = 0; i < maxFrames && !condition(); i++)
            {
                Frame();
            }
            return condition();
        }

        public static void Reset()
        {
            foreach (var root in AllObjects)
            {
                DestroyNow(root);
            }
            behaviours.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            waits.Clear();
            operations.Clear();
            pendingDestroys.Clear();
            sceneBuilders.Clear();
            Camera.all.Clear();
            SceneManager.Reset();
            Time.Reset();
            clock = null;
            nextFrameAt = 0;
            InstallContext();
        }

        static void InstallContext()
        {
            context = new MainThreadContext();
            mainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(context);
        }

        internal static void RunOnMainThread(Action action)
        {
            if (Thread.CurrentThread == mainThread)
            {
                action();
            }
            else
            {
                context.Post(_ => action(), null);
            }
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void RunStarts()
        {
            for (var progress = true; progress;)
            {
                progress = false;
                foreach (var b in pendingStart.ToArray())
                {
                    if (b.destroyed || b.live)
                    {
                        pendingStart.Remove(b);
                    }
                    if (b.live && !b.started && !b.destroyed)
                    {
                        b.started = progress = true;
                        Send(b, Message.Start);
                    }
                }
            }
        }

        static void Resume(bool endPhase)
        {
            foreach (var a in waits.ToArray())
            {
                if (a.atEndOfFrame != endPhase)
                {
                    continue;
                }
                if (a.token.IsCancellationRequested)
                {
                    waits.Remove(a);
                    a.Complete(new OperationCanceledException(a.token));
                }
                else if (a.ready())
                {
                    waits.Remove(a);
                    a.Complete(null);
                }
            }
        }

        internal static void Register(MonoBehaviour b)
        {
            behaviours.Add(b);
            Sync(b);
        }

        internal static void Track(MonoBehaviour b) => behaviours.Add(b);

        internal static void SyncTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    Sync(b);
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                SyncTree(child.gameObject);
            }
        }

        internal static void Sync(MonoBehaviour b)
        {
            if (b.destroyed)
            {
                return;
            }
            var active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Send(b, Message.Awake);
                active = b.gameObject.activeInHierarchy;
            }
            var should = active && b.enabledFlag && !b.destroyed;
            if (should && !b.live)
            {
                b.live = true;
                Send(b, Message.OnEnable);
                if (!b.started && !pendingStart.Contains(b))
                {
                    pendingStart.Add(b);
                }
            }
            else if (!should && b.live)
            {
                b.live = false;
                Send(b, Message.OnDisable);
            }
            if (!active)
            {
                b.StopAllCoroutines();
            }
        }

        internal static void Send(Object target, Message message)
        {
            var method = Messages(target.GetType())[(int)message];
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo[] Messages(Type type)
        {
            if (!messages.TryGetValue(type, out var found))
            {
                found = Enum.GetNames(typeof(Message)).Select(name => Find(type, name)).ToArray();
                messages[type] = found;
            }
            return found;
        }

        static MethodInfo Find(Type type, string name)
        {
            for (var t = type; t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
            {
                var method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        internal static void ScheduleDestroy(Object target) => pendingDestroys.Add(target);

        internal static void DestroyNow(Object target)
        {
            if (target == null)
            {
                return;
            }
            if (!(target is GameObject go))
            {
                // Destroying a component only flags it here, so a MonoBehaviour removed this way
                // gets no OnDisable or OnDestroy and keeps its coroutines, unlike Unity, which
                // sends both messages.
                target.destroyed = true;
                return;
            }
            TearDown(go);
            var parent = go.transform.parent;
            if (parent == null)
            {
                go.sceneData.roots.Remove(go);
            }
            else
            {
                parent.children.Remove(go.transform);
            }
        }

        static void TearDown(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                TearDown(c);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                TearDown(child.gameObject);
            }
            go.destroyed = true;
        }

        static void TearDown(Component c)
        {
            if (c is MonoBehaviour b && !b.destroyed)
            {
                if (b.live)
                {
                    b.live = false;
                    Send(b, Message.OnDisable);
                }
                b.StopAllCoroutines();
                b.CancelOnDestroy();
                if (b.awoken)
                {
                    Send(b, Message.OnDestroy);
                }
            }
            c.destroyed = true;
        }

        sealed class MainThreadContext : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback callback, object state)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));

            internal void Drain()
            {
                for (var n = queue.Count; n > 0 && queue.TryDequeue(out var item); n--)
                {
                    Guard(() => item.callback(item.state));
                }
            }
        }
    }
}
