/*
 * Plays music, ambient loops and sound effects from one instance that survives scene loads. Awake
 * keeps only one instance, builds one dictionary per sound category that maps each enum value to a
 * clip assigned in the Inspector (every NONE value maps to null), and then starts the opening
 * music. The Play methods look up a clip and send it to a source. Music and environment clips
 * replace the clip on their own looping source. Player, NPC and game clips play as one-shots on
 * the shared effects source. The Mute methods toggle the sources in groups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Instance comes from the SingletonForScripts base, and Awake compares against it to tell a
/// duplicate from the manager that is kept.
/// </summary>
public class SoundManagerNew : SingletonForScripts<SoundManagerNew>
{
    // Sound Dictionaries

    private Dictionary<BGM, AudioClip> bgmSounds;
    /// <summary>
    /// These dictionaries are filled in AssignSoundReferences and stay null until Awake runs, so
    /// any Play call made before then throws.
    /// </summary>
    private Dictionary<PlayerSound, AudioClip> playerSounds;
    private Dictionary<NPCSound, AudioClip> npcSounds;
    private Dictionary<EnvironmentSound, AudioClip> envSounds;
    private Dictionary<FollySound, AudioClip> follySounds;
    private Dictionary<GameSound, AudioClip> gameSounds;

    // AudioSources

    [SerializeField] private AudioSource sfxAudioSource;
    [SerializeField] private AudioSource bgmAudioSource;
    /// <summary>
    /// Holds the looping environment track, so it plays alongside the music on bgmAudioSource and
    /// is muted together with the effects rather than with the music.
    /// </summary>
    [SerializeField] private AudioSource envAudioSource;

    // Sound State Enums//

    // Background Sound Enums
    public enum BGM { NONE, MAIN_MENU, GAME_PLAY }

    // Default State Enums
    public enum PlayerSound { NONE, PLAYER_RUN, PLAYER_JUMP, PLAYER_ATTACK, PLAYER_DEATH, PLAYER_HIT, PLAYER_EAT }
    public enum NPCSound { NONE }
    public enum EnvironmentSound { NONE, NIGHT_MODE, RAIN_MODE}

    // Folly Sound Enums
    public enum FollySound { NONE }

    // Game Sound Enums
    public enum GameSound { NONE, LEVEL_SUCCESS, LEVEL_FAIL, BUTTON_CLICK, COLLECTIBLE, UPGRADE }


    // References of SOunds(Temp)

    [SerializeField] private AudioClip mainMenuMusic;
    [SerializeField] private AudioClip gameplayMusic;

    [SerializeField] private AudioClip NightMode;
    [SerializeField] private AudioClip RainMode;
    

    [SerializeField] private AudioClip playerRun;
    [SerializeField] private AudioClip playerJump;
    [SerializeField] private AudioClip playerAttack;
    [SerializeField] private AudioClip playerDeath;
    [SerializeField] private AudioClip playerHit;
    [SerializeField] private AudioClip playerEat;
   

    [SerializeField] private AudioClip levelSuccess;
    [SerializeField] private AudioClip levelFail;
    [SerializeField] private AudioClip buttonClick;
    [SerializeField] private AudioClip collectible;
    [SerializeField] private AudioClip upgrade;
    /// <summary>
    /// Picks the music that Awake starts: true starts the main-menu track, and false goes straight
    /// to the gameplay track.
    /// </summary>
    public bool isDualAudio;


    private void Awake()
    {
        // A manager kept from an earlier visit stays, and this newer one is removed.
        base.Awake();
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        // Only the kept manager survives scene loads, and its dictionaries are built before the
        // first PlayBGMSound call below needs them.
        DontDestroyOnLoad(gameObject);
        AssignSoundReferences();
        if (isDualAudio)
        {
            // play Menu sound on initial
            PlayBGMSound(BGM.MAIN_MENU);
        }
        else
        {
            PlayBGMSound(BGM.GAME_PLAY);
        }
        

    }

    // Keep Reference Of All The Sounds
    private void AssignSoundReferences()
    {
        // BGM Sound Reference
        bgmSounds = new Dictionary<BGM, AudioClip>();
        // NONE maps to null in every table, so PlayBGMSound and PlayEnvironmentSound treat it as a
        // request to stop their source.
        bgmSounds.Add(BGM.NONE, null);
        bgmSounds.Add(BGM.MAIN_MENU, mainMenuMusic);
        bgmSounds.Add(BGM.GAME_PLAY, gameplayMusic);

        // Player Sound Reference
        playerSounds = new Dictionary<PlayerSound, AudioClip>();
        playerSounds.Add(PlayerSound.NONE, null);
        playerSounds.Add(PlayerSound.PLAYER_RUN, playerRun);
        playerSounds.Add(PlayerSound.PLAYER_JUMP, playerJump);
        playerSounds.Add(PlayerSound.PLAYER_ATTACK, playerAttack);
        playerSounds.Add(PlayerSound.PLAYER_DEATH, playerDeath);
        playerSounds.Add(PlayerSound.PLAYER_HIT, playerHit);
        playerSounds.Add(PlayerSound.PLAYER_EAT, playerEat);

        // NPC Sound Reference
        npcSounds = new Dictionary<NPCSound, AudioClip>();
        npcSounds.Add(NPCSound.NONE, null);

        // Environment Sound Reference
        envSounds = new Dictionary<EnvironmentSound, AudioClip>();
        envSounds.Add(EnvironmentSound.NONE, null);
        envSounds.Add(EnvironmentSound.NIGHT_MODE, NightMode);
        envSounds.Add(EnvironmentSound.RAIN_MODE, RainMode);


        // Folly Sound Reference
        follySounds = new Dictionary<FollySound, AudioClip>();
        follySounds.Add(FollySound.NONE, null);

        // Game Sound Reference
        gameSounds = new Dictionary<GameSound, AudioClip>();
        gameSounds.Add(GameSound.NONE, null);
        gameSounds.Add(GameSound.LEVEL_SUCCESS, levelSuccess);
        gameSounds.Add(GameSound.LEVEL_FAIL, levelFail);
        gameSounds.Add(GameSound.BUTTON_CLICK, buttonClick);
        gameSounds.Add(GameSound.COLLECTIBLE, collectible);
        gameSounds.Add(GameSound.UPGRADE, upgrade);
       
    }

    /// <summary>
    /// Only the menu and gameplay states change the music; any other SoundState leaves the current
    /// track playing.
    /// </summary>
    public void SetStateBasedBGM(GameManager.SoundState soundState)
    {
        if (soundState.Equals(GameManager.SoundState.MENUSOUND))
        {
            PlayBGMSound(BGM.MAIN_MENU);
        }
        else if (soundState.Equals(GameManager.SoundState.GAMEPLAYSOUND))
        {
            PlayBGMSound(BGM.GAME_PLAY);
        }
    }


   

    /// <summary>
    /// Swaps the looping music clip. The Unity object check on the clip is false for NONE, so that
    /// case stops the source. Calling this with the track that is already playing restarts it from
    /// the beginning, because Play is issued again.
    /// </summary>
    public void PlayBGMSound(BGM sound)
    {
        AudioClip audioClip = GetBGMSound(sound);
        bgmAudioSource.clip = audioClip;
        bgmAudioSource.loop = true;
        if (bgmAudioSource.clip)
        {
            bgmAudioSource.Play();
        }
        else
        {
            bgmAudioSource.Stop();
        }
    }

    public void PlayPlayerSound(PlayerSound sound)
    {
        AudioClip audioClip = GetPlayerSound(sound);
        // PlayOneShot layers the clip over whatever the effects source is already playing instead
        // of replacing its clip, so several effects can overlap.
        sfxAudioSource.PlayOneShot(audioClip);
    }

    public void PlayNPCSound(NPCSound sound)
    {
        AudioClip audioClip = GetNPCSound(sound);
        sfxAudioSource.PlayOneShot(audioClip);
    }

    /// <summary>
    /// Follows the same pattern as PlayBGMSound on the environment source: a clip loops until it is
    /// replaced, and NONE stops it.
    /// </summary>
    public void PlayEnvironmentSound(EnvironmentSound sound)
    {
        AudioClip audioClip = GetEnvironmentSound(sound);
        envAudioSource.clip = audioClip;
        envAudioSource.loop = true;
        if (envAudioSource.clip)
            envAudioSource.Play();
        else
        {
            envAudioSource.Stop();
        }
    }


    public void PlayGameSound(GameSound sound)
    {
        AudioClip audioClip = GetGameSound(sound);
        sfxAudioSource.PlayOneShot(audioClip);
    }

    /// <summary>
    /// Each getter uses the dictionary indexer, which throws KeyNotFoundException for an enum value
    /// with no entry; every value currently declared has one.
    /// </summary>
    private AudioClip GetBGMSound(BGM requiredBGMSound)
    {
        return bgmSounds[requiredBGMSound];
    }

    private AudioClip GetPlayerSound(PlayerSound requiredPlayerSound)
    {
        return playerSounds[requiredPlayerSound];
    }

    private AudioClip GetNPCSound(NPCSound requiredNPCSound)
    {
        return npcSounds[requiredNPCSound];
    }

    private AudioClip GetEnvironmentSound(EnvironmentSound requiredEnvironmentSound)
    {
        return envSounds[requiredEnvironmentSound];
    }

    private AudioClip GetFollySound(FollySound requiredFollySound)
    {
        return follySounds[requiredFollySound];
    }

    private AudioClip GetGameSound(GameSound requiredGameSound)
    {
        return gameSounds[requiredGameSound];
    }

    /// <summary>
    /// Mutes all three sources through the two group methods. Muting leaves the sources playing
    /// silently, so unmuting resumes them at their current position.
    /// </summary>
    public void MuteAudio()
    {
        MuteSFX();
        MuteBGM();
    }

    public void UnMuteAudio()
    {
        UnMuteSFX();
        UnMuteBGM();
    }

    /// <summary>
    /// The environment source is muted along with the effects, not with the music.
    /// </summary>
    public void MuteSFX()
    {
        sfxAudioSource.mute = true;
        envAudioSource.mute = true;
    }

    public void MuteBGM()
    {
        bgmAudioSource.mute = true;
    }

    /// <summary>
    /// Mirrors MuteSFX by unmuting effects and environment together.
    /// </summary>
    public void UnMuteSFX()
    {
        sfxAudioSource.mute = false;
        envAudioSource.mute = false;
    }

    public void UnMuteBGM()
    {
        bgmAudioSource.mute = false;
    }
}
