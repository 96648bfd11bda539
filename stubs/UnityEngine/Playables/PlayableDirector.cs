// Stand-in for UnityEngine.Playables.PlayableDirector (Unity's Director module): plays a PlayableAsset on the frame loop.
using System;

namespace UnityEngine.Playables
{
    public class PlayableDirector : MonoBehaviour
    {
        PlayableAsset asset;
        readonly System.Collections.Generic.Dictionary<Object, Object> bindings = new System.Collections.Generic.Dictionary<Object, Object>();
        internal GraphData graph;
        Playable root;

        public event Action<PlayableDirector> played;
        /// <summary>
        /// The paused event is never raised here because this stub has no Pause method; Unity
        /// raises it from Pause.
        /// </summary>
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

        public void Evaluate() => Process();

        // The object a track drives, as the scene binds it.
        public void SetGenericBinding(Object key, Object value) => bindings[key] = value;

        public Object GetGenericBinding(Object key) => key != null && bindings.TryGetValue(key, out var value) ? value : null;

        void Update()
        {
            if (state != PlayState.Playing)
                return;
            time = Math.Min(time + Time.deltaTime, duration);
            Process();
            if (state == PlayState.Playing && time >= duration)
                Stop();
        }

        void OnDestroy() => DestroyGraph();

        void Build()
        {
            if (graph != null || !asset)
                return;
            graph = new GraphData { director = this };
            root = asset.CreatePlayable(new PlayableGraph { data = graph }, gameObject);
        }

        void Process()
        {
            Build();
            if (graph == null)
                return;
            root.node.time = Math.Clamp(time, 0, root.node.duration);
            root.node.behaviour.ProcessFrame(root, new FrameData(), null);
        }

        void DestroyGraph()
        {
            var g = graph;
            if (g == null)
                return;
            graph = null;
            foreach (var node in g.nodes)
                node.behaviour.OnGraphStop(new Playable { node = node });
            foreach (var node in g.nodes)
                node.behaviour.OnPlayableDestroy(new Playable { node = node });
        }
    }
}
