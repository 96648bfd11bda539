// Stand-in for UnityEngine.Timeline (Unity's Timeline package): TimelineAsset, TrackAsset, TimelineClip.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public sealed class TimelineClip
    {
        public Object asset { get; set; }
        public double start { get; set; }
        public double duration { get; set; }
        public double end => start + duration;
    }

    public abstract class TrackAsset : ScriptableObject
    {
        internal readonly List<TimelineClip> clips = new List<TimelineClip>();

        public IEnumerable<TimelineClip> GetClips() => clips;

        public TimelineClip CreateClip<T>() where T : PlayableAsset
        {
            var asset = ScriptableObject.CreateInstance<T>();
            var clip = new TimelineClip { asset = asset, start = clips.Count > 0 ? clips.Max(c => c.end) : 0, duration = double.IsInfinity(asset.duration) ? 5 : asset.duration };
            clips.Add(clip);
            return clip;
        }
    }

    public class TimelineAsset : PlayableAsset
    {
        readonly List<TrackAsset> tracks = new List<TrackAsset>();

        public T CreateTrack<T>(string trackName) where T : TrackAsset
        {
            var track = ScriptableObject.CreateInstance<T>();
            track.name = trackName;
            tracks.Add(track);
            return track;
        }

        public IEnumerable<TrackAsset> GetOutputTracks() => tracks;

        public override double duration => tracks.SelectMany(t => t.clips).Select(c => c.end).DefaultIfEmpty(0).Max();

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            foreach (var track in tracks)
            {
                var binding = graph.data.director.GetGenericBinding(track);
                foreach (var clip in track.clips)
                {
                    var p = ((PlayableAsset)clip.asset).CreatePlayable(graph, owner);
                    p.node.duration = clip.duration;
                    graph.data.runs.Add(new ClipRun { node = p.node, start = clip.start, binding = binding });
                }
            }
            return graph.Add(null);
        }
    }
}
