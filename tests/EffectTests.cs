/*
 * Drives the battle and Home scenes through the Play harness and checks what the player sees and
 * hears: waiting enemies' animations, toast timing, the damage-number pool, music that outlives
 * scene changes, sound de-duplication and mute, the banner, rage and heal effects, screenshots and
 * the field chest. Each test starts a scene with Play.ToBattle or Play.ToHome, sends scripted
 * commands and waits through Play.Then or Play.Until, then inspects components found through
 * EngineLoop. The wait lengths carry the timing thresholds under test. Play.Seed is shared state,
 * so tests that change it put it back to 1 in a finally block.
 */
using UnityEngine;
using Xunit;

/// <summary>Bystanders, toasts, effects, sound, the banner, screen utilities and the field chest.</summary>
public class EffectTests
{
    static readonly string NoFirstStrike = Play.Charm(34, 40);

    /// <summary>
    /// Looked up again on each access. Single throws when the scene holds zero or several
    /// SettingManerger components, so such a scene fails the test at once.
    /// </summary>
    static SettingManerger Setting { get { return (SettingManerger)EngineLoop.SceneComponents(typeof(SettingManerger)).Single(); } }

    [Fact]
    public void WaitingEnemiesIdleAndReactToTheFight()
    {
        Play.ToBattle(charm: NoFirstStrike, weapon: Play.Greatsword);
        // Bystanders exist only when the battle has more than one enemy. NPCObj slot 0 is left out
        // here and at the Range below, and slots 1 and up are read as the waiting ones.
        Assert.True(GlobalParam.enemyNum > 1);
        var waiting = Setting.NPCObj[1];
        var human = waiting.GetComponent<BGHumanAnimation>();
        Assert.Equal(11, human.animationType);
        Play.Then("wait 0.1");
        // Either idle state is accepted, because the test does not fix which of the two is picked.
        Assert.Contains(waiting.GetComponent<Animator>().state, new[] { "S_IDLE_A", "S_IDLE_B" });
        // A win: the others are dismayed.
        Play.Then("ButtonContooler.Button 3", "wait 4");
        Play.TapOnTarget();
        Play.Until(() => GlobalParam.battleWinFlg, 8);
        // Each of them has an even chance to show it.
        var others = Enumerable.Range(1, GlobalParam.enemyNum - 1).Select(i => Setting.NPCObj[i].GetComponent<Animator>()).ToList();
        // Any rather than All, because each bystander's reaction is a coin flip. Either of the two
        // state names counts as dismay.
        Play.Until(() => others.Any(o => o.state == "S_Desperation" || o.state == "S_Disappoined"), 4);
    }

    [Fact]
    public void AToastHidesOneAndAHalfSecondsAfterTheLatestCall()
    {
        Play.ToBattle();
        var view = (BattleView)EngineLoop.SceneComponents(typeof(BattleView)).Single();
        Play.Then("wait 1.2");
        view.ShowArrart(13);
        Play.Then("wait 1.2");
        view.ShowArrart(8);
        Play.Then("wait 1.2");
        // This check runs 1.2 s after the second call and 2.4 s after the first. A 1.5 s timer
        // from the first call would have ended at 2.7 s, so a visible toast here shows that the
        // latest call restarted the timer. The text is the one shown for message 8.
        Assert.Equal("逃跑成功", Play.Shown("BattleView/arrartWindow"));
        Play.Then("wait 0.4");
        // This check runs 1.6 s after the latest call, which is past 1.5 s. Shown returns null for
        // a hidden path.
        Assert.Null(Play.Shown("BattleView/arrartWindow"));
    }

