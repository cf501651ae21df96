// Unity stand-in: ParticleSystem (Play; keeps whether it is playing)
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // Playing from Play on (Unity's new systems loop); there are no particles to draw.
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only sets isPlaying here and nothing ever clears it, so a non-looping system stays
        /// playing, unlike in Unity.
        /// </summary>
        public void Play() { isPlaying = true; }
    }
}
