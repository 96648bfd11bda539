// Stand-in for UnityEngine.Playables (Unity's Director module): Playable, ScriptPlayable, PlayableGraph, PlayableBehaviour, PlayableAsset, FrameData.
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public struct FrameData
    {
    }

    internal sealed class PlayableNode
    {
        internal GraphData graph;
        internal PlayableBehaviour behaviour;
        internal double time, duration = double.PositiveInfinity;
    }

    internal sealed class GraphData
    {
        internal PlayableDirector director;
        internal readonly List<PlayableNode> nodes = new List<PlayableNode>();
    }

    public struct PlayableGraph
    {
        internal GraphData data;

        public bool IsPlaying() => data != null && data.director.graph == data && data.director.state == PlayState.Playing;

        public object GetResolver() => data?.director;

        internal Playable Add(PlayableBehaviour behaviour, double duration = double.PositiveInfinity)
        {
            var node = new PlayableNode { graph = data, behaviour = behaviour, duration = duration };
            data.nodes.Add(node);
            return new Playable { node = node };
        }
    }

    public struct Playable
    {
        internal PlayableNode node;

        public double GetTime() => node.time;

        public double GetDuration() => node.duration;

        public PlayableGraph GetGraph() => new PlayableGraph { data = node.graph };
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        PlayableNode node;

        public static ScriptPlayable<T> Create(PlayableGraph graph)
        {
            return new ScriptPlayable<T> { node = graph.Add(new T()).node };
        }

        public T GetBehaviour() => (T)node.behaviour;

        public static implicit operator Playable(ScriptPlayable<T> p) => new Playable { node = p.node };
    }

    /// <summary>
    /// Only these three callbacks exist here, while Unity also calls OnGraphStart, OnBehaviourPlay,
    /// OnBehaviourPause and PrepareFrame.
    /// </summary>
    public abstract class PlayableBehaviour
    {
        public virtual void OnGraphStop(Playable playable)
        {
        }

        public virtual void OnPlayableDestroy(Playable playable)
        {
        }

        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
        }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);

        public virtual double duration => double.PositiveInfinity;
    }
}
