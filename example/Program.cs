// The start: loads the main scene and runs the player loop, reading typed commands from standard input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const string Help = "commands: click PATH | type PATH TEXT | tap X Y | drag X1 Y1 X2 Y2 | wait SECONDS | show PATH | quit";

    public static void Main()
    {
        UnityHost.Echo = true;
        StartScene.Load();
        UnityHost.Step(3);
        Console.WriteLine(Help);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splits into at most two parts, the command word and the rest kept whole, so "type
            // Canvas/Field hello world" hands "Canvas/Field hello world" to TypeText. Trimming
            // first means a blank line yields the empty command, which does nothing.
            string[] words = line.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "": break;
                case "quit": return;
                case "click": Run(rest, go => UnityHost.Click(go)); break;
                case "type": TypeText(rest); break;
                // A tap is a drag given only two numbers: Drag sees a two-value array and uses the
                // same point as start and end.
                case "tap": Drag(Numbers(rest, 2)); break;
                case "drag": Drag(Numbers(rest, 4)); break;
                // Seconds are parsed with the invariant culture, so "0.5" means half a second
                // whatever the machine's locale is.
                case "wait": UnityHost.Step(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "show": Run(rest, Show); break;
                default: Console.WriteLine(Help); break;
            }
        }
    }

    /// <summary>
    /// Resolves the path, runs the action on the found object, then advances one frame with
    /// UnityHost.Frame. An unknown path only prints a message and runs nothing.
    /// </summary>
    static void Run(string path, Action<GameObject> action)
    {
        GameObject go = Locate(path);
        if (go == null)
        {
            Console.WriteLine("not found: " + path);
            return;
        }
        action(go);
        UnityHost.Frame();
    }

    static void TypeText(string rest)
    {
        string[] parts = rest.Split(' ', 2);
        // Everything after the first space becomes the InputField text, spaces included. A path
        // with no text sets the field to the empty string.
        Run(parts[0], go => go.GetComponent<InputField>().text = parts.Length > 1 ? parts[1] : "");
    }

    static void Show(GameObject go)
    {
        // Passing true includes inactive descendants, so show also reports the label of a hidden
        // object. It reports the first Text found on the object or below it.
        Text text = go.GetComponentInChildren<Text>(true);
        Console.WriteLine(go.name + " active=" + go.activeInHierarchy + (text != null ? " text=" + text.text : ""));
    }

    /// <summary>
    /// Empty entries are dropped, so repeated spaces do not count as values. Only the first count
    /// values are read and any extra words are ignored; for example "tap 100  200 9" gives [100,
    /// 200].
    /// </summary>
    static float[] Numbers(string rest, int count)
    {
        string[] parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] values = new float[count];
        for (int i = 0; i < count; i++)
        {
            values[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
        }
        return values;
    }

    static void Drag(float[] v)
    {
        Vector3 from = new Vector3(v[0], v[1]);
        Vector3 to = v.Length > 2 ? new Vector3(v[2], v[3]) : from;
        UnityHost.MouseDown(from);
        UnityHost.Frame();
        // Moves in ten equal steps, from i/10 = 0.1 up to 1.0, with one frame each, so the last
        // move lands exactly on the end point. For "drag 0 0 100 0" the pointer moves to x = 10,
        // 20, … 100.
        for (int i = 1; i <= 10; i++)
        {
            UnityHost.MouseMove(Vector3.Lerp(from, to, i / 10f));
            UnityHost.Frame();
        }
        UnityHost.MouseUp(to);
        UnityHost.Frame();
    }

    // A path of names from a root object, inactive objects included.
    static GameObject Locate(string path)
    {
        // The first name goes through GameObject.Find, which in Unity returns active objects only.
        // Later names are matched among direct children with Transform.GetChild, which sees
        // inactive children too.
        string[] names = path.Split('/');
        GameObject current = GameObject.Find(names[0]);
        // Stops as soon as a level of the path is missing, so any missing name makes the whole
        // lookup return null.
        for (int i = 1; i < names.Length && current != null; i++)
        {
            Transform parent = current.transform;
            // Cleared first so that when no child matches, current stays null and ends the loop.
            // With duplicate child names, the first match wins.
            current = null;
            for (int c = 0; c < parent.childCount; c++)
            {
                if (parent.GetChild(c).name == names[i])
                {
                    current = parent.GetChild(c).gameObject;
                    break;
                }
            }
        }
        return current;
    }
}