    [Fact]
    public void DamageNumbersReturnToThePoolAndTheOverflowIsDestroyed()
    {
        Play.ToBattle(charm: NoFirstStrike);
        Play.Then("ButtonContooler.Button 3", "wait 4", "ButtonContooler.Button 0", "wait 0.4", "tap");
        // The number can show up in the output already gathered or in a fresh "show" listing, so
        // both are searched.
        Play.Until(() => Play.All.Any(l => l.Contains("instanceObj1(Clone)")) || Play.Then("show").Any(l => l.Contains("instanceObj1(Clone)")), 8);
        var pool = Setting.Pool;
        GameObject first = pool.poolObj1.First(o => o != null);
        Assert.True(first.activeSelf);
        Play.Then("wait 0.8");
        // After 0.8 s the object is inactive but still readable. It went back to the pool rather
        // than being destroyed.
        Assert.False(first.activeSelf);
        // Five slots: a sixth number at once is an extra that is destroyed when hidden.
        var made = Enumerable.Range(0, 6).Select(i => pool.InstangeObj1(Vector3.zero, Quaternion.identity)).ToList();
        Assert.Contains(first, made);
        Assert.DoesNotContain(made[5], pool.poolObj1);
        Play.Then("wait 0.8");
        // Unity's overloaded == is true for a destroyed object even though the test still holds
        // the reference. The same holds at the other "== null" checks in this class.
        Assert.True(made[5] == null);
        Assert.All(pool.poolObj1, o => Assert.False(o.activeSelf));
    }

    [Fact]
    public void OneMusicObjectPlaysOnAcrossScenesAndChangesWithTheFight()
    {
        Play.ToBattle(charm: NoFirstStrike);
        var bgm = GameObject.FindWithTag("BGMObj");
        // Exactly one AudioDontDestroy is present, so no second music object was made.
        Assert.Single(EngineLoop.SceneComponents(typeof(AudioDontDestroy)));
        var sound = (SoundController)EngineLoop.SceneComponents(typeof(SoundController)).Single();
        Play.Then("ButtonContooler.Button 3", "wait 2.5");
        // After the fight starts (Button 3, 2.5 s), the tagged object plays clip BGM[1].
        Assert.Equal(sound.BGM[1], bgm.GetComponent<AudioSource>().clip);
        Play.Then("wait 2", "ButtonContooler.Button 1", "wait 3", "ButtonContooler.Button 3", "wait 1.2");
        // This is reference equality after the scene changes, so the object found by tag is the
        // same one, not a new copy.
        Assert.True(bgm == GameObject.FindWithTag("BGMObj"));
        Assert.Single(EngineLoop.SceneComponents(typeof(AudioDontDestroy)));
    }

    [Fact]
    public void TheSameSoundTwiceWithinAFrameOrTwoPlaysOnceAndMuteSilencesAll()
    {
        Play.ToHome();
        var sound = (SoundController)EngineLoop.SceneComponents(typeof(SoundController)).Single();
        var source = sound.audio;
        sound.SoundPlay(5);
        // lastOneShot is cleared so the next assertion sees only what the second call plays.
        source.lastOneShot = null;
        sound.SoundPlay(5);
        // A repeat of sound 5 with no time passed plays nothing. After 0.1 s the same sound plays
        // again.
        Assert.Null(source.lastOneShot);
        Play.Then("wait 0.1");
        sound.SoundPlay(5);
        Assert.Equal(sound.audioSoce[5], source.lastOneShot);
        // SoundSwich mutes both the effect source and the music source, and a new sound is then
        // not played.
        Play.Then("SoundController.SoundSwich");
        source.lastOneShot = null;
        Play.Then("wait 0.1");
        sound.SoundPlay(6);
        Assert.Null(source.lastOneShot);
        Assert.True(source.mute && sound.BGMObj.mute);
    }

    [Fact]
    public void TheBannerHidesWhileTheBagIsOpenInBattle()
    {
        Play.ToBattle();
        var banner = (GoogleMobileAdBanner)EngineLoop.SceneComponents(typeof(GoogleMobileAdBanner)).Single();
        Assert.True(banner.visible);
        // Opening the bag hides the banner and closing it shows the banner again.
        Play.Then("UIControoler.OpenItemWindow 0");
        Assert.False(banner.visible);
        Play.Then("UIControoler.CloseItemWindow");
        Assert.True(banner.visible);
    }

