// Stand-in for the Unity engine: the components the scripts use. They keep the state that the
// scripts set and read back; colliders answer rays, bodies move, sources play for their clip's
// length. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Texture has no public constructor; this one can be made with new and holds only a
    /// name.
    /// </summary>
    public class Texture : Object
    {
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Unity makes clips through AudioClip.Create, not a constructor; this clip has only a name
        /// and a length in seconds, with no samples.
        /// </summary>
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; }
    }

    // Properties are kept by name; one never set reads as zero.
    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public int renderQueue = 2000;

        public Material(string name) { this.name = name; }
        public Material(Material source) : this(source.name)
        {
            values = new Dictionary<string, object>(source.values);
            renderQueue = source.renderQueue;
        }

        T Get<T>(string property) { return values.TryGetValue(property, out object v) ? (T)v : default(T); }
        public void SetFloat(string property, float v) { values[property] = v; }
        public float GetFloat(string property) { return Get<float>(property); }
        public void SetColor(string property, Color v) { values[property] = v; }
        public Color GetColor(string property) { return Get<Color>(property); }
        public void SetVector(string property, Vector3 v) { values[property] = v; }
        public void SetTexture(string property, Texture v) { values[property] = v; }
        public void SetTextureOffset(string property, Vector2 v) { values[property + "_ST"] = v; }
        public Vector2 GetTextureOffset(string property) { return Get<Vector2>(property + "_ST"); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats = new Material[1];
        bool own;

        public Material sharedMaterial { get { return mats[0]; } set { mats[0] = value; own = false; } }
        public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); own = false; } }

        // The first read gives this renderer copies of its own, as the engine does.
        public Material[] materials
        {
            get
            {
                if (!own)
                    mats = mats.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
                own = true;
                return (Material[])mats.Clone();
            }
        }

        public Material material { get { return materials[0]; } set { sharedMaterial = value; } }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public Vector3 center;

        // The distance along the ray where it enters this collider, or -1.
        internal abstract float Enter(Ray ray, out Vector3 normal);
        internal abstract bool Overlaps(Vector3 point, float radius);
        public Vector3 worldCenter { get { return transform.TransformPoint(center); } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override float Enter(Ray ray, out Vector3 normal)
        {
            normal = Vector3.zero;
            float r = WorldRadius;
            Vector3 oc = ray.origin - worldCenter;
            float b = Vector3.Dot(oc, ray.direction), c = Vector3.Dot(oc, oc) - r * r;
            if (r <= 0 || c <= 0 || b > 0 || b * b - c < 0)
                return -1;
            float t = -b - (float)Math.Sqrt(b * b - c);
            normal = (ray.GetPoint(t) - worldCenter).normalized;
            return t;
        }

        internal override bool Overlaps(Vector3 point, float r)
        {
            return WorldRadius > 0 && Vector3.Distance(point, worldCenter) < WorldRadius + r;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        Vector3 Local(Vector3 worldPoint) { return transform.InverseTransformPoint(worldPoint) - center; }

        internal override float Enter(Ray ray, out Vector3 normal)
        {
            normal = Vector3.zero;
            Vector3 s = transform.lossyScale;
            if (s.x == 0 || s.y == 0 || s.z == 0)
                return -1;
            Vector3 o = Local(ray.origin), d = Local(ray.origin + ray.direction) - o;
            float near = float.MinValue, far = float.MaxValue;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float h = (i == 0 ? size.x : i == 1 ? size.y : size.z) / 2;
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < -h || oi > h)
                        return -1;
                    continue;
                }
                float t1 = (-h - oi) / di, t2 = (h - oi) / di;
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    axis = i * 2 + (t1 < t2 ? 0 : 1);
                }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (axis < 0 || near <= 0 || near > far)
                return -1;
            Vector3 n = axis / 2 == 0 ? Vector3.right : axis / 2 == 1 ? Vector3.up : Vector3.forward;
            n = axis % 2 == 0 ? -n : n;
            normal = (transform.rotation * new Vector3(n.x / s.x, n.y / s.y, n.z / s.z)).normalized;
            return near;
        }

        internal override bool Overlaps(Vector3 point, float r)
        {
            Vector3 p = Local(point), h = size / 2;
            Vector3 q = new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z));
            return Vector3.Distance(transform.TransformPoint(q + center), point) < r;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        Vector3 force;

        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void AddForce(Vector3 f) { force += f; }

        internal void Step(float dt)
        {
            if (isKinematic)
            {
                force = Vector3.zero;
                return;
            }
            velocity += (force + Physics.gravity) * dt;
            force = Vector3.zero;
            transform.position += velocity * dt;
            if (angularVelocity.magnitude > 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * 180 / Mathf.PI, angularVelocity) * transform.rotation;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get { return Engine.Active<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 d = new Vector3((2 * p.x / Screen.width - 1) * TanHalf * Aspect, (2 * p.y / Screen.height - 1) * TanHalf, 1);
            return new Ray(transform.position, transform.rotation * d);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (l.y / (l.z * TanHalf) + 1) / 2 * Screen.height, l.z);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public float volume = 1;
        public bool loop;
        float played;
        bool playing;

        public bool isPlaying { get { return playing; } }
        public void Play() { playing = clip != null; played = 0; }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; played = 0; }

        internal void Advance(float dt)
        {
            played += dt * Math.Abs(pitch);
            if (playing && played >= clip.length)
            {
                if (loop)
                    played -= clip.length;
                else
                    Stop();
            }
        }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool enableEmission = true;
        public Color startColor = Color.white;
        public bool isPlaying { get { return playing; } }
        /// <summary>
        /// Unity's Play and Stop act on child particle systems as well by default; these set only
        /// this system's own flag, so its children keep their state.
        /// </summary>
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    // A GUI element: hit by the pointer where its pixel rect lies, its transform's x and y
    // giving a point in screen fractions.
    public abstract class GUIElement : Behaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        internal abstract Rect PixelRect { get; }
        protected Vector2 Anchor { get { return new Vector2(transform.position.x * Screen.width, transform.position.y * Screen.height); } }
    }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Rect pixelInset;
        internal override Rect PixelRect { get { return new Rect(Anchor.x + pixelInset.x, Anchor.y + pixelInset.y, pixelInset.width, pixelInset.height); } }
    }

    // Its box runs down and right from its anchor, about 0.6 of the font size wide a letter.
    public class GUIText : GUIElement
    {
        public string text = "";
        public Vector2 pixelOffset;
        public int fontSize;

        internal override Rect PixelRect
        {
            get
            {
                string[] lines = text.Split('\n');
                float size = fontSize > 0 ? fontSize : 16;
                float width = lines.Max(l => l.Length) * size * 0.6f, height = lines.Length * size;
                return new Rect(Anchor.x + pixelOffset.x, Anchor.y + pixelOffset.y - height, width, height);
            }
        }
    }
}
