using System;
using System.Globalization;

// The start: loads a scene (game, editor or prototype) and plays the commands typed on standard input.
public static class Program
{
    public static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        string scene = args.Length > 0 ? args[0] : "game";
        try
        {
            Scenes.Load(scene);
        }
        catch (ArgumentException e)
        {
            Console.Error.WriteLine(e.Message);
            return 1;
        }
        Console.WriteLine("scene " + scene + " loaded");
        var commands = new Commands(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null)
            commands.Run(line);
        return 0;
    }
}
