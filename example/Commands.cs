/*
 * Parses one typed command line and applies it to the running scene. A command can advance frames,
 * move the mouse, press buttons and keys, or set public fields by reflection; others print an
 * object's script fields and components, or its children. Run skips blank lines and lines starting
 * with #, echoes each command, and turns any exception into an error line, so one bad command does
 * not end the session. Objects are looked up among active ones by name or by slash path. Screen
 * points come from GUI rects or from the main camera, so aim and tree on non-GUI objects need an
 * enabled camera tagged MainCamera.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Plays typed commands, one a line, against the loaded scene and prints what the scripts did.
public class Commands
{
    readonly TextWriter output;

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    public void Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
            return;
        output.WriteLine("> " + line);
        try
        {
            Execute(line);
        }
        catch (Exception e)
        {
            output.WriteLine("error: " + e.Message);
        }
    }

    void Execute(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // rest is everything after the command word with its inner spaces kept, so names with
        // spaces survive: "aim Main Camera" gives rest "Main Camera".
        string rest = line.Substring(w[0].Length).Trim();
        // A button number is read only for down, up and click, and only when a word follows, so
        // "click" alone uses button 0; a word that is not a number throws, and Run reports it.
        int button = w.Length > 1 && (w[0] == "down" || w[0] == "up" || w[0] == "click") ? int.Parse(w[1]) : 0;
        switch (w[0])
        {
            case "frames":
                // frames N calls Engine.Frame N times; a count of zero or less runs no frames.
                for (int i = int.Parse(w[1]); i > 0; i--)
                    Engine.Frame();
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
                break;
            case "aim":
                // Puts the mouse on the object's screen point, so that the button commands after
                // it press there.
                Input.mousePosition = ScreenPoint(Find(rest));
                break;
            case "down":
            case "up":
                Input.SetButton(button, w[0] == "down");
                break;
            case "click":
                Input.SetButton(button, true);
                Engine.Frame();
                Input.SetButton(button, false);
                // click holds the button for exactly one frame and releases it for the next, so
                // scripts see the press and the release on separate frames.
                Engine.Frame();
                break;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(w[1]));
                break;
            case "set":
                // The value is the last word and the path is everything before it: "set Main
                // Camera.headcontrol.headappear 2" gives path "Main Camera.headcontrol.headappear"
                // and value "2". A rest with no space makes Substring throw, which is printed as
                // an error.
                Set(rest.Substring(0, rest.LastIndexOf(' ')), w[w.Length - 1]);
                break;
            case "inspect":
                Inspect(Find(rest));
                break;
            case "tree":
                Transform t = Find(rest).transform;
                for (int i = 0; i < t.childCount; i++)
                {
                    Transform c = t.GetChild(i);
                    Vector3 p = ScreenPoint(c.gameObject);
                    // Each child prints its name, its tag, whether its renderer and collider are
                    // enabled (- when absent), its x scale, and its screen point rounded to whole
                    // pixels.
                    output.WriteLine($"{c.name} {c.tag} renderer {OnOff(c.renderer)} collider {OnOff(c.collider)} scale {Format(c.localScale.x)} at {p.x:0} {p.y:0}");
                }
                break;
            default:
                throw new ArgumentException("unknown command " + w[0]);
        }
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static string OnOff(Component c)
    {
        // Anything other than a renderer or a collider, null included, leaves on null and prints
        // "-".
        bool? on = c is Renderer r ? r.enabled : c is Collider k ? k.enabled : null;
        return on == null ? "-" : on.Value ? "on" : "off";
    }

    // NAME, or NAME/CHILD/... for a child that shares its name with others.
    static GameObject Find(string name)
    {
        // The first name goes through GameObject.Find and each later name picks a direct child.
        // Once a step fails, g stays null, so a path that breaks anywhere throws with the whole
        // path in the message.
        string[] path = name.Split('/');
        GameObject g = GameObject.Find(path[0]);
        foreach (string child in path.Skip(1))
            g = g ? g.transform.FindChild(child)?.gameObject : null;
        return g ?? throw new ArgumentException("no active object named " + name);
    }

    // A GUI element's rect centre, else where the main camera shows its collider or position.
    public static Vector3 ScreenPoint(GameObject g)
    {
        GUIElement e = g.GetComponent<GUIElement>();
        if (e)
        {
            Rect r = Engine.ScreenRect(e);
            // Centre of the GUI rect: a rect at (700, 20) sized 80 x 80 gives (740, 60).
            return new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
        }
        Collider c = g.GetComponent<Collider>();
        // A collider's world centre is used in preference to the transform position, so an offset
        // center moves the point; depth is zeroed to give a mouse position.
        Vector3 p = Camera.main.WorldToScreenPoint(c ? c.worldCenter : g.transform.position);
        return new Vector3(p.x, p.y, 0);
    }

    // NAME.Script.field on an object, or Class.field for a static.
    void Set(string path, string value)
    {
        string[] parts = path.Split('.');
        object target = null;
        FieldInfo field;
        // Two parts mean Class.field, a public static field. With more parts, the last is the
        // field, the one before it is the script's type name, and all the parts before that are
        // joined with dots again into the object name, so object names containing dots still work.
        if (parts.Length == 2)
            field = ScriptType(parts[0]).GetField(parts[1], BindingFlags.Static | BindingFlags.Public);
        else
        {
            GameObject g = Find(string.Join(".", parts.Take(parts.Length - 2)));
            target = g.GetComponents<MonoBehaviour>().FirstOrDefault(s => s.GetType().Name == parts[parts.Length - 2])
                ?? throw new ArgumentException(g.name + " has no script " + parts[parts.Length - 2]);
            field = target.GetType().GetField(parts[parts.Length - 1]);
        }
        if (field == null)
            throw new ArgumentException("no public field " + path);
        Type t = field.FieldType;
        // Enums parse by member name and bools by true or false; anything else goes through
        // Convert.ChangeType in the invariant culture, so "0.4" is read with a dot.
        object v = t.IsEnum ? Enum.Parse(t, value) : t == typeof(bool) ? bool.Parse(value) : Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
        // target stays null for a static field, which is what FieldInfo.SetValue takes for
        // statics.
        field.SetValue(target, v);
    }

    static Type ScriptType(string name)
    {
        // Every type of the scripts' assembly is searched first, then the public types of Engine's
        // assembly; the first class whose short name matches wins.
        return typeof(headcontrol).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetExportedTypes()).FirstOrDefault(t => t.Name == name) ?? throw new ArgumentException("no class " + name);
    }

    void Inspect(GameObject g)
    {
        // Only public instance fields declared outside Engine's assembly are listed, so a script's
        // own fields show and those inherited from engine classes do not.
        foreach (MonoBehaviour s in g.GetComponents<MonoBehaviour>())
            foreach (FieldInfo f in s.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.DeclaringType.Assembly != typeof(Engine).Assembly))
                output.WriteLine($"{s.GetType().Name}.{f.Name} = {Format(f.GetValue(s))}");
        if (g.GetComponent<GUIText>())
            output.WriteLine("text = " + g.GetComponent<GUIText>().text.Replace("\n", "\\n"));
        if (g.GetComponent<GUIElement>())
            output.WriteLine($"rect = {Engine.ScreenRect(g.GetComponent<GUIElement>())}");
        GUITexture picture = g.GetComponent<GUITexture>();
        if (picture)
            output.WriteLine($"texture = {Format(picture.texture)}, alpha {Format(picture.color.a)}");
        Renderer renderer = g.GetComponent<Renderer>();
        if (renderer)
            output.WriteLine("materials = " + string.Join(", ", renderer.sharedMaterials.Select(m => $"{Format(m)} queue {(m ? m.renderQueue : 0)}")));
        AudioSource audio = g.GetComponent<AudioSource>();
        if (audio)
            output.WriteLine($"audio = {Format(audio.clip)}, volume {Format(audio.volume)}, {(audio.isPlaying ? "playing" : "stopped")}");
        output.WriteLine($"position = {g.transform.position}");
        output.WriteLine($"localScale = {g.transform.localScale}");
    }

    static string Format(object v)
    {
        // Unity objects print their name, or null when their bool test fails. Collections print
        // only their count. Floats keep at most three decimals, so 0.30000001 prints 0.3.
        if (v is UnityEngine.Object o)
            return o ? o.name : "null";
        if (v is ICollection c)
            return "[" + c.Count + "]";
        if (v is float f)
            return f.ToString("0.###", CultureInfo.InvariantCulture);
        return v == null ? "null" : v.ToString();
    }
}
