// Stand-in for UnityEngine.ParticleSystem (Unity's particle module), the part that Coffee's UIParticle drives: play state and emission.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public static implicit operator MinMaxCurve(float value) => new MinMaxCurve { constant = value };
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => system.rate; set => system.rate = value; }
        }

        private bool emissionEnabled = true;
        private MinMaxCurve rate = 10f;

        public bool isPlaying { get; private set; }
        public EmissionModule emission => new EmissionModule { system = this };

        /// <summary>
        /// Only sets isPlaying on this system; Unity also plays its child systems and starts
        /// emitting.
        /// </summary>
        public void Play() => isPlaying = true;
    }
}
