// The start: Unity's part and no more. Builds scenes from the tables in Scenes.cs, runs frames,
// delivers typed input and prints the screen as text. See README.md for the commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class GameHost
{
    static readonly Assembly game = typeof(GlobalParam).Assembly;

    public static void Main()
    {
        Start("save", null);
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>Starts with scene Home, the save in saveDir, and Random seeded when a seed is given.</summary>
    public static void Start(string saveDir, int? seed)
    {
        EngineLoop.Reset();
        Application.persistentDataPath = saveDir;
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        EngineLoop.SceneBuilder = Scenes.Build;
        Guard(() => EngineLoop.LoadSceneNow("Home"));
        // The scene's first frame runs before any input can arrive.
        Frames(1);
    }

    /// <summary>Runs one typed command.</summary>
    public static void Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0) return;
        Debug.Output("> " + line);
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                Frames((int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Time.FrameSeconds));
                return;
            case "tap":
                Input.Press(0);
                Frames(1);
                return;
            case "key":
                Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), rest));
                Frames(1);
                return;
            case "swipe":
                Vector2 end = rest == "left" ? new Vector2(-150, 0) : rest == "right" ? new Vector2(150, 0)
                    : rest == "up" ? new Vector2(0, 150) : new Vector2(0, -150);
                Guard(() => IT_Gesture.Swipe(new SwipeInfo(new Vector2(0, 0), end)));
                Frames(1);
                return;
            case "type":
                if (TouchScreenKeyboard.Current == null) Debug.Output("no keyboard is open");
                else TouchScreenKeyboard.Current.Finish(rest);
                Frames(1);
                return;
            case "show":
                Show();
                return;
        }
        Call(words[0], rest);
        Frames(1);
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Guard(EngineLoop.Step);
    }

    static void Guard(Action a)
    {
        try { a(); }
        catch (Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            EngineLoop.LogException(e);
        }
    }

    /// <summary>Type.Method args: calls the public method on the scene's active instance of Type,
    /// as a tapped button does.</summary>
    static void Call(string target, string rest)
    {
        int dot = target.IndexOf('.');
        string typeName = dot < 0 ? "" : target.Substring(0, dot);
        // Type#N picks the Nth active instance where the scene holds several (plates, icons).
        int nth = 0;
        int hash = typeName.IndexOf('#');
        if (hash >= 0)
        {
            nth = int.Parse(typeName.Substring(hash + 1));
            typeName = typeName.Substring(0, hash);
        }
        Type type = game.GetTypes().FirstOrDefault(t => t.Name == typeName);
        if (type == null) { Debug.Output("unknown command: " + target); return; }
        string[] args = rest.Length == 0 ? new string[0] : rest.Split(' ');
        MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(x => x.Name == target.Substring(dot + 1) && x.GetParameters().Length == args.Length);
        if (m == null) { Debug.Output("no method " + target + " with " + args.Length + " arguments"); return; }
        object instance = null;
        if (!m.IsStatic)
        {
            // A button may call a component whose own object is closed (a window's controller).
            instance = EngineLoop.ActiveComponents(type).Skip(nth).FirstOrDefault() ?? EngineLoop.SceneComponents(type).Skip(nth).FirstOrDefault();
            if (instance == null) { Debug.Output("no active " + type.Name); return; }
        }
        object[] values = m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        Guard(() => m.Invoke(instance, values));
    }

    /// <summary>Prints every active Text with the names of its objects.</summary>
    static void Show()
    {
        foreach (Text t in EngineLoop.ActiveComponents(typeof(Text)).Cast<Text>())
            if (!string.IsNullOrEmpty(t.text))
                Debug.Output(EngineLoop.PathOf(t.gameObject) + ": " + t.text.Replace("\n", "\\n"));
    }
}
