// Stand-in for Unity's player loop: the scene's objects, Awake/Start/Update, Invoke and coroutines on scaled
// time, SendMessage, Destroy at the end of the frame and level loading. The start program (host/) builds the
// scenes and calls Frame; the scripts never see this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Invocation { public MonoBehaviour owner; public string method; public float due; public float repeat; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loading;
        static string pendingLevel;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Called with a level's name once the old scene is gone; it builds the new one.</summary>
        public static Action<string> sceneBuilder;
        public static string loadedLevel { get; private set; }

        /// <summary>Live scene objects (not prefabs, not destroyed).</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(g => g.InScene).ToList();

        /// <summary>Clears everything: objects, timers, time, input, the platform stand-ins.</summary>
        public static void Reset()
        {
            objects.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear();
            pendingLevel = null; loadedLevel = null; loading = false;
            Time.Reset(); Input.Clear(); Social.Reset();
            AudioListener.volume = 1;
        }

        /// <summary>Loads a level now: the host's first scene, or a pending LoadLevel.</summary>
        public static void Load(string level)
        {
            foreach (var go in objects.Where(g => !g.destroyed && !KeptOnLoad(g)).ToList()) Kill(go);
            objects.RemoveAll(g => g.destroyed);
            loadedLevel = level;
            RenderSettings.Reset();
            loading = true;
            try { sceneBuilder?.Invoke(level); }
            finally { loading = false; }
            foreach (var go in objects.Where(g => g.InScene).ToList()) AwakeObject(go);
        }

        static bool KeptOnLoad(GameObject g) => g.keepOnLoad || (g.transform.parent != null && KeptOnLoad(g.transform.parent.gameObject));

        /// <summary>Marks a built object and its children as a prefab: not in the scene, only a template to copy.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isPrefab = true;
            foreach (var c in go.transform.children) Prefab(c.gameObject);
            return go;
        }

        internal static void RequestLoad(string level) => pendingLevel = level;

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        static void AwakeObject(GameObject go)
        {
            if (!go.InScene || !go.activeInHierarchy) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Awake(mb);
        }

        internal static void AwakeHierarchy(GameObject go)
        {
            if (loading || !go.InScene || !go.activeInHierarchy) return;
            AwakeObject(go);
            foreach (var c in go.transform.children.ToList()) AwakeHierarchy(c.gameObject);
        }

        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject Copy(GameObject src, Transform parent)
            {
                var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
                go.components.Clear();
                go.Attach(src.transform.CloneState());
                map[src] = go;
                map[src.transform] = go.transform;
                foreach (var c in src.components.Skip(1)) map[c] = go.Attach(c.CloneState());
                if (!src.activeSelf) go.SetActive(false);
                if (parent != null) go.transform.SetParent(parent, false);
                foreach (var child in src.transform.children.ToList()) Copy(child.gameObject, go.transform);
                return go;
            }
            bool wasLoading = loading;
            loading = true;
            GameObject copy;
            try { copy = Copy(original, null); }
            finally { loading = wasLoading; }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var mb in map.Values.OfType<MonoBehaviour>()) Remap(mb, map);
            AwakeHierarchy(copy);
            return copy;
        }

        // References into the copied hierarchy point at the copies, as Unity does for a prefab's own parts, and each
        // array is the copy's own.
        static void Remap(MonoBehaviour mb, Dictionary<Object, Object> map)
        {
            for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(mb);
                    if (v is Object o && map.TryGetValue(o, out var m)) f.SetValue(mb, m);
                    else if (v is System.Array a)
                    {
                        var copy = (System.Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var me)) copy.SetValue(me, i);
                        f.SetValue(mb, copy);
                    }
                }
        }

        static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= args)
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name, args)] = m;
        }

        /// <summary>Calls a script's method by name; an IEnumerator result starts as a coroutine; an exception is printed.</summary>
        internal static bool Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return false;
            var ps = m.GetParameters();
            var actual = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                actual[i] = args[i] is IConvertible && ps[i].ParameterType.IsPrimitive ? Convert.ChangeType(args[i], ps[i].ParameterType) : args[i];
            try
            {
                if (m.Invoke(mb, actual) is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        internal static void LogException(Exception e)
        {
            string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim() ?? "";
            Debug.LogError($"{e.GetType().Name}: {e.Message} {at}");
        }

        internal static void Send(GameObject go, string name, object[] args)
        {
            bool received = false;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                received |= Call(mb, name, args);
            if (!received) Debug.LogError($"SendMessage {name} has no receiver!");
        }

        /// <summary>Sends a message to every script of the scene, as Unity does with OnApplicationPause.</summary>
        public static void Broadcast(string name, params object[] args)
        {
            foreach (var mb in Behaviours()) Call(mb, name, args);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds that long in scaled time.
        static void Step(Coroutine co)
        {
            bool moved;
            try { moved = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); moved = false; }
            if (!moved) { coroutines.Remove(co); return; }
            co.resumeFrame = Time.frameCount + 1;
            // Any other yielded value, such as a nested Coroutine, waits one frame in this stub;
            // Unity waits for a nested coroutine to finish.
            co.resumeTime = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(g => g.InScene && g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Runs one frame of dt unscaled seconds: Start, Update, animations, Invoke, coroutines, Destroy, LoadLevel.</summary>
        public static void Frame(float dt)
        {
            Time.Advance(dt);
            var list = Behaviours();
            foreach (var mb in list)
                if (!mb.IsDead && mb.enabled && mb.gameObject.activeInHierarchy && !mb.started) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in list)
                if (!mb.IsDead && mb.enabled && mb.gameObject.activeInHierarchy && mb.started) Call(mb, "Update");

            foreach (var anim in objects.Where(g => g.InScene).SelectMany(g => g.components.OfType<Animation>()).ToList())
                anim.Advance(Time.deltaTime);

            foreach (var inv in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.owner.IsDead) { invokes.Remove(inv); continue; }
                if (inv.repeat > 0) inv.due += inv.repeat; else invokes.Remove(inv);
                if (!Call(inv.owner, inv.method)) Debug.LogError($"Trying to Invoke method: {inv.owner.GetType().Name}.{inv.method} couldn't be called.");
            }

            foreach (var co in coroutines.ToList())
            {
                if (co.owner.IsDead || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (!coroutines.Contains(co) || Time.frameCount < co.resumeFrame || Time.time < co.resumeTime) continue;
                Step(co);
            }

            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (var go in destroyQueue.OfType<GameObject>().ToList()) Kill(go);
            destroyQueue.Clear();
            objects.RemoveAll(g => g.destroyed);
            if (pendingLevel != null) { var level = pendingLevel; pendingLevel = null; Load(level); }
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            go.destroyed = true;
            foreach (var c in go.transform.children.ToList()) Kill(c.gameObject);
            if (go.transform.parent != null && !go.transform.parent.gameObject.destroyed) go.transform.parent.children.Remove(go.transform);
            invokes.RemoveAll(i => ReferenceEquals(i.owner.gameObject, go));
            coroutines.RemoveAll(c => c.owner.IsDead);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        internal static int frameCount { get; private set; }

        internal static void Advance(float dt) { deltaTime = dt * timeScale; time += deltaTime; frameCount++; }
        internal static void Reset() { timeScale = 1; deltaTime = 0; time = 0; frameCount = 0; }
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Engine.RequestLoad(name);

        /// <summary>From the machine's LANG: es... is Spanish, anything else English.</summary>
        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("es") ? SystemLanguage.Spanish : SystemLanguage.English;

        /// <summary>The page URL a web player runs on; set by the web host, empty elsewhere.</summary>
        public static string absoluteURL { get; set; } = "";
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1024 × 768 in this stub; Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1024;
        public static int height => 768;
        /// <summary>
        /// Only stored in this stub; in Unity, setting it to false hides the cursor.
        /// </summary>
        public static bool showCursor = true;
    }

    /// <summary>Set by the start program for each frame.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>();
        public static bool mouseDown;
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;

        public static bool GetKey(KeyCode key) => heldKeys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressedKeys.Contains(key);
        /// <summary>
        /// Only button 0 is ever down in this stub; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        internal static void Clear()
        {
            heldKeys.Clear(); pressedKeys.Clear(); mouseDown = false;
            mousePosition = Vector3.zero; touches = new Touch[0];
        }
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class QualitySettings
    {
        static int level;
        /// <summary>
        /// Only stores the index in this stub; Unity switches to that quality level's settings.
        /// </summary>
        public static void SetQualityLevel(int index) => level = index;
    }

    /// <summary>Each scene comes with its own settings: a load puts back the defaults.</summary>
    public static class RenderSettings
    {
        public static bool fog;
        public static float fogDensity, fogStartDistance, fogEndDistance;
        public static FogMode fogMode;
        public static Color fogColor;
        public static Color ambientLight;

        internal static void Reset()
        {
            fog = false; fogDensity = 0.01f; fogStartDistance = 0; fogEndDistance = 300;
            fogMode = FogMode.ExponentialSquared; fogColor = Color.gray; ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
        }
    }
}
