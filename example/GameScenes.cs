/*
 * Builds the game's two scenes in code and registers them with EngineHost under their build
 * indices, along with a LevelComplete resource. BuildGamePlay creates the camera, the player with
 * its effects, triggers and ragdoll, and a HUD with countdown counters, hearts, points and three
 * touch buttons. It also creates a tutorial under the menu bar and a LevelManager that receives 25
 * level definitions plus the patch and hurdle prefabs. The parts are tied together through
 * component fields and the References object, so pieces made later, such as the tutorial, reuse
 * buttons made earlier. Object names and tags are the hooks the rest of the run relies on: Program
 * finds Ground_env, RevivePosition, LoadPatches and LevelEnd by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The host's part of the scenes: the loading screen and the game-play scene, built in code the way
/// the scenes hold them, with plain patch and hurdle prefabs and the level codes LevelManager plays.
/// </summary>
public static class GameScenes
{
    /// <summary>
    /// Program steps the engine until the active scene carries this name, so it must match the name
    /// registered for BuildGamePlay.
    /// </summary>
    public const string GamePlayScene = "GamePlay";

    /// <summary>
    /// One level definition a level: patch codes (':' separates endless batches) and one hurdle code
    /// for each enemy anchor. Every patch here has one anchor.
    /// </summary>
    public const string LevelPatches = "S1B1H1,L2B2H2,G1,L1B1H1,E1B1H1";
    /// <summary>
    /// Comma-separated hurdle codes, one per enemy anchor. In the endless strings each ':' batch
    /// lines up with the batch at the same place in EndlessPatches: 3 patches with 3 hurdles, then
    /// 4 with 3, then 2 with 2. In both the level and the endless strings, the patches outnumber
    /// the hurdles by exactly the number of G1 codes.
    /// </summary>
    public const string LevelHurdles = "s,e,h,s";
    public const string EndlessPatches = "S1B1H1,L2B2H2,L1B1H1:L1B1H1,G1,L2B2H2,L1B1H1:L2B2H2,E1B1H1";
    public const string EndlessHurdles = "s,e,h:s,h,s:e,s";

    public static void Register()
    {
        // The second argument is the build index: 3 for the loading screen, 2 for game play.
        // Program opens the level with GameManager.LoadLoadingScreen(2) and then waits for
        // GamePlay to become active.
        EngineHost.RegisterScene(GameManager.LoadingSceneName, 3, BuildLoadingScreen);
        EngineHost.RegisterScene(GamePlayScene, 2, BuildGamePlay);
        // The prefab holds only a StarsManager. Once instantiated it is named
        // LevelComplete(Clone), which is the name Program looks up after the level ends before
        // sending it ShowStars.
        EngineHost.RegisterResource("uGUIMenus/LevelComplete", EngineHost.Prefab(() => new GameObject("LevelComplete").AddComponent<StarsManager>().gameObject));
    }

    public static void BuildLoadingScreen()
    {
        new GameObject("Loading").AddComponent<LoadingController>();
        // RectTransform is passed to the constructor so the spinner has one from the start rather
        // than a plain Transform.
        new GameObject("Spinner", typeof(RectTransform)).AddComponent<SpinnerController>();
    }

    /// <summary>
    /// Parenting with worldPositionStays false leaves the child at local zero, so callers only need
    /// to set localPosition. Passing active false gives a child that stays hidden until game code
    /// turns it on; the effects, counters and tutorial texts below rely on this.
    /// </summary>
    public static GameObject Child(GameObject parent, string name, string tag = "Untagged", bool active = true)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Every trigger gets a BoxCollider with isTrigger set. Program's Deliver hands over the
    /// Collider of the object it names, so each object it delivers needs a collider like this one.
    /// </summary>
    static GameObject Trigger(GameObject parent, string name, string tag, Vector3 local)
    {
        GameObject go = Child(parent, name, tag);
        go.transform.localPosition = local;
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    /// <summary>
    /// A patch named after its code: ground, one enemy anchor, a shield, the two death triggers, a
    /// revive point, and the start, end or endless-load markers its code asks for.
    /// </summary>
    public static GameObject Patch(string code)
    {
        // Positions along z within one patch are: ground 0, start 5, revive 10, shield 20, enemy
        // anchor 40, load trigger 60, level end 80, and death triggers at 0 and 90, both 2 below.
        // Code letters choose the extras: S1B1H1 gets a StartPosition, E1B1H1 gets LevelEnd,
        // L1B1H1 gets LoadPatches, and L2B2H2 gets none. S is tested with Contains, so an S
        // anywhere in a code adds a start position.
        return EngineHost.Prefab(() =>
        {
            GameObject patch = new GameObject(code);
            Trigger(patch, "Ground_env", "Untagged", Vector3.zero);
            // Program counts patches as root objects that have an Enemies child, so every patch
            // must keep this child.
            Child(Child(patch, "Enemies"), "Anchor").transform.localPosition = new Vector3(0f, 0f, 40f);
            Trigger(Child(patch, "PowerUp"), "Shield", "Shield", new Vector3(0f, 1f, 20f)).SetActive(false);
            Trigger(patch, "PlayerDeathTriggerLeft", "PlayerDeathTrigger", new Vector3(0f, -2f, 0f));
            Trigger(patch, "PlayerDeathTriggerRight", "PlayerDeathTrigger", new Vector3(0f, -2f, 90f));
            Trigger(patch, "RevivePosition", "RevivePosition", new Vector3(0f, 1f, 10f));
            if (code.Contains("S"))
                Child(patch, "StartPosition").transform.localPosition = new Vector3(0f, 1f, 5f);
            if (code.StartsWith("E"))
                Trigger(patch, "LevelEnd", "LevelEndTrigger", new Vector3(0f, 1f, 80f));
            if (code.StartsWith("L1"))
                Trigger(patch, "LoadPatches", "LoadPatchesTrigger", new Vector3(0f, 1f, 60f));
            return patch;
        });
    }

    /// <summary>
    /// The root's trigger collider is added before parts runs, so the callback can build on it. The
    /// callback's return value is ignored; the root is what the factory returns.
    /// </summary>
    static GameObject Hurdle(string name, Func<GameObject, GameObject> parts)
    {
        return EngineHost.Prefab(() =>
        {
            GameObject hurdle = new GameObject(name);
            hurdle.AddComponent<BoxCollider>().isTrigger = true;
            parts(hurdle);
            return hurdle;
        });
    }

    public static LevelManager.AllLevels[] Levels()
    {
        // The 25 entries match UserPrefs.LevelCount. Index 24 is the endless level and takes the
        // ':'-batched strings, while levels 0 to 23 all share the same single-batch strings; each
        // level gets one shield.
        var levels = new LevelManager.AllLevels[25];
        for (int i = 0; i < levels.Length; i++)
        {
            bool endless = i == 24;
            levels[i] = new LevelManager.AllLevels
            {
                LevelsNumber = i,
                LevelPatchesType = endless ? EndlessPatches : LevelPatches,
                LevelHurdlesType = endless ? EndlessHurdles : LevelHurdles,
                shieldCount = 1
            };
        }
        return levels;
    }

    /// <summary>
    /// The game-play scene (build index 2).
    /// </summary>
    public static void BuildGamePlay()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(15f, 2f, -8f);
        camera.AddComponent<Camera>();
        // The follow camera gets its height and distance here. Its target is set only once the
        // player's CameraPoint child exists.
        Awesome2DCamera follow = camera.AddComponent<Awesome2DCamera>();
        follow.height = 2f;
        follow.distance = -6f;
        camera.AddComponent<MotionBlur>().enabled = false;
        camera.AddComponent<CameraWobbleEffect>().enabled = false;

        GameObject player = new GameObject("Player");
        player.tag = "Player";
        player.AddComponent<Animator>();
        player.AddComponent<CapsuleCollider>().height = 1.6f;
        // A 1.6-high capsule centred at 0.8 spans 0 to 1.6, so its bottom sits at the player's
        // origin.
        player.GetComponent<CapsuleCollider>().center = new Vector3(0f, 0.8f, 0f);
        ThirdPersonUserControl control = player.AddComponent<ThirdPersonUserControl>();
        PlayerCollisionManager collision = player.AddComponent<PlayerCollisionManager>();
        PlayerEffects effects = player.AddComponent<PlayerEffects>();
        effects.speedUpEffect1 = Child(player, "SpeedUpEffect1", "Untagged", false);
        effects.speedUpEffect2 = Child(player, "SpeedUpEffect2", "Untagged", false);
        follow.target = Child(player, "CameraPoint").transform;
        // Placed at the player's feet. Program delivers Ground_env to this object to land a jump.
        Trigger(player, "GroundDetection", "Untagged", Vector3.zero).AddComponent<GroundDetection>();
        // Three units ahead on z. In the endless run, Program delivers a hurdle's OnTriggerExit
        // here to count a passed hurdle.
        Trigger(player, "ScoreTrigger", "Untagged", new Vector3(0f, 0f, 3f)).AddComponent<EndlessScoreIncrement>();

        // The factory is used three times: for the collision manager's ragdoll prefab, for the
        // live ragdoll kept hidden under the player, and for each enemy's ragdoll prefab. Each use
        // gets its own hierarchy with CameraPos and a Hips Rigidbody.
        Func<GameObject> ragdoll = () =>
        {
            GameObject body = new GameObject("PlayerRagdoll");
            Child(body, "CameraPos");
            Child(body, "Hips").AddComponent<Rigidbody>();
            return body;
        };
        collision.playerRagdollPrefab = EngineHost.Prefab(ragdoll);
        // This live ragdoll is built directly rather than instantiated, then parented at zero
        // local offset and hidden.
        collision.playerRagdoll = ragdoll();
        collision.playerRagdoll.transform.SetParent(player.transform, false);
        collision.playerRagdoll.SetActive(false);
        collision.playerTrailEffect = Child(player, "TrailEffect", "Untagged", false);
        collision.playerAttackEffect = Child(player, "AttackEffect", "Untagged", false);
        collision.LevelEndEffect = Child(player, "LevelEndEffect", "Untagged", false);
        Child(collision.LevelEndEffect, "CameraEndPose").transform.localPosition = new Vector3(0f, 3f, -5f);
        // Unlike the other effects, the dust effect stays active and carries a ParticleSystem.
        collision.PlayerDustEffect = Child(player, "DustEffect");
        collision.PlayerDustEffect.AddComponent<ParticleSystem>();

        GameObject hud = new GameObject("HUD", typeof(RectTransform));
        Hud counter = hud.AddComponent<Hud>();
        // Built hidden in reverse order: index 0 is named Counter3 and index 2 is Counter1.
        // Program's Countdown prints whichever counter is active at each step.
        counter.Counter = new GameObject[3];
        for (int i = 0; i < 3; i++)
            counter.Counter[i] = Child(hud, "Counter" + (3 - i), "Untagged", false);
        collision.HealthParent = Child(hud, "Hearts");
        for (int i = 0; i < 4; i++)
            Child(Child(collision.HealthParent, "Heart" + i), "Icon");
        collision.pointsContainer = Child(hud, "Points");
        collision.playerPointsText = collision.pointsContainer.AddComponent<Text>();

        // References gathers the parts that Program and other scripts reach through
        // SingletonForScripts<References>.Instance, such as the buttons and pointCounter.
        References refs = new GameObject("References").AddComponent<References>();
        refs.player = player;
        refs.collisionManager = collision;
        refs.cameraFollow = follow;
        refs.hud = hud;
        refs.pointCounter = Child(hud, "PointCounter", "Untagged", false);
        refs.pointCounter.AddComponent<Text>();
        refs.jumpButton = Button(hud, "JumpButton", "Jump", new Vector2(900f, 100f));
        refs.speedUpButton = Button(hud, "SpeedUpButton", "SpeedUp", new Vector2(600f, 100f));
        GameObject skid = Button(hud, "SkidButton", "Slide", new Vector2(100f, 100f));
        // The casts hold because Button always builds a RectTransform. The skid button is kept
        // only in this array, and the speed-up button is left out of it.
        refs.ControlButtons = new[] { (RectTransform)refs.jumpButton.transform, (RectTransform)skid.transform };

        GameObject menuBar = new GameObject("MenuBar");
        menuBar.tag = "MenuBar";
        // The tutorial sits under the MenuBar-tagged object and shares the jump and speed-up
        // buttons with References. Its texts and popup start hidden, and the player's input
        // control is pointed at the tutorial's object.
        TutorialController tutorial = Child(menuBar, "Tutorial").AddComponent<TutorialController>();
        tutorial.jumpButton = refs.jumpButton;
        tutorial.speedUpButton = refs.speedUpButton;
        tutorial.jumpTutorialText = Child(tutorial.gameObject, "JumpText", "Untagged", false);
        tutorial.speedUpText = Child(tutorial.gameObject, "SpeedUpText", "Untagged", false);
        tutorial.longJumpText = Child(tutorial.gameObject, "LongJumpText", "Untagged", false);
        tutorial.doubleJumpText = Child(tutorial.gameObject, "DoubleJumpText", "Untagged", false);
        tutorial.SkidText = Child(tutorial.gameObject, "SkidText", "Untagged", false);
        tutorial.popup = Child(tutorial.gameObject, "Popup", "Untagged", false);
        control.TutorialManager = tutorial.gameObject;

        GameObject manager = new GameObject("LevelManager");
        manager.tag = "LevelManager";
        LevelManager levels = manager.AddComponent<LevelManager>();
        levels.CompleteAllLevels = Levels();
        levels.Patches = new[] { Patch("S1B1H1"), Patch("L2B2H2"), Patch("L1B1H1"), Patch("E1B1H1") };
        // The only static hurdle is a Rock whose root trigger is tagged Hurdles.
        levels.staticHurdles = new[] { Hurdle("Rock", h => { h.tag = "Hurdles"; return h; }) };
        levels.HumanEnemies = new[] { Hurdle("Enemy", h =>
        {
            h.AddComponent<Animator>();
            NpcAttacker npc = h.AddComponent<NpcAttacker>();
            // Each enemy gets its own ragdoll prefab and attack effect, plus a detection trigger
            // 10 ahead on z.
            npc.Ragdoll = EngineHost.Prefab(ragdoll);
            npc.AttackEffect = EngineHost.Prefab(() => new GameObject("AttackEffect"));
            Trigger(h, "Detection", "NPCPlayerDetectionTrigger", new Vector3(0f, 0f, 10f));
            return h;
        }) };
        // On the cow, the Hurdles-tagged trigger is the child named cow, which MovingHurdle moves
        // at speed 2. The root's trigger stays Untagged, and the child's Animator starts disabled.
        levels.movingHurdles = new[] { Hurdle("AnimalsCow", h =>
        {
            MovingHurdle moving = h.AddComponent<MovingHurdle>();
            moving.moveSpeed = 2f;
            moving.targetGameObject = Child(h, "cow", "Hurdles");
            moving.targetGameObject.AddComponent<Animator>().enabled = false;
            moving.targetGameObject.AddComponent<BoxCollider>().isTrigger = true;
            return h;
        }) };
    }

    /// <summary>
    /// A control button as the scene wires it: PointerHandling's onClick and onLongPress press the
    /// ButtonHandler's virtual button.
    /// </summary>
    static GameObject Button(GameObject parent, string name, string virtualButton, Vector2 screen)
    {
        // The button is a 200 by 200 RectTransform placed at the given screen point. Program's Tap
        // uses the button's position as the pointer position.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(200f, 200f);
        go.transform.position = screen;
        ButtonHandler handler = go.AddComponent<ButtonHandler>();
        handler.Name = virtualButton;
        PointerHandling pointer = go.AddComponent<PointerHandling>();
        // A click and a long press both call SetDownState on the handler, whose Name holds the
        // virtual button name, such as Jump.
        pointer.onClick.AddListener(handler.SetDownState);
        pointer.onLongPress.AddListener(handler.SetDownState);
        return go;
    }
}
