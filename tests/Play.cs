using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Loads a scene as the example builds it and plays the example's commands on it.
static class Play
{
    public static Commands Scene(string name, int seed = 1)
    {
        headcontrol.IsActive = 1;
        headcontrol0.isSpray = headcontrol2.isSpray = false;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Screen.width = 800;
        Screen.height = 600;
        UnityEngine.Random.seed = seed;
        Scenes.Load(name);
        output = new StringWriter();
        return new Commands(output);
    }

    static StringWriter output;

    public static void Do(this Commands c, params string[] lines)
    {
        foreach (string line in lines)
        {
            c.Run(line);
            Xunit.Assert.DoesNotContain("error:", output.ToString());
        }
    }

    public static headcontrol Hc { get { return headcontrol.Instance; } }

    public static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    // From the title to the first client in the chair, the tutorial on or off.
    public static Commands FirstClient(bool tutorial = false, int seed = 1)
    {
        Commands c = Scene("game", seed);
        c.Do("frames 40", "aim Title", "click", "frames 40");
        if (!tutorial)
            c.Do("aim TutoActivate", "click");
        c.Do("aim StartGameButton", "click", "frames 40", "aim TextBox", "click", "frames 60");
        return c;
    }

    public static List<Transform> Hairs(Transform head)
    {
        return Enumerable.Range(0, head.childCount).Select(head.GetChild).Where(t => t.name == "Hair(Clone)").ToList();
    }

    public static void Aim(Component c)
    {
        Input.mousePosition = Commands.ScreenPoint(c.gameObject);
    }

    // Points at a world point; true when the camera's ray meets the target first there.
    public static bool AimAt(Vector3 point, Transform target)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(point);
        Input.mousePosition = new Vector3(s.x, s.y, 0);
        RaycastHit hit;
        return Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100) && hit.transform == target;
    }

    // Points at a part of the hair that the camera sees, as a player would; false when none.
    public static bool AimAt(Transform hair)
    {
        for (float k = 0.9f; k > 0; k -= 0.2f)
            if (AimAt(hair.position + hair.forward * (0.3f * hair.lossyScale.z * k), hair))
                return true;
        return false;
    }

    // Snips each hair until it is hidden, those in front first.
    public static void Cut(Commands c, IEnumerable<Transform> hairs)
    {
        var left = hairs.ToList();
        for (int pass = 0; pass < 20 && left.Count > 0; pass++)
        {
            foreach (Transform hair in left)
                if (hair.renderer.enabled && AimAt(hair))
                    c.Do("click", "frames 2");
            left.RemoveAll(h => !h.renderer.enabled);
        }
    }

    public static bool Played(params AudioClip[] clips)
    {
        return Engine.Objects.Any(g => g.name == "SoundSource(Clone)" && clips.Contains(g.GetComponent<AudioSource>().clip));
    }

    public static bool Played(SoundEffect sound)
    {
        return Played(sound.mysound);
    }
}
