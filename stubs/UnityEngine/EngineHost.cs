// Stand-in for the Unity engine's player loop, driven by the host: fixed steps, lifecycle messages,
// coroutines, Invoke, deferred Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float repeat;
        }

        /// <summary>
        /// Unscaled seconds that one step advances the clock.
        /// </summary>
        public static float StepSeconds = 0.02f;

        /// <summary>
        /// When true, Debug output is also written to the console.
        /// </summary>
        public static bool LogToConsole = true;

        public static readonly List<string> Logs = new List<string>();

        /// <summary>
        /// Exceptions thrown by game code; the engine logs them and goes on, as Unity does.
        /// </summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        static string persistentDataPath;

        /// <summary>
        /// Unless set, this is a fixed folder under the local application data directory, not one
        /// built from the player settings as Unity builds it; Reset leaves it unchanged.
        /// </summary>
        public static string PersistentDataPath
        {
            get
            {
                if (persistentDataPath == null)
                    persistentDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EndlessRunner");
                return persistentDataPath;
            }
            set { persistentDataPath = value; }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly Dictionary<string, KeyValuePair<int, Action>> scenes = new Dictionary<string, KeyValuePair<int, Action>>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, int> buttons = new Dictionary<string, int>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        static List<GameObject> built;
        internal static string pendingScene;
        internal static int assetDepth;
        internal static double time;
        internal static double unscaledTime;

        /// <summary>
        /// Every step advances the clocks by exactly StepSeconds, however much real time passes,
        /// unlike Unity, whose frame times follow the real clock.
        /// </summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                StepOnce();
        }

        /// <summary>
        /// Runs as many steps as fit in the given unscaled seconds.
        /// </summary>
        public static void Run(float seconds)
        {
            Step((int)Math.Round(seconds / StepSeconds));
        }

        /// <summary>
        /// Destroys every object and clears clocks, scenes, resources and logs.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                    DestroyNow(go);
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            loads.Clear();
            scenes.Clear();
            resources.Clear();
            buttons.Clear();
            pendingScene = null;
            SceneManagement.SceneManager.active = new SceneManagement.Scene("", -1);
            time = unscaledTime = 0;
            Time.timeScale = 1f;
            Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            Logs.Clear();
            Errors.Clear();
            Physics.ResetState();
        }

        /// <summary>
        /// Objects made inside are assets (prefabs): no lifecycle, not found by Find, copied by Instantiate.
        /// </summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            assetDepth++;
            try
            {
                return build();
            }
            finally
            {
                assetDepth--;
            }
        }

        /// <summary>
        /// Objects made inside get Awake and OnEnable once the action returns, as when a scene loads,
        /// so their fields can be set first.
        /// </summary>
        public static void Build(Action build)
        {
            if (built != null)
            {
                build();
                return;
            }
            List<GameObject> outer = built;
            built = new List<GameObject>();
            List<GameObject> made = built;
            try
            {
                build();
            }
            finally
            {
                built = outer;
            }
            foreach (GameObject go in made)
            {
                if (!go.destroyed && go.activeInHierarchy)
                    Activate(go);
            }
        }

        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            scenes[name] = new KeyValuePair<int, Action>(buildIndex, build);
        }

        public static void RegisterResource(string path, Object asset)
        {
            resources[path] = asset;
        }

        /// <summary>
        /// Input.GetButtonDown(name) is true during the next step.
        /// </summary>
        public static void PressButton(string name)
        {
            buttons[name] = Time.frameCount + 1;
        }

        internal static void Register(GameObject go)
        {
            if (go.isAsset)
                return;
            objects.Add(go);
            if (built != null)
                built.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed).ToList();
        }

        internal static IEnumerable<Component> SceneComponents()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.Where(c => !c.destroyed)).ToList();
        }

        static bool Live(GameObject go)
        {
            return !go.isAsset && built == null;
        }

        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && Live(c.gameObject) && c.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                Call(mb, "Awake", null, false);
                if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    Call(mb, "OnEnable", null, false);
            }
        }

        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            if (!Live(root) || root.destroyed)
            {
                change();
                return;
            }
            List<GameObject> nodes = root.transform.Subtree().ToList();
            bool[] before = nodes.Select(n => n.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < nodes.Count; i++)
            {
                bool after = nodes[i].activeInHierarchy;
                if (!before[i] && after)
                    Activate(nodes[i]);
                else if (before[i] && !after)
                    Deactivate(nodes[i]);
            }
        }

        static void Activate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed || !go.activeInHierarchy)
                    continue;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake", null, false);
                }
                if (mb.enabled && !mb.destroyed && go.activeInHierarchy)
                    Call(mb, "OnEnable", null, false);
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                foreach (Coroutine c in coroutines.Where(c => c.owner == mb))
                    c.done = true;
                if (mb.awoken && mb.enabled && !mb.destroyed)
                    Call(mb, "OnDisable", null, false);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
                return;
            // A Transform passed in matches none of the branches below and is quietly left alone,
            // whereas Unity logs an error when asked to destroy a Transform.
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && Live(go))
                {
                    foreach (GameObject node in go.transform.Subtree().ToList())
                        Deactivate(node);
                }
                foreach (GameObject node in go.transform.Subtree().ToList())
                {
                    foreach (Component c in node.components.ToList())
                    {
                        if (c is MonoBehaviour mb && mb.awoken)
                            Call(mb, "OnDestroy", null, false);
                        c.destroyed = true;
                    }
                    node.destroyed = true;
                    objects.Remove(node);
                }
                if (go.transform.m_Parent != null)
                    go.transform.m_Parent.children.Remove(go.transform);
            }
            else if (obj is Component comp && !(obj is Transform))
            {
                if (comp is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy)
                        Call(mb, "OnDisable", null, false);
                    Call(mb, "OnDestroy", null, false);
                }
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
            }
            else if (!(obj is Component))
            {
                obj.destroyed = true;
            }
        }

        /// <summary>
        /// Calls a method by name on a behaviour, private ones too; a missing method is skipped.
        /// Exceptions are logged and recorded, and the engine goes on.
        /// </summary>
        internal static object Call(MonoBehaviour mb, string name, object arg, bool withArg)
        {
            MethodInfo method = Lookup(mb.GetType(), name, withArg);
            if (method == null)
                return null;
            try
            {
                object[] args = method.GetParameters().Length == 0 ? null : new[] { arg };
                return method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo Lookup(Type type, string name, bool withArg)
        {
            var key = new KeyValuePair<Type, string>(type, name + (withArg ? "/1" : "/0"));
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                MethodInfo[] candidates = t.GetMethods(flags).Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                // When no method has the wanted parameter count, one with the other count is
                // taken, so a one-parameter Update or Awake is still called, with null. Unity
                // instead reports a script error for such a signature.
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? candidates.FirstOrDefault();
            }
            methods[key] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            if (c.done || c.owner.destroyed)
            {
                c.done = true;
                return;
            }
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            object wait = c.routine.Current;
            c.waitFor = null;
            c.endOfFrame = false;
            c.resumeFrame = Time.frameCount + 1;
            c.resumeTime = 0;
            if (wait is WaitForSeconds seconds)
                c.resumeTime = time + seconds.seconds;
            else if (wait is WaitForEndOfFrame)
                c.endOfFrame = true;
            else if (wait is IEnumerator nested)
                c.waitFor = StartCoroutine(c.owner, nested);
            else if (wait is Coroutine || wait is AsyncOperation)
                c.waitFor = wait;
        }

        static bool Ready(Coroutine c)
        {
            if (c.waitFor is Coroutine other)
                return other.done;
            if (c.waitFor is AsyncOperation op)
                return op.isDone;
            if (c.resumeTime > 0)
                return time + 1e-6 >= c.resumeTime;
            return Time.frameCount >= c.resumeFrame;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && c.endOfFrame == endOfFrame && (endOfFrame || Ready(c)))
                    Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke inv in invokes.ToList())
            {
                if (!invokes.Contains(inv))
                    continue;
                if (inv.target.destroyed)
                {
                    invokes.Remove(inv);
                    continue;
                }
                if (time + 1e-6 < inv.due)
                    continue;
                if (inv.repeat > 0)
                    inv.due += inv.repeat;
                else
                    invokes.Remove(inv);
                Call(inv.target, inv.method, null, false);
            }
        }

        static List<T> Running<T>() where T : Behaviour
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(b => !b.destroyed && b.enabled).ToList();
        }

        static void Each(string message, Func<MonoBehaviour, bool> filter)
        {
            foreach (MonoBehaviour mb in Running<MonoBehaviour>())
            {
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && filter(mb))
                    Call(mb, message, null, false);
            }
        }

        static void StepOnce()
        {
            LoadPendingScene();
            Time.frameCount++;
            Time.unscaledDeltaTime = StepSeconds;
            Time.deltaTime = StepSeconds * Time.timeScale;
            time += Time.deltaTime;
            unscaledTime += StepSeconds;

            foreach (MonoBehaviour mb in Running<MonoBehaviour>())
            {
                if (!mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start", null, false);
                }
            }
            // FixedUpdate runs exactly once per step, just before Update, with the scaled step as
            // deltaTime. In Unity it runs on its own fixed timestep, zero or more times per frame.
            if (Time.timeScale > 0f)
                Each("FixedUpdate", mb => mb.started);
            Each("OnAnimatorMove", mb => mb.started && mb.GetComponent<Animator>() is Animator a && a.enabled);
            Each("Update", mb => mb.started);
            foreach (Behaviour b in Running<Behaviour>())
            {
                if (!(b is MonoBehaviour) && !b.destroyed && b.enabled)
                    b.EngineUpdate();
            }
            RunCoroutines(false);
            RunInvokes();
            Each("LateUpdate", mb => mb.started);
            RunCoroutines(true);

            foreach (KeyValuePair<Object, double> d in destroys.ToList())
            {
                if (time + 1e-6 >= d.Value)
                {
                    destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            foreach (AsyncOperation op in loads.ToList())
            {
                op.progress = 0.9f;
                if (op.allowSceneActivation && op.startFrame < Time.frameCount && pendingScene == null)
                {
                    loads.Remove(op);
                    pendingScene = op.sceneName;
                    LoadPendingScene();
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            LoadPendingScene();
        }

        static void LoadPendingScene()
        {
            if (pendingScene == null)
                return;
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
            {
                GameObject root = go.transform.root.gameObject;
                if (!root.dontDestroyOnLoad && (root.hideFlags & HideFlags.DontSave) != HideFlags.DontSave)
                    DestroyNow(root);
            }
            KeyValuePair<int, Action> scene;
            // A name that was never registered still destroys the current scene objects and opens
            // an empty scene with build index -1. Unity instead logs an error and loads nothing.
            bool known = scenes.TryGetValue(name, out scene);
            SceneManagement.SceneManager.active = new SceneManagement.Scene(name, known ? scene.Key : -1);
            Debug.Log("Scene opened: " + name);
            if (known && scene.Value != null)
                Build(scene.Value);
        }

        internal static string SceneName(int buildIndex)
        {
            foreach (KeyValuePair<string, KeyValuePair<int, Action>> s in scenes)
            {
                if (s.Value.Key == buildIndex)
                    return s.Key;
            }
            return "Scene" + buildIndex;
        }
    }
}
