using UnityEngine;

/// <summary>
/// Plays the game's sounds on three sources: looping music, one-shot effects and the looping run
/// sound. Sources and clips left unassigned are made in Awake; a clip is loaded from
/// Resources "Sounds/" + its SoundState name, counter clips from "Sounds/Counter" + index.
/// </summary>
public class SoundManager : SingeltonBase<SoundManager>
{
    public AudioSource musicSource;
    public AudioSource effectSource;
    public AudioSource runSoundSource;

    /// <summary>
    /// One clip per SoundState, in enum order.
    /// </summary>
    public AudioClip[] stateClips;
    public AudioClip[] counterClips;

    private const int CounterCount = 4;

    public override void Awake()
    {
        base.Awake();
        // A later copy is destroyed by the base class and sets nothing up.
        if (Instance != this)
        {
            return;
        }

        if (musicSource == null)
        {
            musicSource = gameObject.AddComponent<AudioSource>();
        }
        if (effectSource == null)
        {
            effectSource = gameObject.AddComponent<AudioSource>();
        }
        if (runSoundSource == null)
        {
            runSoundSource = gameObject.AddComponent<AudioSource>();
        }
        musicSource.loop = true;
        runSoundSource.loop = true;

        System.Array values = System.Enum.GetValues(typeof(GameManager.SoundState));
        if (stateClips == null)
        {
            stateClips = new AudioClip[0];
        }
        if (stateClips.Length < values.Length)
        {
            System.Array.Resize(ref stateClips, values.Length);
        }
        foreach (GameManager.SoundState state in values)
        {
            if (stateClips[(int)state] == null)
            {
                stateClips[(int)state] = Resources.Load<AudioClip>("Sounds/" + state);
            }
        }

        if (counterClips == null)
        {
            counterClips = new AudioClip[0];
        }
        if (counterClips.Length < CounterCount)
        {
            System.Array.Resize(ref counterClips, CounterCount);
        }
        for (int i = 0; i < counterClips.Length; i++)
        {
            if (counterClips[i] == null)
            {
                counterClips[i] = Resources.Load<AudioClip>("Sounds/Counter" + i);
            }
        }

        if (runSoundSource.clip == null)
        {
            runSoundSource.clip = stateClips[(int)GameManager.SoundState.PLAYERRUNSOUND];
        }

        effectSource.mute = !UserPrefs.isSound;
        runSoundSource.mute = !UserPrefs.isSound;
        musicSource.mute = !UserPrefs.isMusic;
    }

    /// <summary>
    /// MENUSOUND and GAMEPLAYSOUND switch the music; every other state plays its clip once on the
    /// effect source.
    /// </summary>
    public void PlaySound(GameManager.SoundState state)
    {
        AudioClip clip = stateClips[(int)state];
        if (state == GameManager.SoundState.MENUSOUND || state == GameManager.SoundState.GAMEPLAYSOUND)
        {
            // The same track already playing goes on without a restart.
            if (musicSource.clip == clip && musicSource.isPlaying)
            {
                return;
            }
            musicSource.clip = clip;
            musicSource.Play();
        }
        else
        {
            effectSource.PlayOneShot(clip);
        }
    }

    public void playCounterSound(int i)
    {
        if (i < 0)
        {
            return;
        }
        if (i >= counterClips.Length)
        {
            System.Array.Resize(ref counterClips, i + 1);
        }
        if (counterClips[i] == null)
        {
            counterClips[i] = Resources.Load<AudioClip>("Sounds/Counter" + i);
        }
        effectSource.PlayOneShot(counterClips[i]);
    }

    public void MuteSound()
    {
        effectSource.mute = true;
        runSoundSource.mute = true;
    }

    public void UnMuteSound()
    {
        effectSource.mute = false;
        runSoundSource.mute = false;
    }

    public void MuteMusic()
    {
        musicSource.mute = true;
    }

    public void UnMuteMusic()
    {
        musicSource.mute = false;
    }

    /// <summary>
    /// Silences the music for the level-complete jingle; effects and the run sound stay as they
    /// are.
    /// </summary>
    public void muteMusicExceptEffectSource()
    {
        musicSource.mute = true;
    }
}
