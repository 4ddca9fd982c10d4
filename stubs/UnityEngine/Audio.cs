// Stand-in for the Unity engine's audio and particles: AudioClip, AudioSource and ParticleSystem keep what
// plays; there is no audio device and no particle simulation.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public static AudioClip Create(string name)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        // What PlayOneShot was last asked to play, and how many times it was called.
        public AudioClip LastOneShot { get; private set; }
        public int OneShotCount { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            LastOneShot = clip;
            OneShotCount++;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Starts this system and the ones below it, as Unity's Play does by default.
        /// </summary>
        public void Play()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
                ps.isPlaying = true;
        }

        public void Stop()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
                ps.isPlaying = false;
        }
    }
}
