// Test helper: starts the game from a scene in a fresh save folder and drives it with typed commands.
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static string Start(string scene = "Splash", string service = null)
    {
        string save = Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
        World.Output = null;
        Boot.Start(save, service, scene);
        return save;
    }

    public static void Do(params string[] lines) { foreach (string l in lines) Commands.Run(l); }

    public static bool Printed(string text) => World.Printed.Any(l => l.Contains(text));
}
