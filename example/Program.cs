// The console host: builds the scenes, loads one and runs the commands read from standard input.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// These are the accepted input names: the twelve named axes and buttons, then every KeyCode
    /// name. Key matches against this list ignoring case and passes on the spelling found here.
    /// </summary>
    static readonly string[] Inputs = "Horizontal,Vertical,Mouse X,Mouse Y,Joystick X,Joystick Y,Jump,Sprint,Crouch,Climb,Interact,Pause"
        .Split(',').Concat(Enum.GetNames(typeof(KeyCode))).ToArray();

    public static void Main(string[] args)
    {
        // Makes float parsing and printing use '.' whatever the machine's locale, so "wait 0.5"
        // and the numbers Show prints read the same everywhere.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.FilePath = "playerprefs.txt";
        Scenes.Register();
        // The first argument names the start scene, or splash if there is none. It goes through
        // Run, so an unknown name only prints a message.
        Run("scene " + (args.Length > 0 ? args[0] : "splash"));
        Engine.Step(1);
        string line;
        // Reads commands until quit is requested, input ends or Run returns false. Each line is
        // trimmed first.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && Run(line.Trim())) { }
    }

    /// <summary>
    /// Splits the line at its first space into a command and the trimmed rest. An exception from
    /// any command is printed after "error:" and reading goes on. The result is false after "quit"
    /// or once the game has asked to quit.
    /// </summary>
    public static bool Run(string line)
    {
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line[..sp], rest = sp < 0 ? "" : line[(sp + 1)..].Trim();
        int last = rest.LastIndexOf(' ');
        try
        {
            if (cmd == "quit") return false;
            else if (cmd == "scene" && Engine.Scenes.ContainsKey(rest)) SceneManager.LoadScene(rest);
            else if (cmd == "scene") Console.WriteLine("unknown scene: " + rest);
            else if (cmd is "hold" or "release" or "press") Key(cmd, rest);
            else if (cmd == "click") Click(rest);
            else if (cmd == "slide" && Find(last < 0 ? "" : rest[..last])?.GetComponent<Slider>() is Slider s && s)
                s.value = Number(rest[(last + 1)..], s.value);
            else if (cmd == "slide") Console.WriteLine("no such slider: " + rest);
            else if (cmd == "joystick") Input.joysticks = rest == "" ? new string[0] : new[] { rest };
            else if (cmd == "wait") Engine.Step((int)Math.Round(Number(rest, 0) * 60));
            else if (cmd == "show" && rest == "") Show();
            else if (cmd == "show") ShowObject(rest);
            else if (cmd != "") Console.WriteLine("unknown command: " + cmd);
        }
        catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        return !Engine.QuitRequested;
    }

    /// <summary>
    /// Parses with the invariant culture set in Main. On failure it prints a note and returns the
    /// fallback, so a bad slide value leaves the slider as it was and a bad wait runs no steps.
    /// </summary>
    static float Number(string s, float fallback)
    {
        if (float.TryParse(s, out float v)) return v;
        Console.WriteLine("not a number: " + s);
        return fallback;
    }

    static void Key(string cmd, string rest)
    {
        var parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float v = 1;
        // Only hold takes a trailing number, and only when another word comes before it. "hold
        // Horizontal -1" holds Horizontal at -1, while "hold Jump" holds at 1.
        if (cmd == "hold" && parts.Length > 1 && float.TryParse(parts[^1], out float f)) (v, parts) = (f, parts[..^1]);
        // Multi-word names such as Mouse X are rejoined with single spaces, so extra spaces typed
        // between the words don't matter.
        string name = Inputs.FirstOrDefault(n => n.Equals(string.Join(" ", parts), StringComparison.OrdinalIgnoreCase));
        if (name == null) Console.WriteLine("unknown input: " + rest);
        else if (cmd == "hold") Input.Hold(name, v);
        else if (cmd == "release") Input.Release(name);
        else { Input.Press(name); Engine.Step(1); }
    }

    /// <summary>
    /// Only a Button or Toggle on an active object found by exact name counts. One that is not
    /// interactable is ignored without a message; a Button fires its onClick listeners and a Toggle
    /// flips isOn.
    /// </summary>
    static void Click(string name)
    {
        var g = GameObject.Find(name);
        var s = g ? g.GetComponent<Selectable>() : null;
        if (!(s is Button || s is Toggle)) Console.WriteLine("no such button: " + name);
        else if (s.interactable && s is Button b) b.onClick.Invoke();
        else if (s.interactable && s is Toggle t) t.isOn = !t.isOn;
    }

    // An active object by name, or else an inactive child of an active object.
    static GameObject Find(string name)
    {
        var g = GameObject.Find(name);
        // The child search is skipped once GameObject.Find has found the object, and it stops at
        // the first child whose name matches.
        foreach (var t in Object.FindObjectsOfType<Transform>())
            for (int i = 0; !g && i < t.childCount; i++)
                if (t.GetChild(i).name == name) g = t.GetChild(i).gameObject;
        return g;
    }

    /// <summary>
    /// Rounds to three decimals. Adding 0f turns a rounded -0 into 0, so -0.0001 prints as 0 rather
    /// than -0.
    /// </summary>
    static string F(float f) => (MathF.Round(f, 3) + 0f).ToString();

    /// <summary>
    /// Case order matters. string comes before IEnumerable so text isn't printed as a list of
    /// characters, and Material comes before Object so it gets its details. Object is tested with
    /// Unity's bool, so a destroyed object prints null.
    /// </summary>
    static string Fmt(object v) => v switch
    {
        null => "null",
        string s => "\"" + s.Replace("\n", "\\n") + "\"",
        float f => F(f),
        Vector3 a => $"({F(a.x)}, {F(a.y)}, {F(a.z)})",
        Vector2 a => $"({F(a.x)}, {F(a.y)})",
        Quaternion q => Fmt(q.eulerAngles),
        Color c => $"RGBA({F(c.r)}, {F(c.g)}, {F(c.b)}, {F(c.a)})",
        Material m => $"{m.name} (color {Fmt(m.color)}, scale {Fmt(m.mainTextureScale)}, offset {Fmt(m.GetTextureOffset("_MainTex"))})",
        Object o => o ? o.name : "null",
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Fmt)) + "]",
        _ => v.ToString()
    };

    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        // Disabled Text and Image components are left out. TextMesh is listed whatever its state,
        // prefixed with its parent's name, which is empty when it has no parent.
        foreach (var t in Object.FindObjectsOfType<Text>().Where(t => t.enabled))
            Console.WriteLine($"text {t.name}: {Fmt(t.text)} alpha {F(t.color.a)}");
        foreach (var t in Object.FindObjectsOfType<TextMesh>())
            Console.WriteLine($"textmesh {t.transform.parent?.name}/{t.name}: {Fmt(t.text)} alpha {F(t.color.a)}");
        foreach (var i in Object.FindObjectsOfType<Image>().Where(i => i.enabled))
            Console.WriteLine($"image {i.name}: {Fmt(i.color)}");
        foreach (var l in GUI.labels) Console.WriteLine("label: " + l);
        Console.WriteLine($"cursor: visible {Cursor.visible}, {Cursor.lockState}\ntimeScale: {F(Time.timeScale)}");
    }

    static void ShowObject(string name)
    {
        var g = Find(name);
        if (!g) { Console.WriteLine("no such object: " + name); return; }
        Console.WriteLine($"{g.name}: position {Fmt(g.transform.position)} rotation {Fmt(g.transform.eulerAngles)} active {g.activeInHierarchy}");
        foreach (var c in g.GetComponents<Component>())
        {
            const BindingFlags all = BindingFlags.Public | BindingFlags.Instance;
            var values = c.GetType().GetFields(all).Concat<MemberInfo>(c.GetType().GetProperties(all))
                .Where(m => m.DeclaringType.IsSubclassOf(typeof(Component)) && m.Name != "material")
                .Select(m => { try { return m.Name + "=" + Fmt(m is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)m).GetValue(c)); } catch { return null; } })
                .Where(s => s != null);
            Console.WriteLine($"  {c.GetType().Name}: {string.Join(", ", values)}");
        }
    }
}
