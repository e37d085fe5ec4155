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

    /// <summary>The Random seed of the next Start.</summary>
    public static int Seed = 1;

    /// <summary>Starts the game afresh (empty save, game statics back to their first values); returns
    /// every line printed.</summary>
    public static List<string> Start(params string[] commands)
    {
        ResetStatics();
        lines.Clear();
        UnityEngine.Debug.Output = lines.Add;
        string save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        GameHost.Start(save, Seed);
        Then(commands);
        return lines.ToList();
    }

    static Dictionary<System.Reflection.FieldInfo, object> firstValues;

    /// <summary>Puts every static field of the game back to the value it had before the first test.</summary>
    static void ResetStatics()
    {
        if (firstValues == null)
        {
            firstValues = new Dictionary<System.Reflection.FieldInfo, object>();
            foreach (Type t in typeof(GlobalParam).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) firstValues[f] = Copy(f.GetValue(null));
        }
        foreach (var e in firstValues) e.Key.SetValue(null, Copy(e.Value));
    }

    static object Copy(object v)
    {
        if (v is Array a) return a.Clone();
        if (v is System.Collections.IList list && v.GetType().IsGenericType)
        {
            var copy = (System.Collections.IList)Activator.CreateInstance(v.GetType());
            foreach (object o in list) copy.Add(o);
            return copy;
        }
        return v;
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

    /// <summary>Enters Home again through the language button, as a player reloads it.</summary>
    public static List<string> ReloadHome()
    {
        return Then("HomeControoler.OpenSettingWindow", "SettingWindow.JapaneseButton", "wait 1.2");
    }

    /// <summary>From Home, a perk drawn with a ticket the login bonus gave (training menu).</summary>
    public static void DrawPerk()
    {
        Then("HomeControoler.OpenStatsuBuildWindow", "wait 1", "ButtonContooler.Button 2", "YesNoButtonControoler.Button1",
            "wait 3", "HomeControoler.CloseGatyaWindow", "YesNoButtonControoler.Button2", "wait 1", "ButtonContooler.Button 3", "wait 1.5");
    }

    /// <summary>A charm with abilities, for the sub slot: pairs of (ability id, value).</summary>
    public static string Charm(params int[] abilities)
    {
        int[] record = { 160, 0, 0, 1, 0, 1, -1, -1, -1, -1, -1, -1, 0, 0, -1, 0, -1 };
        for (int i = 0; i < abilities.Length; i++) record[6 + i] = abilities[i];
        return string.Join(":", record) + ":";
    }

    /// <summary>A weapon strong enough to end a fight in one hit.</summary>
    public static readonly string Greatsword = "48:5000:0:11:0:1:-1:-1:-1:-1:-1:-1:0:0:12:0:1:";

    /// <summary>From Home with every battle tutorial seen, into the first battle of a mission;
    /// setup runs on the save first (gear, stats, bag).</summary>
    public static List<string> ToBattle(string charm = null, string weapon = null, Action setup = null, int area = 0, int dungeon = 0)
    {
        ReadyForBattle(charm, weapon, setup);
        return ToMission(area, dungeon);
    }

    /// <summary>Home again after the first visit, with the day's login bonus taken, every battle
    /// tutorial seen, the gear worn and setup run on the save.</summary>
    public static void ReadyForBattle(string charm = null, string weapon = null, Action setup = null)
    {
        ToHome();
        if (weapon != null)
        {
            PlayerPrefs.SetString("ItemData1", weapon);
            PlayerPrefs.SetInt("UnitItem0_0", 1);
        }
        PlayerPrefs.SetString("GetLoginBunasTime", DateTime.Now.Ticks.ToString());
        for (int n = 2; n <= 5; n++) PlayerPrefs.SetInt("TrainingTyutorealFlg" + n, 1);
        if (charm != null)
        {
            PlayerPrefs.SetString("ItemData0", charm);
            PlayerPrefs.SetInt("UnitItem0_2", 0);
        }
        setup?.Invoke();
        ReloadHome();
    }

    /// <summary>The last text that show printed for that object path, or null.</summary>
    public static string Text(List<string> shown, string path)
    {
        string line = shown.LastOrDefault(l => l.StartsWith(path + ": "));
        return line?.Substring(path.Length + 2);
    }

    /// <summary>From Home, the map: an area, its dungeon, YES.</summary>
    public static List<string> ToMission(int area = 0, int dungeon = 0)
    {
        return Then("HomeControoler.OpenMapWindow", "wait 1.1", "MapControoler.SelectSeanButton " + area, "MapControoler.MapButton " + dungeon,
            "YesNoButtonControoler.Button1", "wait 1.2");
    }

    /// <summary>From the command panel: attack, wait for the ring to enter the target and tap.</summary>
    public static List<string> TapOnTarget()
    {
        Then("ButtonContooler.Button 0", "wait 0.3");
        var a = (BattleActionControoler)EngineLoop.SceneComponents(typeof(BattleActionControoler)).Single();
        for (int i = 0; i < 60 && a.playerTargetSprite.transform.localScale.x > a.targetSprite.transform.localScale.x; i++) Then("wait 0.0333");
        return Then("tap");
    }

    /// <summary>From the command panel, at 1 HP: no tap, and the enemy's blow ends it.</summary>
    public static void LoseFight()
    {
        GlobalParam.nowHP[0] = 1;
        Then("ButtonContooler.Button 0");
        Until(() => Shown("ButtonContooler/buttonObj/choiceButton0") == "返回王都");
    }

    /// <summary>What the screen shows at that object path now (what show prints), or null.</summary>
    public static string Shown(string path)
    {
        return EngineLoop.ActiveComponents(typeof(UnityEngine.UI.Text)).Cast<UnityEngine.UI.Text>()
            .Where(t => !string.IsNullOrEmpty(t.text) && EngineLoop.PathOf(t.gameObject) == path)
            .Select(t => t.text.Replace("\n", "\\n")).LastOrDefault();
    }

    /// <summary>Waits in steps of 0.1 s until the condition holds, at most the given seconds.</summary>
    public static void Until(Func<bool> condition, float seconds = 15)
    {
        for (int i = 0; i < seconds * 10 && !condition(); i++) Then("wait 0.1");
        Assert.True(condition(), "not reached within " + seconds + " s");
    }

    public static void NoException()
    {
        Assert.DoesNotContain(lines, l => l.StartsWith("Exception"));
    }
}
