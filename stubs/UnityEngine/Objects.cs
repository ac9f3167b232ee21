// Stand-in for the Unity engine's object model (Unity is the host and is not here).
// Objects hold real state: a GameObject its components, a Transform its parent and children.
// The host drives it through UnityEngine.Engine (Engine.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        internal string name = "";
        internal bool destroyed;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Instantiate(original, position, rotation);
        }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override string ToString() { return name; }
    }
#pragma warning restore 660, 661

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public Renderer renderer { get { return go.renderer; } }
        public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
        public GUIText guiText { get { return GetComponent(typeof(GUIText)) as GUIText; } }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return go.GetComponent(typeof(T)) as T; }
        public bool CompareTag(string tag) { return go.tag == tag; }

        // Components of this object and its active descendants, this object first.
        public Component[] GetComponentsInChildren(Type type)
        {
            var list = new List<Component>();
            Collect(transform, type, list);
            return list.ToArray();
        }
        static void Collect(Transform t, Type type, List<Component> list)
        {
            if (!t.go.activeSelf) return;
            foreach (var c in t.go.components) if (type.IsInstanceOfType(c)) list.Add(c);
            foreach (var child in t.children.ToArray()) Collect(child, type, list);
        }

        // Calls the named method on every script of this object (messages are not sent to inactive objects).
        public void SendMessage(string methodName, object value) { Engine.Send(go, methodName, new[] { value }); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        /// <summary>
        /// Setting enabled here only stores the flag, while Unity also calls OnEnable or OnDisable
        /// on a MonoBehaviour when the flag changes.
        /// </summary>
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
    }

    public class MonoBehaviour : Behaviour { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string tag = "Untagged";
        internal bool activeSelf = true;
        readonly Transform t;

        internal GameObject(string name)
        {
            this.name = name;
            t = (Transform)AddComponent(typeof(Transform));
            Engine.objects.Add(this);
        }

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            c.name = name;
            components.Add(c);
            return c;
        }

        // Only active objects are found, as in the engine.
        public static GameObject Find(string name)
        {
            foreach (var o in Engine.objects) if (!o.destroyed && o.activeSelf && o.name == name) return o;
            return null;
        }

        public Transform transform { get { return t; } }
        public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }

        public bool active
        {
            get { return activeSelf; }
            set { activeSelf = value; if (value) Engine.Awaken(this, false); }
        }

        public void SetActiveRecursively(bool state)
        {
            activeSelf = state;
            foreach (var child in t.children.ToArray()) child.go.SetActiveRecursively(state);
            if (state) Engine.Awaken(this, true);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
    }

    public class Transform : Component
    {
        internal Vector3 lp, ls = new Vector3(1, 1, 1);
        internal Quaternion lr = Quaternion.identity;
        internal Transform p;
        internal readonly List<Transform> children = new List<Transform>();

        internal Vector3 lossyScale { get { return p == null ? ls : Vector3.Scale(p.lossyScale, ls); } }

        public Vector3 position
        {
            get { return p == null ? lp : p.position + p.rotation * Vector3.Scale(p.lossyScale, lp); }
            set
            {
                if (p == null) { lp = value; return; }
                Vector3 s = p.lossyScale;
                Vector3 local = Quaternion.Inverse(p.rotation) * (value - p.position);
                lp = new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
            }
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
        public Quaternion rotation { get { return p == null ? lr : Quaternion.Multiply(p.rotation, lr); } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public int childCount { get { return children.Count; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        // Keeps the world position and rotation, as the engine does.
        public Transform parent
        {
            get { return p; }
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                if (p != null) p.children.Remove(this);
                p = value;
                if (p != null) p.children.Add(this);
                position = pos;
                lr = p == null ? rot : Quaternion.Multiply(Quaternion.Inverse(p.rotation), rot);
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            lr = Quaternion.Multiply(lr, Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle)));
        }
    }

    public class Renderer : Component
    {
        Material mat;
        internal bool visible;
        public bool enabled = true;
        public bool isVisible { get { return visible; } }
        public Material material { get { return mat ?? (mat = new Material()); } internal set { mat = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class ParticleRenderer : Renderer { }
    public class TrailRenderer : Renderer { public float startWidth { get; set; } }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Color color = new Color(1, 1, 1, 1);
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Shader shader { get; set; }
        public void SetColor(string propertyName, Color c) { if (propertyName == "_Color") color = c; else colors[propertyName] = c; }
        public Color GetColor(string propertyName)
        {
            Color c;
            return propertyName == "_Color" ? color : colors.TryGetValue(propertyName, out c) ? c : new Color(0, 0, 0, 0);
        }
        internal Material Copy() { var m = (Material)MemberwiseClone(); return m; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, unlike Unity, whose Shader.Find returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { }
    public class Mesh : Object { public Vector3[] vertices { get; set; } }
    public class MeshFilter : Component
    {
        Mesh m;
        public Mesh mesh { get { return m ?? (m = new Mesh { vertices = new Vector3[0] }); } }
    }
    // Legacy particles, not drawn: an emitter sends out particles while emit is on (a one-shot one
    // once, all at a time), and they live up to maxEnergy seconds. An animator with autodestruct
    // destroys its object once its emitter has emitted and no particle is left.
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; }
        public bool oneShot { get; set; }
        public float maxEnergy { get; set; }
        internal float sinceEmitted = -1f; // below 0 until the first emission
    }
    public class ParticleAnimator : Component { public bool autodestruct { get; set; } }

    public class Collider : Component
    {
        internal bool isTrigger;
        public bool enabled = true;
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            float d;
            if (!enabled || !Physics.Intersect(this, ray, out d) || d > distance) return false;
            hitInfo.hitCollider = this;
            hitInfo.distance = d;
            return true;
        }
        internal virtual Vector3 Center { get { return transform.position; } }
        internal virtual Vector3 Extents { get { return Vector3.Scale(transform.lossyScale, new Vector3(0.5f, 0.5f, 0.5f)); } }
    }
    public class BoxCollider : Collider
    {
        internal Vector3 boxSize = new Vector3(1, 1, 1);
        public Vector3 size { get { return boxSize; } }
        /// <summary>
        /// The box stays aligned with the world axes and centred on the transform whatever its
        /// rotation, unlike Unity, where a box collider turns with its object.
        /// </summary>
        internal override Vector3 Extents { get { return Vector3.Scale(transform.lossyScale, boxSize * 0.5f); } }
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center { get; set; }
        internal override Vector3 Center { get { return transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, center); } }
        internal override Vector3 Extents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // The sphere is tested as a cube whose half side r is the radius times the largest
                // scale component, so a ray or overlap near a corner hits here but would miss
                // Unity's round sphere. With radius 0.4 and unit scale the box spans 0.8 on each
                // axis.
                float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                return new Vector3(r, r, r);
            }
        }
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        internal Vector3 velocity;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool detectCollisions { get; set; } = true;
        // An impulse on a body of mass 1 changes its velocity by the force.
        public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force; }
        public void Sleep() { velocity = Vector3.zero; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                // The camera's own enabled flag is not checked here, while Unity's Camera.main
                // returns only an enabled camera tagged MainCamera.
                foreach (var o in Engine.objects)
                    if (!o.destroyed && o.activeSelf && o.tag == "MainCamera" && o.GetComponent(typeof(Camera)) != null)
                        return (Camera)o.GetComponent(typeof(Camera));
                return null;
            }
        }

        internal float fieldOfView = 60f;

        // Perspective camera looking along its forward axis (+z), field of view 60, the screen's aspect.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector2 half = HalfView(1);
            float nx = (position.x / Screen.width) * 2 - 1, ny = (position.y / Screen.height) * 2 - 1;
            return new Ray(transform.position, transform.rotation * new Vector3(nx * half.x, ny * half.y, 1));
        }

        // Half the width and height that the camera sees at a depth.
        internal Vector2 HalfView(float depth)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector2(depth * tan * Screen.width / Screen.height, depth * tan);
        }

        // A world point in the camera's space (x right, y up, z depth).
        internal Vector3 ToCameraSpace(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }

        // Where a world point lands on the screen as (0..1, 0..1, depth); depth <= 0 is behind.
        internal Vector3 WorldToViewport(Vector3 world)
        {
            Vector3 v = ToCameraSpace(world);
            if (v.z <= 0.0001f) return new Vector3(0, 0, v.z);
            Vector2 half = HalfView(v.z);
            return new Vector3(0.5f + v.x / half.x / 2, 0.5f + v.y / half.y / 2, v.z);
        }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip;
        public float volume { get; set; } = 1f;
        public bool isPlaying { get { return playing; } }
        /// <summary>
        /// Play only logs and marks the source as playing, and isPlaying stays true until Stop or
        /// Pause, whereas in Unity it turns false once a non-looping clip ends.
        /// </summary>
        public void Play() { playing = clip != null; Engine.Log("play " + Engine.Name(clip) + (clip == null ? "" : " (" + name + ")")); }
        public void Stop() { if (playing) Engine.Log("stop " + Engine.Name(clip)); playing = false; }
        public void Pause() { if (playing) Engine.Log("pause " + Engine.Name(clip)); playing = false; }
        public void PlayOneShot(AudioClip c) { Engine.Log("sound " + Engine.Name(c)); }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public float characterSize { get; set; } = 1f;
    }

    public class GUIElement : Behaviour { }
    public class GUIText : GUIElement
    {
        public string text { get; set; } = "";
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        // Nearest enabled collider of an active object that the ray meets within the distance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (var c in Engine.Live<Collider>())
            {
                RaycastHit h;
                if (c.Raycast(ray, out h, distance) && h.distance < best) { best = h.distance; hitInfo = h; }
            }
            return hitInfo.hitCollider != null;
        }

        // Ray against the collider's axis-aligned bounds (slab test).
        internal static bool Intersect(Collider c, Ray ray, out float distance)
        {
            distance = 0;
            Vector3 min = c.Center - Abs(c.Extents), max = c.Center + Abs(c.Extents);
            float tmin = 0, tmax = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float tt = t1; t1 = t2; t2 = tt; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

        internal static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.Center - b.Center, ea = Abs(a.Extents), eb = Abs(b.Extents);
            return Math.Abs(d.x) <= ea.x + eb.x && Math.Abs(d.y) <= ea.y + eb.y && Math.Abs(d.z) <= ea.z + eb.z;
        }
    }
}
