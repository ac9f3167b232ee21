// Stand-in for the Unity engine's player loop (Unity is the host and is not here).
// Engine is the one host-facing class: the host builds objects, registers assets, sets input,
// steps frames and loads levels through it. The scripts never call it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives scripts without Unity. The host fills the scene through Create, Add and Register,
    /// feeds input through the Set methods, then calls Start once and Step for each frame. Each
    /// Step moves rigidbodies and raises trigger enters. It then runs Start and Update on live
    /// scripts, ages particles and flips visibility. At frame end it carries out queued destroys
    /// and any pending level load, which clears the scene, calls LevelLoader and awakens the new
    /// objects.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly HashSet<long> overlapping = new HashSet<long>();
        static readonly Dictionary<Collider, long> ids = new Dictionary<Collider, long>();
        static int pendingLevel = -1;
        static bool live;

        /// <summary>Where PlayerPrefs are kept (outside the repository by default).</summary>
        public static string PrefsPath = Environment.GetEnvironmentVariable("GAME_PREFS") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "comet-game", "prefs.txt");
        /// <summary>Receives each event of a run: sounds, plugin calls, links, quit.</summary>
        public static Action<string> Output = s => { };
        /// <summary>Called on Application.LoadLevel, after the old scene is gone: the host builds the level.</summary>
        public static Action<int> LevelLoader;
        public static bool HasQuit { get; private set; }
        /// <summary>The scripts' exceptions of this run.</summary>
        public static readonly List<string> Errors = new List<string>();

        public static void Reset(int seed = 1)
        {
            objects.Clear(); assets.Clear(); Errors.Clear(); toDestroy.Clear(); overlapping.Clear(); ids.Clear();
            pendingLevel = -1; live = false; HasQuit = false;
            Time.timeScale = 1f;
            PlayerPrefs.Reload();
            Random.rng = new System.Random(seed);
            Input.keysDown.Clear(); Input.axes.Clear(); Input.touches = new Touch[0];
            Input.mouseDown = Input.mouseHeld = false; Input.acceleration = new Vector3(0, 0, -1);
        }

        // ---- building a scene --------------------------------------------------------------
        public static GameObject Create(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            if (parent != null) { go.transform.p = parent; parent.children.Add(go.transform); }
            return go;
        }
        public static T Add<T>(GameObject go) where T : Component { return (T)go.AddComponent(typeof(T)); }
        public static void SetTag(GameObject go, string tag) { go.tag = tag; }
        public static void SetTrigger(Collider c, bool trigger) { c.isTrigger = trigger; }
        public static void SetSize(BoxCollider c, Vector3 size) { c.boxSize = size; }
        public static string Name(Object o) { return (object)o == null ? "null" : o.name; }
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToList(); } }
        public static IEnumerable<Component> Components(GameObject go) { return go.components.Where(c => !c.destroyed).ToList(); }
        public static Vector3 WorldToViewport(Vector3 world) { var cam = Camera.main; return cam == null ? Vector3.zero : cam.WorldToViewport(world); }

        /// <summary>Makes an object an asset under a path for Resources.Load: it leaves the scene.</summary>
        public static void Register(string path, Object asset)
        {
            var go = asset as GameObject;
            if (go != null) RemoveFromScene(go);
            assets[path] = asset;
        }
        static void RemoveFromScene(GameObject go)
        {
            objects.Remove(go);
            foreach (var c in go.transform.children) RemoveFromScene(c.go);
        }

        // ---- what the device reports -------------------------------------------------------
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void SetPlatform(RuntimePlatform p) { Application.platform = p; }
        public static void SetReachability(NetworkReachability r) { Application.internetReachability = r; }
        public static void SetMouse(Vector3 position, bool held)
        {
            Input.mousePosition = position;
            Input.mouseDown = held && !Input.mouseHeld;
            Input.mouseHeld = held;
        }
        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }
        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
        public static void SetAcceleration(Vector3 a) { Input.acceleration = a; }
        public static void SetTouch(Vector2 position, TouchPhase phase) { Input.touches = new[] { new Touch { position = position, touchPhase = phase } }; }
        public static void ClearTouches() { Input.touches = new Touch[0]; }

        // ---- running -------------------------------------------------------------------------
        /// <summary>The loaded scene is wired: every active object gets its Awake.</summary>
        public static void Start()
        {
            live = true;
            foreach (var go in objects.ToArray()) if (go.transform.p == null) Awaken(go, true);
        }

        /// <summary>One frame of 1/60 s: physics and triggers, Start, Update, particles, visibility, destroys.</summary>
        public static void Step()
        {
            if (!live) Start();
            Physics();
            foreach (var b in Live<MonoBehaviour>())
                if (b.awoken && !b.started && b.enabled) { b.started = true; Call(b, "Start", null); }
            // Only Start and Update run in a frame. Unlike Unity, Step never calls FixedUpdate,
            // LateUpdate or OnGUI.
            foreach (var b in Live<MonoBehaviour>())
                if (b.awoken && b.enabled && b.go.activeSelf && !b.destroyed && !b.go.destroyed)
                {
                    if (!b.started) { b.started = true; Call(b, "Start", null); }
                    Call(b, "Update", null);
                }
            Particles();
            Visibility();
            EndOfFrame();
            Input.keysDown.Clear();
            Input.mouseDown = false;
        }

        public static void Pause(bool pause)
        {
            foreach (var b in Live<MonoBehaviour>()) Call(b, "OnApplicationPause", new object[] { pause });
        }

        internal static void Quit()
        {
            if (HasQuit) return;
            foreach (var b in Live<MonoBehaviour>()) Call(b, "OnApplicationQuit", null);
            HasQuit = true;
            Log("quit");
        }

        internal static void LoadLevel(int index) { pendingLevel = index; }

        internal static void Log(string s) { Output(s); }
        internal static string Args(object[] args)
        {
            return "(" + string.Join(", ", (args ?? new object[0]).Select(a => a is string ? "\"" + a + "\"" : a is AndroidJavaObject ? ((AndroidJavaObject)a).className : Convert.ToString(a))) + ")";
        }

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.activeSelf)
                    foreach (var c in go.components.ToArray()) if (!c.destroyed && c is T) list.Add((T)c);
            return list;
        }

        // ---- messages ------------------------------------------------------------------------
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Find(Type t, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((t, name), out m)) return m;
            for (var ty = t; ty != null && m == null; ty = ty.BaseType)
                m = ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            methods[(t, name)] = m;
            return m;
        }
        static void Call(Component c, string name, object[] args)
        {
            var m = Find(c.GetType(), name);
            if (m == null) return;
            var ps = m.GetParameters();
            // As in the engine, a script's exception is logged and the frame goes on.
            try { m.Invoke(c, ps.Length == 0 ? null : args); }
            catch (TargetInvocationException e)
            {
                string error = "exception in " + c.GetType().Name + "." + name + ": " + e.InnerException;
                Errors.Add(error);
                Log(error.Split('\n')[0]);
            }
        }
        internal static void Send(GameObject go, string name, object[] args)
        {
            if (go.destroyed || !go.activeSelf) return;
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour && !c.destroyed) Call(c, name, args);
        }

        internal static void Awaken(GameObject go, bool recursive)
        {
            if (!live || go.destroyed || !go.activeSelf || !objects.Contains(go)) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour && !c.awoken && !c.destroyed && go.activeSelf) { c.awoken = true; Call(c, "Awake", null); }
            if (recursive) foreach (var child in go.transform.children.ToArray()) Awaken(child.go, true);
        }

        // ---- physics and view ------------------------------------------------------------------
        static void Physics()
        {
            // Rigidbodies only fall and drift, with no collision response. Unlike Unity, only
            // OnTriggerEnter is sent: there is no OnTriggerStay, OnTriggerExit or OnCollision
            // message.
            float dt = Time.deltaTime;
            foreach (var rb in Live<Rigidbody>())
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity = rb.velocity + UnityEngine.Physics.gravity * dt;
                rb.transform.position = rb.transform.position + rb.velocity * dt;
            }
            var cols = Live<Collider>().Where(c => c.enabled && Detects(c)).OrderBy(c => c.Center.x - Math.Abs(c.Extents.x)).ToList();
            var now = new HashSet<long>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
            {
                float maxX = cols[i].Center.x + Math.Abs(cols[i].Extents.x);
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (cols[j].Center.x - Math.Abs(cols[j].Extents.x) > maxX) break;
                    // A pair needs only one trigger to fire here, even with no Rigidbody on either
                    // object, whereas Unity sends trigger messages only when at least one of the
                    // two has a Rigidbody.
                    if (cols[i].go == cols[j].go || !(cols[i].isTrigger || cols[j].isTrigger)) continue;
                    if (!UnityEngine.Physics.Overlap(cols[i], cols[j])) continue;
                    long a = Id(cols[i]), b = Id(cols[j]);
                    long key = Math.Min(a, b) * 1000000007L + Math.Max(a, b);
                    now.Add(key);
                    if (!overlapping.Contains(key)) entered.Add((cols[i], cols[j]));
                }
            }
            overlapping.Clear();
            overlapping.UnionWith(now);
            foreach (var (a, b) in entered)
            {
                if (a == null || b == null) continue;
                Send(a.go, "OnTriggerEnter", new object[] { b });
                if (b != null && a != null) Send(b.go, "OnTriggerEnter", new object[] { a });
            }
        }
        static void Particles()
        {
            foreach (var pe in Live<ParticleEmitter>())
                if (pe.emit && !(pe.oneShot && pe.sinceEmitted >= 0)) pe.sinceEmitted = 0;
                else if (pe.sinceEmitted >= 0) pe.sinceEmitted += Time.deltaTime;
            foreach (var pa in Live<ParticleAnimator>())
            {
                var pe = pa.GetComponent<ParticleEmitter>();
                if (pa.autodestruct && pe != null && pe.sinceEmitted >= pe.maxEnergy) Destroy(pa.go);
            }
        }
        static bool Detects(Collider c) { var rb = c.go.GetComponent(typeof(Rigidbody)) as Rigidbody; return rb == null || rb.detectCollisions; }
        static long Id(Collider c) { long id; if (!ids.TryGetValue(c, out id)) ids[c] = id = ids.Count + 1; return id; }

        static void Visibility()
        {
            var cam = Camera.main;
            foreach (var go in objects.ToArray())
            {
                if (go.destroyed) continue;
                foreach (var c in go.components.ToArray())
                {
                    var r = c as Renderer;
                    if (r == null || r.destroyed) continue;
                    bool v = cam != null && r.enabled && go.activeSelf && InView(cam, r.transform);
                    if (v == r.visible) continue;
                    r.visible = v;
                    Send(go, v ? "OnBecameVisible" : "OnBecameInvisible", null);
                }
            }
        }
        static bool InView(Camera cam, Transform t)
        {
            Vector3 v = cam.ToCameraSpace(t.position);
            Vector3 e = UnityEngine.Physics.Abs(Vector3.Scale(t.lossyScale, new Vector3(0.5f, 0.5f, 0.5f)));
            // The clip planes are fixed at 0.3 and 1000, and the object's extent is half its lossy
            // scale around its position. Unity instead tests the renderer's bounds against the
            // camera's own near and far planes.
            if (v.z + e.z <= 0.3f || v.z - e.z > 1000f) return false;
            Vector2 half = cam.HalfView(Math.Max(v.z, 0.3f));
            return Math.Abs(v.x) <= half.x + e.x && Math.Abs(v.y) <= half.y + e.y;
        }

        // ---- creating and destroying ---------------------------------------------------------------
        internal static void Destroy(Object obj)
        {
            if ((object)obj != null && !obj.destroyed && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void EndOfFrame()
        {
            var list = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (var o in list)
            {
                var go = o as GameObject;
                if (go != null)
                {
                    if (go.transform.p != null) go.transform.p.children.Remove(go.transform);
                    go.transform.p = null;
                    Kill(go);
                }
                else o.destroyed = true;
            }
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                foreach (var go in objects.ToArray()) Kill(go);
                live = false;
                Log("load level " + level);
                if (LevelLoader != null) LevelLoader(level);
                Start();
            }
        }
        /// <summary>
        /// Objects are only flagged and dropped from the scene. Unlike Unity, no OnDisable or
        /// OnDestroy message is sent to their scripts.
        /// </summary>
        static void Kill(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children.ToArray()) Kill(child.go);
        }

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var srcGo = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<Object, Object>();
            var copy = Clone(srcGo, null, map);
            copy.name = srcGo.name + "(Clone)";
            copy.transform.lp = position;
            copy.transform.lr = rotation;
            foreach (var kv in map.ToArray())
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
            if (live) Awaken(copy, true);
            return map[original];
        }

        static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name) { tag = src.tag, activeSelf = src.activeSelf };
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.lp = src.transform.lp; dst.transform.lr = src.transform.lr; dst.transform.ls = src.transform.ls;
            if (parent != null) { dst.transform.p = parent; parent.children.Add(dst.transform); }
            foreach (var c in src.components)
                if (!(c is Transform) && !c.destroyed) map[c] = dst.AddComponent(c.GetType());
            foreach (var child in src.transform.children) Clone(child.go, dst.transform, map);
            return dst;
        }

        // Engine state is copied whole; a script's public fields are copied, with references into the
        // copied hierarchy pointing at the copies (private script fields start fresh, as in the engine).
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            var engine = typeof(Component).Assembly;
            for (var t = src.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unlike Unity, a private script field marked SerializeField is not copied
                    // either.
                    if (t.Assembly != engine && !f.IsPublic) continue;
                    if (f.IsInitOnly && t.Assembly != engine) continue;
                    object v = f.GetValue(src);
                    if (v is Material) v = ((Material)v).Copy();
                    else v = Remap(v, map);
                    f.SetValue(dst, v);
                }
        }
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o;
            var uo = v as Object;
            if (uo != null) return map.TryGetValue(uo, out o) ? o : v;
            var arr = v as System.Array;
            if (arr != null)
            {
                var copy = (System.Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return v;
        }
    }
}
