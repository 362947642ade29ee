// The typed commands of the start program, one a line: wait, click, key, touch, type, screen.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    static readonly CultureInfo C = CultureInfo.InvariantCulture;

    public static void Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            switch (w[0])
            {
                case "wait": World.Run(float.Parse(w[1], C)); break;
                case "click": Click(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null); World.Frame1(); break;
                case "key": Input.PressKey(w.Length > 1 ? Enum.Parse<KeyCode>(w[1], true) : (KeyCode?)null); World.Frame1(); break;
                case "touch":
                    TouchPhase phase = w.Length > 3 ? Enum.Parse<TouchPhase>(w[3], true) : TouchPhase.Began;
                    Input.SetTouch(new Vector2(float.Parse(w[1], C), float.Parse(w[2], C)), phase);
                    World.Frame1();
                    break;
                case "type": Find(w[1]).GetComponent<InputField>().text = string.Join(" ", w.Skip(2)); break;
                case "screen": Screen(); break;
                default: World.Print("[error] unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is CommandException || e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            World.Print("[error] " + line + ": " + e.Message);
        }
    }

    class CommandException : Exception { public CommandException(string m) : base(m) { } }

    /// <summary>
    /// An active object by name; "Name#2" picks the second of that name in hierarchy order, and
    /// "Parent/Name" one under a parent of that name.
    /// </summary>
    public static GameObject Find(string target)
    {
        int nth = 1, hash = target.LastIndexOf('#');
        if (hash > 0) { nth = int.Parse(target.Substring(hash + 1)); target = target.Substring(0, hash); }
        string[] path = target.Split('/');
        GameObject found = Ordered().Where(g => g.activeInHierarchy && Matches(g.transform, path)).Skip(nth - 1).FirstOrDefault();
        return found ?? throw new CommandException("no active object " + target);
    }

    static bool Matches(Transform t, string[] path)
    {
        for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
            if (t == null || t.name != path[i]) return false;
        return true;
    }

    static GameObject[] Ordered() => UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).SelectMany(Walk).ToArray();
    static System.Collections.Generic.IEnumerable<GameObject> Walk(Transform t) => new[] { t.gameObject }.Concat(t.Cast<Transform>().SelectMany(Walk));

    /// <summary>
    /// What a button or trigger wired to TARGET's public method does: the method is called with ARG.
    /// A TARGET without a method is pressed as the engine presses a button: its onClick fires when it is enabled and interactable.
    /// </summary>
    public static void Click(string target, string arg)
    {
        int dot = target.LastIndexOf('.');
        if (dot < 0)
        {
            Button b = Find(target).GetComponent<Button>() ?? throw new CommandException(target + " has no Button");
            if (!b.enabled || !b.interactable) throw new CommandException(target + " cannot be pressed");
            b.onClick.Invoke();
            return;
        }
        GameObject g = Find(target.Substring(0, dot));
        string name = target.Substring(dot + 1);
        if (g.GetComponent<Selectable>() is Selectable s && !s.interactable) throw new CommandException(g.name + " is not interactable");
        foreach (Component c in g.GetComponents<Component>())
        {
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (arg == null ? 0 : 1))
                ?? c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            object[] values = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) };
            try { m.Invoke(c, values); }
            catch (TargetInvocationException e) { Debug.LogError(World.Short(e.InnerException)); }
            return;
        }
        throw new CommandException(g.name + " has no public method " + name);
    }

    static object Convert(string arg, Type t)
    {
        if (arg == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
        if (t.IsEnum) return Enum.Parse(t, arg, true);
        if (typeof(Component).IsAssignableFrom(t)) return Find(arg).GetComponent(t);
        return System.Convert.ChangeType(arg, t, C);
    }

    /// <summary>
    /// The active scene, then every visible text and picked art on it and on the kept objects: not
    /// those scaled to nothing, fully transparent or under a canvas group faded out.
    /// </summary>
    public static void Screen()
    {
        World.Print("[screen] " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        foreach (GameObject g in Ordered().Where(Visible))
        {
            foreach (Text t in g.GetComponents<Text>())
                if (t.isActiveAndEnabled && t.color.a >= 0.01f && !string.IsNullOrEmpty(t.text)) World.Print("  " + g.name + ": " + t.text.Replace("\n", "\\n"));
            // Art other than an image's own placeholder (a star, an icon the game picked) shows as [sprite].
            foreach (Image i in g.GetComponents<Image>())
                if (i.isActiveAndEnabled && i.color.a >= 0.01f && i.sprite != null && i.sprite.name != g.name) World.Print("  " + g.name + ": [" + i.sprite.name + "]");
        }
    }

    static bool Visible(GameObject g)
    {
        if (g.transform.lossyScale.x == 0) return false;
        for (Transform t = g.transform; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is CanvasGroup c && c.alpha < 0.01f) return false;
        return true;
    }
}
