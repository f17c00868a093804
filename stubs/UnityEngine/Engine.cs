// Stand-in for the Unity engine: the frame loop that the host's part (the example, the tests)
// drives, with the scene, asset and object registries, and the engine's static services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Not a Unity type: the host's handle on the stand-in engine. Time is simulated, one fixed
    /// step a frame.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60;
        public static bool quit;
        public static readonly List<Exception> exceptions = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly List<GameObject> created = new List<GameObject>();
        internal static int suspend;
        internal static bool inEndOfFrame, assetMode;
        static string pendingScene;
        internal static AsyncOperation pendingAsync;

        /// <summary>Destroys every object and forgets scenes, assets, time and input.</summary>
        public static void Reset()
        {
            exceptions.Clear();
            Kill(objects.Where(g => g.transform.parent == null).ToArray());
            objects.Clear(); behaviours.Clear(); colliders.Clear(); destroyQueue.Clear();
            invokes.Clear(); coroutines.Clear(); scenes.Clear(); assets.Clear(); created.Clear();
            suspend = 0; assetMode = false; pendingScene = null; pendingAsync = null; quit = false;
            Time.Reset();
            Input.Reset();
            Physics.contacts.Clear();
            PlayerPrefs.Reload();
        }

        public static void AddScene(string name, Action build) => scenes[name] = build;
        public static void AddAsset(string path, Object asset) => assets[path] = asset;

        /// <summary>Builds a prefab: an asset outside the scene that gets no life calls.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            assetMode = true;
            try { return build(); }
            finally { assetMode = false; }
        }

        /// <summary>Builds objects as a scene file would: life calls start once all are wired.</summary>
        public static void Build(Action build)
        {
            suspend++;
            try { build(); }
            finally { suspend--; }
            Activate();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !quit; i++) Frame();
        }

        public static bool RunUntil(Func<bool> done, int maxFrames = 6000)
        {
            for (int i = 0; i < maxFrames && !quit; i++)
            {
                if (done()) return true;
                Frame();
            }
            return done();
        }

        static void Frame()
        {
            // What the host destroyed between frames is gone before this frame's physics, as in Unity.
            DestroyQueued();
            Time.Advance();
            Input.NextFrame();
            for (bool again = true; again;)
            {
                again = false;
                foreach (var b in behaviours.ToArray())
                    if (b.enabledNow && !b.started && !b.destroyed)
                    {
                        b.started = again = true;
                        b.Message("Start");
                    }
            }
            // Physics steps once a frame here, while Unity runs it in fixed steps of its own, zero
            // or more a frame.
            Physics.Simulate();
            // This loop sends Update only, while Unity also sends LateUpdate after Update each
            // frame.
            foreach (var b in behaviours.ToArray())
                if (b.enabledNow && b.started && !b.destroyed) b.Message("Update");
            foreach (var call in invokes.Where(i => Time.time >= i.time).ToArray())
            {
                invokes.Remove(call);
                if (call.owner) call.owner.Message(call.method);
            }
            RunCoroutines(false);
            if (pendingAsync != null && pendingAsync.allowSceneActivation)
            {
                pendingScene = pendingAsync.scene;
                pendingAsync.progress = 1;
                pendingAsync = null;
            }
            else if (pendingAsync != null) pendingAsync.progress = 0.9f;
            inEndOfFrame = true;
            RunCoroutines(true);
            inEndOfFrame = false;
            DestroyQueued();
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            colliders.RemoveAll(o => o.destroyed);
            coroutines.RemoveAll(c => c.done || c.stopped);
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
        }

        static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                var queue = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in queue) DestroyNow(o);
            }
        }

        static void RunCoroutines(bool endPhase)
        {
            foreach (var c in coroutines.ToArray())
                if (c.Ready(endPhase)) c.Step();
        }

        internal static void LoadScene(string name, AsyncOperation op = null)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            if (op == null) pendingScene = name;
            else pendingAsync = op;
        }

        static void LoadNow(string name)
        {
            Kill(objects.Where(g => g.transform.parent == null && !g.dontDestroy && !g.destroyed).ToArray());
            objects.RemoveAll(o => o.destroyed);
            Build(scenes[name]);
        }

        internal static void Register(GameObject go)
        {
            if (assetMode)
            {
                go.isAsset = true;
                return;
            }
            objects.Add(go);
            Owe(go);
        }

        internal static void Owe(GameObject go)
        {
            if (suspend > 0 && !go.isAsset && !created.Contains(go)) created.Add(go);
        }

        /// <summary>Runs the life calls that objects made while they were suspended still owe.</summary>
        internal static void Activate()
        {
            if (suspend > 0) return;
            var made = created.ToArray();
            created.Clear();
            foreach (var go in made)
                if (go.transform.parent == null || !made.Contains(go.transform.parent.gameObject)) Refresh(go);
        }

        internal static void Refresh(GameObject go, bool deep = true)
        {
            if (suspend > 0 || go.isAsset || go.destroyed) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) b.Sync();
            if (deep)
                foreach (Transform child in go.transform) Refresh(child.gameObject);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                go.transform.m_parent?.children.Remove(go.transform);
                Kill(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                End(c);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        /// <summary>OnDisable for the whole tree, then OnDestroy, then the objects are gone.</summary>
        static void Kill(params GameObject[] roots)
        {
            var tree = roots.SelectMany(r => r.transform.Tree()).Select(t => t.gameObject).ToArray();
            var scripts = tree.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
            foreach (var b in scripts)
                if (b.enabledNow)
                {
                    b.enabledNow = false;
                    b.Message("OnDisable");
                }
            foreach (var b in scripts)
                if (b.awakened) b.Message("OnDestroy");
            foreach (var g in tree)
            {
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
            }
            foreach (var b in scripts) b.StopAllCoroutines();
        }

        static void End(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.enabledNow)
                {
                    b.enabledNow = false;
                    b.Message("OnDisable");
                }
                if (b.awakened) b.Message("OnDestroy");
                b.StopAllCoroutines();
            }
            c.destroyed = true;
        }

        internal static void LogException(Exception e)
        {
            exceptions.Add(e);
            Debug.LogError(e.ToString());
        }
    }

    public static class Time
    {
        static float scale = 1;
        public static float timeScale { get => scale; set => scale = value; }
        /// <summary>
        /// Every frame lasts exactly FrameTime times the time scale, while Unity measures deltaTime
        /// from each real frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime * scale;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            time += deltaTime;
            unscaledTime += Engine.FrameTime;
        }

        internal static void Reset()
        {
            scale = 1;
            time = unscaledTime = 0;
            frameCount = 0;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Engine.assets.TryGetValue(path, out var a) ? a as T : null;

        public static T[] LoadAll<T>(string path) where T : Object =>
            Engine.assets.Where(a => a.Key.StartsWith(path.TrimEnd('/') + "/")).Select(a => a.Value).OfType<T>().ToArray();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum RuntimePlatform { Android = 11 }

    public static class Application
    {
        /// <summary>The stand-in plays the game's Android player.</summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Stored only, because the simulated frame loop never reads it, while Unity paces frames
        /// by it.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Set UNITY_PERSISTENT_DATA_PATH to keep the saved data elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "YLZJ");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.quit = true;
        }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Stored only, because nothing here waits for a screen refresh.
        /// </summary>
        public static int vSyncCount { get; set; } = 1;
    }

    /// <summary>Kept in a file in persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string file;

        internal static void Reload() => values = null;

        static Dictionary<string, string> Values
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (values == null || path != file)
                {
                    file = path;
                    values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static float GetFloat(string key, float defaultValue = 0) =>
            Values.TryGetValue(key, out var v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;

        public static void SetFloat(string key, float value)
        {
            Values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Each set writes the file at once, while Unity keeps changes in memory until Save or
            // quit.
            Save();
        }

        public static void Save()
        {
            var v = Values;
            File.WriteAllLines(file, v.Select(p => p.Key + "\t" + p.Value));
        }
    }
}
