// Stand-in for Coffee.UIExtensions (UIParticle package): UIParticle, UIParticleAttractor.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    public class UIParticle : Graphic
    {
        public List<ParticleSystem> particles { get; } = new List<ParticleSystem>();

        private void Awake()
        {
            particles.Clear();
            particles.AddRange(GetComponentsInChildren<ParticleSystem>(true));
        }

        public void Play() => particles.ForEach(p => p.Play());

        public void StartEmission() => SetEmission(true);

        public void StopEmission() => SetEmission(false);

        private void SetEmission(bool on)
        {
            foreach (var p in particles)
            {
                var emission = p.emission;
                emission.enabled = on;
            }
        }
    }

    /// <summary>
    /// Only keeps this list; the package's attractor also pulls those systems' particles toward it.
    /// </summary>
    public class UIParticleAttractor : MonoBehaviour
    {
        public List<ParticleSystem> particleSystems { get; } = new List<ParticleSystem>();

        public void AddParticleSystem(ParticleSystem ps)
        {
            if (!particleSystems.Contains(ps)) particleSystems.Add(ps);
        }

        public void RemoveParticleSystem(ParticleSystem ps) => particleSystems.Remove(ps);
    }
}
