// Stand-in for the Unity player loop. The host (the example or a test) registers scenes, feeds input
// and calls Engine.Frame(); one frame is 1/60 s times Time.timeScale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameSeconds = 1f / 60f;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        internal class Timer { public MonoBehaviour owner; public string method; public float due, repeat; }
        internal static readonly List<Timer> Invokes = new List<Timer>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static bool building, inFrame;
        static Action pendingLoad;

        public static IEnumerable<GameObject> AllObjects => Objects.Where(o => !o.destroyed);

        internal static IEnumerable<MonoBehaviour> Behaviours(GameObject root) =>
            (root == null ? Components : root.transform.SelfAndDescendants().SelectMany(t => t.gameObject.components).ToList())
                .OfType<MonoBehaviour>().Where(b => !b.destroyed).ToList();

        // Wakes and enables or disables the behaviours under root after a change, unless a scene is being built.
        internal static void Refresh(GameObject root)
        {
            if (building || root == null) return;
            foreach (MonoBehaviour b in Behaviours(root))
            {
                bool activeInHierarchy = b.gameObject.activeInHierarchy;
                if (activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                bool live = activeInHierarchy && b.enabled && !b.destroyed;
                if (live != b.live)
                {
                    b.live = live;
                    Send(b, live ? "OnEnable" : "OnDisable");
                }
                if (!activeInHierarchy) Coroutines.RemoveAll(c => c.owner == b);
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name);
                methods[(type, name)] = m;
            }
            return m;
        }

        internal static object Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // Exceptions thrown by the game's scripts during the loop; as in the engine, they are printed
        // and the frame goes on.
        public static readonly List<Exception> errors = new List<Exception>();

        static void Report(Exception e, string where)
        {
            errors.Add(e);
            Console.WriteLine("[exception] " + where + ": " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        // Calls a message on one behaviour, if it has it.
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            try { Call(b, message, args); }
            catch (Exception e) { Report(e, b.GetType().Name + "." + message); }
        }

        // Calls a message on every live behaviour of an object, as contacts and application pause do.
        internal static void SendToObject(GameObject o, string message, object arg)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
                if (b.live && !b.destroyed) Send(b, message, arg);
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in Behaviours(null)) if (b.live) Send(b, "OnApplicationPause", paused);
        }

        internal static GameObject RootOf(Object target)
        {
            Transform t = target is Component c ? c.transform : ((GameObject)target).transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            Invokes.Add(new Timer { owner = owner, method = method, due = Time.time + time, repeat = repeat });

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            Coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs a coroutine to its next yield and records what it waits for.
        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e, c.owner.GetType().Name + " coroutine"); more = false; }
            if (!more)
            {
                Coroutines.Remove(c);
                return;
            }
            object y = c.routine.Current;
            c.atEndOfFrame = y is WaitForEndOfFrame;
            // Any other yielded value, such as a nested coroutine, waits just one frame; Unity
            // would wait for it to finish.
            c.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
            c.resumeFrame = Time.frameCount + 1;
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (obj) destroys.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is Transform || obj is GameObject)
            {
                GameObject go = obj is Transform tr ? tr.gameObject : (GameObject)obj;
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyComponent(c);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                Objects.Remove(go);
                return;
            }
            DestroyComponent((Component)obj);
        }

        static void DestroyComponent(Component comp)
        {
            // Only OnDisable is sent; Unity would also call OnDestroy on a destroyed behaviour
            // that had awoken.
            if (comp is MonoBehaviour b)
            {
                if (b.live && !building) Send(b, "OnDisable");
                b.live = false;
                Invokes.RemoveAll(i => i.owner == b);
                Coroutines.RemoveAll(c => c.owner == b);
            }
            comp.destroyed = true;
            comp.gameObject.components.Remove(comp);
            Components.Remove(comp);
            Physics2D.Forget(comp);
        }

        // Copies an object with its children and components; references inside the copy are pointed at the copy.
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            // Only fields holding an Object directly are repointed, private ones too; Unity
            // repoints serialized fields only, also inside arrays and lists.
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Refresh(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            bool wasBuilding = building;
            building = true;
            GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag, layer = original.layer, active = original.active };
            map[original] = copy;
            Transform t = copy.transform, o = original.transform;
            map[o] = t;
            t.localPosition = o.localPosition; t.localRotation = o.localRotation; t.localScale = o.localScale;
            if (parent != null) { parent.children.Add(t); t._parent = parent; }
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component cc = (Component)c.ShallowCopy();
                if (cc is MonoBehaviour mb) { mb.awoken = false; mb.started = false; mb.live = false; }
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in o.children.ToList()) CloneTree(child.gameObject, t, map);
            building = wasBuilding;
            return copy;
        }

        // ---- scenes ----
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        public static string ActiveScene { get; private set; } = "";

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
            if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
        }

        // Called in a frame, the load happens at the end of it; outside a frame, at once.
        internal static void LoadScene(string name)
        {
            // Unity logs an error for an unknown scene instead of throwing.
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            pendingLoad = () => BuildScene(name);
            if (!inFrame) RunPendingLoad();
        }
        /// <summary>
        /// Build indexes follow the order of first registration.
        /// </summary>
        internal static void LoadScene(int index) => LoadScene(sceneOrder[index]);

        static void RunPendingLoad()
        {
            Action load = pendingLoad;
            pendingLoad = null;
            load?.Invoke();
        }

        static void BuildScene(string name)
        {
            foreach (GameObject o in Objects.Where(o => o.transform.parent == null && !o.keptOnLoad).ToList()) DestroyNow(o);
            destroys.Clear();
            Physics2D.Reset();
            ActiveScene = name;
            int first = Components.Count;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            Console.WriteLine("[scene] loaded " + name);
            foreach (MonoBehaviour b in Components.Skip(first).OfType<MonoBehaviour>().ToList())
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
                if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
                if (b.enabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy) { b.live = true; Send(b, "OnEnable"); }
            }
        }

        // ---- the frame ----
        public static void Frame()
        {
            inFrame = true;
            try
            {
                Time.Advance();
                foreach (MonoBehaviour b in Live())
                    if (!b.started && b.live) { b.started = true; Send(b, "Start"); }
                // FixedUpdate and physics step once per frame, with the frame's time, not on
                // Unity's fixed timestep that can run zero or several times a frame; at timeScale
                // 0 both are skipped.
                if (Time.deltaTime > 0f)
                {
                    foreach (MonoBehaviour b in Live()) if (b.started && b.live) Send(b, "FixedUpdate");
                    Physics2D.Step(Time.deltaTime);
                }
                foreach (Timer t in Invokes.Where(t => t.due <= Time.time).OrderBy(t => t.due).ToList())
                {
                    if (!Invokes.Contains(t)) continue;
                    if (t.repeat >= 0f) t.due += Math.Max(t.repeat, 1e-4f); else Invokes.Remove(t);
                    if (!t.owner.destroyed) Send(t.owner, t.method);
                }
                // Coroutines resume before Update here, whereas Unity resumes them after Update.
                foreach (Coroutine c in Coroutines.Where(c => !c.atEndOfFrame && c.resumeFrame <= Time.frameCount && c.resumeAt <= Time.time).ToList())
                    if (Coroutines.Contains(c)) Step(c);
                // OnGUI is called once a frame; Unity calls it once per GUI event, often several
                // times a frame.
                foreach (string message in new[] { "Update", "LateUpdate", "OnGUI" })
                    foreach (MonoBehaviour b in Live()) if (b.started && b.live) Send(b, message);
                foreach (Coroutine c in Coroutines.Where(c => c.atEndOfFrame).ToList())
                    if (Coroutines.Contains(c)) Step(c);
                foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
                {
                    destroys.Remove(d);
                    DestroyNow(d.obj);
                }
            }
            finally
            {
                inFrame = false;
                Input.EndFrame();
            }
            RunPendingLoad();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        static List<MonoBehaviour> Live() => Components.OfType<MonoBehaviour>().Where(b => b.live).ToList();
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Not smoothed over frames as in Unity.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            // Every frame counts exactly 1/60 s, however long it really took; Unity measures the
            // real time.
            unscaledDeltaTime = Engine.FrameSeconds;
            deltaTime = Engine.FrameSeconds * timeScale;
            time += deltaTime;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
