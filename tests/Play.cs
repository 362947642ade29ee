// Test helper: starts the game at a scene in a fresh save folder, as the program reaches it, and
// drives it with typed commands; an error line the test does not expect fails the test at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>A closed local port: without a service of its own, no test reaches the addresses the code names.</summary>
    const string NoService = "http://127.0.0.1:9";
    static string[] expected = new string[0];

    /// <summary>
    /// Splash and the main menu start as they are; a later scene loads from the main menu, which
    /// has put the overlay in place. Returns the save folder (save, when given, is used again).
    /// </summary>
    public static string Start(string scene = "Splash", string service = null, string save = null)
    {
        save = save ?? Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
        expected = new string[0];
        World.Output = Watch;
        Boot.Start(save, service ?? NoService, scene == "Splash" ? scene : "MainMenu");
        if (scene == "Splash" || scene == "MainMenu") return save;
        Do("wait 0.5");
        SceneLoader.Get().LoadScene(scene);
        World.Frame1();
        return save;
    }

    /// <summary>A mini-game opened from a dialogue: the history holds the dialogue, the profile the counter.</summary>
    public static void FromDialogue(string game, string dialogue = "ConstructionDialogue", string counter = null, float value = 0)
    {
        Start(game);
        SceneLoader.Get().scenes = new List<string> { game, dialogue };
        if (counter != null) Set(counter, value);
    }

    static void Watch(string line)
    {
        if (line.StartsWith("[error]") && !expected.Any(line.Contains)) throw new Xunit.Sdk.XunitException("unexpected " + line);
    }

    /// <summary>Error lines that the test expects from here on.</summary>
    public static void Expect(params string[] errors) => expected = errors;

    public static void Do(params string[] lines) { foreach (string l in lines) Commands.Run(l); }

    public static bool Printed(string text) => World.Printed.Any(l => l.Contains(text));

    /// <summary>Runs frames until the condition holds (replies arrive on the real clock), for at most frames / 100 s.</summary>
    public static void Until(Func<bool> done, int frames = 500)
    {
        for (int i = 0; i < frames && !done(); i++) { World.Frame1(); Thread.Sleep(10); }
    }

    public static string Text(string name) => Commands.Find(name).GetComponent<UnityEngine.UI.Text>().text;

    public static void Set(string key, object v) =>
        Profile.Get().SetValue(key, v is bool b ? new Yarn.Value(b) : v is string s ? new Yarn.Value(s) : new Yarn.Value(Convert.ToSingle(v)));

    public static Profile.Value Get(string key) => Profile.Get().HasValue(key) ? Profile.Get().GetValue(key) : null;
}
