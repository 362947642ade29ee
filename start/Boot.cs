// The engine's start: a fresh world, the scene builders registered, the save folder and the
// account service's address set, then the first scene.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public class SceneAttribute : Attribute
{
    public string name;
    public SceneAttribute(string name) { this.name = name; }
}

public static class Boot
{
    static readonly string BackEndRoot = Calnoro.SkillArcade.SAOBackEnd.RootUrl, AssetRoot = Calnoro.SkillArcade.SAOAsset.RootUrl;

    public static void Start(string saveFolder, string serviceUrl = null, string firstScene = "Splash")
    {
        World.Reset();
        foreach (MethodInfo m in typeof(Boot).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            if (m.GetCustomAttribute<SceneAttribute>() is SceneAttribute s) World.RegisterScene(s.name, () => m.Invoke(null, null));
        Application.persistentDataPath = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-save");
        Directory.CreateDirectory(Application.persistentDataPath);
        PlayerPrefs.Forget();
        Calnoro.SkillArcade.SAOBackEnd.RootUrl = serviceUrl ?? BackEndRoot;
        Calnoro.SkillArcade.SAOAsset.RootUrl = serviceUrl == null ? AssetRoot : serviceUrl + "/badges";
        ClearStatics();
        World.LoadNow(firstScene);
    }

    /// <summary>A new run starts with the game's static instances empty, as a fresh process would.</summary>
    static void ClearStatics()
    {
        foreach (Type t in typeof(Profile).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsInitOnly && !f.IsLiteral && (f.FieldType == t || typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)))
                    f.SetValue(null, null);
    }
}
