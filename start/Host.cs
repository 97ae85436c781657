// The start: does the host's part of Unity's player. It builds the scene in code (Scene.Build) and
// runs frames of 1/60 s of game time on typed commands (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// These are the three mouse messages EngineHost sends on a click. An enabled behaviour that
    /// declares any of them makes its object show as clickable.
    /// </summary>
    static readonly string[] MouseMessages = { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" };

    // A fresh world with the scene built and awake, its PlayerPrefs in dataDir.
    public static void Start(string dataDir, int seed)
    {
        // Reset clears the world and loads PlayerPrefs before anything is built. While Loading is
        // set, the built components' Awake and OnEnable wait for EndLoad, so every reference Build
        // wires is in place before any component wakes.
        EngineHost.Reset(dataDir, seed);
        EngineHost.Loading = true;
        Scene.Build();
        EngineHost.EndLoad();
    }

    // Runs one command; false when the program should end.
    public static bool Run(string line)
    {
        // A null separator splits on whitespace. Blank lines and lines starting with # do nothing
        // and keep the program running.
        string[] args = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (args.Length == 0 || args[0].StartsWith("#"))
            return true;
        switch (args[0])
        {
            case "key":
                // Every key of a "+" list is pressed together for one frame, e.g. "key
                // leftshift+a". Names parse case-insensitively.
                EngineHost.PressKeys(args[1].Split('+').Select(Key).ToArray());
                Frames(1);
                break;
            case "hold":
                // The key stays held for the given seconds ("hold space 0.5" gives 30 frames),
                // then one more frame runs so the release is seen.
                EngineHost.SetKey(Key(args[1]), true);
                Frames(Seconds(args[2]));
                EngineHost.SetKey(Key(args[1]), false);
                Frames(1);
                break;
            case "click":
                // The optional third word picks among active objects of the same name, counting
                // from 1.
                GameObject go = Find(args[1], args.Length > 2 ? int.Parse(args[2]) : 1);
                if (go == null)
                {
                    Console.WriteLine("no active object named " + args[1]);
                    break;
                }
                EngineHost.Click(go);
                Frames(1);
                break;
            case "tap":
                // Coordinates are fractions of the screen: "tap 0.5 0.25" presses at half the
                // width and a quarter of the height up. Press and release fall in separate frames,
                // so the down and up edges each get their own frame.
                Vector3 pos = new Vector3(Number(args[1]) * Screen.width, Number(args[2]) * Screen.height, 0);
                EngineHost.SetMouse(pos, true);
                Frames(1);
                EngineHost.SetMouse(pos, false);
                Frames(1);
                break;
            case "wait":
                Frames(Seconds(args[1]));
                break;
            case "show":
                Console.Write(Show());
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + args[0]);
                break;
        }
        // A command ends the run when the game asked to quit during its frames.
        return !EngineHost.QuitRequested;
    }

    public static void Frames(int count)
    {
        // Frames stop as soon as a quit is asked for, so "wait 10" can end early.
        for (int i = 0; i < count && !EngineHost.QuitRequested; i++)
            EngineHost.Frame(EngineHost.FrameTime);
    }

    static int Seconds(string s)
    {
        // Seconds become whole frames, rounded to nearest: 0.5 / (1/60) = 30 frames, while
        // anything under 1/120 s gives none.
        return (int)Math.Round(Number(s) / EngineHost.FrameTime);
    }

    static float Number(string s)
    {
        // Invariant culture makes "0.5" read the same whatever the machine's locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static KeyCode Key(string name)
    {
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    // The nth active object of that name (Instantiate's copies answer to it too; a button's label, named
    // as its button, doesn't count).
    public static GameObject Find(string name, int nth = 1)
    {
        // The parent test drops the label that Btn and Btn2 make as a child named like its button.
        // An nth past the last match gives null.
        return EngineHost.SceneObjects().Where(o => o.activeInHierarchy && Name(o) == name
            && (o.transform.parent == null || Name(o.transform.parent.gameObject) != name)).Skip(nth - 1).FirstOrDefault();
    }

    static string Name(GameObject o)
    {
        return o.name.Replace("(Clone)", "");
    }

    // Each text on screen with its object's name, then each clickable object on screen.
    public static string Show()
    {
        var sb = new System.Text.StringBuilder();
        int seen = 0;
        // An object is listed only if some enabled camera draws its layer: layer 8 needs bit 1 <<
        // 8 = 256 in the union of their culling masks.
        foreach (Camera cam in Camera.allCameras)
            seen |= cam.cullingMask;
        var active = EngineHost.SceneObjects().Where(o => o.activeInHierarchy && (seen & (1 << o.layer)) != 0 && !Hidden(o)).ToList();
        foreach (GameObject o in active)
        {
            // Newlines become " | " so each text stays on one output line.
            foreach (string text in Texts(o))
                sb.AppendLine(Name(o) + ": " + text.Replace("\n", " | "));
        }
        // Names come in scene order and may repeat, since copies lose their (Clone) suffix.
        var clickable = active.Where(Clickable).Select(Name).ToList();
        if (clickable.Count > 0)
            sb.AppendLine("clickable: " + string.Join(", ", clickable));
        return sb.ToString();
    }

    // Hidden by the game while still active: a button it hid (animated away), a renderer it switched off.
    static bool Hidden(GameObject o)
    {
        Renderer r = o.GetComponent<Renderer>();
        if (r != null && !r.enabled)
            return true;
        ButtonBase b = o.GetComponentInParent<ButtonBase>();
        return b != null && !b.visible;
    }

    static IEnumerable<string> Texts(GameObject o)
    {
        foreach (var t in o.GetComponents<TMPro.TextMeshPro>())
            if (t.enabled && t.color.a > 0 && !string.IsNullOrEmpty(t.text))
                yield return t.text;
        // TextMesh texts are listed without an enabled check, unlike the other two kinds.
        foreach (var t in o.GetComponents<TextMesh>())
            if (!string.IsNullOrEmpty(t.text))
                yield return t.text;
        foreach (var t in o.GetComponents<GUIText>())
            if (t.enabled && !string.IsNullOrEmpty(t.text))
                yield return t.text;
    }

    static bool Clickable(GameObject o)
    {
        Collider c = o.GetComponent<Collider>();
        if (c == null || !c.enabled)
            return false;
        // An object needs an enabled collider and an enabled behaviour whose class, or a base up
        // to MonoBehaviour, declares a mouse message.
        return o.GetComponents<MonoBehaviour>().Any(b => b.enabled && MouseMessages.Any(m =>
            HasMethod(b.GetType(), m)));
    }

    static bool HasMethod(Type t, string name)
    {
        // Searching each level with DeclaredOnly finds private handlers declared in a base class,
        // which one GetMethod on the derived type would miss.
        for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            if (t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
                return true;
        return false;
    }
}
