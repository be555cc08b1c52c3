// Stand-in for the Unity engine: the scene, the frame loop, input, time, physics queries and
// levels. Engine is the host's side: it loads the scenes a host registers and plays frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static int pendingLevel = -1;

        public static float Step = 1 / 60f;
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => g); } }

        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        // Destroys the scene's objects, builds the scene, then wakes its scripts.
        public static void Load(int index)
        {
            foreach (GameObject g in objects.ToArray())
                Remove(g);
            doomed.Clear();
            loading = true;
            try { scenes[index](); }
            finally { loading = false; }
            foreach (GameObject g in objects.ToArray())
                Awake(g, false);
        }

        internal static void Add(GameObject g) { objects.Add(g); }

        internal static void Added(Component c)
        {
            if (!loading && c is MonoBehaviour && c.gameObject.activeInHierarchy)
                Send(c, "Awake");
        }

        internal static void Awake(GameObject root, bool tree = true)
        {
            if (!root.activeInHierarchy)
                return;
            foreach (Component c in root.components.ToArray())
                if (c is MonoBehaviour)
                    Send(c, "Awake");
            if (tree)
                foreach (Transform child in root.transform.children.ToArray())
                    Awake(child.gameObject);
        }

        internal static void Destroy(GameObject g)
        {
            if (!doomed.Contains(g))
                doomed.Add(g);
        }

        internal static void LoadLevel(int index) { pendingLevel = index; }

        static void Send(Component c, string message)
        {
            Type t = c.GetType();
            if (!messages.TryGetValue((t, message), out MethodInfo m))
            {
                for (Type s = t; m == null && s != null; s = s.BaseType)
                    m = s.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(t, message)] = m;
            }
            if (m != null)
            {
                try { m.Invoke(c, null); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }

        // The components of type T on active objects, in the order their objects were made.
        internal static IEnumerable<T> Active<T>()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        // One frame: Start for new scripts, bodies, the click, Update, audio, then what was destroyed goes.
        public static void Frame()
        {
            Input.BeginFrame();
            IEnumerable<MonoBehaviour> scripts = Active<MonoBehaviour>().Where(s => s.enabled).ToArray();
            foreach (MonoBehaviour s in scripts)
                if (!s.started && s)
                {
                    s.started = true;
                    Send(s, "Start");
                }
            foreach (Rigidbody b in Active<Rigidbody>())
                b.Step(Time.deltaTime);
            if (Input.GetMouseButtonDown(0))
            {
                GameObject target = Clicked();
                if (target)
                    foreach (MonoBehaviour s in target.components.OfType<MonoBehaviour>().ToArray())
                        if (s.enabled)
                            Send(s, "OnMouseDown");
            }
            foreach (MonoBehaviour s in scripts)
                if (s && s.started && s.enabled && s.gameObject.activeInHierarchy)
                    Send(s, "Update");
            foreach (AudioSource a in objects.SelectMany(g => g.components.OfType<AudioSource>()))
                a.Advance(Time.deltaTime);
            foreach (GameObject g in doomed)
                Remove(g);
            doomed.Clear();
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                Load(level);
            }
        }

        static void Remove(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToArray())
                Remove(child.gameObject);
            g.transform.SetParentLocal(null);
            g.destroyed = true;
            foreach (Component c in g.components)
                c.destroyed = true;
            objects.Remove(g);
        }

        // The GUI element under the pointer (the one nearest the front), else the object of the
        // nearest collider that the main camera sees there; nothing off the screen.
        static GameObject Clicked()
        {
            Vector2 p = Input.mousePosition;
            if (!new Rect(0, 0, Screen.width, Screen.height).Contains(p))
                return null;
            GUIElement gui = Active<GUIElement>().Where(e => e.enabled && e.PixelRect.Contains(p)).OrderByDescending(e => e.transform.position.z).FirstOrDefault();
            if (gui)
                return gui.gameObject;
            Camera cam = Camera.main;
            RaycastHit hit;
            if (cam && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.MaxValue))
                return hit.collider.gameObject;
            return null;
        }

        public static Rect ScreenRect(GUIElement e) { return e.PixelRect; }
    }

    public static class Time
    {
        /// <summary>
        /// Here deltaTime is always the fixed Engine.Step. In Unity it is the measured time of the
        /// last frame.
        /// </summary>
        public static float deltaTime { get { return Engine.Step; } }
    }

    public static class Screen
    {
        /// <summary>
        /// These are plain fields fixed at 800 by 600 that the host can overwrite. Unity's screen
        /// size is read-only and follows the real window.
        /// </summary>
        public static int width = 800;
        public static int height = 600;
    }

    /// <summary>
    /// Only three keys exist here, unlike Unity's KeyCode, which covers the whole keyboard, the
    /// mouse buttons and joysticks.
    /// </summary>
    public enum KeyCode { Space, H, X }

    // Presses the host makes are seen from the next frame; Down and Up last one frame.
    public static class Input
    {
        static readonly bool[] held = new bool[3], was = new bool[3], pressed = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static void SetButton(int button, bool down) { pressed[button] = down; }
        public static void PressKey(KeyCode key) { keys.Add(key); }

        internal static void BeginFrame()
        {
            for (int b = 0; b < 3; b++)
            {
                was[b] = held[b];
                held[b] = pressed[b];
            }
            keysDown.Clear();
            keysDown.UnionWith(keys);
            keys.Clear();
        }

        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return held[button] && !was[button]; }
        public static bool GetMouseButtonUp(int button) { return !held[button] && was[button]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    /// <summary>
    /// Only two platforms exist here, unlike Unity's RuntimePlatform, which lists many more.
    /// </summary>
    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        // The host's setting: the platform the game runs on.
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static void LoadLevel(int index) { Engine.LoadLevel(index); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// The body is empty, so nothing is drawn, unlike Unity, which draws the line in the Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const int IgnoreRaycast = 1 << 2;

        static IEnumerable<Collider> Live(int mask)
        {
            return Engine.Active<Collider>().Where(c => c.enabled && (mask & (1 << c.gameObject.layer)) != 0);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            return Raycast(ray, out hit, distance, ~IgnoreRaycast);
        }

        // The nearest collider the ray enters within the distance.
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (Collider c in Live(layerMask))
            {
                float t = c.Enter(ray, out Vector3 normal);
                if (t >= 0 && t <= distance && t < hit.distance)
                    hit = new RaycastHit { distance = t, point = ray.GetPoint(t), normal = normal, collider = c };
            }
            return hit.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Live(~IgnoreRaycast).Where(c => c.Overlaps(position, radius)).ToArray();
        }
    }
}
