using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the device and the player: dotnet run --project example -- STEP...
///   5                  run 5 seconds of frames
///   Type.Method[:arg]  click the button wired to that public handler (Type[i].Method: the i-th active one)
///   tap x,y            touch the board at world point x,y
///   drag x,y x,y       drag on the board from one point to another
///   pause / resume     the app goes to the background / comes back
///   screen             print every active Text that shows something, the open panels, and the cats and boxes on the board
/// At the end: the screen, pause (as Android does when leaving) and quit, which saves PlayerPrefs.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scene.Build();
        Play(args);
        Screen();
        Engine.Pause(true);
        Engine.Quit();
        foreach (Exception e in Engine.Errors) Console.WriteLine("Error: " + e.GetType().Name + ": " + e.Message);
    }

    /// <summary>Plays the steps on the scene that is loaded (tests use it too).</summary>
    public static void Play(params string[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            string step = args[i];
            Console.WriteLine("> " + step + (step == "tap" ? " " + args[i + 1] : step == "drag" ? " " + args[i + 1] + " " + args[i + 2] : ""));
            if (float.TryParse(step, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Engine.Run(seconds);
            else if (step == "tap")
            {
                Vector3 p = Point(args[++i]);
                Engine.Press(p);
                Engine.Step(Engine.FrameStep);
                Engine.Release(p);
                Engine.Step(Engine.FrameStep);
            }
            else if (step == "drag")
            {
                Vector3 from = Point(args[++i]), to = Point(args[++i]);
                Engine.Press(from);
                Engine.Step(Engine.FrameStep);
                for (int k = 1; k <= 5; k++)
                {
                    Engine.Move(from + (to - from) * (k / 5f));
                    Engine.Step(Engine.FrameStep);
                }
                Engine.Release(to);
                Engine.Step(Engine.FrameStep);
            }
            else if (step == "pause") Engine.Pause(true);
            else if (step == "resume") Engine.Pause(false);
            else if (step == "screen") Screen();
            else Click(step);
        }
    }

    private static Vector3 Point(string s)
    {
        string[] xy = s.Split(',');
        return new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0f);
    }

    /// <summary>Type.Method, Type.Method:arg or Type[i].Method: invokes the public handler on the active object.</summary>
    private static void Click(string step)
    {
        string arg = null;
        int colon = step.IndexOf(':');
        if (colon >= 0) { arg = step.Substring(colon + 1); step = step.Substring(0, colon); }
        int dot = step.LastIndexOf('.');
        if (dot < 0) { Console.WriteLine("unknown step: " + step); return; }
        string typeName = step.Substring(0, dot), method = step.Substring(dot + 1);
        int index = 0;
        int bracket = typeName.IndexOf('[');
        if (bracket >= 0)
        {
            index = int.Parse(typeName.Substring(bracket + 1, typeName.Length - bracket - 2));
            typeName = typeName.Substring(0, bracket);
        }
        Type type = typeof(GameManager).Assembly.GetType(typeName);
        if (type == null) { Console.WriteLine("unknown type: " + typeName); return; }
        // UnityCallAndroid takes the device's messages (ads, billing), which no click can send: billing never pays here.
        if (type == typeof(UnityCallAndroid)) { Console.WriteLine("UnityCallAndroid takes messages from the device, not clicks"); return; }
        MonoBehaviour[] targets = Engine.Objects.Where(g => g.activeInHierarchy)
            .Select(g => (MonoBehaviour)g.GetComponent(type)).Where(c => c != null && c.enabled).ToArray();
        if (index >= targets.Length) { Console.WriteLine("no active " + typeName + (index > 0 ? "[" + index + "]" : "")); return; }
        MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
        if (m == null) { Console.WriteLine("no handler " + typeName + "." + method); return; }
        object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        try { m.Invoke(targets[index], args); }
        catch (TargetInvocationException e) { Console.WriteLine("Exception in " + step + ": " + e.InnerException); Engine.Errors.Add(e.InnerException); }
    }

    /// <summary>Every active Text or TextMesh that shows something: its object path and text.</summary>
    private static void Screen()
    {
        Console.WriteLine("--- screen ---");
        foreach (GameObject go in Engine.Objects)
        {
            Text text = go.activeInHierarchy ? go.GetComponent<Text>() : null;
            if (text != null && text.enabled && text.text.Length > 0) Console.WriteLine(Path(go.transform) + ": " + text.text);
            TextMesh mesh = go.activeInHierarchy ? go.GetComponent<TextMesh>() : null;
            if (mesh != null && !string.IsNullOrEmpty(mesh.text)) Console.WriteLine(Path(go.transform) + ": " + mesh.text);
        }
        foreach (GameObject panel in Scene.Panels) if (panel.activeInHierarchy) Console.WriteLine("open: " + Path(panel.transform));
        // The board as the player sees it: each cat or box with its level, room, slot and position.
        foreach (NodeComponent node in Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<NodeComponent>()).Where(n => n != null))
            Console.WriteLine("board: " + (node.GetPoolId() == PoolEnums.PoolId.BaseItemBox ? "box" : "cat") + " level " + node.GetLevel()
                + " room " + node.GetScenceIndex() + " slot " + node.GetIndex() + " at " + node.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture)
                + "," + node.transform.position.y.ToString("0.0", CultureInfo.InvariantCulture));
        Console.WriteLine("--------------");
    }

    private static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
