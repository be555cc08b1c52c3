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
        headcontrol0.isSpray = false;
        UnityEngine.Random.seed = seed;
        Scenes.Load(name);
        return new Commands(TextWriter.Null);
    }

    public static void Run(this Commands c, params string[] lines)
    {
        foreach (string line in lines)
            c.Run(line);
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
        c.Run("frames 40", "aim Title", "click", "frames 40");
        if (!tutorial)
            c.Run("aim TutoActivate", "click");
        c.Run("aim StartGameButton", "click", "frames 40", "aim TextBox", "click", "frames 60");
        return c;
    }

    public static bool Played(SoundEffect sound)
    {
        return Engine.Objects.Any(g => g.name == "SoundSource(Clone)" && g.GetComponent<AudioSource>().clip == sound.mysound);
    }
}
