// Stand-in for Unity.Profiling.ProfilerMarker: named scopes; with no profiler attached they only mark code.
using System;

namespace Unity.Profiling
{
    public readonly struct ProfilerMarker
    {
        public readonly string name;

        public ProfilerMarker(string name)
        {
            this.name = name;
        }

        public AutoScope Auto() => new AutoScope(name);

        public readonly struct AutoScope : IDisposable
        {
            public readonly string name;

            internal AutoScope(string name)
            {
                this.name = name;
            }

            public void Dispose()
            {
            }
        }
    }
}
