// Stand-in for the Unity engine's player loop: single-threaded frames of simulated time, the
// script lifecycle, coroutines, Invoke, scene loading and input, driven by a host program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal long frame;
        internal bool done;
    }

    public static class Engine
    {
        /// <summary>Simulated seconds in one frame, before Time.timeScale.</summary>
        public const double FrameTime = 0.02;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string ActiveScene { get; private set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        internal static double now;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static List<Action> posted = new List<Action>();
        static string pendingScene;
        static long frame;

        /// <summary>Forgets every object, scene, timer and input, and reloads the prefs file.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
                go.destroyed = true;
            objects.Clear();
            Scenes.Clear();
            routines.Clear();
            invokes.Clear();
            posted.Clear();
            keysDown.Clear();
            axes.Clear();
            pendingScene = ActiveScene = null;
            now = 0;
            frame = 0;
            Time.timeScale = 1;
            Time.deltaTime = 0;
            RenderSettings.skybox = null;
            Gizmos.drawn.Clear();
            PlayerPrefs.Load();
        }

        /// <summary>The live objects of the loaded scenes, in the order they were made.</summary>
        public static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => g.inScene).ToList(); }

        /// <summary>Marks a built object and its children as a prefab: kept outside the scene.</summary>
        public static GameObject Prefab(GameObject root) { root.prefab = true; return root; }

        public static void LoadScene(string name) { pendingScene = name; }

        /// <summary>Runs an action at the start of the next frame.</summary>
        public static void Post(Action action) { posted.Add(action); }

        public static void SetAxis(string name, float value) { axes[name] = value; }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
            Step();
        }

        public static void Run(double seconds)
        {
            for (long n = (long)Math.Round(seconds / FrameTime); n > 0; n--)
                Step();
        }

        public static void Step()
        {
            frame++;
            if (pendingScene != null)
                BuildScene();
            List<Action> actions = posted;
            posted = new List<Action>();
            actions.ForEach(a => a());
            Time.deltaTime = (float)(FrameTime * Time.timeScale);
            now += FrameTime * Time.timeScale;
            List<MonoBehaviour> fresh;
            while ((fresh = Live().Where(b => !b.started).ToList()).Count > 0)
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // FixedUpdate runs exactly once per Step, after Start and before Update, unlike Unity,
            // which runs it zero or more times per frame on its own fixed timestep.
            Each("FixedUpdate");
            Each("Update");
            RunCoroutines();
            foreach (var call in invokes.Where(i => i.due <= now + 1e-5).ToList())
            {
                invokes.Remove(call);
                if (call.owner)
                    Call(call.owner, call.method);
            }
            Each("LateUpdate");
            keysDown.Clear();
        }

        /// <summary>Calls OnDrawGizmos everywhere and returns what was drawn.</summary>
        public static List<string> DrawGizmos()
        {
            Gizmos.drawn.Clear();
            foreach (MonoBehaviour b in Live())
                Call(b, "OnDrawGizmos");
            return Gizmos.drawn.ToList();
        }

        static void BuildScene()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!Scenes.TryGetValue(name, out Action build))
            {
                Debug.Log("Scene not found: " + name);
                return;
            }
            foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.persistent))
                Destroy(go);
            int first = objects.Count;
            loading = true;
            try { build(); }
            finally { loading = false; }
            ActiveScene = name;
            Debug.Log("Scene loaded: " + name);
            foreach (GameObject go in objects.Skip(first).ToList())
                if (go.transform.parent == null && go.inScene && go.activeSelf)
                    Wake(go);
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList())
                .OfType<MonoBehaviour>().Where(b => b.enabled && b.awoken && !b.destroyed);
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour b in Live().Where(b => b.started).ToList())
                if (b && b.enabled && b.gameObject.activeInHierarchy)
                    Call(b, method);
        }

        /// <summary>Awake and OnEnable for the object and its active children, as when they appear.</summary>
        internal static void Wake(GameObject go)
        {
            if (loading || !go.inScene)
                return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                if (b.enabled && !b.destroyed)
                    Call(b, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    Wake(child.gameObject);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = m;
            }
            return m;
        }

        /// <summary>Calls a message method by name; an exception is printed, as the engine would log it.</summary>
        internal static void Call(MonoBehaviour target, string name)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null)
                return;
            try
            {
                object result = m.Invoke(target, null);
                if (result is IEnumerator routine)
                    StartCoroutine(target, routine, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log("Exception: " + e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, name = name };
            c.stack.Push(routine);
            routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name)
        {
            foreach (Coroutine c in routines.Where(r => r.owner == owner && r.name == name))
                c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) { invokes.Add((owner, method, now + time)); }

        static void RunCoroutines()
        {
            foreach (Coroutine c in routines.ToList())
            {
                if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(c);
                    continue;
                }
                if (c.frame == frame)
                    continue;
                if (c.wait is WaitForSeconds && now + 1e-5 < c.until)
                    continue;
                (c.wait as WWW)?.Finish();
                // A coroutine that yielded a WWW has just blocked the whole frame until its
                // request ended, unlike Unity, which keeps running frames and resumes the
                // coroutine only once isDone is true.
                Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            c.frame = frame;
            try
            {
                while (!c.done)
                {
                    IEnumerator top = c.stack.Peek();
                    if (!top.MoveNext())
                    {
                        c.stack.Pop();
                        c.done = c.stack.Count == 0;
                        continue;
                    }
                    if (top.Current is IEnumerator nested)
                    {
                        c.stack.Push(nested);
                        continue;
                    }
                    c.wait = top.Current;
                    if (c.wait is WaitForSeconds w)
                        c.until = now + w.seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.Log("Exception: " + e);
            }
        }

        /// <summary>
        /// Destruction takes effect at once and calls no OnDisable, unlike Unity's Object.Destroy,
        /// which waits until the end of the current frame and calls OnDisable on enabled behaviours
        /// before OnDestroy.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (!obj)
                return;
            if (obj is Component component)
            {
                if (component is MonoBehaviour mb && mb.awoken)
                    Call(mb, "OnDestroy");
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            var go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToList())
                Destroy(child.gameObject);
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => b.awoken))
                Call(b, "OnDestroy");
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            go.transform.SetParent(null, false);
            objects.Remove(go);
        }

        /// <summary>Copies a hierarchy with its components; references into the copied hierarchy point into the copy.</summary>
        internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasLoading = loading;
            loading = true;
            GameObject copy = CopyObject(source, null, map);
            // Every instance field declared below MonoBehaviour is copied, private and
            // non-serialized ones too, and lists are shared with the source rather than copied,
            // unlike Unity's Instantiate, which copies only serialized fields and gives the copy
            // its own lists; only Object references and arrays of Objects are redirected into the
            // copy.
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                for (Type t = pair.Key.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            loading = wasLoading;
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeSelf)
                Wake(copy);
            return copy;
        }

        static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component added = copy.AddComponent(c.GetType());
                if (c is Behaviour b)
                    ((Behaviour)added).enabled = b.enabled;
                map[c] = added;
            }
            foreach (Transform child in source.transform.children)
                CopyObject(child.gameObject, copy.transform, map);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}
