// The host plays Unity's part: it runs frames, turns typed commands into taps, and prints the
// panels on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Each simulated frame advances the clock by 0.02 seconds, so one second of game time is 50
    /// frames.
    /// </summary>
    private const float FrameTime = 0.02f;

    public static void Run(float seconds)
    {
        // The frame count is seconds divided by FrameTime, rounded to the nearest whole number, so
        // Run(1) runs 50 frames and Run(0) runs none.
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
        {
            Engine.Frame(FrameTime);
        }
    }

    // `Target.Method [args]`, `swipe left|right` or `wait S`; then a second of frames
    public static void Command(string line)
    {
        // Empty words are dropped, so a doubled space changes nothing. The line must hold at least
        // one word, because words[0] is read without a check.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words[0] == "wait")
        {
            // The wait is parsed with the invariant culture, so "0.5" always means half a second.
            // Only those frames run, without the extra second below.
            Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            return;
        }
        if (words[0] == "swipe")
        {
            // Any second word other than "left" swipes right by 200 pixels.
            Swipe(words[1] == "left" ? -200 : 200);
        }
        else
        {
            Tap(words[0], words.Skip(1).ToArray());
        }
        // A second of frames lets new behaviours wake and start, and lets coroutines started by
        // the command move on before the caller prints.
        Run(1);
    }

    // Calls the method on the component whose type or GameObject name is the target, as NGUI's
    // button does: one on screen if there is one
    public static void Tap(string target, params string[] args)
    {
        // The last dot splits the target. For "GameManager.StartNewGame" the component or object
        // name is "GameManager" and the method is "StartNewGame". With no dot, dot is -1 and
        // Substring(0, -1) throws.
        int dot = target.LastIndexOf('.');
        string name = target.Substring(dot + 1);
        // A method qualifies only if the given strings can fill it: at least as many parameters as
        // arguments, and no more required parameters than arguments.
        var taps = from component in Engine.Components()
                   where component.GetType().Name == target.Substring(0, dot) || component.name == target.Substring(0, dot)
                   from method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                   where method.Name == name && method.GetParameters().Length >= args.Length
                       && method.GetParameters().Count(p => !p.IsOptional) <= args.Length
                   orderby component.gameObject.activeInHierarchy descending, Depth(method.DeclaringType) descending
                   select new { component, method };
        // Components on objects active in the hierarchy come first. Next comes the method whose
        // declaring class sits deepest in the inheritance chain, so a subclass method beats a base
        // one of the same name. First throws when nothing matches.
        var tap = taps.First();
        ParameterInfo[] parameters = tap.method.GetParameters();
        // Each given string is converted to its parameter's type with the invariant culture, for
        // example "true" to bool or "3" to int. Parameters past the given strings take their
        // declared defaults.
        tap.method.Invoke(tap.component, parameters.Select((p, i) => i < args.Length
            ? Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray());
    }

    // Press, drag and release over three frames
    public static void Swipe(float distance)
    {
        // The press, the move along x and the release each hold for exactly one frame, because
        // each flag is cleared after its frame.
        Input.mousePosition = new Vector3(480, 320, 0);
        Input.buttonDown = true;
        Engine.Frame(FrameTime);
        Input.buttonDown = false;
        Input.mousePosition = new Vector3(480 + distance, 320, 0);
        Engine.Frame(FrameTime);
        Input.buttonUp = true;
        Engine.Frame(FrameTime);
        Input.buttonUp = false;
    }

    // The panels on screen with their labels, sliders, models and cars; then coins, level and car
    public static void Print()
    {
        // Only components whose class name ends in "Panel" and whose object is active in the
        // hierarchy are printed, in the order the objects were created.
        foreach (Component panel in Engine.Components().Where(c => c.GetType().Name.EndsWith("Panel") && c.gameObject.activeInHierarchy))
        {
            List<string> parts = new List<string>();
            Collect(panel.transform, parts);
            Console.WriteLine("  [" + panel.GetType().Name + "] " + string.Join("  ", parts));
        }
        // GameManager does not exist until the game scene is built, so there is no car to show
        // before then.
        string car = GameManager.Instance == null ? string.Empty : "  car " + GameManager.Instance.mPlayer.GetComponent<MeshFilter>().mesh.name;
        Console.WriteLine("  coins " + GameManager.Coin + "  level " + GameManager.PlayerLevel + car);
    }

    private static void Collect(Transform node, List<string> parts)
    {
        // An inactive object hides its whole subtree. activeSelf is enough here because the walk
        // starts at a panel already known to be active.
        if (!node.gameObject.activeSelf)
        {
            return;
        }
        UILabel label = node.GetComponent<UILabel>();
        UISlider slider = node.GetComponent<UISlider>();
        MeshFilter model = node.GetComponent<MeshFilter>();
        UICharacterItem item = node.GetComponent<UICharacterItem>();
        if (label != null)
        {
            parts.Add(node.name + "=" + label.text);
        }
        if (slider != null)
        {
            parts.Add(node.name + "=" + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
        }
        if (model != null)
        {
            parts.Add(node.name + "=" + model.mesh?.name);
        }
        if (item != null)
        {
            // A shown coin lock reads "locked"; otherwise a shown ad lock reads "ad"; with neither
            // shown the car reads "owned".
            parts.Add(node.name + "=" + (item.lockIcon.activeSelf ? "locked" : item.lockAds.activeSelf ? "ad" : "owned"));
        }
        for (int i = 0; i < node.childCount; i++)
        {
            Collect(node.GetChild(i), parts);
        }
    }

    private static int Depth(Type type)
    {
        // Counts the class chain: object gives 1, and a class that derives directly from object
        // gives 2.
        return type == null ? 0 : 1 + Depth(type.BaseType);
    }
}
