/*
 * Runs a text-driven session against the engine. Start must come first: it clears Engine and
 * InputManager, seeds Random with 1 so runs repeat, registers both scene builders and loads scene
 * 0. Execute then handles one line at a time, splitting it into words and dispatching on the
 * first. The helpers locate objects through Find and then act on UI components, call methods by
 * reflection or feed the InControl device. Errors the user can cause are printed as error lines,
 * and any other exception reaches the caller.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using InControl;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the engine: registers the scenes, loads scene 0 and carries out the typed
/// commands (type, set, send, pad, wait, show, inspect, quit), writing to standard output.
/// </summary>
public static class Host
{
    /// <summary>
    /// Invariant culture keeps parsing and printing of numbers independent of the machine's locale,
    /// so "0.5" reads as a half everywhere.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>Clears the whole world and loads the menu scene.</summary>
    public static void Start()
    {
        Engine.Reset();
        InputManager.Reset();
        UnityEngine.Random.InitState(1);
        Engine.RegisterScene(0, "Menu", MenuScene.Build);
        Engine.RegisterScene(1, "Game", GameScene.Build);
        Engine.LoadSceneNow(0);
    }

    /// <summary>Carries out one command line; false when the line is quit.</summary>
    public static bool Execute(string line)
    {
        // Removing empty entries lets words be separated by runs of spaces; a blank line gives no
        // words and is ignored. Tabs do not separate words.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        try
        {
            switch (words[0])
            {
                case "quit": return false;
                case "wait": Engine.Wait(float.Parse(words[1], Inv)); break;
                case "show": Show(); break;
                case "inspect": Inspect(Find(words[1])); break;
                // The text is the rest of the line after two words, so inner spaces survive: "type
                // LoginName  John Smith" sets "John Smith".
                case "type": Find(words[1]).GetComponent<InputField>().text = Rest(line, 2); break;
                case "set": Set(Find(words[1]), words[2]); break;
                // An argument exists only when a fourth word does, and it is then everything after
                // the method name, spaces included; without one, Send looks for a parameterless
                // method.
                case "send": Send(Find(words[1]), words[2], words.Length > 3 ? Rest(line, 3) : null); break;
                case "pad": Pad(words); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e) when (e is HostError || e is IndexOutOfRangeException || e is FormatException)
        {
            // Only three exception types are caught here. A HostError prints its own message,
            // while a missing word (index out of range) or a bad number (format error) prints the
            // command's usage.
            Console.WriteLine("error: " + (e is HostError ? e.Message : "usage: " + Usage(words[0])));
        }
        return true;
    }

    sealed class HostError : Exception { public HostError(string m) : base(m) { } }

    /// <summary>
    /// Commands without their own arm fall to the inspect usage, since inspect is the only other
    /// command that reads a word.
    /// </summary>
    static string Usage(string command) => command switch
    {
        "type" => "type <object> <text>",
        "set" => "set <object> <number|on|off>",
        "send" => "send <object> <Method> [int|text]",
        "pad" => "pad <lx> <ly> <rx> <ry> [a] [start]",
        "wait" => "wait <seconds>",
        _ => "inspect <object>",
    };

    /// <summary>
    /// Drops the first skip words and returns the rest untouched. For example, Rest("send Door Open
    /// a b", 3) passes through "Door Open  a b" and "Open  a b" to reach "a b". With fewer words
    /// than skip, it returns an empty string.
    /// </summary>
    static string Rest(string line, int skip)
    {
        string rest = line.TrimStart();
        for (int i = 0; i < skip; i++)
        {
            int space = rest.IndexOf(' ');
            rest = space < 0 ? "" : rest.Substring(space + 1).TrimStart();
        }
        return rest;
    }

    /// <summary>A scene object by name, an active one first.</summary>
    public static GameObject Find(string name)
    {
        var all = Engine.World().Where(g => g.name == name).ToList();
        // Names may repeat. The first active match in World order wins, then the first inactive
        // one, and no match throws HostError.
        return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault() ?? throw new HostError("no object named " + name);
    }

    static void Set(GameObject go, string value)
    {
        var toggle = go.GetComponent<Toggle>();
        var slider = go.GetComponent<Slider>();
        // A Toggle takes precedence over a Slider on the same object. Any value other than exactly
        // "on", typos included, switches the toggle off.
        if (toggle != null) toggle.isOn = value == "on";
        else if (slider != null) slider.value = float.Parse(value, Inv);
        else throw new HostError(go.name + " has no Slider or Toggle");
    }

    static void Send(GameObject go, string method, string arg)
    {
        // The candidates are each MonoBehaviour in component order, then the GameObject itself,
        // cast to object so both fit one sequence. The first candidate with a match handles the
        // call.
        foreach (var mb in go.GetComponents<MonoBehaviour>().Cast<object>().Append(go))
        {
            // Methods are matched on name and parameter count only, so among overloads with equal
            // counts, the first one reflection returns is used.
            var m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            // The text is converted to the parameter's type, so "3" becomes an int for an int
            // parameter. A bad number raises FormatException, which Execute reports as usage.
            object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, Inv) };
            // An exception thrown inside the called method arrives wrapped. Its inner exception is
            // logged, and the command still counts as handled.
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { UnityEngine.Debug.LogException(e.InnerException); }
            return;
        }
        throw new HostError(go.name + " has no method " + method + (arg == null ? "()" : "(arg)"));
    }

    static void Pad(string[] w)
    {
        // Words 1 to 4 are the left and right stick axes. A missing one or a non-number is
        // reported as usage.
        float F(int i) => float.Parse(w[i], Inv);
        // The a and start flags are set when that word appears anywhere on the line.
        InputManager.ActiveDevice.Set(F(1), F(2), F(3), F(4), w.Contains("a"), w.Contains("start"));
    }

    /// <summary>The screen: active texts, input fields, sliders and toggles.</summary>
    static void Show()
    {
        // Active objects are walked in World order. For each component only the first matching
        // case prints, and a disabled Text prints nothing.
        foreach (var go in Engine.World().Where(g => g.activeInHierarchy))
        {
            foreach (var c in go.GetComponents<Component>())
            {
                if (c is Text t && t.enabled) Console.WriteLine("text   " + go.name + ": " + t.text);
                else if (c is InputField f) Console.WriteLine("field  " + go.name + ": [" + f.text + "]");
                else if (c is Slider s) Console.WriteLine("slider " + go.name + ": " + s.value.ToString(Inv) + "/" + s.maxValue.ToString(Inv));
                else if (c is Toggle tg) Console.WriteLine("toggle " + go.name + ": " + (tg.isOn ? "on" : "off"));
            }
        }
    }

    static void Inspect(GameObject go)
    {
        Console.WriteLine(go.name + " position " + go.transform.position + " rotation " + go.transform.eulerAngles
            + " active " + go.activeInHierarchy + " tag " + go.tag + " layer " + go.layer);
        foreach (var c in go.GetComponents<Component>())
        {
            if (c is Transform) continue;
            Console.WriteLine("  " + c.GetType().Name);
            var type = c.GetType();
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                Console.WriteLine("    " + f.Name + " = " + Format(f.GetValue(c)));
            // Properties are listed only for types outside Host's and OptionsManager's assemblies,
            // and only those declared on the type itself. Indexers and write-only properties are
            // skipped, since GetValue needs a getter and no index.
            if (type.Assembly != typeof(Host).Assembly && type.Assembly != typeof(OptionsManager).Assembly)
                foreach (var p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (p.GetIndexParameters().Length == 0 && p.CanRead) Console.WriteLine("    " + p.Name + " = " + Format(p.GetValue(c)));
        }
    }

    static string Format(object v)
    {
        // This uses UnityEngine.Object's own equality, so an object that compares equal to null
        // prints null instead of its name.
        if (v is UnityEngine.Object o) return o == null ? "null" : o.name;
        // Strings also implement IEnumerable, so they are tested first to print quoted rather than
        // as a list of characters.
        if (v is string s) return "\"" + s + "\"";
        if (v is UnityEngine.UI.ColorBlock b) return "{normalColor: " + Format(b.normalColor) + "}";
        // Dictionaries precede the general enumerable case so they print as key: value pairs.
        // Items are formatted recursively, so a bool[2] prints [False, False].
        if (v is IDictionary d) return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + ": " + Format(d[k]))) + "}";
        if (v is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
        // Numbers print with invariant culture, so 0.5f prints 0.5.
        if (v is IFormattable f) return f.ToString(null, Inv);
        return v == null ? "null" : v.ToString();
    }
}
