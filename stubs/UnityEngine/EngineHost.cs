// Stand-in for the Unity engine (UnityEngine): the host side and the engine services that scripts
// call (Time, Input, PlayerPrefs, Application, Debug, Physics, LayerMask, Camera, coroutines).
// EngineHost is what Unity's player loop would do: it loads scenes through registered builders,
// steps frames, and delivers trigger touches, clicks and joystick input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static (int scene, AsyncOperation op)? pendingLoad;
        static bool building;
        internal static double now;
        internal static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double until;
            public AsyncOperation op;
        }

        public static void Register(int scene, Action builder) => builders[scene] = builder;

        /// <summary>Drops every object not kept by DontDestroyOnLoad, runs the scene's builder, then
        /// wakes the new objects, as Unity does after deserializing a scene.</summary>
        public static void Load(int scene)
        {
            foreach (GameObject go in roots.Where(g => !g.kept).ToList()) DestroyNow(go);
            building = true;
            try { builders[scene](); }
            finally { building = false; }
            foreach (GameObject go in roots.ToList()) Activate(go);
        }

        internal static AsyncOperation LoadLater(int scene)
        {
            var op = new AsyncOperation();
            pendingLoad = (scene, op);
            return op;
        }

        /// <summary>Takes an object out of the scene, as a prefab that Instantiate copies.</summary>
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            go.prefab = true;
            return go;
        }

        /// <summary>One frame of the given length: Start, Update, coroutines, delayed destroys.</summary>
        public static void Step(float seconds = 1f / 30f)
        {
            frame++;
            // The scene is built and woken within this one frame, before deltaTime is set; Unity's
            // LoadLevelAsync spreads the load over later frames.
            if (pendingLoad is var (scene, op))
            {
                pendingLoad = null;
                Load(scene);
                op.isDone = true;
            }
            // deltaTime is the fixed step length times timeScale, so 1/30 s at scale 0.5 gives
            // about 0.0167 s; Unity uses the real elapsed frame time.
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
                if (Live(b) && b.awoken)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
                if (Live(b)) Send(b, "Update");
            foreach (AI.NavMeshAgent agent in ActiveObjects().SelectMany(g => g.components).OfType<AI.NavMeshAgent>().ToList())
                if (Live(agent)) agent.Walk();
            foreach (Routine r in routines.ToList())
                if (routines.Contains(r) && frame > r.frame && now >= r.until && (r.op == null || r.op.isDone))
                    Advance(r);
            foreach (var d in doomed.Where(d => d.at <= now).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
        }

        /// <summary>Steps frames of 1/30 s until the given unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 30f); i++) Step();
        }

        public static void Enter(Collider a, Collider b) => Touch("OnTriggerEnter", a, b);
        public static void Stay(Collider a, Collider b) => Touch("OnTriggerStay", a, b);
        public static void Exit(Collider a, Collider b) => Touch("OnTriggerExit", a, b);

        static void Touch(string message, Collider a, Collider b)
        {
            // Trigger messages arrive only through these calls. Nothing here detects overlaps as
            // Unity's physics does, and a disabled collider or inactive object gets no message.
            if (!a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) return;
            foreach (Component c in a.gameObject.components.ToList()) Send(c, message, b);
            foreach (Component c in b.gameObject.components.ToList()) Send(c, message, a);
        }

        /// <summary>Presses the left mouse button at a screen point for the next frame.</summary>
        public static void Click(Vector3 screenPoint)
        {
            Input.mousePosition = screenPoint;
            Input.downFrame = frame + 1;
        }

        public static void Joystick(float horizontal, float vertical)
        {
            Input.axes["Horizontal"] = horizontal;
            Input.axes["Vertical"] = vertical;
        }

        public static void Reset()
        {
            foreach (GameObject go in roots.ToList()) DestroyNow(go);
            routines.Clear();
            doomed.Clear();
            pendingLoad = null;
            PlayerPrefs.values.Clear();
            Input.axes.Clear();
            Time.timeScale = 1f;
            now = 0;
        }

        internal static IEnumerable<GameObject> ActiveObjects() => Tree(roots.ToList(), true);

        static IEnumerable<GameObject> Tree(IEnumerable<GameObject> from, bool activeOnly)
        {
            foreach (GameObject go in from)
                if (!activeOnly || go.active)
                {
                    yield return go;
                    foreach (GameObject child in Tree(go.transform.children.Select(c => c.gameObject).ToList(), activeOnly))
                        yield return child;
                }
        }

        static List<MonoBehaviour> Behaviours() => ActiveObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static bool Live(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        internal static GameObject RootOf(Object o) => o is Component c ? c.transform.root.gameObject : ((GameObject)o).transform.root.gameObject;

        /// <summary>Awake (once) and OnEnable for an object that has become active in the scene.</summary>
        internal static void Activate(GameObject go)
        {
            if (building || go.prefab || !go.activeInHierarchy || RootOf(go).prefab) return;
            foreach (GameObject g in Tree(new[] { go }, true))
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Send(b, "Awake");
                    }
                    if (b.enabled && !b.enabledSent && g.activeInHierarchy)
                    {
                        b.enabledSent = true;
                        Send(b, "OnEnable");
                    }
                }
        }

        internal static void Deactivate(GameObject go)
        {
            // Only the bookkeeping flag is cleared; no OnDisable is sent, unlike Unity.
            foreach (Behaviour b in Tree(new[] { go }, false).SelectMany(g => g.components).OfType<Behaviour>())
                b.enabledSent = false;
            routines.RemoveAll(r => r.owner.destroyed || !r.owner.gameObject.activeInHierarchy);
        }

        internal static void DestroyLater(Object obj, float t) => doomed.Add((obj, now + t));

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // A destroyed component gets neither OnDisable nor OnDestroy here; Unity sends both to
            // a destroyed MonoBehaviour.
            if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var go = (GameObject)obj;
            if (go.activeInHierarchy) Deactivate(go);
            List<GameObject> all = Tree(new[] { go }, false).ToList();
            foreach (Component comp in all.SelectMany(g => g.components).ToList()) Send(comp, "OnDestroy");
            if (go.transform.parent == null) roots.Remove(go);
            else go.transform.parent.children.Remove(go.transform);
            foreach (GameObject g in all)
            {
                g.destroyed = g.transform.destroyed = true;
                g.components.ForEach(comp => comp.destroyed = true);
            }
            routines.RemoveAll(r => r.owner.destroyed);
        }

        /// <summary>Copies a prefab with its children and components; references inside the copy
        /// point at the copies.</summary>
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(original, null, map);
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (Type t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(c), map));
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Activate(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localRotation = original.transform.localRotation;
            go.transform.localScale = original.transform.localScale;
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (Component c in original.components)
            {
                var copy = (Component)c.ShallowCopy();
                copy.gameObject = go;
                copy.awoken = copy.started = copy.enabledSent = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, go.transform, map);
            return go;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out object copy) ? copy : o;
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is ICollection) return Activator.CreateInstance(value.GetType(), value);
            return value;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
            return new Coroutine();
        }

        /// <summary>Runs a coroutine to its next yield and notes what it waits for: a frame, scaled
        /// seconds (never passing while Time.timeScale is 0) or an AsyncOperation.</summary>
        static void Advance(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame;
            r.until = r.body.Current is WaitForSeconds w ? now + w.seconds : 0;
            r.op = r.body.Current as AsyncOperation;
        }

        /// <summary>Calls a message on a script, private ones too, if it has one.</summary>
        internal static object Send(Component target, string message, object arg = null)
        {
            if (!(target is MonoBehaviour)) return null;
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
                methods[(type, message)] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Setting this has no effect here; in Unity, false holds the loaded scene back from
        /// activating.
        /// </summary>
        public bool allowSceneActivation { get; set; }
    }

    public static class Time
    {
        public static float time => (float)EngineHost.now;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static int downFrame = -1;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only the left button can report a press here; Unity reports any button index.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && EngineHost.frame == downFrame;
        /// <summary>
        /// Returns the value the host set, unsmoothed, and 0 for an axis never set; Unity smooths
        /// keyboard axes and throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
    }

    /// <summary>Kept in memory for the life of the process.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Application
    {
        /// <summary>
        /// Prints the URL instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        /// <summary>
        /// Sends OnApplicationQuit to active scripts but does not end the process, unlike a Unity
        /// player.
        /// </summary>
        public static void Quit()
        {
            foreach (Component c in EngineHost.ActiveObjects().SelectMany(g => g.components).ToList())
                EngineHost.Send(c, "OnApplicationQuit");
        }

        public static AsyncOperation LoadLevelAsync(int index) => EngineHost.LoadLater(index);
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing, where Unity draws the ray in the scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>Layer names get the user layers 8, 9, ... in the order they are first asked for.</summary>
    public static class LayerMask
    {
        static readonly List<string> names = new List<string>();

        public static int NameToLayer(string layerName)
        {
            // Any new name gets the next layer number, unlike Unity, which returns -1 for a name
            // with no layer.
            if (!names.Contains(layerName)) names.Add(layerName);
            return 8 + names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider on an active object of the mask that the ray enters
        /// within maxDistance; a collider that the ray starts inside is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (Collider c in EngineHost.ActiveObjects().SelectMany(g => g.components).OfType<Collider>())
            {
                if (!c.enabled || (layerMask & 1 << c.gameObject.layer) == 0) continue;
                // Each collider is tested as an axis-aligned box from its position, center and
                // size, ignoring rotation and scale, whereas Unity tests the collider's real
                // shape.
                Vector3 min = c.transform.position + c.center - c.size * 0.5f, max = min + c.size;
                float near = 0f, far = float.PositiveInfinity;
                bool hit = true;
                for (int i = 0; i < 3 && hit; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    if (Math.Abs(d) < 1e-6f) hit = o >= min[i] && o <= max[i];
                    else
                    {
                        float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                        near = Math.Max(near, Math.Min(t1, t2));
                        far = Math.Min(far, Math.Max(t1, t2));
                        hit = near <= far;
                    }
                }
                bool inside = Enumerable.Range(0, 3).All(i => ray.origin[i] > min[i] && ray.origin[i] < max[i]);
                if (hit && !inside && near <= best)
                {
                    best = near;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, collider = c };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>A camera looking straight down: a screen point (x, y) is the world point
        /// (x, z) offset from the camera.</summary>
        public Ray ScreenPointToRay(Vector3 position)
            => new Ray(transform.position + new Vector3(position.x, 0, position.y), Vector3.down);
    }
}
