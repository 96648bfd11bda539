// Stand-in for Unity's Audio module: AudioSource keeps its clip and play state and records the clips it plays (no sound
// is made); AudioMixer (UnityEngine.Audio) keeps the values of its exposed parameters.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        readonly List<AudioClip> played = new List<AudioClip>();

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null && isActiveAndEnabled;
            if (isPlaying)
                played.Add(clip);
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip)
        {
            if (isActiveAndEnabled)
                played.Add(clip);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : ScriptableObject
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }
    }
}
