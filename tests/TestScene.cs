using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is one process-wide world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty world with fresh saved settings, the way the game starts.
/// </summary>
public abstract class TestScene : IDisposable
{
    protected TestScene()
    {
        EngineHost.Reset();
        EngineHost.LogToConsole = false;
        EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "runner-tests", Guid.NewGuid().ToString("N"));
        UserPrefs.Load();
        Constants.selectedLevel = 1;
        Constants.isLevelComplete = false;
        Variables.CanUseControls = Variables.CanUseSlide = Variables.CanUseJump = Variables.canPlayerMove = true;
        Variables.isLevelComplete = false;
        Variables.healthDecreaseValOnAttack = 1;
        Variables.CurrentHealthHearts = 4;
        typeof(PlayerCollisionManager).GetField("onDeathTrigger", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Services.AnalyticsService.Clear();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(EngineHost.PersistentDataPath))
            Directory.Delete(EngineHost.PersistentDataPath, true);
    }

    /// <summary>
    /// The game-play scene of example/ for the selected level, opened and started.
    /// </summary>
    protected static void PlayLevel(int level)
    {
        Constants.selectedLevel = level;
        GameScenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(GameScenes.GamePlayScene);
        EngineHost.Step();
    }

    protected static GameObject Player
    {
        get { return GameObject.FindWithTag("Player"); }
    }

    protected static GameObject Named(string name)
    {
        return Object.FindObjectsOfType<Transform>().First(t => t.name == name).gameObject;
    }

    /// <summary>
    /// Sets a field the scene would set in the inspector, private ones too.
    /// </summary>
    protected static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null)
            {
                f.SetValue(target, value);
                return;
            }
        }
        throw new ArgumentException(field);
    }

    protected static T Get<T>(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null)
                return (T)f.GetValue(target);
        }
        throw new ArgumentException(field);
    }
}
