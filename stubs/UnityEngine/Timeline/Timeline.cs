// Stand-in for UnityEngine.Timeline (Unity's Timeline package): TimelineClip.
namespace UnityEngine.Timeline
{
    public sealed class TimelineClip
    {
        public Object asset { get; set; }
        public double duration { get; set; }
    }
}
