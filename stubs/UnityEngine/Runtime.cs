// Stand-in for the Unity engine's runtime services: Time, coroutine yields, Debug, Application, Input,
// Resources, PlayerPrefs, Handheld (movie player), ScriptableObject and the script attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        public static float time
        {
            get { return (float)EngineHost.time; }
        }

        public static float unscaledTime
        {
            get { return (float)EngineHost.unscaledTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)EngineHost.unscaledTime; }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal bool done;
        internal object waitFor;
        internal bool endOfFrame;
        internal int resumeFrame;
        internal double resumeTime;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal int startFrame;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(Convert.ToString(message, CultureInfo.InvariantCulture));
        }

        public static void LogWarning(object message)
        {
            Write("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Write("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            EngineHost.Errors.Add(exception);
            Write("Exception: " + exception);
        }

        /// <summary>
        /// Unlike Unity, which shows the line in the Scene view, this stub draws nothing.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        static void Write(string line)
        {
            EngineHost.Logs.Add(line);
            if (EngineHost.LogToConsole)
                Console.WriteLine(line);
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get { return EngineHost.PersistentDataPath; }
        }

        public static bool isPlaying
        {
            // This stub always gives true, while Unity gives false in edit mode.
            get { return true; }
        }
    }

    public static class Input
    {
        public static bool GetButtonDown(string buttonName)
        {
            int frame;
            // A name that is not defined gives false here, unlike Unity, which throws for a button
            // missing from the input settings.
            return EngineHost.buttons.TryGetValue(buttonName, out frame) && frame == Time.frameCount;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>
        /// Returns what the host registered for the path, else a blank placeholder of the asked type
        /// named after the path (missing art).
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            // A host entry registered as a path's tail ("Dragon/DragonFire") serves the full path too.
            foreach (KeyValuePair<string, Object> entry in EngineHost.resources)
            {
                if ((path == entry.Key || path.EndsWith("/" + entry.Key)) && systemTypeInstance.IsInstanceOfType(entry.Value))
                    return entry.Value;
            }
            // When nothing is registered, this stub returns a cached placeholder and never null,
            // unlike Unity, which returns null for a missing resource.
            Object asset;
            string key = systemTypeInstance.FullName + ":" + path;
            if (placeholders.TryGetValue(key, out asset) && asset)
                return asset;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject))
                asset = EngineHost.Prefab(() => new GameObject(name));
            else if (typeof(Component).IsAssignableFrom(systemTypeInstance))
                asset = EngineHost.Prefab(() => new GameObject(name)).AddComponent(systemTypeInstance);
            else
                asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
            asset.name = name;
            placeholders[key] = asset;
            return asset;
        }
    }

    /// <summary>
    /// Keeps its values in a file under Application.persistentDataPath, so they outlive a run.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, string>();
                    if (File.Exists(loadedFrom))
                    {
                        foreach (string line in File.ReadAllLines(loadedFrom))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                                values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v;
            return Values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public enum FullScreenMovieControlMode
    {
        Full,
        Minimal,
        CancelOnInput,
        Hidden
    }

    public enum FullScreenMovieScalingMode
    {
        None,
        AspectFit,
        AspectFill,
        Fill
    }

    /// <summary>
    /// Stands in for the device's movie player: it says which movie it was asked to play.
    /// </summary>
    public static class Handheld
    {
        public static string lastMovie { get; private set; }

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            lastMovie = path;
            Debug.Log("Playing movie: " + path);
            return true;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Unlike Unity, which also calls the new instance's Awake and OnEnable, this stub only
            // runs the constructor.
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type requiredType;

        public RequireComponent(Type requiredComponent)
        {
            requiredType = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    /// <summary>
    /// Loads the scenes that the host registered with EngineHost.RegisterScene; an unregistered scene
    /// loads empty.
    /// </summary>
    public static class SceneManager
    {
        internal static Scene active = new Scene("", -1);

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            EngineHost.pendingScene = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(EngineHost.SceneName(sceneBuildIndex));
        }

        /// <summary>
        /// Finishes on a later frame and opens the scene once allowSceneActivation is true.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { sceneName = sceneName, startFrame = Time.frameCount };
            EngineHost.loads.Add(op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(EngineHost.SceneName(sceneBuildIndex));
        }
    }
}
