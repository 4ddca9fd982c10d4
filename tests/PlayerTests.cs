/*
 * Checks the running character in a played level: forward speed, jumps and slides, the speed-up
 * burst, animation events on the collider, the on-screen buttons with tap and long press, hurdle
 * deaths and revives, enemies, tutorial steps and saved progress. Started plays a level past its
 * three-second countdown. Press and Tap feed input and step the engine, while Hit and SendMessage
 * hand trigger events straight to the player. The last tests build a bare Controller body over a
 * box to check its own ground test and jump count.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class PlayerTests : TestScene
{
    /// <summary>
    /// Runs 3.1 s so the countdown is over and the controls are on before the test acts.
    /// </summary>
    static GameObject Started(int level = 3)
    {
        PlayLevel(level);
        EngineHost.Run(3.1f);
        return Player;
    }

    static Rigidbody Body { get { return Player.GetComponent<Rigidbody>(); } }
    static Animator Anim { get { return Player.GetComponent<Animator>(); } }

    /// <summary>
    /// Defaults to two steps. The simple controller tests pass 1, so that each press gives exactly
    /// one jump reading.
    /// </summary>
    static void Press(string button, int steps = 2)
    {
        EngineHost.PressButton(button);
        EngineHost.Step(steps);
    }

    /// <summary>
    /// Zeroes velocity first so the returned z comes only from this press: 9.45 for a jump, 0 when
    /// the jump is refused.
    /// </summary>
    static float JumpZ()
    {
        Body.velocity = Vector3.zero;
        Press("Jump");
        return Body.velocity.z;
    }

    /// <summary>
    /// A bare trigger box whose name and tag decide how the player reacts to it.
    /// </summary>
    static Collider Trigger(string name, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        return box;
    }

    static void Hit(GameObject player, Component other)
    {
        player.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
        EngineHost.Step();
    }

    [Fact]
    public void RunsForwardAfterTheCountdownAndJumps()
    {
        PlayLevel(3);
        // At 1 s the countdown is still running, so there is no forward speed. Past 3.1 s the run
        // gives -7.5 on z, and a jump switches z to 9.45 with upward y.
        EngineHost.Run(1f);
        Assert.Equal(0f, Body.velocity.z);
        EngineHost.Run(2.1f);
        Assert.Equal(-7.5f, Body.velocity.z, 3);
        Press("Jump");
        Assert.True(Body.velocity.y > 0f);
        Assert.Equal(9.45f, Body.velocity.z, 3);
        Assert.Empty(EngineHost.Errors);
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void NoForwardVelocityWhenNotAllowedOrAirborne(bool move, bool grounded)
    {
        Started();
        // Leaving Ground_env through GroundDetection makes the player airborne.
        if (!grounded)
            Named("GroundDetection").SendMessage("OnTriggerExit", Named("Ground_env").GetComponent<Collider>());
        Variables.canPlayerMove = move;
        Body.velocity = Vector3.zero;
        EngineHost.Step();
        Assert.Equal(0f, Body.velocity.z);
    }

    [Fact]
    public void LeavingOneOfTwoOverlappingGroundsKeepsTheRun()
    {
        Started();
        GameObject detection = Named("GroundDetection");
        Collider ground = Named("Ground_env").GetComponent<Collider>();
        // Two grounds are entered and one is left. The run goes on, so leaving one ground while
        // another is still touched does not count as leaving the ground.
        detection.SendMessage("OnTriggerEnter", ground);
        detection.SendMessage("OnTriggerEnter", Trigger("Next_env"));
        detection.SendMessage("OnTriggerExit", ground);
        Body.velocity = Vector3.zero;
        EngineHost.Step();
        Assert.Equal(-7.5f, Body.velocity.z, 3);
    }

    [Theory]
    [InlineData("Ground_ENV", 9.45f)]
    [InlineData("HayStack", 9.45f)]
    [InlineData("Rock", 0f)]
    public void TwoJumpsPerGroundContact(string ground, float z)
    {
        Started();
        Assert.Equal(9.45f, JumpZ(), 3);
        Assert.Equal(9.45f, JumpZ(), 3);
        Assert.Equal(0f, JumpZ());
        Named("GroundDetection").SendMessage("OnTriggerEnter", Trigger(ground));
        Assert.Equal(z, JumpZ(), 3);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SlidesOnlyOnTheGroundAndASlideDropsTheJump(bool grounded)
    {
        Started();
        if (!grounded)
            Press("Jump");
        // Jump is pressed without stepping, so the jump and the slide are read together. On the
        // ground the slide wins and vertical speed stays 0; in the air no slide starts.
        EngineHost.PressButton("Jump");
        Press("Slide");
        Assert.Equal(grounded, Anim.GetBool("Slide"));
        Assert.Equal(grounded, Body.velocity.y == 0f);
    }

    // The speed-up button shows after the start delay; a tap bursts for 0.5 s, a shield for 1 s.
    [Theory]
    [InlineData(false, 0.5f, 1)]
    [InlineData(true, 1f, 2)]
    public void SpeedUpTapAndShieldBurstsResetAfterTheirTime(bool shield, float seconds, int mode)
    {
        GameObject player = Started();
        PlayerEffects effects = player.GetComponent<PlayerEffects>();
        GameObject effect = mode == 1 ? effects.speedUpEffect1 : effects.speedUpEffect2;
        MotionBlur blur = Camera.main.GetComponent<MotionBlur>();
        // 4.8 s after the start the speed-up button is showing.
        EngineHost.Run(1.7f);
        Assert.True(References.Instance.speedUpButton.activeSelf);
        if (shield)
            Hit(player, Named("Shield").transform);
        else
            Tap(References.Instance.speedUpButton);
        // During a burst z is -12.5, and ShieldOn reads 1 for a tap and 2 for a shield.
        Assert.Equal(-12.5f, Body.velocity.z, 3);
        Assert.Equal(mode, Anim.GetInteger("ShieldOn"));
        Assert.True(effect.activeSelf && blur.enabled);
        // The burst is still on just before its time ends. 0.02 s after, the flag, effect and blur
        // are off, moveSpeed is -0.15 and z is back to -7.5.
        EngineHost.Run(seconds - 0.1f);
        Assert.True(Anim.GetBool("speedUp"));
        EngineHost.Run(0.12f);
        Assert.False(Anim.GetBool("speedUp") || effect.activeSelf || blur.enabled);
        Assert.Equal(-0.15f, player.GetComponent<ThirdPersonCharacter>().moveSpeed);
        Assert.Equal(-7.5f, Body.velocity.z, 3);
    }

    /// <summary>
    /// Start events shrink the capsule and stop the run sound: a jump gives height 1 at centre
    /// 1.16, a skid gives height 0 at centre 0.23. End events restore within 0.12 s to 1.6 or 1.63,
    /// both at centre 0.8, and the run sound plays again.
    /// </summary>
    [Theory]
    [InlineData("OnJumpStart", 1f, 1.16f, "OnJumpEnd", 1.6f)]
    [InlineData("OnSkidStart", 0f, 0.23f, "OnSkidEnd", 1.63f)]
    public void AnimationEventsShrinkAndRestoreTheCollider(string start, float height, float centre, string end, float restored)
    {
        GameObject player = Started();
        CapsuleCollider capsule = player.GetComponent<CapsuleCollider>();
        AudioSource run = SingeltonBase<SoundManager>.Instance.runSoundSource;
        player.SendMessage(start);
        Assert.Equal(height, capsule.height);
        Assert.Equal(centre, capsule.center.y);
        Assert.False(run.isPlaying);
        player.SendMessage(end);
        EngineHost.Run(0.12f);
        Assert.Equal(restored, capsule.height);
        Assert.Equal(0.8f, capsule.center.y);
        Assert.True(run.isPlaying);
    }

    /// <summary>
    /// Adds counting listeners, c[0] for clicks and c[1] for long presses, then presses at the
    /// button's position. The lambdas use the local c because C# does not let a lambda capture an
    /// out parameter.
    /// </summary>
    static PointerEventData Down(GameObject button, out PointerHandling pointer, out int[] counts)
    {
        pointer = button.GetComponent<PointerHandling>();
        int[] c = counts = new int[2];
        pointer.onClick.AddListener(() => c[0]++);
        pointer.onLongPress.AddListener(() => c[1]++);
        var data = new PointerEventData { position = button.transform.position };
        pointer.OnPointerDown(data);
        return data;
    }

    /// <summary>
    /// Presses, waits one step, releases, then steps twice so the result of the click is visible.
    /// </summary>
    static void Tap(GameObject button)
    {
        PointerHandling pointer;
        int[] counts;
        PointerEventData data = Down(button, out pointer, out counts);
        EngineHost.Step();
        pointer.OnPointerUp(data);
        EngineHost.Step(2);
    }

    [Fact]
    public void TappingTheJumpButtonClicksAndJumpsWithJumpPower()
    {
        Started();
        PointerHandling pointer;
        int[] counts;
        PointerEventData data = Down(References.Instance.jumpButton, out pointer, out counts);
        EngineHost.Step();
        pointer.OnPointerUp(data);
        EngineHost.Step(2);
        Assert.Equal(new[] { 1, 0 }, counts);
        // A tap jumps at 5, less one 0.02 s step of gravity: 5 − 9.81 × 0.02 ≈ 4.804.
        Assert.Equal(5f - 9.81f * 0.02f, Body.velocity.y, 3);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void HoldingFiveSecondsIsALongPressWithLongJumpPowerAndNoClick(bool noTutorial)
    {
        GameObject player = Started();
        if (noTutorial)
            References.Instance.TutorialObj = null;
        PointerHandling pointer;
        int[] counts;
        PointerEventData data = Down(References.Instance.jumpButton, out pointer, out counts);
        // No long press fires before 4.9 s; it fires by 5.1 s, and releasing afterwards gives no
        // click. Jump power becomes 8 whether or not a tutorial object exists.
        EngineHost.Run(4.9f);
        Assert.Equal(0, counts[1]);
        EngineHost.Run(0.2f);
        pointer.OnPointerUp(data);
        Assert.Equal(new[] { 0, 1 }, counts);
        Assert.Equal(8f, Get<float>(player.GetComponent<ThirdPersonCharacter>(), "m_JumpPower"));
    }

    [Fact]
    public void TheSkidButtonFiresOnPressOnly()
    {
        Started();
        PointerHandling pointer;
        int[] counts;
        PointerEventData data = Down(Named("SkidButton"), out pointer, out counts);
        // The skid button acts on press: one click is counted before any step, and the slide
        // starts on the next step. Releasing after 5.2 s adds neither a long press nor a click.
        Assert.Equal(1, counts[0]);
        EngineHost.Step();
        Assert.True(Anim.GetBool("Slide"));
        EngineHost.Run(5.2f);
        pointer.OnPointerUp(data);
        Assert.Equal(new[] { 1, 0 }, counts);
    }

    [Fact]
    public void AHurdleCostsAHeartAndRevivesAtTheLastRevivePointTwoSecondsLater()
    {
        GameObject player = Started();
        PlayerCollisionManager collision = player.GetComponent<PlayerCollisionManager>();
        // Passing two revive points makes the second one the point to return to.
        Transform[] points = Object.FindObjectsOfType<Transform>().Where(t => t.name == "RevivePosition").ToArray();
        Hit(player, points[0]);
        Hit(player, points[1]);
        // The first collider tagged Hurdles kills the player: the player is hidden, the ragdoll
        // shown, one of four hearts lost and one heart icon hidden.
        player.SendMessage("OnTriggerEnter", Object.FindObjectsOfType<Collider>().First(c => c.CompareTag("Hurdles")));
        Assert.False(player.activeSelf);
        Assert.True(collision.playerRagdoll.activeSelf);
        Assert.Equal(3, Variables.CurrentHealthHearts);
        Assert.Equal(1, collision.HealthParent.GetComponentsInChildren<Transform>(true).Count(t => t.name == "Icon" && !t.gameObject.activeSelf));
        // The revive comes between 1.96 and 2.02 s, at the second revive point, and the controls
        // are still off.
        EngineHost.Run(1.96f);
        Assert.False(player.activeSelf);
        EngineHost.Run(0.06f);
        Assert.True(player.activeSelf);
        Assert.Equal(points[1].position, player.transform.position);
        Assert.False(Variables.CanUseControls);
    }

    [Fact]
    public void TheFourthDeathOpensTheRevivePopupASecondLater()
    {
        GameObject player = Started();
        PlayerCollisionManager collision = player.GetComponent<PlayerCollisionManager>();
        Collider death = Trigger("Death", "PlayerDeathTrigger");
        // Each of three deaths aims the follow camera at the ragdoll's CameraPos and revives
        // within 2.1 s.
        for (int i = 0; i < 3; i++)
        {
            player.SendMessage("OnTriggerEnter", death);
            Assert.Same(collision.playerRagdoll.transform.FindChild("CameraPos"), References.Instance.cameraFollow.target);
            EngineHost.Run(2.1f);
        }
        Assert.True(player.activeSelf);
        // The fourth death takes the last heart. The revive popup appears between 0.96 and 1.02 s,
        // the HUD is hidden, and the player is not revived 2 s later.
        player.SendMessage("OnTriggerEnter", death);
        Assert.Equal(0, Variables.CurrentHealthHearts);
        EngineHost.Run(0.96f);
        Assert.Null(GameObject.Find("Revive(Clone)"));
        EngineHost.Run(0.06f);
        Assert.NotNull(GameObject.Find("Revive(Clone)"));
        Assert.False(References.Instance.hud.activeSelf);
        EngineHost.Run(2f);
        Assert.False(player.activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void EnemiesAndRagdollsMeetTheRunOrTheSpeedUp(bool speedUp)
    {
        GameObject player = Started();
        PlayerCollisionManager collision = player.GetComponent<PlayerCollisionManager>();
        // StartSpeedAttack puts the player in speed-up for the rows that need it.
        if (speedUp)
            player.SendMessage("StartSpeedAttack");
        Collider detection = Named("Detection").GetComponent<Collider>();
        // An enemy's Detection trigger sets that enemy attacking and records it as the current
        // enemy. Only without speed-up does the player start RunAttack with the trail, and leaving
        // the trigger clears both.
        player.SendMessage("OnTriggerEnter", detection);
        Assert.True(detection.transform.parent.GetComponent<Animator>().GetBool("Attack"));
        Assert.Same(detection.transform.parent.gameObject, collision.currentEnemyPlayer);
        Assert.Equal(!speedUp, Anim.GetBool("RunAttack") && collision.playerTrailEffect.activeSelf);
        player.SendMessage("OnTriggerExit", detection);
        Assert.False(Anim.GetBool("RunAttack") || collision.playerTrailEffect.activeSelf);

        // A Ragdoll-tagged enemy with an inactive Body child. With speed-up the body is detached,
        // shown and thrown at z 250, and health stays 100. Without it the enemy stays and health
        // drops to 99.
        Collider enemy = Trigger("Enemy", "Ragdoll");
        GameObject body = GameScenes.Child(enemy.gameObject, "Body", "Untagged", false);
        body.AddComponent<Rigidbody>();
        enemy.gameObject.AddComponent<Ragdoll>().RagdollObj = body;
        player.SendMessage("OnTriggerEnter", enemy);
        Assert.Equal(speedUp, body.activeSelf && body.transform.parent == null);
        Assert.Equal(!speedUp, enemy.gameObject.activeSelf);
        Assert.Equal(speedUp ? 250f : 0f, body.GetComponent<Rigidbody>().velocity.z);
        Assert.Equal(speedUp ? 100 : 99, collision.playerHealth);
    }

    /// <summary>
    /// Each tutorial tag pauses time within a second and shows its prompt. The named button, or a
    /// tap on the speed-up button, resumes time and hides the prompt.
    /// </summary>
    [Theory]
    [InlineData("TutorialJump", "jumpTutorialText", "Jump")]
    [InlineData("TutorialDoubleJump", "doubleJumpText", "Jump")]
    [InlineData("SkidTutorial", "SkidText", "Slide")]
    [InlineData("TutorialSpeedUp", "speedUpText", null)]
    public void TutorialStepsPauseAndPromptUntilActedOn(string tag, string prompt, string button)
    {
        GameObject player = Started(1);
        GameObject text = Get<GameObject>(Object.FindObjectOfType<TutorialController>(), prompt);
        player.SendMessage("OnTriggerEnter", Trigger("Step", tag));
        EngineHost.Run(1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(text.activeSelf);
        if (button == null)
        {
            Assert.True(References.Instance.speedUpButton.activeSelf);
            Tap(References.Instance.speedUpButton);
        }
        else
            Press(button);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(text.activeSelf);
    }

    [Fact]
    public void TheLongJumpTriggerFinishesAndSavesTheTutorial()
    {
        GameObject player = Started(1);
        TutorialController tutorial = Object.FindObjectOfType<TutorialController>();
        // The long-jump step shows its text, sets jump power 9 and saves the tutorial as finished.
        // The text hides by 4.1 s, and later tutorial steps no longer pause.
        player.SendMessage("OnTriggerEnter", Trigger("Step", "TutorialLongJump"));
        Assert.True(tutorial.longJumpText.activeSelf);
        Assert.Equal(9f, Get<float>(player.GetComponent<ThirdPersonCharacter>(), "m_JumpPower"));
        UserPrefs.Load();
        Assert.True(UserPrefs.isTutorialFinished);
        EngineHost.Run(4.1f);
        Assert.False(tutorial.longJumpText.activeSelf);
        player.SendMessage("OnTriggerEnter", Trigger("Step", "TutorialJump"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void StarsAndTheNextLevelAreSavedAndReadBack()
    {
        Constants.selectedLevel = 5;
        // Finishing level 5 unlocks level 6. ShowStars then saves 3 stars for the selected level
        // 5.
        SingeltonBase<GameManager>.Instance.SaveNextLevel(5);
        UserPrefs.Load();
        Assert.Equal(6, UserPrefs.currentLevel);
        new GameObject("Stars").AddComponent<StarsManager>().ShowStars();
        UserPrefs.Load();
        Assert.Equal(3, UserPrefs.LevelsStars[5]);
    }

    /// <summary>
    /// The saved level never goes down: finishing level 2 with level 6 unlocked keeps 6, and
    /// finishing level 24 saves 24, not 25.
    /// </summary>
    [Theory]
    [InlineData(6, 2, 6)]
    [InlineData(0, 24, 24)]
    public void SaveNextLevelNeverLowersNorPassesTheLastLevel(int unlocked, int level, int expected)
    {
        UserPrefs.currentLevel = unlocked;
        SingeltonBase<GameManager>.Instance.SaveNextLevel(level);
        UserPrefs.Load();
        Assert.Equal(expected, UserPrefs.currentLevel);
    }

    /// <summary>
    /// A default-size BoxCollider at the origin has its top at y 0.5, so the body's pivot stands
    /// height above the ground surface. One step runs before the body is returned.
    /// </summary>
    static GameObject Jumper(float height)
    {
        GameObject body = null;
        EngineHost.Build(() =>
        {
            new GameObject("Ground").AddComponent<BoxCollider>();
            body = new GameObject("Body", typeof(Rigidbody), typeof(Animator));
            body.transform.position = new Vector3(0f, 0.5f + height, 0f);
            body.AddComponent<Controller>();
        });
        EngineHost.Step();
        return body;
    }

    /// <summary>
    /// One step per press so that each call is one jump. Returns the vertical speed, which each
    /// jump raises by 5.
    /// </summary>
    static float JumpY(GameObject body)
    {
        Press("Jump", 1);
        return body.GetComponent<Rigidbody>().velocity.y;
    }

    [Fact]
    public void SimpleControllerJumpsOnTheGroundAndOnceMoreInTheAir()
    {
        // Trace: a ground jump gives 0 + 5 = 5. Lifted 3 up, one air jump gives 5 + 5 = 10, and a
        // second air press is refused, so it stays 10. Back down, a ground jump gives 15. Up
        // again, the air jump is allowed once more, giving 20. Zero speed on the ground then sets
        // OnGround.
        GameObject body = Jumper(0f);
        Assert.Equal(5f, JumpY(body), 3);
        body.transform.position += Vector3.up * 3f;
        Assert.Equal(10f, JumpY(body), 3);
        Assert.Equal(10f, JumpY(body), 3);
        Assert.False(body.GetComponent<Animator>().GetBool("OnGround"));
        body.transform.position -= Vector3.up * 3f;
        Assert.Equal(15f, JumpY(body), 3);
        body.transform.position += Vector3.up * 3f;
        Assert.Equal(20f, JumpY(body), 3);
        body.transform.position -= Vector3.up * 3f;
        body.GetComponent<Rigidbody>().velocity = Vector3.zero;
        EngineHost.Step();
        Assert.True(body.GetComponent<Animator>().GetBool("OnGround"));
    }

    // The ground check reaches 0.2 below the pivot.
    [Theory]
    [InlineData(0.15f, 10f)]
    [InlineData(0.25f, 5f)]
    public void GroundCheckReachesTwoTenthsBelow(float height, float afterTwoPresses)
    {
        // At 0.15 the start is within reach, so the presses are a ground jump and then an air
        // jump, 5 + 5 = 10. At 0.25 it is out of reach, so only one of the two presses jumps and
        // speed stays 5.
        GameObject body = Jumper(height);
        JumpY(body);
        Assert.Equal(afterTwoPresses, JumpY(body), 3);
    }
}
