// Stand-in for the Unity engine's player loop: life-cycle messages, coroutines, simulated time,
// scenes by name (a table the start fills) and Resources (text assets from Resources/, blank
// placeholders for missing art). Engine.Step is the one way the start and the tests run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Simulated length of one frame, in seconds.</summary>
        public const float FrameLength = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static Scene currentScene;
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<(Object target, float time)> timedDestroy = new List<(Object, float)>();
        static readonly List<Coroutine> endOfFrame = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>Every exception a script threw, logged as the engine does; the frames go on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Starts a new world: the old one's objects are destroyed (OnDestroy, as on quitting), no scenes, time at zero.</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            endOfFrame.Clear();
            touching.Clear();
            Errors.Clear();
            SceneManager.Reset();
            Resources.Reset();
            Time.time = 0f;
            Time.frameCount = 0;
            currentScene = SceneManager.CreateScene("Common");
        }

        /// <summary>Runs one frame: Start, Update, coroutines, end of frame.</summary>
        public static void Step()
        {
            Networking.UnityWebRequest.AwaitReplies(FrameLength);
            Time.frameCount++;
            Time.time += FrameLength;
            foreach (var b in behaviours.ToList()) {
                if (!Live(b)) continue;
                if (!b.started) {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            SendTriggers();
            foreach (var b in behaviours.ToList()) {
                if (Live(b) && b.started) Call(b, "Update");
            }
            foreach (var b in behaviours.ToList()) {
                if (!Live(b)) continue;
                foreach (var co in b.coroutines.ToList()) {
                    if (!endOfFrame.Contains(co)) Resume(co);
                }
            }
            foreach (var co in endOfFrame.ToList()) {
                endOfFrame.Remove(co);
                co.waitingOn = null;
                Resume(co);
            }
            foreach (var (target, time) in timedDestroy.ToList()) {
                if (time <= Time.time) {
                    timedDestroy.Remove((target, time));
                    pendingDestroy.Add(target);
                }
            }
            foreach (var o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            SceneManager.FinishSceneChanges();
            foreach (var b in behaviours.ToList()) b.coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Plain 2D physics: when two boxes of active objects start overlapping, OnTriggerEnter2D
        /// goes to the scripts on both objects.</summary>
        static void SendTriggers()
        {
            var boxes = objects.Where(go => !go.destroyed && go.activeInHierarchy).Select(go => go.GetComponent<BoxCollider2D>()).Where(b => b != null && b.enabled).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++) {
                for (int j = i + 1; j < boxes.Count; j++) {
                    // Any two enabled boxes that overlap count here, with no isTrigger flag and no
                    // Rigidbody2D needed, unlike Unity, which sends OnTriggerEnter2D only when one
                    // collider is a trigger and one of the two objects has a Rigidbody2D.
                    if (Physics2D.Overlap(boxes[i], boxes[j])) now.Add((boxes[i], boxes[j]));
                }
            }
            foreach (var (a, b) in now.Where(pair => !touching.Contains(pair)).ToList()) {
                foreach (var mb in a.gameObject.components.OfType<MonoBehaviour>().ToList()) if (!mb.destroyed) Call(mb, "OnTriggerEnter2D", b);
                foreach (var mb in b.gameObject.components.OfType<MonoBehaviour>().ToList()) if (!mb.destroyed) Call(mb, "OnTriggerEnter2D", a);
            }
            touching = now;
        }

        /// <summary>Runs frames until the condition holds or the frame budget is spent.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 6000)
        {
            for (int i = 0; i < maxFrames; i++) {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameLength);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>The scripts that are enabled on active objects, oldest first.</summary>
        public static List<MonoBehaviour> LiveBehaviours() { return behaviours.Where(Live).ToList(); }

        static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && !b.gameObject.isAsset && b.gameObject.activeInHierarchy;
        }

        internal static void Register(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy && !mb.gameObject.isAsset) {
                mb.awoken = true;
                // Only Awake is sent here and in AwakeTree; this stub never sends OnEnable, unlike
                // Unity, which calls it right after Awake on an active, enabled script.
                Call(mb, "Awake");
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>()) {
                if (!mb.awoken && mb.gameObject.activeInHierarchy) {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
            }
        }

        /// <summary>Calls a message method by name (any visibility), as the engine does.</summary>
        public static object Send(MonoBehaviour target, string method, params object[] args)
        {
            var key = (target.GetType(), method, args.Length);
            if (!messages.TryGetValue(key, out MethodInfo m)) {
                for (Type t = target.GetType(); t != null && m == null; t = t.BaseType) {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                }
                messages[key] = m;
            }
            if (m == null) return null;
            return m.Invoke(target, args);
        }

        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            Scene saved = currentScene;
            currentScene = b.gameObject.scene;
            try {
                if (Send(b, method, args) is IEnumerator routine) b.StartCoroutine(routine);
            } catch (TargetInvocationException e) {
                LogException(e.InnerException);
            } finally {
                currentScene = saved;
            }
        }

        /// <summary>Logs an exception a script threw, as the engine does.</summary>
        public static void LogException(Exception e)
        {
            Errors.Add(e);
            if (Debug.unityLogger.logEnabled) Console.Error.WriteLine("Exception: " + e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            owner.coroutines.Add(co);
            Resume(co);
            return co;
        }

        static void Resume(Coroutine co)
        {
            if (co.done || co.owner.destroyed) { co.done = true; return; }
            switch (co.waitingOn) {
                case WaitForSeconds _ when Time.time < co.resumeTime: return;
                case WaitUntil w when !w.predicate(): return;
                case Coroutine c when !c.done || c.stopped: return;
                case AsyncOperation a when !a.isDone: return;
                case WaitForEndOfFrame _: return;
            }
            co.waitingOn = null;
            Scene saved = currentScene;
            currentScene = co.owner.gameObject.scene;
            try {
                while (co.stack.Count > 0) {
                    IEnumerator top = co.stack.Peek();
                    if (!top.MoveNext()) {
                        co.stack.Pop();
                        continue;
                    }
                    object current = top.Current;
                    if (current is IEnumerator nested) {
                        co.stack.Push(nested);
                        continue;
                    }
                    if (current is WaitForSeconds wait) co.resumeTime = Time.time + wait.seconds;
                    if (current is WaitUntil until && until.predicate()) continue;
                    if (current is Coroutine inner && inner.done && !inner.stopped) continue;
                    if (current is WaitForEndOfFrame) endOfFrame.Add(co);
                    co.waitingOn = current;
                    return;
                }
                co.done = true;
            } catch (Exception e) {
                co.done = true;
                LogException(e);
            } finally {
                currentScene = saved;
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            if (t > 0f) timedDestroy.Add((obj, Time.time + t));
            else pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go) {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                go.destroyed = true;
            } else if (obj is Component c) {
                if (c is MonoBehaviour mb) {
                    // OnDestroy is sent with no OnDisable before it, unlike Unity, which disables
                    // an enabled script on an active object before destroying it.
                    if (mb.awoken) Call(mb, "OnDestroy");
                    behaviours.Remove(mb);
                    foreach (var co in mb.coroutines) co.done = true;
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            } else {
                obj.destroyed = true;
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly FrameLength in this stub, unlike Unity, where deltaTime is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameLength; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)RealClock.Elapsed.TotalSeconds; } }
        static readonly System.Diagnostics.Stopwatch RealClock = System.Diagnostics.Stopwatch.StartNew();
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class RuntimeAnimatorController : Object { }

    public static class Resources
    {
        /// <summary>The Resources/ folder of the game; found by walking up from the program when unset.</summary>
        public static string root;
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Reset() { loaded.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>The asset at the path whatever its type: the one already loaded there, else a prefab placeholder.</summary>
        public static Object Load(string path) { return loaded.FirstOrDefault(p => p.Key.EndsWith(":" + path)).Value ?? Load(path, typeof(GameObject)); }

        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (loaded.TryGetValue(key, out var cached)) return cached;
            Object asset;
            // A path with no asset still gives a blank, cached object for every type but
            // TextAsset, unlike Unity, whose Resources.Load returns null when nothing is at the
            // path.
            if (type == typeof(TextAsset)) {
                // Only .json, .txt and .bytes files are read as text here, while Unity also takes
                // other text extensions such as .xml, .csv and .html.
                string file = new[] { ".json", ".txt", ".bytes" }.Select(ext => Path.Combine(Root(), path + ext)).FirstOrDefault(File.Exists);
                if (file == null) return null;
                asset = new TextAsset { text = File.ReadAllText(file) };
            } else if (type == typeof(GameObject) || type == typeof(Object)) {
                asset = new GameObject(path, true);
            } else {
                asset = (Object)Activator.CreateInstance(type);
            }
            asset.name = path;
            loaded[key] = asset;
            return asset;
        }

        static string Root()
        {
            if (root != null) return root;
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent) {
                string candidate = Path.Combine(dir.FullName, "Resources");
                if (Directory.Exists(candidate)) return root = candidate;
            }
            return root = "Resources";
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The scene table the start fills: a scene's name, and its root object's name with
        /// the root script it carries.</summary>
        public static readonly Dictionary<string, (string objectName, Type script)> scenes = new Dictionary<string, (string, Type)>();
        static readonly List<Scene> loaded = new List<Scene>();
        static readonly List<(Scene scene, AsyncOperation op)> unloading = new List<(Scene, AsyncOperation)>();
        static readonly List<string> loading = new List<string>();
        static int nextHandle;

        /// <summary>Called when a scene has loaded or unloaded, with its name and true for a load.</summary>
        public static event Action<string, bool> sceneChanged;

        internal static void Reset()
        {
            loaded.Clear();
            unloading.Clear();
            loading.Clear();
        }

        internal static Scene CreateScene(string name)
        {
            var scene = new Scene { handle = ++nextHandle, name = name };
            loaded.Add(scene);
            return scene;
        }

        public static int sceneCount { get { return loaded.Count; } }

        public static Scene GetSceneAt(int index) { return loaded[index]; }

        /// <summary>Loads at the end of the frame, after the unloads asked for before it, as the engine does.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // An unknown scene name throws in this stub, unlike Unity, which logs an error and
            // loads nothing.
            if (!scenes.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not in the scene table.");
            if (mode == LoadSceneMode.Single) {
                // Single mode leaves the first scene in the loaded list (the Common scene that
                // Reset creates) in place, unlike Unity, where Single closes every loaded scene.
                foreach (var s in loaded.Skip(1).ToList()) UnloadSceneAsync(s.name);
            }
            loading.Add(sceneName);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            foreach (var s in loaded.Where(s => s.name == sceneName)) {
                if (!unloading.Any(u => u.scene.handle == s.handle)) unloading.Add((s, op));
            }
            return op;
        }

        internal static void FinishSceneChanges()
        {
            foreach (var (scene, op) in unloading.ToList()) {
                foreach (var go in Engine.objects.Where(o => o.scene.handle == scene.handle && o.transform.parent == null).ToList()) {
                    Engine.DestroyNow(go);
                }
                loaded.RemoveAll(s => s.handle == scene.handle);
                op.isDone = true;
                sceneChanged?.Invoke(scene.name, false);
            }
            unloading.Clear();
            foreach (var sceneName in loading.ToList()) {
                loading.Remove(sceneName);
                Scene scene = CreateScene(sceneName);
                Scene saved = Engine.currentScene;
                Engine.currentScene = scene;
                try {
                    new GameObject(scenes[sceneName].objectName).AddComponent(scenes[sceneName].script);
                } finally {
                    Engine.currentScene = saved;
                }
                sceneChanged?.Invoke(sceneName, true);
            }
        }
    }
}
