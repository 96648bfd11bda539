/*
 * Loops one of two ambient clips on a single audio source, picked by mode, and keeps the last
 * awoken instance in a static.
 */
using UnityEngine;

namespace ValdaNo.Audio
{
    public class AmbientPlayer : MonoBehaviour
    {
        public enum Modes { MENUS, OFFICE }

        public static AmbientPlayer I { get; private set; }

        public AudioSource source;
        public AudioClip menus;
        public AudioClip office;

        private void Awake() => I = this;

        public void SetMode(Modes mode)
        {
            // Any mode other than OFFICE plays the menus clip.
            AudioClip clip = mode == Modes.OFFICE ? office : menus;
            // A repeat request for the clip already playing leaves it running rather than
            // restarting it.
            if (source.isPlaying && source.clip == clip)
                return;
            source.clip = clip;
            source.loop = true;
            source.Play();
        }
    }
}
