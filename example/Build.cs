/*
 * Creates scene objects and attaches their components with inspector values, so that Scenes can
 * describe each scene as plain calls. Obj makes and places a GameObject, and each other helper
 * adds one component or makes one asset, then returns it for more setup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// What a scene file would hold: objects with their components and inspector values. Missing
// art and sound are blank placeholders: a texture with a name, a clip with a name and a length.
static class Build
{
    public static GameObject Obj(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        // The parent is set before the local values so that position, rotation and scale are read
        // relative to it; a null parent leaves the object at the root.
        g.transform.parent = parent;
        g.transform.localPosition = position;
        g.transform.localRotation = Quaternion.identity;
        g.transform.localScale = Vector3.one;
        return g;
    }

    public static Renderer Render(GameObject g, string material, params string[] more)
    {
        var r = g.AddComponent<Renderer>();
        // The first material and any further ones become the renderer's slots in order, each a new
        // Material named by its string; Render(g, "front", "back") gives two slots.
        r.sharedMaterials = new[] { material }.Concat(more).Select(m => new Material(m)).ToArray();
        return r;
    }

    public static SphereCollider Sphere(GameObject g, float radius, Vector3 center = default(Vector3))
    {
        var c = g.AddComponent<SphereCollider>();
        c.radius = radius;
        c.center = center;
        return c;
    }

    public static BoxCollider Box(GameObject g, Vector3 size)
    {
        var c = g.AddComponent<BoxCollider>();
        c.size = size;
        return c;
    }

    public static T Script<T>(GameObject g) where T : MonoBehaviour, new()
    {
        return g.AddComponent<T>();
    }

    public static Texture Tex(string name)
    {
        return new Texture { name = name };
    }

    public static AudioClip Clip(string name, float length = 0.3f)
    {
        return new AudioClip(name, length);
    }

    // Pairs of time and value.
    public static AnimationCurve Curve(params float[] tv)
    {
        var keys = new List<Keyframe>();
        // Numbers are read two at a time, so an odd count drops the last one: Curve(0, 1, 1) makes
        // a single key, at time 0 with value 1.
        for (int i = 0; i + 1 < tv.Length; i += 2)
            keys.Add(new Keyframe(tv[i], tv[i + 1]));
        return new AnimationCurve(keys.ToArray());
    }

    public static ParticleSystem Particles(string name, Transform parent = null)
    {
        var p = Obj(name, Vector3.zero, parent).AddComponent<ParticleSystem>();
        // Stopped as soon as it is made, so the system stays idle until a script calls Play on it.
        p.Stop();
        return p;
    }

    public static GUIText Text(GameObject g, string text, Vector2 offset, int size = 16)
    {
        var t = g.AddComponent<GUIText>();
        t.text = text;
        t.pixelOffset = offset;
        t.fontSize = size;
        return t;
    }

    public static GUITexture Panel(GameObject g, Texture texture, Rect inset)
    {
        var t = g.AddComponent<GUITexture>();
        t.texture = texture;
        t.pixelInset = inset;
        return t;
    }
}