    [Fact]
    public void RageEffectsTurnFlashAndRunInRealTime()
    {
        Play.ToBattle(charm: NoFirstStrike);
        Play.Then("ButtonContooler.Button 3", "wait 4");
        // Rage is filled to the maximum so that the rage button fires.
        GlobalParam.nowRage[0] = GlobalParam.maxRage[0];
        Play.Then("BattleActionControoler.DorageButton", "wait 0.05");
        var effect = EngineLoop.SceneComponents(typeof(MagicArsenal.MagicRotation)).Single().gameObject;
        var light = effect.transform.Find("light").GetComponent<Light>();
        var particles = effect.transform.Find("particles").GetComponent<ParticleSystem>();
        // The rotation is sampled 0.05 s in, so the later check proves the effect keeps turning.
        Quaternion turned = effect.transform.rotation;
        Play.Then("wait 0.1");
        Assert.True(light.intensity < 2);
        Assert.NotEqual(turned, effect.transform.rotation);
        Assert.True(particles.time > 0);
        Play.Then("wait 0.2");
        // 0.3 s after firing, the effect's light object has been destroyed.
        Assert.True(light == null);
    }

    [Fact]
    public void TheHealSparkleLoopsUntilTheHealEffectEnds()
    {
        // The setup runs before the battle and writes a saved item into slot 1. The heal below
        // uses it.
        Play.ToBattle(setup: () => PlayerPrefs.SetString("ItemData1", "-1:2:0:0:0:1:0:0:0:0:0:0:1:0:0:0:0:"));
        // HP is lowered to 10 so that the heal has room to act.
        GlobalParam.nowHP[0] = 10;
        Play.Then("UIControoler.OpenItemWindow 0", "ItemIcon#0.Butto", "ItemPlate#0.ChoiceButton", "wait 0.1");
        var loop = (MagicArsenal.MagicLoopScript)EngineLoop.SceneComponents(typeof(MagicArsenal.MagicLoopScript)).Single();
        GameObject sparkle = EngineLoop.SceneComponents(typeof(Transform)).Select(t => t.gameObject).Single(g => g.name == "sparkle(Clone)");
        Play.Then("wait 1.05");
        // After 1.05 s the first sparkle instance is gone, yet exactly one sparkle(Clone) exists
        // again. The loop replaces the instance instead of keeping one alive.
        Assert.True(sparkle == null);
        Assert.Single(EngineLoop.SceneComponents(typeof(Transform)), t => t.gameObject.name == "sparkle(Clone)");
    }

    [Fact]
    public void SpaceSavesAScreenshot()
    {
        Play.ToHome();
        var shown = Play.Then("key Space");
        // The screenshot is reported as a "[CaptureScreenshot] " line naming a .png file.
        Assert.Contains(shown, l => l.StartsWith("[CaptureScreenshot] ") && l.EndsWith(".png"));
    }

    [Fact]
    public void TheFieldChestOpensAndIsRemoved()
    {
        // The test depends on seed 9 placing a chest in this battle. The finally block restores
        // seed 1 even if ToBattle throws.
        Play.Seed = 9;
        try { Play.ToBattle(charm: NoFirstStrike); }
        finally { Play.Seed = 1; }
        var box = Setting.buildTorejyarObj;
        Play.Then("TorejyarBox.OpenTorejar");
        Assert.Equal("Opening", box.GetComponent<Animator>().state);
        // Opening the chest moves gift mission counter 3 to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("GiftMissonProgress3"));
        Play.Then("wait 2.6");
        Assert.True(box == null);
        Play.Seed = 9;
        try { Play.ToBattle(charm: NoFirstStrike); }
        finally { Play.Seed = 1; }
        box = Setting.buildTorejyarObj;
        // InstanceTrejyrBox with these arguments removes the chest within 1.6 s without the
        // Opening state. The test then checks that no exception was logged.
        Play.Then("TorejyarBox.InstanceTrejyrBox false true", "wait 1.6");
        Assert.True(box == null);
        Play.NoException();
    }
}
