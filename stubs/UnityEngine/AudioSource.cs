// Unity stand-in: AudioSource (clip, loop, Play/Stop/PlayOneShot; keeps whether it plays) and AudioListener
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        // No sound is mixed: the source's clip counts as playing from Play until Stop.
        public bool isPlaying => playing;

        public void Play() { playing = clip != null; }
        public void Stop() { playing = false; }

        // A one-shot plays over the source without touching its clip or state; no sound is mixed here.
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
        }
    }

    public class AudioListener : Behaviour
    {
    }
}
