// Stand-in for Unity.Profiling.ProfilerMarker: named scopes; with no profiler attached they only mark code.
using System;

namespace Unity.Profiling
{
    public readonly struct ProfilerMarker
    {
        public ProfilerMarker(string name)
        {
        }

        public AutoScope Auto() => default;

        public readonly struct AutoScope : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
