/*
 * Drives the menu-side scenes: the intro movie, menu star images, the menu demo run and its
 * trigger-picked moves, the story board, the cut scene timeline, and the loading screen with its
 * sound muting. Each test builds its scene by hand through EngineHost.Build, wiring only the
 * objects and fields the code under test reads, then advances time and checks the result. Scene
 * changes go to the scenes registered in Scenes, and AssertOpens steps until each expected scene
 * has become active, in order. The cut, truck and pos fields are filled by CutScene for the
 * cut-scene tests.
 */
using System.Linq;
using Services;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class MenuTests : TestScene
{
    CutSceneManager cut;
    CutSceneController truck;
    GameObject[] pos;

    /// <summary>
    /// Empty before any registered scene has opened, which the level 0 cut scene test relies on.
    /// </summary>
    static string Active => SceneManager.GetActiveScene().name;
    /// <summary>
    /// One-shot sounds played on the effect source, used as a count of button clicks.
    /// </summary>
    static int Clicks => SingeltonBase<SoundManager>.Instance.effectSource.OneShotCount;

    static void Scenes()
    {
        // Only the loading screen is given a builder. Menu and Game are registered with none, so
        // for them only activation is checked.
        EngineHost.RegisterScene(GameManager.LoadingSceneName, 3, GameScenes.BuildLoadingScreen);
        EngineHost.RegisterScene("Menu", 1, null);
        EngineHost.RegisterScene("Game", 2, null);
    }

    static void AssertOpens(params string[] scenes)
    {
        foreach (string s in scenes)
        {
            // Allows up to five steps per scene. The scenes must become active in the order given,
            // and a later scene never satisfies an earlier one.
            for (int i = 0; i < 5 && Active != s; i++)
                EngineHost.Step();
            Assert.Equal(s, Active);
        }
    }

    static GameObject At(string name, float x, float y, float z)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// A file name with or without the extension plays intro.mp4. The splash is then shown and
    /// Plugins opens.
    /// </summary>
    [Theory]
    [InlineData("intro", "intro.mp4")]
    [InlineData("intro.mp4", "intro.mp4")]
    public void IntroPlaysMovieShowsSplashAndOpensPlugins(string file, string movie)
    {
        GameObject splash = null;
        EngineHost.Build(() =>
        {
            splash = new GameObject("Splash");
            splash.SetActive(false);
            IntroMoviePlayer intro = new GameObject("Intro").AddComponent<IntroMoviePlayer>();
            Set(intro, "movieFileName", file);
            Set(intro, "originalSplash", splash);
        });
        Assert.Equal(movie, Handheld.lastMovie);
        Assert.True(splash.activeSelf);
        AssertOpens("Plugins");
    }

    // Stars 1-3 fill toward 1, 0 empties, other values leave the image as it was.
    [Fact]
    public void MenuStarImagesFillFromSavedStars()
    {
        int[] stars = { 0, 1, 2, 3, 4 };
        // Levels 0 to 4 get 0 to 4 stars. Every image starts at 0.5, so an image that is left
        // untouched can be spotted.
        stars.CopyTo(UserPrefs.LevelsStars, 0);
        Image[] images = stars.Select(s => new GameObject("Star" + s).AddComponent<Image>()).ToArray();
        foreach (Image i in images)
            i.fillAmount = 0.5f;
        EngineHost.Build(() => new GameObject("Menu").AddComponent<MainMenuListener>().BrightStarsForAllLevels = images);
        EngineHost.Run(3f);
        Assert.Equal(new[] { 0f, 1f, 1f, 1f, 0.5f }, images.Select(i => (float)System.Math.Round(i.fillAmount, 2)));
    }

    /// <summary>
    /// Builds the smallest scene the menu demo player runs in. It holds a main camera whose follow
    /// camera is registered in References, a disabled collision manager that only carries the dust
    /// effect, a CameraPosition target at (5, 6, 7), and the demo player with its controls, effects
    /// and menu collision script. One step runs before the player is returned.
    /// </summary>
    GameObject MenuDemo()
    {
        GameObject player = null;
        EngineHost.Build(() =>
        {
            GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            References refs = new GameObject("References").AddComponent<References>();
            refs.cameraFollow = cam.AddComponent<Awesome2DCamera>();
            // ThirdPersonCharacter's run reads References.collisionManager.PlayerDustEffect.
            GameObject dust = new GameObject("Dust");
            dust.AddComponent<Animator>();
            refs.collisionManager = dust.AddComponent<PlayerCollisionManager>();
            // Disabled so it only supplies PlayerDustEffect and does not act on its own.
            refs.collisionManager.enabled = false;
            refs.collisionManager.PlayerDustEffect = dust;
            // The camera tween at the end of the demo is expected to finish exactly here.
            At("CameraPosition", 5f, 6f, 7f);
            player = new GameObject("MenuDemoPlayer");
            player.AddComponent<ThirdPersonUserControl>();
            PlayerEffects fx = player.AddComponent<PlayerEffects>();
            fx.speedUpEffect1 = new GameObject("Fx1");
            fx.speedUpEffect2 = new GameObject("Fx2");
            player.AddComponent<PlayerCollisionManagerMainMenu>();
        });
        EngineHost.Step();
        return player;
    }

    [Fact]
    public void MenuDemoEndFreezesPlayerAndTweensCameraToCameraPosition()
    {
        GameObject player = MenuDemo();
        Animator anim = player.GetComponent<Animator>();
        // RunAttack and a slow time scale are set first, so the end trigger's reset of both can be
        // seen.
        anim.SetBool("RunAttack", true);
        Time.timeScale = 0.3f;
        // The trigger named End freezes the body, plays LevelEnd and puts time back to normal at
        // once.
        player.SendMessage("OnTriggerEnter", new GameObject("End").AddComponent<BoxCollider>());
        Assert.True(player.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal("LevelEnd", anim.CurrentState);
        Assert.Equal(1f, Time.timeScale);
        // After 5.1 s the camera follow is off, the camera sits exactly on CameraPosition, and
        // RunAttack has been cleared.
        EngineHost.Run(5.1f);
        Assert.False(Camera.main.GetComponent<Awesome2DCamera>().enabled);
        Assert.Equal(new Vector3(5f, 6f, 7f), Camera.main.transform.position);
        Assert.False(anim.GetBool("RunAttack"));
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// Each row maps a trigger name to the time scale, the field-of-view offset from 60 and the
    /// jump power it produces. Time starts at 0.5, so rows expecting 0.5 leave it alone. Jump power
    /// 12 marks the rows that do not jump.
    /// </summary>
    [Theory]
    [InlineData("SingleJump", "", 0.3f, -10, 5f)]
    [InlineData("SingleJumpB", "", 0.5f, 0, 5f)]
    [InlineData("DoubleJump", "", 0.5f, 0, 8f)]
    [InlineData("Dash", "", 0.3f, -10, 12f)]
    [InlineData("Pickup", "Shield", 0.3f, -10, 12f)]
    [InlineData("Reset", "", 1f, 10, 12f)]
    [InlineData("Rock", "", 0.5f, 0, 12f)]
    public void MenuDemoTriggerNamesPickTheMove(string name, string tag, float scale, int fov, float jumpPower)
    {
        UserPrefs.isTutorialFinished = true;
        GameObject player = MenuDemo();
        ThirdPersonUserControl control = player.GetComponent<ThirdPersonUserControl>();
        Time.timeScale = 0.5f;
        GameObject trigger = new GameObject(name);
        if (tag != "")
            trigger.tag = tag;
        player.SendMessage("OnTriggerEnter", trigger.AddComponent<BoxCollider>());
        Assert.Equal(scale, Time.timeScale);
        Assert.Equal(jumpPower != 12f, control.m_Jump);
        Assert.Equal(name == "Dash", player.GetComponent<Animator>().GetBool("speedUp"));
        // Within 3 s the field of view has settled, and the speed-up flag that Dash sets has been
        // cleared.
        EngineHost.Run(3f);
        Assert.Equal(60f + fov, Camera.main.fieldOfView, 3);
        Assert.Equal(jumpPower, Get<float>(player.GetComponent<ThirdPersonCharacter>(), "m_JumpPower"));
        Assert.False(player.GetComponent<Animator>().GetBool("speedUp"));
        Assert.Empty(EngineHost.Errors);
    }

    StoryBoardController StoryBoard()
    {
        // Scenes are registered first so the final Continue or Skip can open the loading screen
        // and then Game.
        Scenes();
        StoryBoardController board = null;
        EngineHost.Build(() =>
        {
            board = new GameObject("StoryBoard").AddComponent<StoryBoardController>();
            board.MainPanel = (RectTransform)new GameObject("Panel", typeof(RectTransform)).transform;
            board.SkipBtn = new GameObject("Skip").AddComponent<Button>();
            board.ContinueBtn = new GameObject("Continue").AddComponent<Button>();
        });
        EngineHost.Step();
        return board;
    }

    [Fact]
    public void StoryBoardContinueScrollsEachPageThenLastLoadsGamePlay()
    {
        StoryBoardController board = StoryBoard();
        // Each Continue scrolls the panel to the next page position, checked to one decimal place
        // after 3 s.
        foreach (float y in new[] { 688.23f, 1417.44f, 2064.7f })
        {
            board.Continue();
            EngineHost.Run(3f);
            Assert.Equal(y, board.MainPanel.anchoredPosition.y, 1);
        }
        // A fourth Continue on the last page disables the button and loads Game. That makes four
        // clicks, one per press.
        board.Continue();
        Assert.False(board.ContinueBtn.interactable);
        Assert.Equal(4, Clicks);
        AssertOpens(GameManager.LoadingSceneName, "Game");
    }

    [Fact]
    public void StoryBoardSkipLoadsGamePlayAtOnce()
    {
        StoryBoardController board = StoryBoard();
        // Skip loads at once, with one click and no scrolling.
        board.Skip();
        Assert.False(board.SkipBtn.interactable);
        Assert.Equal(1, Clicks);
        AssertOpens(GameManager.LoadingSceneName, "Game");
    }

    /// <summary>
    /// Builds a cut scene with one inactive CutScene0 child that holds the truck. The truck carries
    /// PlayerCutScene and a CameraFollowPosition 3 up and 4 back. The cut camera starts at (0, 5,
    /// 0) with four camera points, and the truck speed is 10. The level is set first so the manager
    /// runs for that level.
    /// </summary>
    void CutScene(int level)
    {
        Constants.selectedLevel = level;
        Scenes();
        EngineHost.Build(() =>
        {
            cut = new GameObject("CutScene").AddComponent<CutSceneManager>();
            cut.CutSceneLayer = cut.gameObject.AddComponent<Animator>();
            cut.StoryLinePaper = new GameObject("Paper");
            cut.StoryLineTxt = cut.StoryLinePaper.AddComponent<Text>();
            cut.SkipBtn = new GameObject("Skip").AddComponent<Button>();
            cut.CutScene = new[] { GameScenes.Child(cut.gameObject, "CutScene0", "Untagged", false) };
            truck = GameScenes.Child(cut.CutScene[0], "Truck").AddComponent<CutSceneController>();
            GameScenes.Child(truck.gameObject, "PlayerCutScene");
            GameScenes.Child(truck.gameObject, "CameraFollowPosition").transform.localPosition = new Vector3(0f, 3f, -4f);
            truck.Camera = At("CutCamera", 0f, 5f, 0f);
            pos = new[] { At("P0", 0f, 5f, 10f), At("P1", 10f, 5f, 10f), At("P2", 10f, 5f, 20f), At("P3", 0f, 0f, 30f) };
            truck.camPos = pos;
            truck.speed = 10f;
        });
        EngineHost.Step();
    }

    /// <summary>
    /// Passes when the transform is closer than within to the target. The failure message names the
    /// transform and gives its position.
    /// </summary>
    static void Near(GameObject target, Transform t, float within = 0.01f)
    {
        Assert.True(Vector3.Distance(target.transform.position, t.position) < within, t.name + " at " + t.position);
    }

    [Fact]
    public void CutSceneLevel0PlaysCameraAndTruckTimelineAndTypesTheStory()
    {
        CutScene(0);
        Assert.True(cut.CutScene[0].activeSelf);
        Assert.False(cut.StoryLinePaper.activeSelf);
        // At 1.8 s the camera has reached P0. By 4.4 s it is at P2 and the truck has not yet
        // moved.
        EngineHost.Run(1.8f);
        Near(pos[0], truck.Camera.transform);
        EngineHost.Run(2.6f);
        Near(pos[2], truck.Camera.transform);
        Assert.Equal(Vector3.zero, truck.transform.position);
        // By 4.9 s the story paper is showing, the truck is driving, and the camera follows within
        // 0.21 of CameraFollowPosition.
        EngineHost.Run(0.5f);
        Assert.True(cut.StoryLinePaper.activeSelf);
        Assert.True(truck.transform.position.z > 0f);
        Near(truck.transform.FindChild("CameraFollowPosition").gameObject, truck.Camera.transform, 0.21f);
        // By 8.4 s the truck is within 1 of P3 and the first story line is fully typed. No scene
        // has opened, so Active is still empty.
        EngineHost.Run(3.5f);
        Near(pos[3], truck.transform, 1f);
        Assert.Equal(Constants.StoryLine[0], cut.StoryLineTxt.text);
        Assert.Equal("", Active);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// Later levels leave CutScene0 hidden. FadeOut sets the fadeOut animator flag and logs Stage:8
    /// for both levels, but only level 24 opens the loading screen after one step.
    /// </summary>
    [Theory]
    [InlineData(24, GameManager.LoadingSceneName)]
    [InlineData(25, "")]
    public void CutSceneLevelsAfter0LoadAtOnceAndFadeOutLogsTheStage(int level, string scene)
    {
        CutScene(level);
        Assert.False(cut.CutScene[0].activeSelf);
        cut.FadeOut();
        Assert.True(cut.CutSceneLayer.GetBool("fadeOut"));
        Assert.Equal("GamePlay:Stage:8", AnalyticsService.Events.Last());
        EngineHost.Step();
        Assert.Equal(scene, Active);
    }

    [Fact]
    public void CutSceneSkipLoadsGamePlay()
    {
        CutScene(0);
        cut.Skip();
        Assert.False(cut.SkipBtn.interactable);
        // Skip disables itself and plays one click before loading.
        Assert.Equal(1, Clicks);
        AssertOpens(GameManager.LoadingSceneName, "Game");
    }

    // Each enabled channel is muted by its own setting while loading and back on after it; a
    // disabled one stays muted. The opened scene's music plays.
    [Theory]
    [InlineData(true, true, 1, "Menu", "MENUSOUND")]
    [InlineData(true, false, 2, "Game", "GAMEPLAYSOUND")]
    [InlineData(false, true, 1, "Menu", "MENUSOUND")]
    public void LoadingScreenMutesSpinsHoldsTheLoadThenOpensTheSceneWithItsMusic(bool sound, bool music, int scene, string name, string track)
    {
        UserPrefs.isSound = sound;
        UserPrefs.isMusic = music;
        Scenes();
        SoundManager sounds = SingeltonBase<SoundManager>.Instance;
        // Requests a scene by its index. After one step the loading scene is active, all three
        // sources are muted, and the spinner carries an iTween.
        SingeltonBase<GameManager>.Instance.LoadLoadingScreen(scene);
        EngineHost.Step();
        Assert.Equal(GameManager.LoadingSceneName, Active);
        Assert.True(sounds.effectSource.mute && sounds.runSoundSource.mute && sounds.musicSource.mute);
        SpinnerController spinner = Object.FindObjectOfType<SpinnerController>();
        Assert.NotNull(spinner.GetComponent<iTween>());
        // The spinner's private load operation is not done after the first step. The switch
        // happens on the second step, and the mutes are restored on the third.
        AsyncOperation load = Get<AsyncOperation>(spinner, "operation");
        Assert.False(load.isDone);
        EngineHost.Step();
        Assert.True(load.isDone);
        Assert.Equal(name, Active);
        EngineHost.Step();
        // Effects and run follow the sound setting, and music follows its own. With sound on and
        // music off, only the music source stays muted, yet it still plays the scene's track.
        Assert.True(sounds.effectSource.mute == !sound && sounds.runSoundSource.mute == !sound && sounds.musicSource.mute == !music);
        Assert.True(sounds.musicSource.isPlaying);
        Assert.Equal(track, sounds.musicSource.clip.name);
    }

    [Fact]
    public void SecondLoadingRequestDropsTheFirst()
    {
        Scenes();
        // Game is requested and then Menu. The second request wins, and three more steps confirm
        // that Game never opens.
        SingeltonBase<GameManager>.Instance.LoadLoadingScreen(2);
        SingeltonBase<GameManager>.Instance.LoadLoadingScreen(1);
        AssertOpens(GameManager.LoadingSceneName, "Menu");
        EngineHost.Step(3);
        Assert.DoesNotContain("Scene opened: Game", EngineHost.Logs);
        Assert.Equal("Menu", Active);
    }
}
