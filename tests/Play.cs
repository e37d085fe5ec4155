using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the start as a player does: an empty save in a temporary folder, a fixed Random seed,
/// typed commands, and the printed lines back.
/// </summary>
static class Play
{
    static readonly List<string> lines = new List<string>();

    /// <summary>Starts the game afresh (empty save, game statics back to their first values); returns
    /// every line printed.</summary>
    public static List<string> Start(params string[] commands)
    {
        foreach (Type t in typeof(GlobalParam).Assembly.GetTypes())
            if (t.TypeInitializer != null && !t.ContainsGenericParameters) t.TypeInitializer.Invoke(null, null);
        lines.Clear();
        UnityEngine.Debug.Output = lines.Add;
        string save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        GameHost.Start(save, 1);
        Then(commands);
        return lines.ToList();
    }

    /// <summary>Types more commands; returns the lines printed for them.</summary>
    public static List<string> Then(params string[] commands)
    {
        int from = lines.Count;
        foreach (string c in commands) GameHost.Run(c);
        return lines.Skip(from).ToList();
    }

    /// <summary>Everything printed since Start.</summary>
    public static List<string> All { get { return lines; } }

    /// <summary>From a fresh save through the opening (skipped) into Home, past tutorial 1.</summary>
    public static void ToHome()
    {
        Start("wait 2", "OpningControoler.SkipButton", "wait 3", "OpningControoler.DisideButton",
            "YesNoButtonControoler.Button1", "wait 4");
        for (int i = 0; i < 8; i++) Then("TyutorealControoler.NextButton");
        Then("wait 2");
    }

    public static void NoException()
    {
        Assert.DoesNotContain(lines, l => l.StartsWith("Exception"));
    }
}
