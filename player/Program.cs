using System;
using UnityEngine;

/// <summary>The start: options --prefs FILE, --table DIR, --scene NAME; then typed commands, one a line.</summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string prefs = "prefs.json", table = null, scene = "Loading";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs") prefs = args[i + 1];
            else if (args[i] == "--table") table = args[i + 1];
            else if (args[i] == "--scene") scene = args[i + 1];
        }
        Host.Boot(prefs, table, scene);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            Host.Run(line);
        }
    }
}
