/*
 * Exercises audio, lifetime, effect, lookup, singleton, camera-wobble and ad behaviour inside the
 * TestScene harness, driving engine time with EngineHost.Build, Step and Run and then asserting on
 * component state. Each test builds its own objects or loads a level with PlayLevel, so the order
 * of Build, SendMessage and Run calls decides which frame the assertions observe. Hub and the
 * three audio source fields share state: every Hub call reassigns sfx, bgm and env, so a second
 * call replaces the references the first one stored.
 */
using System;
using System.Collections;
using System.Reflection;
using Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using S = GameManager.SoundState;

public class ServiceTests : TestScene
{
    /// <summary>
    /// Resolved on every access, so each test sees whichever SoundManager instance the scene holds
    /// at that moment.
    /// </summary>
    static SoundManager Sound => SingeltonBase<SoundManager>.Instance;

    [Fact]
    public void SoundManagerSetsUpRunCounterAndSavedMutes()
    {
        // The check below that music is muted while effects are not depends on this saved
        // preference being false.
        UserPrefs.isMusic = false;
        Assert.True(Sound.musicSource.mute && !Sound.effectSource.mute);
        Assert.True(Sound.runSoundSource.loop && Sound.runSoundSource.clip.name == "PLAYERRUNSOUND");
        // The count is expected to be appended to the clip name, so 5 should play the one-shot
        // named Counter5.
        Sound.playCounterSound(5);
        Assert.Equal("Counter5", Sound.effectSource.LastOneShot.name);
    }

    [Fact]
    public void EachStatePlaysItsClipMusicStatesOnMusic()
    {
        // Walks every SoundState in declaration order; states up to and including GAMEPLAYSOUND
        // are treated as music and checked on musicSource's clip, and the rest as one-shots on
        // effectSource.
        foreach (S state in Enum.GetValues(typeof(S)))
        {
            Sound.PlaySound(state);
            Assert.Equal(state.ToString(), (state <= S.GAMEPLAYSOUND ? Sound.musicSource.clip : Sound.effectSource.LastOneShot).name);
        }
        // Total one-shots expected after the loop; adding a non-music state or moving
        // GAMEPLAYSOUND in the enum changes this number.
        Assert.Equal(17, Sound.effectSource.OneShotCount);
    }

    [Theory]
    [InlineData("MuteSound", false, true)]
    [InlineData("MuteMusic", true, false)]
    [InlineData("muteMusicExceptEffectSource", true, false)]
    public void MutesSilenceTheirSources(string mute, bool music, bool effects)
    {
        // SendMessage reaches each mute method by name; the run sound is expected to follow the
        // effects source in every case, and muteMusicExceptEffectSource is expected to behave like
        // MuteMusic.
        Sound.SendMessage(mute);
        Assert.Equal(music, Sound.musicSource.mute);
        Assert.Equal(effects, Sound.effectSource.mute);
        Assert.Equal(effects, Sound.runSoundSource.mute);
    }

    /// <summary>
    /// Sources created by Hub and replaced each time Hub runs.
    /// </summary>
    AudioSource sfx, bgm, env;

    /// <summary>
    /// Fills the hub's private source and clip fields through Set inside a Build, then enables dual
    /// audio before the hub starts playing.
    /// </summary>
    SoundManagerNew Hub()
    {
        SoundManagerNew hub = null;
        EngineHost.Build(() =>
        {
            GameObject go = new GameObject("Audio");
            hub = go.AddComponent<SoundManagerNew>();
            Set(hub, "sfxAudioSource", sfx = go.AddComponent<AudioSource>());
            Set(hub, "bgmAudioSource", bgm = go.AddComponent<AudioSource>());
            Set(hub, "envAudioSource", env = go.AddComponent<AudioSource>());
            // Each clip is named after the field it fills, so later assertions identify the
            // playing clip by that name.
            foreach (string clip in new[] { "mainMenuMusic", "gameplayMusic", "RainMode", "playerJump" })
                Set(hub, clip, AudioClip.Create(clip));
            hub.isDualAudio = true;
        });
        return hub;
    }

