/*
 * Loops one of three music clips on a single audio source: loader, main menu or in-game.
 */
using UnityEngine;

namespace ValdaNo.Audio
{
    public class MusicPlayer : MonoBehaviour
    {
        public static MusicPlayer I { get; private set; }

        public AudioSource source;
        public AudioClip loader;
        public AudioClip mainMenu;
        public AudioClip inGame;

        private void Awake() => I = this;

        public void PlayLoader() => Play(loader);

        public void PlayMainMenu() => Play(mainMenu);

        public void PlayInGameBgm() => Play(inGame);

        /// <summary>
        /// The clip stays assigned, so a later request for it restarts it from the beginning.
        /// </summary>
        public void Stop() => source.Stop();

        private void Play(AudioClip clip)
        {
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
