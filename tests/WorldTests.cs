/*
 * Drives world objects (moving hurdles, a catapult, a dragon, an NPC attacker, a wandering animal,
 * an AI follower and the 2D camera) through EngineHost-simulated frames and trigger messages, then
 * checks positions, animator state, spawned clones and sounds. Body, Near, Hurdle and Cam are
 * shared builders; Hurdle stores the player collider in the field p and sends the first enter
 * trigger, so each hurdle test starts with its hurdle already running. Triggers arrive through
 * SendMessage rather than physics, so the order of enter and exit calls sets what the assertions
 * see.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class WorldTests : TestScene
{
    /// <summary>
    /// Makes a tagged object with a box collider, the argument the trigger handlers receive through
    /// SendMessage.
    /// </summary>
    static Collider Body(string tag)
    {
        GameObject go = new GameObject(tag);
        go.tag = tag;
        return go.AddComponent<BoxCollider>();
    }

    /// <summary>
    /// Vectors are compared within a thousandth of a unit, because simulated motion rarely lands
    /// exactly on the expected value.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.001f);
    }

    /// <summary>
    /// Player collider made by the most recent builder and reused for the exit messages.
    /// </summary>
    Collider p;

    /// <summary>
    /// Gives the root a collider and a named part carrying a disabled Animator, a Manjanik and a
    /// disabled ITweenMagic aimed at Vector3.left; steps one frame so start-up code has run before
    /// the player's enter trigger is sent.
    /// </summary>
    MovingHurdle Hurdle(string name, string part)
    {
        MovingHurdle h = null;
        EngineHost.Build(() =>
        {
            p = Body("Player");
            GameObject root = new GameObject(name);
            root.AddComponent<BoxCollider>();
            GameObject t = GameScenes.Child(root, part);
            t.AddComponent<Animator>().enabled = false;
            t.AddComponent<Manjanik>();
            ITweenMagic tween = t.AddComponent<ITweenMagic>();
            tween.targetPosition3D = Vector3.left;
            tween.enabled = false;
            h = root.AddComponent<MovingHurdle>();
            h.targetGameObject = t;
            // The tractor case also needs a TractorController wired to the part's animator, a
            // Smoke child and the tween target.
            if (part == "Tractor")
            {
                TractorController c = root.AddComponent<TractorController>();
                c.FarmerAnimator = t.GetComponent<Animator>();
                c.EffectsParent = GameScenes.Child(root, "Smoke");
                c.TargetObj_ItweenStop = t;
            }
        });
        EngineHost.Step();
        h.SendMessage("OnTriggerEnter", p);
        return h;
    }

    /// <summary>
    /// back is how long each hurdle type takes to return after the player leaves; the test checks
    /// 0.1 s before that time and again at it.
    /// </summary>
    [Theory]
    [InlineData("AnimalsCow", "cow", 4f)]
    [InlineData("Barrel", "Barrel", 2.7f)]
    [InlineData("Tractor", "Tractor", 2.7f)]
    [InlineData("Farm", "farmer", 3f)]
    public void HurdleStartsOnPlayerAndReturnsToStartPose(string name, string part, float back)
    {
        MovingHurdle h = Hurdle(name, part);
        Transform t = h.targetGameObject.transform;
        Animator anim = t.GetComponent<Animator>();
        Vector3 start = h.transform.position;
        EngineHost.Run(1f);
        // Once started, the part either animates or tweens toward negative x.
        Assert.True(anim.enabled || t.position.x < 0f);
        // as its animation would
        t.position += Vector3.up;
        h.SendMessage("OnTriggerExit", p);
        // Just before back seconds the part has not reset; at back seconds the root and part are
        // at the start pose and the animator is off.
        EngineHost.Run(back - 0.1f);
        Assert.NotEqual(start, t.position);
        EngineHost.Run(0.1f);
        Assert.Equal(start, h.transform.position);
        Assert.Equal(start, t.position);
        Assert.False(anim.enabled);
    }

    [Fact]
    public void CatapultAnimatesThenRewinds()
    {
        MovingHurdle h = Hurdle("Manjaneek", "Arm");
        Animator anim = h.targetGameObject.GetComponent<Animator>();
        // Unlike the other parts, the arm's animator is expected to be switched on at start; two
        // seconds after the exit it is off again and Throw is cleared.
        Assert.True(anim.enabled);
        anim.SetBool("Throw", true);
        h.SendMessage("OnTriggerExit", p);
        EngineHost.Run(2f);
        Assert.False(anim.enabled || anim.GetBool("Throw"));
    }

    /// <summary>
    /// Counts subscribers on PlayerCollisionManager's private static onDeathTrigger through
    /// reflection, so a test can compare the count before and after a death.
    /// </summary>
    static int DeathHandlers()
    {
        return ((System.Delegate)typeof(PlayerCollisionManager).GetField("onDeathTrigger", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).GetInvocationList().Length;
    }

    [Fact]
    public void PlayerDeathResetsHurdleByTheRevive()
    {
        PlayLevel(1);
        EngineHost.Step();
        MovingHurdle h = Object.FindObjectOfType<MovingHurdle>();
        int handlers = DeathHandlers();
        Vector3 start = h.transform.position;
        // The player's capsule starts the hurdle, then touching the hurdle's target collider kills
        // the player; within 2.1 s the hurdle is back at start and the handler count is unchanged.
        h.SendMessage("OnTriggerEnter", Player.GetComponent<CapsuleCollider>());
        EngineHost.Run(1f);
        Assert.NotEqual(start, h.transform.position);
        Player.SendMessage("OnTriggerEnter", h.targetGameObject.GetComponent<Collider>());
        EngineHost.Run(2.1f);
        Assert.Equal(start, h.transform.position);
        Assert.Equal(handlers, DeathHandlers());
    }

    [Fact]
    public void HurdleWithoutTargetStartsOnPlayer()
    {
        MovingHurdle h = null;
        EngineHost.Build(() =>
        {
            p = Body("Player");
            GameObject root = new GameObject("Log");
            GameScenes.Child(root, "Body");
            // No targetGameObject is assigned, yet the hurdle is still expected to start on the
            // player and move toward negative z.
            h = root.AddComponent<MovingHurdle>();
        });
        EngineHost.Step();
        h.SendMessage("OnTriggerEnter", p);
        EngineHost.Run(1f);
        Assert.True(h.isMoving && h.transform.position.z < 0f);
    }

    [Fact]
    public void RotateAroundTurnsOnlyAboutItsAxis()
    {
        RotateAround r = null;
        EngineHost.Build(() =>
        {
            r = new GameObject("Wheel").AddComponent<RotateAround>();
            r.moveY = true;
        });
        // One hundred steps are expected to give 50 degrees about y, with only the y axis enabled.
        EngineHost.Step(100);
        Assert.Equal(50f, r.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void DragonFiresAtFireDirectionUntilStopped()
    {
        // Registers the prefab that the dragon loads from this resource path.
        EngineHost.RegisterResource("Dragon/DragonFire", EngineHost.Prefab(() => new GameObject("Fire", typeof(Rigidbody))));
        DragonController d = null;
        EngineHost.Build(() =>
        {
            GameObject dragon = new GameObject("Dragon");
            dragon.transform.position = new Vector3(0f, 5f, 30f);
            d = GameScenes.Child(dragon, "Body").AddComponent<DragonController>();
            d.playerDetectionCollider = GameScenes.Child(dragon, "Detect");
            d.fireStart = dragon;
            // FireDirection sits at the same height as the fire start and 10 units in front of it,
            // so (0,5,20) minus (0,5,30) gives the expected fire velocity of (0,0,-10).
            Body("FireDirection").transform.position = new Vector3(0f, 5f, 20f);
        });
        EngineHost.Step();
        d.SendMessage("AttackPlayer");
        GameObject fire = Named("Fire(Clone)");
        Near(new Vector3(0f, 0f, -10f), fire.GetComponent<Rigidbody>().velocity);
        Assert.Equal("DRAGONFIRESOUND", SingeltonBase<SoundManager>.Instance.effectSource.LastOneShot.name);
        // After StopDragonBehavior, a further AttackPlayer is expected to spawn no fire.
        d.StopDragonBehavior();
        d.SendMessage("AttackPlayer");
        EngineHost.Step();
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "Fire(Clone)");
    }

    [Fact]
    public void NpcAttacksAheadAndTheRunAttackThrowsItAsRagdoll()
    {
        PlayLevel(1);
        NpcAttacker npc = Object.FindObjectOfType<NpcAttacker>();
        Vector3 at = npc.transform.position;
        npc.SendMessage("Attack");
        // The attack effect is expected one unit up and one unit forward of the NPC.
        Near(at + new Vector3(0f, 1f, 1f), Named("AttackEffect(Clone)").transform.position);
        // The player enters the Detection trigger before killEnemy, and the kill is expected to
        // play the second enemy death sound.
        Player.SendMessage("OnTriggerEnter", Named("Detection").GetComponent<Collider>());
        Player.SendMessage("killEnemy");
        Assert.Equal("ENEMYDEATHSOUND2", SingeltonBase<SoundManager>.Instance.effectSource.LastOneShot.name);
        EngineHost.Step();
        Assert.True(npc == null);
        // The NPC is gone after one step, and a ragdoll takes its place with velocity
        // (50,150,-200); it is expected to exist at 4.9 s and be gone by 5.1 s.
        GameObject ragdoll = Named("PlayerRagdoll(Clone)");
        Near(at, ragdoll.transform.position);
        Near(new Vector3(50f, 150f, -200f), ragdoll.GetComponentInChildren<Rigidbody>().velocity);
        EngineHost.Run(4.9f);
        Assert.True(ragdoll);
        EngineHost.Run(0.2f);
        Assert.False(ragdoll);
    }

    [Fact]
    public void AnimalWalksBetweenPointsAndRunsWhilePlayerInside()
    {
        NavMeshAgent agent = null;
        EngineHost.Build(() =>
        {
            GameObject points = new GameObject("Points");
            GameScenes.Child(points, "A").transform.position = new Vector3(0f, 0f, 3f);
            GameScenes.Child(points, "B").transform.position = new Vector3(0f, 0f, -3f);
            agent = new GameObject("Sheep", typeof(Animator)).AddComponent<NavMeshAgent>();
            agent.gameObject.AddComponent<AnimalBehaviour>().PointsArray = points.transform;
        });
        // After one second the agent heads for A or B, three units away on z, and has moved 0.5
        // units.
        EngineHost.Run(1f);
        float first = agent.destination.z;
        Assert.Equal(3f, Mathf.Abs(first));
        Assert.Equal(0.5f, agent.transform.position.magnitude, 1);
        EngineHost.Run(3f);
        // After three more seconds the destination is expected to be the opposite point.
        Assert.Equal(-first, agent.destination.z);
        Collider rock = Body("Hurdles");
        p = Body("Player");
        // A Hurdles collider alone leaves the walking speed at 0.5; with the player inside, speed
        // is 3 and Run is set even after the rock leaves, and the player's exit restores 0.5.
        agent.SendMessage("OnTriggerEnter", rock);
        Assert.Equal(0.5f, agent.speed);
        agent.SendMessage("OnTriggerEnter", p);
        agent.SendMessage("OnTriggerExit", rock);
        Assert.True(agent.speed == 3f && agent.GetComponent<Animator>().GetBool("Run"));
        agent.SendMessage("OnTriggerExit", p);
        Assert.Equal(0.5f, agent.speed);
    }

    [Fact]
    public void AiFollowsTargetThroughAgent()
    {
        AICharacterControl ai = null;
        EngineHost.Build(() =>
        {
            ai = new GameObject("Follower").AddComponent<AICharacterControl>();
            ai.target = new GameObject("Target").transform;
            ai.target.position = new Vector3(0f, 0f, 10f);
            // its root motion is the player's run
            ai.GetComponent<Animator>().enabled = false;
        });
        // With root motion off, the follower covers 3.5 units toward the target in one second and
        // returns to z 0 in the next after the target moves behind it; a null target then stops
        // it.
        EngineHost.Run(1f);
        Assert.Equal(3.5f, ai.transform.position.z, 3);
        ai.target.position = new Vector3(0f, 0f, -10f);
        EngineHost.Run(1f);
        Assert.Equal(0f, ai.transform.position.z, 3);
        ai.SetTarget(null);
        EngineHost.Run(1f);
        Assert.Equal(0f, ai.transform.position.z, 3);
    }

    /// <summary>
    /// Builds a MainCamera-tagged camera at x with its target at targetX, plus a CameraUI text that
    /// shows the camera's offsets.
    /// </summary>
    static Awesome2DCamera Cam(float x, float targetX)
    {
        Awesome2DCamera cam = null;
        EngineHost.Build(() =>
        {
            GameObject go = new GameObject("Main Camera", typeof(Camera));
            go.tag = "MainCamera";
            go.transform.position = new Vector3(x, 0f, 0f);
            cam = go.AddComponent<Awesome2DCamera>();
            cam.target = new GameObject("Target").transform;
            cam.target.position = new Vector3(targetX, 0f, 0f);
            new GameObject("CamText", typeof(Text)).AddComponent<CameraUI>();
        });
        return cam;
    }

    [Fact]
    public void CameraFollowsZoomsNudgesAndPitches()
    {
        Awesome2DCamera cam = Cam(0f, 0f);
        EngineHost.Step();
        // With camera and target both at the origin, one step is expected to put the camera 1.5
        // units along x.
        Near(new Vector3(1.5f, 0f, 0f), cam.transform.position);
        cam.ZoomOut();
        cam.PosPlus();
        // After ZoomOut and PosPlus the readout is expected to show 0.5 on both axes, with exactly
        // this spacing.
        Assert.Equal("X:  0.5   Z:   0.5", Object.FindObjectOfType<Text>().text);
        cam.PositionFunction(2f);
        // Passing 2 is expected to pitch the camera to 8 degrees.
        Assert.Equal(8f, cam.transform.eulerAngles.x, 3);
        Camera view = Camera.main;
        PointerHandling pointer = cam.gameObject.AddComponent<PointerHandling>();
        // changeView is expected to raise the field of view to 70 over one second and bring it
        // back to 60 over the next; PositionFunctionInOut(-10) then lowers it to 50.
        pointer.StartCoroutine(pointer.changeView());
        EngineHost.Run(1f);
        Assert.Equal(70f, view.fieldOfView, 2);
        EngineHost.Run(1f);
        Assert.Equal(60f, view.fieldOfView, 2);
        cam.PositionFunctionInOut(-10f);
        EngineHost.Run(1f);
        Assert.Equal(50f, view.fieldOfView, 2);
    }

    [Theory]
    [InlineData(500f)]
    [InlineData(-500f)]
    public void CameraXClampsAt500(float limit)
    {
        // A target at four times the limit pulls the camera beyond 500 on either side, and x is
        // expected to clamp at exactly plus or minus 500.
        Awesome2DCamera cam = Cam(limit, limit * 4f);
        EngineHost.Run(1f);
        Assert.Equal(limit, cam.transform.position.x);
    }
}
