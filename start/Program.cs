// The start program: starts the game at Splash and runs the typed commands read from standard input.
// Options: --save DIR (the save folder), --service URL (the account service's root).
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string save = null, service = null;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--save") save = args[++i];
            else if (args[i] == "--service") service = args[++i];
        }
        Boot.Start(save, service);
        World.Paced = true;
        string line;
        while ((line = Console.ReadLine()) != null) Commands.Run(line);
        return 0;
    }
}
