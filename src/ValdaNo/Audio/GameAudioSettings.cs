/*
 * Stores a linear volume per mixer group and pushes it to the audio mixer in decibels, and plays
 * one-shot interface sounds.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace ValdaNo.Audio
{
    public class GameAudioSettings : MonoBehaviour
    {
        public static GameAudioSettings I { get; private set; }

        public AudioMixer mixer;
        public AudioSource uiSource;

        /// <summary>
        /// One slot per group, indexed by the group's enum value.
        /// </summary>
        private readonly float[] volumes = { 1f, 1f, 1f, 1f };

        private void Awake() => I = this;

        public float GetVolume(MixerGroup group) => volumes[(int)group];

        // The mixer exposes one attenuation parameter per group, in decibels
        public void SetVolume(MixerGroup group, float volume)
        {
            volumes[(int)group] = volume;
            // The parameter name is the group's name plus "Volume"; 1 gives 0 dB, 0.5 gives about
            // -6 dB, and 0.0001 or less gives -80 dB.
            mixer.SetFloat(group + "Volume", volume > 0.0001f ? (float)System.Math.Log10(volume) * 20f : -80f);
        }

        public void PlayUiSound(AudioClip clip) => uiSource.PlayOneShot(clip);
    }
}
