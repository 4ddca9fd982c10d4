/*
 * Input and physics are imitated by small helpers. Tap calls PointerHandling's down and up
 * handlers with a step between them, and Deliver sends trigger messages through SendMessage and
 * then steps once. Countdown steps until controls unlock, and Find and Patches search the scene's
 * transforms. Each phase prints its outcome, and level 24 takes the endless branch and returns
 * before the level-end and save checks.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part: registers the scenes, opens the level through the loading screen as the game
/// does, then plays a scripted run, delivering taps, triggers and animation events as the engine
/// would, and prints what the game did.
/// Usage: dotnet run --project example [-- level]   (level 0-24, default 1; 24 is endless)
/// </summary>
public static class Program
{
    /// <summary>
    /// Found by tag once, while the player is still active. Later steps keep this reference because
    /// FindWithTag skips inactive objects, and the run checks the player's active state after a
    /// hurdle hit.
    /// </summary>
    static GameObject player;

    public static int Main(string[] args)
    {
        EngineHost.LogToConsole = false;
        // A non-numeric argument makes int.Parse throw. The value later indexes
        // UserPrefs.LevelsStars, which has 25 entries, so only 0 to 24 reach the end of the run.
        int level = args.Length > 0 ? int.Parse(args[0]) : 1;
        Constants.selectedLevel = level;
        // This first use of UserPrefs runs its static constructor, which loads the stored values.
        Console.WriteLine("Unlocked level at start: " + UserPrefs.currentLevel);

        GameScenes.Register();
        SingeltonBase<GameManager>.Instance.LoadLoadingScreen(2);
        EngineHost.Step();
        Console.WriteLine("Scene opened: " + SceneManager.GetActiveScene().name);
        // Loops with no step limit until the loading screen has switched to GamePlay.
        while (SceneManager.GetActiveScene().name != GameScenes.GamePlayScene)
            EngineHost.Step();
        Console.WriteLine("Scene opened: " + SceneManager.GetActiveScene().name + ", level " + level);
        EngineHost.Step();
        player = GameObject.FindWithTag("Player");
        // Roots ending in (Clone) are the instantiated patches and hurdles.
        foreach (Transform t in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.name.EndsWith("(Clone)")))
            Console.WriteLine("Built " + t.name + " at " + t.position);
        Console.WriteLine("Player put at " + player.transform.position);

        Countdown();
        Tap(SingletonForScripts<References>.Instance.jumpButton);
        EngineHost.Step(2);
        Console.WriteLine("Jump velocity: " + player.GetComponent<Rigidbody>().velocity);
        // Ground contact is delivered after the jump so the player lands again.
        Deliver("GroundDetection", "OnTriggerEnter", Find("Ground_env"));

        Deliver("Player", "OnTriggerEnter", Find("RevivePosition"));
        Console.WriteLine("Revive position set: " + Find("RevivePosition").transform.position);
        Deliver("Player", "OnTriggerEnter", Object.FindObjectsOfType<Collider>().First(c => c.CompareTag("Hurdles")));
        Console.WriteLine("Hurdle hit: player active " + player.activeSelf + ", hearts " + Variables.CurrentHealthHearts);
        EngineHost.Run(2.1f);
        Console.WriteLine("Revived at " + player.transform.position + ", player active " + player.activeSelf);
        Countdown();
        Tap(SingletonForScripts<References>.Instance.speedUpButton);
        EngineHost.Step(2);
        Console.WriteLine("Speed-up: velocity " + player.GetComponent<Rigidbody>().velocity + ", ShieldOn " + player.GetComponent<Animator>().GetInteger("ShieldOn"));
        EngineHost.Run(0.5f);
        Console.WriteLine("Speed-up reset: velocity " + player.GetComponent<Rigidbody>().velocity + ", ShieldOn " + player.GetComponent<Animator>().GetInteger("ShieldOn"));

        if (level == 24)
        {
            EngineHost.Run(1f);
            Console.WriteLine("Endless points: " + player.GetComponent<PlayerCollisionManager>().playerPointsText.text);
            Deliver("ScoreTrigger", "OnTriggerExit", Object.FindObjectsOfType<Collider>().First(c => c.CompareTag("Hurdles")));
            Console.WriteLine("Hurdle passed: " + SingletonForScripts<References>.Instance.pointCounter.GetComponent<Text>().text);
            // The patch count is taken before and after the LoadPatches trigger, with one step in
            // between for the new batch to be built.
            int before = Patches();
            Deliver("Player", "OnTriggerEnter", Find("LoadPatches"));
            EngineHost.Step();
            Console.WriteLine("Next batch loaded: patches " + before + " -> " + Patches());
            foreach (Transform t in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.name.EndsWith("(Clone)")))
                Console.WriteLine("Now built " + t.name + " at " + t.position);
            EngineHost.Run(0.5f);
            Console.WriteLine("Endless points: " + player.GetComponent<PlayerCollisionManager>().playerPointsText.text);
            return 0;
        }

        Deliver("Player", "OnTriggerEnter", Find("LevelEnd"));
        EngineHost.Run(7f);
        GameObject menu = GameObject.Find("LevelComplete(Clone)");
        Console.WriteLine("Level complete: " + Constants.isLevelComplete + ", menu shown: " + (menu != null));
        if (menu != null)
            menu.SendMessage("ShowStars");
        // Load rereads PlayerPrefs, so the printed level and stars are what Save wrote rather than
        // only the in-memory values.
        UserPrefs.Load();
        Console.WriteLine("Unlocked level after save: " + UserPrefs.currentLevel + ", stars for level " + level + ": " + UserPrefs.LevelsStars[level]);
        return 0;
    }

    static GameObject Find(string name)
    {
        // First throws InvalidOperationException if no object has that name.
        return Object.FindObjectsOfType<Transform>().First(t => t.name == name).gameObject;
    }

    static int Patches()
    {
        return Object.FindObjectsOfType<Transform>().Count(t => t.parent == null && t.Find("Enemies") != null);
    }

    /// <summary>
    /// Delivers a trigger as the physics engine would: a message to the components of the object.
    /// </summary>
    static void Deliver(string target, string message, Component other)
    {
        Console.WriteLine(message + ": " + target + " <- " + other.name);
        GameObject receiver = target == "Player" ? player : Find(target);
        receiver.SendMessage(message, other);
        EngineHost.Step();
    }

    static void Deliver(string target, string message, GameObject other)
    {
        Deliver(target, message, other.GetComponent<Collider>());
    }

    static void Countdown()
    {
        Hud hud = Object.FindObjectOfType<Hud>();
        GameObject shown = null;
        // Gives up after 250 steps. Each counter is printed once, when it replaces the previous
        // one.
        for (int i = 0; i < 250 && !Variables.CanUseControls; i++)
        {
            EngineHost.Step();
            GameObject counter = hud.Counter.FirstOrDefault(c => c.activeSelf);
            if (counter != null && counter != shown)
                Console.WriteLine("Countdown: " + counter.name + " shown at " + Time.time.ToString("0.00") + " s");
            shown = counter;
        }
        Console.WriteLine("Countdown over: controls " + Variables.CanUseControls + ", player can move " + Variables.canPlayerMove);
    }

    /// <summary>
    /// A tap on a touch button: pointer down and up over its rect, as the event system calls them.
    /// </summary>
    static void Tap(GameObject button)
    {
        var data = new PointerEventData { position = button.transform.position };
        Console.WriteLine("Tap: " + button.name);
        button.GetComponent<PointerHandling>().OnPointerDown(data);
        EngineHost.Step();
        button.GetComponent<PointerHandling>().OnPointerUp(data);
    }
}