    [Fact]
    public void SoundManagerNewPlaysAcrossScenesMutesAndStopsOnNone()
    {
        SoundManagerNew hub = Hub();
        Assert.True(bgm.isPlaying && bgm.loop && bgm.clip.name == "mainMenuMusic");
        // Loading another scene and stepping one frame checks that the hub survives the scene
        // change.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Next");
        EngineHost.Step();
        Assert.True(hub != null);
        // COW is not a music state, so background music is expected to stay on the menu track;
        // GAMEPLAYSOUND is the one that switches it.
        hub.SetStateBasedBGM(S.COW);
        Assert.Equal("mainMenuMusic", bgm.clip.name);
        hub.SetStateBasedBGM(S.GAMEPLAYSOUND);
        Assert.Equal("gameplayMusic", bgm.clip.name);
        hub.PlayPlayerSound(SoundManagerNew.PlayerSound.PLAYER_JUMP);
        Assert.Equal("playerJump", sfx.LastOneShot.name);
        hub.PlayEnvironmentSound(SoundManagerNew.EnvironmentSound.RAIN_MODE);
        Assert.True(env.isPlaying && env.loop && env.clip.name == "RainMode");
        hub.MuteSFX();
        Assert.True(sfx.mute && env.mute && !bgm.mute);
        // UnMuteAudio clears the SFX mute before MuteBGM, so the next check should see only bgm
        // muted.
        hub.UnMuteAudio();
        hub.MuteBGM();
        Assert.True(!sfx.mute && !env.mute && bgm.mute);
        hub.PlayBGMSound(SoundManagerNew.BGM.NONE);
        Assert.False(bgm.isPlaying);
        // A second hub is built after the first; after one step only the original is expected to
        // remain.
        Hub();
        EngineHost.Step();
        Assert.Same(hub, Object.FindObjectOfType<SoundManagerNew>());
        Assert.Single(Object.FindObjectsOfType<SoundManagerNew>());
    }

    [Fact]
    public void LifetimesEndOnTime()
    {
        // Six objects, one per lifetime component; the Run durations below rely on each
        // component's one-second or default timing.
        GameObject[] o = new GameObject[6];
        Image fade = null, fader = null;
        EngineHost.Build(() =>
        {
            for (int i = 0; i < o.Length; i++)
                o[i] = new GameObject("L" + i);
            o[0].AddComponent<destroyAfter>().secondsToDestroy = 1f;
            o[1].AddComponent<disableAfter>().secondsToDestroy = 1f;
            o[2].AddComponent<SelfDestroy>();
            o[3].AddComponent<SelfDeactivator>();
            o[4].AddComponent<FadeInOut>().img = fade = o[4].AddComponent<Image>();
            o[5].AddComponent<ImageFader>().img = fader = o[5].AddComponent<Image>();
            fader.color = Color.clear;
        });
        // At 0.5 s the fade is expected to be mid-way, with alpha strictly between 0.1 and 0.9.
        EngineHost.Run(0.5f);
        Assert.InRange(fade.color.a, 0.1f, 0.9f);
        // At 0.9 s in total, FadeInOut has destroyed its object while the one-second timers and
        // the SelfDestroy and SelfDeactivator defaults have not fired, and ImageFader, starting
        // from clear, is nearly opaque.
        EngineHost.Run(0.4f);
        Assert.True(o[4] == null && o[0].activeSelf && o[1].activeSelf && o[2] != null && o[3].activeSelf);
        Assert.InRange(fader.color.a, 0.8f, 1f);
        // At 1.1 s in total every one-second timer has passed: destroyAfter and SelfDestroy remove
        // their objects, while disableAfter and SelfDeactivator only deactivate theirs.
        EngineHost.Run(0.2f);
        Assert.True(o[0] == null && !o[1].activeSelf && o[2] == null && !o[3].activeSelf);
    }

    /// <summary>
    /// Sets done[0] once a one-second real-time wait ends; the array lets the test read the
    /// coroutine's progress.
    /// </summary>
    static IEnumerator RealWait(bool[] done)
    {
        yield return CoroutineUtilities.WaitForRealTime(1f);
        done[0] = true;
    }

    [Fact]
    public void EffectsFollowPlayerSwitchesAndRealTime()
    {
        RotateAround r = null;
        Collider p = null;
        GameObject fire = null;
        EngineHost.Build(() =>
        {
            (p = new GameObject("P").AddComponent<BoxCollider>()).tag = "Player";
            r = new GameObject("Spin").AddComponent<RotateAround>();
            r.moveX = true;
            r.RotateSpeed = 45f;
            (fire = new GameObject("Fire", typeof(ParticleSystem))).AddComponent<CampingFire>();
            fire.GetComponent<ParticleSystem>().Play();
        });
        EngineHost.Run(1f);
        // At 45 degrees per second, one second of run time gives 45 on x, compared to two
        // decimals.
        Assert.Equal(45f, r.transform.eulerAngles.x, 2);
        ParticleSystem flames = fire.GetComponent<ParticleSystem>();
        // The fire is expected to stop its already playing particles on start, then play only
        // while a Player-tagged collider is inside its trigger.
        Assert.False(flames.isPlaying);
        fire.SendMessage("OnTriggerEnter", p);
        Assert.True(flames.isPlaying);
        fire.SendMessage("OnTriggerExit", p);
        Assert.False(flames.isPlaying);
        PlayerEffectsController run = fire.AddComponent<PlayerEffectsController>();
        run.runEffect = flames;
        run.playRunEffect();
        Assert.True(flames.isPlaying);
        PlayerEffects fx = fire.AddComponent<PlayerEffects>();
        fx.speedUpEffect1 = GameScenes.Child(fire, "1");
        fx.speedUpEffect2 = GameScenes.Child(fire, "2");
        // Speed-up level 2 is expected to show only the second effect.
        fx.EnableSpeedUpEffect(true, 2);
        Assert.True(fx.speedUpEffect2.activeSelf && !fx.speedUpEffect1.activeSelf);
        // The spinner is expected to be destroyed when the player touches it, which the check
        // after the next Run confirms.
        r.gameObject.AddComponent<OnCollisionEffectDestroy>().SendMessage("OnTriggerEnter", p);
        bool[] done = { false };
        // Scaled time is frozen so only real time can end the wait: at 0.9 s it is still pending,
        // and after 1.1 s it has completed.
        Time.timeScale = 0f;
        run.StartCoroutine(RealWait(done));
        EngineHost.Run(0.9f);
        Assert.True(r == null && !done[0]);
        EngineHost.Run(0.2f);
        Assert.True(done[0]);
    }

