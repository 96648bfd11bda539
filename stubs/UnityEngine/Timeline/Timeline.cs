// Stand-in for UnityEngine.Timeline (Unity's Timeline package): a TimelineAsset of tracks holding clips; played by a
// PlayableDirector, each clip's playable gets its local time and the object its track is bound to.
using System;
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

    public abstract class TrackAsset : PlayableAsset
    {
        internal readonly List<TimelineClip> clips = new List<TimelineClip>();

        public IEnumerable<TimelineClip> GetClips() => clips;

        public TimelineClip CreateClip<T>() where T : PlayableAsset
        {
            var clip = new TimelineClip { asset = (T)ScriptableObject.CreateInstance(typeof(T)), start = clips.Count == 0 ? 0 : clips.Max(c => c.end), duration = 1 };
            clips.Add(clip);
            return clip;
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => graph.Add(new TimelinePlayable(new[] { this }, graph, owner), duration);

        public override double duration => clips.Count == 0 ? 0 : clips.Max(c => c.end);
    }

    public sealed class PlayableTrack : TrackAsset
    {
    }

    public class TimelineAsset : PlayableAsset
    {
        readonly List<TrackAsset> tracks = new List<TrackAsset>();

        public IEnumerable<TrackAsset> GetOutputTracks() => tracks;

        /// <summary>
        /// The parent argument is ignored and each track is added at the top level, while Unity
        /// nests the new track under a given parent.
        /// </summary>
        public T CreateTrack<T>(TrackAsset parent, string name) where T : TrackAsset
        {
            var track = (T)ScriptableObject.CreateInstance(typeof(T));
            track.name = name;
            tracks.Add(track);
            return track;
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => graph.Add(new TimelinePlayable(tracks, graph, owner), duration);

        public override double duration => tracks.Count == 0 ? 0 : tracks.Max(t => t.duration);
    }

    // Plays the clips of its tracks: a clip is processed from its start, held at its end.
    sealed class TimelinePlayable : PlayableBehaviour
    {
        readonly List<(TrackAsset track, TimelineClip clip, Playable playable)> clips = new List<(TrackAsset, TimelineClip, Playable)>();

        public TimelinePlayable(IEnumerable<TrackAsset> tracks, PlayableGraph graph, GameObject owner)
        {
            foreach (var track in tracks)
            {
                foreach (var clip in track.clips)
                {
                    var playable = ((PlayableAsset)clip.asset).CreatePlayable(graph, owner);
                    playable.node.duration = clip.duration;
                    clips.Add((track, clip, playable));
                }
            }
        }

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            var time = playable.GetTime();
            var director = playable.node.graph.director;
            foreach (var (track, clip, clipPlayable) in clips)
            {
                if (time < clip.start)
                    continue;
                clipPlayable.node.time = Math.Min(time - clip.start, clip.duration);
                clipPlayable.node.behaviour.ProcessFrame(clipPlayable, info, director.GetGenericBinding(track));
            }
        }
    }
}
