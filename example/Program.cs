/*
 * Drives the engine from text commands. Boot clears all engine state, registers both scene
 * builders and runs one frame, because a scene load only happens at the end of a frame. Main then
 * reads lines until input ends or Do returns false on quit. Commands either advance the engine
 * (wait runs frames, key runs one frame with the key down, click calls a method and runs one
 * frame) or only report (look). The screen, meaning each enabled Text on an active object, is
 * printed after every command except an empty line or quit.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host: registers the scenes, loads "Main", then feeds time, keys and button clicks from typed
/// commands and prints the screen after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Boot runs first, so the first printout already shows the built Main scene.
        Boot();
        Print(Console.Out);
        string line;
        // The loop body is empty because Do does the work inside the condition; the loop ends on
        // end of input (ReadLine gives null) or when Do returns false.
        while ((line = Console.ReadLine()) != null && Do(line, Console.Out))
        {
        }
    }

    public static void Boot()
    {
        Engine.Reset();
        SceneManager.Register("Main", Scenes.BuildMain);
        SceneManager.Register("Game", Scenes.BuildGame);
        SceneManager.LoadScene("Main");
        // LoadScene only records the name. This frame's end builds Main and runs Awake on its
        // objects, and their Start comes with the next Step.
        Engine.Step();
    }

    /// <summary>Runs one command; false after quit.</summary>
    public static bool Do(string line, TextWriter output)
    {
        // Splits into at most two pieces, the command word and the rest: "wait 1.5" gives "wait"
        // and "1.5", and a bare "quit" leaves rest empty.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "":
                return true;
            case "quit":
                Engine.Quit();
                return false;
            case "wait":
                // Run turns seconds into whole frames at 1/60 s: "wait 0.5" gives 30 Steps and
                // "wait 0.01" rounds to one. The invariant culture reads "0.5" the same under any
                // locale, and text that is not a number throws out of Do.
                Engine.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "key":
                // Takes case-sensitive enum names such as LeftArrow. Press marks the key and runs
                // exactly one frame, and the mark is cleared at that frame's end, so GetKeyDown
                // sees the key in that frame only.
                Engine.Press(Enum.Parse<KeyCode>(rest));
                break;
            case "click":
                Click(rest, output);
                break;
            case "look":
                Look(rest, output);
                break;
            default:
                output.WriteLine("commands: wait SECONDS, key NAME, click Type.Method [ARG], look NAME, quit");
                break;
        }
        // Also printed after the help text and after a click or look that found nothing.
        Print(output);
        return true;
    }

    /// <summary>What a UI button's On Click does: a public method of the active component of that type.</summary>
    static void Click(string target, TextWriter output)
    {
        string[] parts = target.Split(' ', 2);
        string[] call = parts[0].Split('.');
        // The type is looked up by name as typed, in the assembly that holds GameManager. An
        // unknown name gives null and falls through to the message below.
        Type type = typeof(GameManager).Assembly.GetType(call[0]);
        // Only active, non-prefab scene objects are searched, in creation order, and the first
        // match wins. A script on a hidden window therefore can't be clicked until that window is
        // active.
        Component component = type == null ? null : Engine.SceneObjects().Select(go => go.GetComponent(type)).FirstOrDefault(c => c != null);
        MethodInfo method = component?.GetType().GetMethod(call.Length > 1 ? call[1] : "");
        if (method == null)
        {
            output.WriteLine("nothing active to click: " + parts[0]);
            return;
        }
        // Everything after the method name becomes one argument: none when absent, an int when it
        // parses as one, otherwise the raw string. So "click T.M 3" passes 3 and "click T.M red"
        // passes "red".
        object[] args = parts.Length < 2 ? new object[0] : int.TryParse(parts[1], out int n) ? new object[] { n } : new object[] { parts[1] };
        method.Invoke(component, args);
        // One frame after the call lets the Start calls, coroutines, delayed destroys and any
        // scene load that the call set off take effect before the screen is printed.
        Engine.Step();
    }

    static void Look(string name, TextWriter output)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            output.WriteLine("no active object " + name);
            return;
        }
        // The Vector2 casts drop z, so position and scale print as two numbers; State appends the
        // component dump.
        output.WriteLine(name + " at " + (Vector2)go.transform.position + " scale " + (Vector2)go.transform.localScale + " rotation " + go.transform.rotation.z + State(go));
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            // Lists only direct children that are themselves active; deeper descendants are not
            // shown.
            if (child.activeSelf)
            {
                output.WriteLine("  " + child.name + " at " + (Vector2)child.transform.position + State(child));
            }
        }
    }

    static string State(GameObject go)
    {
        string text = "";
        // Transform is left out because the line above already shows its position and scale.
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            bool script = c is MonoBehaviour;
            text += " | " + c.GetType().Name;
            foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public))
            {
                FieldInfo f = m as FieldInfo;
                PropertyInfo p = m as PropertyInfo;
                Type t = f?.FieldType ?? p?.PropertyType;
                // Scripts show only public fields of type int, float, bool or string. Engine
                // components show every public field, inherited ones included, plus only the
                // public properties declared on their own type; an AudioSource, for example, shows
                // isPlaying and volume.
                bool shown = script ? f != null && (t == typeof(int) || t == typeof(float) || t == typeof(bool) || t == typeof(string))
                    : f != null || p != null && p.DeclaringType == c.GetType();
                if (shown)
                {
                    object value = f != null ? f.GetValue(c) : p.GetValue(c);
                    // Unity objects print by name, as "null" when the ! test says the object is
                    // gone, or by type name when the name is empty. Arrays print as a count, such
                    // as "3 items".
                    text += " " + m.Name + "=" + (value is UnityEngine.Object o ? (!o ? "null" : o.name == "" ? o.GetType().Name : o.name) : value is Array a ? a.Length + " items" : value);
                }
            }
        }
        return text;
    }

    public static void Print(TextWriter output)
    {
        output.WriteLine("[" + SceneManager.GetActiveScene().name + "]");
        foreach (GameObject go in Engine.SceneObjects())
        {
            Text text = go.GetComponent<Text>();
            // A disabled Text is skipped even on an active object. Objects come in creation order,
            // so lines follow the order in which the scene builder made them.
            if (text != null && text.enabled)
            {
                output.WriteLine(go.name + ": " + text.text);
            }
        }
    }
}