    [Fact]
    public void LookupsFindTutorialSpritesLightmaps()
    {
        PlayLevel(1);
        References refs = SingletonForScripts<References>.Instance;
        // TutorialObj is expected to point at the scene's TutorialController.
        Assert.Same(Object.FindObjectOfType<TutorialController>(), refs.TutorialObj);
        refs.SetControls(true);
        Assert.True(refs.jumpButton.activeSelf);
        refs.DisableControls(0);
        Assert.False(refs.jumpButton.activeSelf);

        ReferenceScript rs = refs.gameObject.AddComponent<ReferenceScript>();
        // Two sprites share the name b; the private GetSprite, reached through reflection, is
        // expected to return the first match, at index 1.
        rs.sprites = new[] { Sprite.Create("a"), Sprite.Create("b"), Sprite.Create("b") };
        MethodInfo get = typeof(ReferenceScript).GetMethod("GetSprite", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.Same(rs.sprites[1], get.Invoke(rs, new object[] { "b" }));

        // The lightmap data comes from LightmapConnection entries under the BakedObjects child,
        // holding indices 3 and 4 in that order.
        GameObject patch = new GameObject("Patch");
        GameObject baked = GameScenes.Child(patch, "BakedObjects");
        refs.BasePatch2 = new MeshRenderer[2];
        for (int i = 0; i < 2; i++)
        {
            refs.BasePatch2[i] = patch.AddComponent<MeshRenderer>();
            GameScenes.Child(baked, "S").AddComponent<LightmapConnection>().lightmapIndex = i + 3;
        }
        LevelManager levels = Object.FindObjectOfType<LevelManager>();
        // Level 9 is expected to leave the first renderer at lightmap index -1, while level 2
        // gives the second renderer the second connection's index 4.
        levels.GenerateBakedShadows(patch, 9);
        Assert.Equal(-1, refs.BasePatch2[0].lightmapIndex);
        levels.GenerateBakedShadows(patch, 2);
        Assert.Equal(4, refs.BasePatch2[1].lightmapIndex);
    }

    [Fact]
    public void SingeltonBaseDestroysSecondCopy()
    {
        // Both copies are created in the same frame; after one step the later one is gone and
        // Instance points at the first.
        GAManager first = new GameObject("A").AddComponent<GAManager>();
        GAManager second = new GameObject("B").AddComponent<GAManager>();
        EngineHost.Step();
        Assert.True(second == null);
        Assert.Same(first, SingeltonBase<GAManager>.Instance);
    }

    [Fact]
    public void CameraWobbleUndoesItsOffset()
    {
        CameraWobbleEffect wobble = new GameObject("Cam").AddComponent<CameraWobbleEffect>();
        // After one second the wobble offsets the camera by a small non-zero amount; disabling the
        // component is expected to return it to the origin at once.
        EngineHost.Run(1f);
        Assert.InRange(wobble.transform.position.magnitude, 0.001f, 0.1f);
        wobble.enabled = false;
        Assert.True(wobble.transform.position.magnitude < 0.0001f);
    }

    [Fact]
    public void LevelStartLogsAndAsksForAd()
    {
        // RequestCount is a shared running total, so it is read before loading and compared by
        // difference.
        int asked = AdNetwork.RequestCount;
        PlayLevel(1);
        // Loading level 1 is expected to log a level start numbered 2.
        Assert.Contains("GamePlay:LevelStart:2", AnalyticsService.Events);
        Assert.Equal(asked + 1, AdNetwork.RequestCount);
        // Showing the failure ad is expected to spawn a LevelFail clone, which Named looks up by
        // name.
        SingletonForScripts<AdsManager>.Instance.ShowLevelEndOrCategoryAdOnFail();
        Named("LevelFail(Clone)");
    }
}
