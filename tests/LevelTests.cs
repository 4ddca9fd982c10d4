/*
 * Checks how LevelManager builds a level from its patch and hurdle codes and then runs it. It
 * covers patch order and z spacing, death triggers, hurdle placement, shields, the delayed
 * buttons, endless scoring and batch loading, and the level-complete and revive popups. Most tests
 * play a stock level. PlayCustom instead writes its own codes for the level, plus one prefab per
 * patch code, before the scene is built. The helpers read the scene back as top-level objects
 * sorted by z, so expected arrays list objects in track order.
 */
using System.Linq;
using Services;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class LevelTests : TestScene
{
    /// <summary>
    /// Read on each use rather than cached, so a test always gets the References of the scene it
    /// has just built.
    /// </summary>
    static References Refs
    {
        get { return SingletonForScripts<References>.Instance; }
    }

    static LevelManager Manager
    {
        get { return Object.FindObjectOfType<LevelManager>(); }
    }

    /// <summary>
    /// Only objects with no parent count, so child parts of a prefab never match. Sorting by z puts
    /// results in track order: rocks at z 420 and 40 come back as { 40, 420 }.
    /// </summary>
    static GameObject[] Roots(System.Func<Transform, bool> match)
    {
        return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && match(t))
            .Select(t => t.gameObject).OrderBy(g => g.transform.position.z).ToArray();
    }

    static GameObject[] Roots(string name)
    {
        return Roots(t => t.name == name);
    }

    /// <summary>
    /// A root with a child named Enemies counts as a patch; this is how these tests tell patch
    /// roots from the other roots.
    /// </summary>
    static GameObject[] Patches()
    {
        return Roots(t => t.Find("Enemies") != null);
    }

    static float[] Z(GameObject[] objects)
    {
        return objects.Select(g => g.transform.position.z).ToArray();
    }

    /// <summary>
    /// Takes the collider on the lowest-z root with that name; throws IndexOutOfRangeException when
    /// there is none.
    /// </summary>
    static Collider First(string name)
    {
        return Roots(name)[0].GetComponent<Collider>();
    }

    // The death triggers a patch keeps: L left, R right.
    static string Triggers(GameObject patch)
    {
        return (patch.transform.Find("PlayerDeathTriggerLeft").gameObject.activeSelf ? "L" : "")
            + (patch.transform.Find("PlayerDeathTriggerRight").gameObject.activeSelf ? "R" : "");
    }

    /// <summary>
    /// The score is read back from the on-screen text, so text that is not a number makes int.Parse
    /// throw FormatException.
    /// </summary>
    static int Points(PlayerCollisionManager player)
    {
        return int.Parse(player.playerPointsText.text);
    }

    /// <summary>
    /// The game-play scene with other codes for the level and a patch prefab for each code.
    /// </summary>
    static void PlayCustom(int level, string patches, string hurdles, int shields = 1)
    {
        // Set before the build so the level index is already in place when the scene is created.
        Constants.selectedLevel = level;
        EngineHost.Build(() =>
        {
            GameScenes.BuildGamePlay();
            LevelManager manager = GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>();
            // The entry for this level is replaced, so the level's stock codes are never used in
            // this test.
            manager.CompleteAllLevels[level] = new LevelManager.AllLevels
            {
                LevelsNumber = level, LevelPatchesType = patches, LevelHurdlesType = hurdles, shieldCount = shields
            };
            // Codes split on commas and on colons, where a colon starts the next endless batch. G1
            // is dropped and repeated codes are kept once, so "S1B1H1,L2B2H2:L2B2H2" yields
            // prefabs for S1B1H1 and L2B2H2 only.
            manager.Patches = patches.Split(',', ':').Where(c => c != "G1").Distinct().Select(GameScenes.Patch).ToArray();
        });
        EngineHost.Step();
    }

    [Fact]
    public void LevelIsBuiltFromItsCodesThenShowsTheButtonsAfterTheDelay()
    {
        // The ad count is taken before playing, so only the request made at level start is
        // measured.
        int ads = AdNetwork.RequestCount;
        PlayLevel(3);
        GameObject[] patches = Patches();
        Assert.Equal(new[] { "S1B1H1(Clone)", "L2B2H2(Clone)", "L1B1H1(Clone)", "E1B1H1(Clone)" }, patches.Select(p => p.name));
        // Spacing by patch pair in level 3: S1 to L2 is 105, L2 to L1 is 170, L1 to E1 is 105.
        Assert.Equal(new[] { 0f, 105f, 275f, 380f }, Z(patches));
        Assert.Equal(new Vector3(0f, 1f, 5f), Player.transform.position);
        // The patch heights are H1, H2, H1, H1, so the raised second patch keeps neither trigger.
        Assert.Equal(new[] { "LR", "", "LR", "L" }, patches.Select(Triggers));
        Assert.Equal(new[] { 40f, 420f }, Z(Roots("Rock(Clone)")));
        Assert.Equal(new[] { 145f }, Z(Roots("Enemy(Clone)")));
        Assert.Equal(new[] { 315f }, Z(Roots("AnimalsCow(Clone)")));
        Assert.Single(patches, p => p.transform.Find("PowerUp/Shield").gameObject.activeSelf);
        Assert.Equal(new[] { "GamePlay:LevelStart:4" }, AnalyticsService.Events);
        Assert.Equal(ads + 1, AdNetwork.RequestCount);
        // The buttons appear between 4.6 and 4.8 seconds after the start.
        EngineHost.Run(4.6f);
        Assert.False(Refs.speedUpButton.activeSelf);
        EngineHost.Run(0.2f);
        Assert.True(Refs.speedUpButton.activeSelf && Refs.jumpButton.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// The third patch sits at z 270 plus a gap that changes with the level: 5 at level 4, 7 at
    /// levels 5 and 9, 9 at levels 10 and 12, and 8 at level 13.
    /// </summary>
    [Theory]
    [InlineData(4, 5f)]
    [InlineData(5, 7f)]
    [InlineData(9, 7f)]
    [InlineData(10, 9f)]
    [InlineData(12, 9f)]
    [InlineData(13, 8f)]
    public void GapCodeAdvancesByTheLevelBand(int level, float gap)
    {
        PlayLevel(level);
        Assert.Equal(270f + gap, Patches()[2].transform.position.z);
    }

    [Fact]
    public void PatchesAdvanceByTypeAndKeepDeathTriggersByNeighbourHeights()
    {
        PlayCustom(3, "S1B1H2,L3B3H2,L2B2H3,L1B1H1,E1B1H1", "s,s,s,s,s");
        // The H digits give heights 2, 2, 3, 1, 1. The H3 patch is not lower than the H2 before it
        // and is higher than the H1 after it, so it keeps nothing. The first patch has no previous
        // patch, so it keeps R.
        GameObject[] patches = Patches();
        Assert.Equal(new[] { 0f, 105f, 225f, 390f, 495f }, Z(patches));
        // Right goes off when not lower than the previous patch, left when higher than the next.
        Assert.Equal(new[] { "LR", "L", "", "LR", "L" }, patches.Select(Triggers));
    }

    [Fact]
    public void UnknownHurdleCodeGivesNoHurdle()
    {
        PlayLevel(3);
        // An unknown hurdle letter gives null rather than throwing.
        Assert.Null(Manager.ParseHurdleType("x"));
    }

    /// <summary>
    /// A count larger than the patches can hold is capped, so 5 lights only 3. Each lit shield
    /// comes with exactly one SpeedUpBooster root.
    /// </summary>
    [Theory]
    [InlineData(0, 0)]
    [InlineData(2, 2)]
    [InlineData(5, 3)]
    public void ShieldCountLightsShieldsButNeverTheFirstPatchOne(int count, int lit)
    {
        PlayCustom(3, GameScenes.LevelPatches, GameScenes.LevelHurdles, count);
        GameObject[] shields = Patches().Select(p => p.transform.Find("PowerUp/Shield").gameObject).ToArray();
        Assert.False(shields[0].activeSelf);
        Assert.Equal(lit, shields.Count(s => s.activeSelf));
        Assert.Equal(lit, Roots("SpeedUpBooster(Clone)").Length);
    }

    /// <summary>
    /// Level 0 shows the button only once the tutorial is finished, level 1 never shows it, and
    /// level 2 shows it either way.
    /// </summary>
    [Theory]
    [InlineData(0, true, true)]
    [InlineData(0, false, false)]
    [InlineData(1, false, false)]
    [InlineData(2, false, true)]
    public void SpeedUpButtonShowsAfterTheDelayOutsideTheTutorial(int level, bool tutorialDone, bool shown)
    {
        UserPrefs.isTutorialFinished = tutorialDone;
        PlayLevel(level);
        // The button is hidden at 4.6 s in every case, so the check at 8.6 s tests the level rule
        // rather than the delay.
        EngineHost.Run(4.6f);
        Assert.False(Refs.speedUpButton.activeSelf);
        EngineHost.Run(4f);
        Assert.Equal(shown, Refs.speedUpButton.activeSelf);
    }

    [Fact]
    public void EndlessLevelScoresAndLoadsTheNextBatch()
    {
        // Level 24 is the endless level in these tests. It starts with three patches and shows the
        // points box.
        PlayLevel(24);
        PlayerCollisionManager player = Player.GetComponent<PlayerCollisionManager>();
        Assert.Equal(new[] { 0f, 105f, 270f }, Z(Patches()));
        Assert.True(player.pointsContainer.activeSelf);
        // While running, points rise by 10 each second, so the readings at 3.5 s and 4.5 s differ
        // by 10.
        EngineHost.Run(3.5f);
        int points = Points(player);
        EngineHost.Run(1f);
        Assert.Equal(points + 10, Points(player));
        // A rock leaving ScoreTrigger adds a 10-point bonus, shown as +10. One more second of
        // running then gives points + 10 + 10 + 10 = points + 30.
        Named("ScoreTrigger").SendMessage("OnTriggerExit", First("Rock(Clone)"));
        Assert.True(Refs.pointCounter.activeSelf);
        Assert.Equal("+10", Refs.pointCounter.GetComponent<Text>().text);
        EngineHost.Run(1f);
        Assert.Equal(points + 30, Points(player));

        // Touching LoadPatches swaps in the next batch, with its patches from z 375 on and new
        // hurdles. The rock at z 40 from the first batch is still there.
        Player.SendMessage("OnTriggerEnter", Named("LoadPatches").GetComponent<Collider>());
        EngineHost.Step();
        Assert.Equal(new[] { 375f, 490f, 655f }, Z(Patches()));
        Assert.Equal(new[] { 40f, 415f, 695f }, Z(Roots("Rock(Clone)")));
        Assert.Equal(new[] { 310f, 530f }, Z(Roots("AnimalsCow(Clone)")));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void EndlessPointsStopOnDeathAndResumeOnceAfterTheReviveCountdown()
    {
        PlayLevel(24);
        PlayerCollisionManager player = Player.GetComponent<PlayerCollisionManager>();
        // A hit at 4 s freezes the score, and it is still frozen 4.9 s later. By 6.1 s it climbs
        // at 10 per second again, not faster, so only one counter restarted.
        EngineHost.Run(4f);
        player.SendMessage("OnTriggerEnter", First("Rock(Clone)"));
        int points = Points(player);
        EngineHost.Run(4.9f);
        Assert.Equal(points, Points(player));
        EngineHost.Run(1.2f);
        points = Points(player);
        EngineHost.Run(1f);
        Assert.Equal(points + 10, Points(player));
    }

    [Fact]
    public void EndlessBatchesDropUpToFifteenOldestPatchesAndStopAfterTheLast()
    {
        // The first batch holds sixteen patch codes: S1B1H1, fourteen L2B2H2, then L1B1H1. After
        // the colon comes a second batch of one L2B2H2 with a single e hurdle.
        string batch = "S1B1H1," + string.Concat(Enumerable.Repeat("L2B2H2,", 14)) + "L1B1H1";
        PlayCustom(24, batch + ":L2B2H2", string.Join(",", Enumerable.Repeat("s", 16)) + ":e");
        Collider load = Named("LoadPatches").GetComponent<Collider>();
        Player.SendMessage("OnTriggerEnter", load);
        EngineHost.Step();
        // Loading drops 15 of the 16 old patches, keeps the last one (L1B1H1) at 2415, and places
        // the new batch after it at 2520.
        Assert.Equal(new[] { 2415f, 2520f }, Z(Patches()));
        Assert.Equal(new[] { 2560f }, Z(Roots("Enemy(Clone)")));
        // A second load finds no batch left, so nothing is added, and the sixteen rocks from the
        // first batch's s codes remain.
        Player.SendMessage("OnTriggerEnter", load);
        EngineHost.Step();
        Assert.Single(Roots("Enemy(Clone)"));
        Assert.Equal(16, Roots("Rock(Clone)").Length);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void PointsAndBatchesAreForTheEndlessLevelOnly()
    {
        // Level 3 is not endless, so neither the load trigger nor the score trigger changes
        // anything.
        PlayLevel(3);
        Player.SendMessage("OnTriggerEnter", Named("LoadPatches").GetComponent<Collider>());
        Named("ScoreTrigger").SendMessage("OnTriggerExit", First("Rock(Clone)"));
        EngineHost.Step();
        Assert.Equal(4, Patches().Length);
        Assert.False(Refs.pointCounter.activeSelf);
        Assert.False(Player.GetComponent<PlayerCollisionManager>().pointsContainer.activeSelf);
    }

    [Fact]
    public void LevelEndFreezesThePlayerSavesTheNextLevelAndShowsLevelComplete()
    {
        // Level 1 is finished at 3.5 s. Within 1.1 s the character is disabled and level 2 is
        // saved, and the popup follows about 5 s later. The analytics number is one above the
        // level index, like LevelStart:4 for level 3.
        PlayLevel(1);
        EngineHost.Run(3.5f);
        GameObject player = Player;
        player.SendMessage("OnTriggerEnter", Named("LevelEnd").GetComponent<Collider>());
        EngineHost.Run(1.1f);
        Assert.False(player.GetComponent<ThirdPersonCharacter>().enabled);
        Assert.True(Constants.isLevelComplete);
        UserPrefs.Load();
        Assert.Equal(2, UserPrefs.currentLevel);
        Assert.Empty(Roots("LevelComplete(Clone)"));
        EngineHost.Run(5f);
        Assert.Single(Roots("LevelComplete(Clone)"));
        Assert.Contains("GamePlay:LevelComplete:2", AnalyticsService.Events);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void LevelCompleteSavesAndShowsItsPopupOnce()
    {
        PlayLevel(3);
        // currentLevel is reset to 0 after the first call so that a second save would show. It
        // stays 0, and only one popup and one completion event follow.
        Manager.CheckLevelComplete();
        UserPrefs.currentLevel = 0;
        Refs.hud.SetActive(true);
        Manager.CheckLevelComplete();
        Assert.Equal(0, UserPrefs.currentLevel);
        Assert.False(Refs.hud.activeSelf);
        EngineHost.Run(5.1f);
        Assert.Single(Roots("LevelComplete(Clone)"));
        Assert.Single(AnalyticsService.Events, e => e.StartsWith("GamePlay:LevelComplete"));
    }

    [Fact]
    public void LastHeartLostShowsTheRevivePopupOnceASecondLater()
    {
        PlayLevel(3);
        EngineHost.Run(3.5f);
        // With one heart left, the rock hit empties health. The popup must not be there at 0.9 s
        // and must be there by 1.1 s.
        Variables.CurrentHealthHearts = 1;
        Player.SendMessage("OnTriggerEnter", First("Rock(Clone)"));
        Manager.CheckLevelFail();
        EngineHost.Run(0.9f);
        Assert.Empty(Roots("Revive(Clone)"));
        EngineHost.Run(0.2f);
        Assert.Single(Roots("Revive(Clone)"));
        Assert.False(Refs.hud.activeSelf);
        Assert.Contains("GamePlay:Revive:4", AnalyticsService.Events);
    }

    [Theory]
    [InlineData(2, false, "Enjoying(Clone)")]
    [InlineData(5, false, "Enjoying(Clone)")]
    [InlineData(8, false, "Enjoying(Clone)")]
    [InlineData(2, true, "LevelComplete(Clone)")]
    public void RateUsOnLevelsTwoFiveEightUntilRatedElseLevelComplete(int level, bool rated, string popup)
    {
        // Levels 2, 5 and 8 show the rate prompt in place of the level-complete popup until the
        // player has rated, and exactly one of the two appears.
        UserPrefs.isRatesUS = rated;
        PlayLevel(level);
        Manager.CheckLevelComplete();
        EngineHost.Run(5.1f);
        Assert.Equal(new[] { popup }, Roots(t => t.name == "Enjoying(Clone)" || t.name == "LevelComplete(Clone)").Select(g => g.name));
    }
}
