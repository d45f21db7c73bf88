using System;

/// <summary>Starts the game and reads the host's commands from standard input, one a line.</summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int prefs = Array.IndexOf(args, "--prefs");
        Host.Start(prefs >= 0 && prefs + 1 < args.Length ? args[prefs + 1] : "playerprefs.json");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.Write(Host.Do(line));
    }
}
