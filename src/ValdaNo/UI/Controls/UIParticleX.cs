/*
 * Extension helpers that switch a UIParticle's emission on or off, either at once with a given
 * rate or after a randomized, cancellable delay.
 */
using UnityEngine;
using System.Threading;

namespace ValdaNo.UI
{
    public static class UIParticleX
    {
        public static void SetEmissionRate(this Coffee.UIExtensions.UIParticle system, float rate)
        {
            if (rate <= 0f)
            {
                system.StopEmission();
                return;
            }

            system.StartEmission();

            foreach (var particle in system.particles)
            {
                var emission = particle.emission;
                emission.rateOverTime = rate;
            }
        }

        /// <summary>
        /// Waits delay plus a random 0 to randomOffset seconds, so systems given the same delay
        /// start at staggered times. Turning on calls Play before starting emission; turning off
        /// only stops emission.
        /// </summary>
        public static async Awaitable SetState(this Coffee.UIExtensions.UIParticle system, bool running, float delay, float randomOffset, CancellationToken token)
        {
            await Awaitable.WaitForSecondsAsync(Random.Range(0f, randomOffset) + delay, token);
            if (token.IsCancellationRequested)
                return;

            if (running)
            {
                system.Play();
                system.StartEmission();
            }
            else
            {
                system.StopEmission();
            }
        }
    }
}
