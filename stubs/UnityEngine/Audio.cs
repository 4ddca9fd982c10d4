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
        public float volume { get; set; } = 1f;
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
        public bool isPaused { get; private set; }
        public bool isStopped { get { return !isPlaying && !isPaused; } }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Affected(withChildren))
            {
                ps.isPlaying = true;
                ps.isPaused = false;
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Affected(withChildren))
            {
                ps.isPlaying = false;
                ps.isPaused = false;
            }
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem ps in Affected(withChildren))
            {
                if (ps.isPlaying)
                {
                    ps.isPlaying = false;
                    ps.isPaused = true;
                }
            }
        }

        // No particles are simulated, so there is nothing to remove.
        public void Clear()
        {
        }

        ParticleSystem[] Affected(bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }
    }
}
