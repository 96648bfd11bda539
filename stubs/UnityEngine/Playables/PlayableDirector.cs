// Stand-in for UnityEngine.Playables.PlayableDirector (Unity's Director module): plays a PlayableAsset on the frame loop.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public class PlayableDirector : MonoBehaviour
    {
        PlayableAsset asset;
        internal GraphData graph;
        readonly Dictionary<Object, Object> bindings = new Dictionary<Object, Object>();

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        public double time { get; set; }

        public PlayState state { get; private set; }

        public double duration => asset ? asset.duration : 0;

        public PlayableGraph playableGraph => new PlayableGraph { data = graph };

        public PlayableAsset playableAsset
        {
            get => asset;
            set
            {
                if (value == asset)
                    return;
                DestroyGraph();
                asset = value;
            }
        }

        public void SetGenericBinding(Object key, Object value) => bindings[key] = value;

        public Object GetGenericBinding(Object key) => key != null && bindings.TryGetValue(key, out var value) ? value : null;

        public void Play()
        {
            if (!asset)
                return;
            Build();
            state = PlayState.Playing;
            played?.Invoke(this);
        }

        public void Stop()
        {
            bool wasPlaying = state == PlayState.Playing;
            DestroyGraph();
            state = PlayState.Paused;
            time = 0;
            if (wasPlaying)
                stopped?.Invoke(this);
        }

        public void Evaluate() => Process(0);

        void Update()
        {
            if (state != PlayState.Playing)
                return;
            float dt = Time.deltaTime;
            time = Math.Min(time + dt, duration);
            Process(dt);
            if (state == PlayState.Playing && time >= duration)
                Stop();
        }

        void OnDestroy() => DestroyGraph();

        void Build()
        {
            if (graph != null || !asset)
                return;
            var g = graph = new GraphData { director = this };
            var root = asset.CreatePlayable(new PlayableGraph { data = g }, gameObject);
            if (g.runs.Count == 0)
            {
                root.node.duration = asset.duration;
                g.runs.Add(new ClipRun { node = root.node });
            }
            foreach (var node in g.nodes.ToArray())
                node.behaviour?.OnGraphStart(new Playable { node = node });
        }

        void Process(float dt)
        {
            Build();
            var g = graph;
            if (g == null)
                return;
            var info = new FrameData { deltaTime = dt };
            foreach (var run in g.runs)
            {
                if (graph != g)
                    return;
                var p = new Playable { node = run.node };
                bool active = time >= run.start && time <= run.start + run.node.duration;
                if (!active && !run.playing)
                    continue;
                if (active && !run.playing)
                {
                    run.playing = true;
                    run.node.behaviour?.OnBehaviourPlay(p, info);
                }
                run.node.time = Math.Clamp(time - run.start, 0, run.node.duration);
                run.node.behaviour?.ProcessFrame(p, info, run.binding);
                if (!active)
                {
                    run.playing = false;
                    run.node.behaviour?.OnBehaviourPause(p, info);
                }
            }
        }

        void DestroyGraph()
        {
            var g = graph;
            if (g == null)
                return;
            graph = null;
            foreach (var run in g.runs)
                if (run.playing)
                {
                    run.playing = false;
                    run.node.behaviour?.OnBehaviourPause(new Playable { node = run.node }, new FrameData());
                }
            foreach (var node in g.nodes)
                node.behaviour?.OnGraphStop(new Playable { node = node });
            foreach (var node in g.nodes)
                node.behaviour?.OnPlayableDestroy(new Playable { node = node });
        }
    }
}
