// The scene tables: what each scene holds that no inspector field reaches, the objects that start
// inactive, tags, array lengths per Type.field, and the few values the code reads from the scene.
// Everything else is a blank placeholder made by the engine stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public static class Scenes
{
    static readonly object Inactive = EngineLoop.Inactive, Absent = EngineLoop.Absent, Present = EngineLoop.Present, Prefab = EngineLoop.Prefab;

    /// <summary>Array lengths and values shared by every scene.</summary>
    static readonly Dictionary<string, object> Common = new Dictionary<string, object>
    {
        ["SettingManerger.seanChangeEff"] = 2, ["SettingManerger.skybox"] = 3, ["SettingManerger.light"] = 3,
        ["SettingManerger.NPCObj"] = 4, ["SettingManerger.enemyDeadPos"] = 4, ["SettingManerger.hitEff"] = 6,
        ["SettingManerger.itemPos"] = 3, ["SettingManerger.itemRotate"] = 3,
        ["SettingManerger.rarertyColor"] = 6, ["SettingManerger.rarertyBGColor"] = 6, ["SettingManerger.ButtonColor"] = 2,
        ["SettingManerger.ButtonTextColor"] = 2, ["SettingManerger.arrartColor"] = 2,
        ["SettingManerger.reartyText"] = new[] { "普通", "优良", "稀有", "史诗", "传说", "神话" },
        ["SettingManerger.reartyItemNameText"] = new[] { "", "优良的", "稀有的", "史诗的", "传说的", "神话的" },
        ["Atlas.sprite"] = 60,
        ["SoundController.audioSoce"] = 50, ["SoundController.BGM"] = 4, ["SoundController.buttonSprite"] = 2,
        ["YesNoButtonControoler"] = Inactive, ["itemWindowControoler"] = Inactive, ["AdMoviewWindow"] = Inactive, ["YesNoButtonControoler.textObj"] = 2, ["YesNoButtonControoler.characterText"] = 2, ["YesNoButtonControoler.buttonLabel"] = 2,
        ["BattleControoler.animeControoler"] = 4, ["BattleControoler.rageSkillEff"] = 8, ["BattleControoler.torejyarObj"] = Prefab,
        ["BattleControoler.torejyarPos"] = 2, ["BattleView.healEff"] = Prefab,
        ["BattleView.bloodEff"] = Prefab, ["BattleView.healText"] = Prefab,
        ["BattleActionControoler.NPCAnime"] = 4, ["BattleActionControoler.stageIcon"] = 4,
        ["BattleActionControoler.rankColor"] = 4, ["BattleActionControoler.targetColor"] = 3, ["BattleView.tmpHP"] = 2,
        ["ButtonContooler.torajyarObjOpenVec"] = 2, ["ItemIcon.pickColor"] = 2,
        ["BattleView.HPtext"] = 2, ["BattleView.HPBar"] = 4, ["BattleView.RageBar"] = 2, ["BattleView.battleViewText"] = 4,
        ["BattleView.gurdGuide"] = 4, ["BattleView.bloodLabel"] = 2, ["BattleView.gametext"] = 5, ["BattleView.characterText"] = 2,
        ["BattleView.dangerColor"] = 3, ["BattleView.textPlateColor"] = 8, ["BattleView.damageTextColor"] = 4,
        ["ButtonContooler.choiceButton"] = 4,
        ["itemWindowControoler.itemPlate"] = 3, ["itemWindowControoler.instancePlate"] = Prefab, ["itemWindowControoler.pickIcon"] = Absent,
        ["ItemPlate.itemIconFlame"] = 2, ["ItemPlate.koukaNum"] = 11, ["ItemPlate.koukaTextObj"] = 4, ["ItemPlate.upDownObj"] = 3,
        ["ItemPlate.rageSkillText"] = 3, ["ItemPlate.protectioButtonSprite"] = 2,
        ["ItemIcon.iconFrame"] = 2,
        ["PoolManerger.poolObj1"] = -5, ["PoolManerger.poolObj2"] = -5, ["PoolManerger.poolObj3"] = -5,
        ["PoolManerger.poolObj4"] = -5, ["PoolManerger.poolObj5"] = -5, ["PoolManerger.poolObj6"] = -5,
        ["PoolManerger.instanceObj1"] = Prefab, ["PoolManerger.instanceObj2"] = Prefab, ["PoolManerger.instanceObj3"] = Prefab,
        ["PoolManerger.instanceObj4"] = Prefab, ["PoolManerger.instanceObj5"] = Prefab, ["PoolManerger.instanceObj6"] = Prefab,
        ["TyutorealControoler.tyutorealHand"] = 8, ["TyutorealControoler.textWindow"] = Inactive,
        ["TalkControoler.textWindow"] = Inactive,
        ["ShowStatsu.statsuText"] = 5, ["ShowStatsu.battleStatsuText"] = 6, ["ShowStatsu.qpuipeText"] = 3,
        ["ShowStatsu.patkIcon"] = 3, ["ShowStatsu.parkFlam"] = 3,
        ["StatsuBuildWindow.beforeStatsuText"] = 5, ["StatsuBuildWindow.afterStatsuText"] = 5, ["StatsuBuildWindow.battleStatsuText"] = 6,
        ["StatsuBuildWindow.levelText"] = 2, ["StatsuBuildWindow.plassButton"] = 5, ["StatsuBuildWindow.muinusButton"] = 5,
        ["ParkGatyaWindow.text"] = 3, ["ParkGatyaWindow.iconSprite"] = 3, ["ParkGatyaWindow.bar"] = 5,
        ["ScrollerController.m_cellPrefab"] = Prefab, ["RankerBoard.m_cellPrefab"] = Prefab,
        ["ParkPlate.iconSprite"] = 3, ["ParkPlate.text"] = 3, ["RankerBoardPlate.text"] = 3,
        ["SettingWindow.buttonText"] = 7, ["SettingWindow.buttonFlame"] = 7,
        ["SpecialItemPlate.text"] = 3, ["AdMoviewWindow.spItemPlate"] = 4,
        ["DevelopItemPlate.text"] = 3, ["DeveropConrooler.itemNameLabel"] = 5, ["DeveropConrooler.developPlate"] = 5,
        ["HelpControoler.titleLabel"] = 10, ["LeaderBoardController.leaderboardID"] = "extra_dungeon",
        ["HomeControoler.bage"] = 2, ["HomeControoler.bageText"] = 2, ["HomeControoler.cameraPos"] = 7,
        ["MapControoler.mapButton"] = 5, ["MapControoler.targetKillMark"] = 15,
        ["OpningControoler.audioClip"] = 3, ["OpningControoler.stastuText"] = 7, ["OpningControoler.playerObj"] = 6,
        ["OpningControoler.sujyouText"] = 2,
    };

    /// <summary>Builds the named scene.</summary>
    public static void Build(string name)
    {
        foreach (var e in Common) EngineLoop.Scene[e.Key] = e.Value;
        switch (name)
        {
            case "Home": Home(); break;
            case "Opning": Opning(); break;
            case "Battle": Battle(); break;
        }
    }

    /// <summary>Puts a label inside its window, so it shows only while the window is open.</summary>
    static void Inside(Component label, GameObject window)
    {
        label.transform.parent = window.transform;
    }

    /// <summary>Puts every other object of the owner inside its window.</summary>
    static void AllInside(Component owner, GameObject window)
    {
        foreach (Transform child in owner.transform)
            if (child != window.transform) child.parent = window.transform;
    }

    /// <summary>A button drawn as its own image with a tinted child image, which the code reads as
    /// [0] and [1] of GetComponentsInChildren&lt;Image&gt;.</summary>
    static void TwoImages(Component button)
    {
        button.gameObject.AddComponent<Image>();
        var child = new GameObject("image");
        child.transform.parent = button.transform;
        child.AddComponent<Image>();
    }

    /// <summary>Puts the listed game components in the scene, in order.</summary>
    static void Hold(params Type[] types)
    {
        foreach (Type t in types) EngineLoop.SceneInstance(t);
    }

    static void Setting()
    {
        // The ads object carries the banner receiver.
        var ad = new GameObject("ADController");
        ad.AddComponent<GoogleMobileAdBanner>();
        EngineLoop.Scene["ADController"] = ad;
        // The SettingManerger object is tagged Setting before anything asks for it.
        var go = new GameObject("SettingManerger") { tag = "Setting" };
        go.AddComponent<SettingManerger>();
    }

    static void Home()
    {
        var s = EngineLoop.Scene;
        s["OpningControoler"] = Absent;
        foreach (string w in new[] { "HomeControoler.parkDetealWindow", "HomeControoler.ParkWindowObj", "HomeControoler.loginBunasWindow",
            "HomeControoler.MapObj", "HomeControoler.rankerBoarObj", "HomeControoler.showAdMuviewButton", "HomeControoler.rankingButton",
            "HomeControoler.bage0", "HomeControoler.bage1", "SettingManerger.SeanSelectWindow", "MapControoler.seanSelectWindow",
            "bugScpiot.debugWindow", "BattleView.charaTextObj", "BattleView.arrartWindow", "ParkGatyaWindow.window",
            "StatsuBuildWindow.stastuWindow", "HelpControoler.textWindow", "DeveropConrooler.developDetealWindow" })
            s[w] = Inactive;
        // Windows that the code opens by activating the component's own object.
        foreach (Type t in new[] { typeof(ScialWindow), typeof(ShowStatsu), typeof(ParkGatyaWindow), typeof(DeveropConrooler),
            typeof(HelpControoler), typeof(SettingWindow), typeof(StatsuBuildWindow) })
            s[t.Name] = Inactive;
        BgmPrefab();
        Setting();
        var home = (HomeControoler)EngineLoop.SceneInstance(typeof(HomeControoler));
        // The map's controller sits on the map window; the perk list with its slot plate and the
        // bandit board sit in theirs, and the board hides its own window; the camera carries its
        // position and rotation tweens.
        home.MapObj.AddComponent<MapControoler>();
        Inside(home.parkWindow, home.ParkWindowObj);
        Inside(home.parkWindow.scrollerController, home.ParkWindowObj);
        Inside(home.parkWindow.equipParkPlate, home.ParkWindowObj);
        Inside(home.rankerBoard, home.rankerBoarObj);
        home.rankerBoard.rankerBoardObj = home.rankerBoarObj;
        home.meinCamera.AddComponent<DOTweenAnimation>();
        home.meinCamera.AddComponent<DOTweenAnimation>();
        for (int i = 0; i < 2; i++) Inside(home.bageText[i], home.bage[i]);
        var view = (BattleView)EngineLoop.SceneInstance(typeof(BattleView));
        foreach (var label in view.characterText) Inside(label, view.charaTextObj);
        var training = (StatsuBuildWindow)EngineLoop.SceneInstance(typeof(StatsuBuildWindow));
        foreach (var button in training.plassButton.Concat(training.muinusButton).Append(training.doButton)) TwoImages(button);
        AllInside(training, training.stastuWindow);
        var gatya = (ParkGatyaWindow)EngineLoop.SceneInstance(typeof(ParkGatyaWindow));
        AllInside(gatya, gatya.window);
        // The device list is the controller's object; the details window stands beside it.
        var develop = (DeveropConrooler)EngineLoop.SceneInstance(typeof(DeveropConrooler));
        TwoImages(develop.button);
        develop.developDetealWindow.transform.parent = null;
        foreach (Component part in develop.itemNameLabel.Concat(new Component[] { develop.textLabel, develop.button, develop.buttonText, develop.checkBoxObj.transform }))
            Inside(part, develop.developDetealWindow);
        int[] devices = { 0, 11, 22, 33, 44 };
        for (int i = 0; i < devices.Length; i++) develop.developPlate[i].AddComponent<DevelopItemPlate>().posIndex = devices[i];
        // The help topics are buttons in the list window; a topic's page has its own window.
        var help = (HelpControoler)EngineLoop.SceneInstance(typeof(HelpControoler));
        for (int i = 0; i < help.titleLabel.Length; i++)
        {
            Inside(help.titleLabel[i], help.helpListWindow);
            help.titleLabel[i].gameObject.AddComponent<HelpButton>().helpID = i;
        }
        foreach (Component part in new Component[] { help.TitleLabel, help.TextLabel, help.nextButton.transform, help.backButton.transform })
            Inside(part, help.textWindow);
        Windows();
        // The share button is in the black-market window.
        Share(((AdMoviewWindow)EngineLoop.SceneInstance(typeof(AdMoviewWindow))).shearButton);
        Hold(typeof(SoundController), typeof(LeaderBoardController), typeof(bugScpiot), typeof(ScreenShot), typeof(CameraRect));
    }

    /// <summary>The tutorial and talk labels sit in their windows, the item plates' labels on their
    /// buttons (Home and Battle).</summary>
    static void Windows()
    {
        var tutorial = (TyutorealControoler)EngineLoop.SceneInstance(typeof(TyutorealControoler));
        AllInside(tutorial, tutorial.textWindow);
        var talk = (TalkControoler)EngineLoop.SceneInstance(typeof(TalkControoler));
        AllInside(talk, talk.textWindow);
        YesNo();
        var buttons = (ButtonContooler)EngineLoop.SceneInstance(typeof(ButtonContooler));
        foreach (var button in buttons.choiceButton) Inside(button, buttons.buttonObj);
        var items = (itemWindowControoler)EngineLoop.SceneInstance(typeof(itemWindowControoler));
        foreach (ItemPlate plate in items.itemPlate) Inside(plate.buttonLabel, plate.buttonObj);
    }

    /// <summary>The dialog's plain text sits in textObj[0]; the character's text box textObj[1]
    /// stands beside the dialog, so it stays up when the dialog closes.</summary>
    static void YesNo()
    {
        var yesNo = (YesNoButtonControoler)EngineLoop.SceneInstance(typeof(YesNoButtonControoler));
        Inside(yesNo.text, yesNo.textObj[0]);
        yesNo.textObj[1].transform.parent = null;
        foreach (var label in yesNo.characterText) Inside(label, yesNo.textObj[1]);
    }

    static void Opning()
    {
        var s = EngineLoop.Scene;
        s["*"] = Absent;
        s["OpningControoler"] = Present;
        foreach (string w in new[] { "OpningControoler.bloackEff", "OpningControoler.playerStatsWindow", "OpningControoler.sujyouWindow",
            "OpningControoler.endingWindow", "OpningControoler.PrefabObj" })
            s[w] = Inactive;
        Hold(typeof(OpningControoler), typeof(YesNoButtonControoler));
        YesNo();
        var opning = (OpningControoler)EngineLoop.SceneInstance(typeof(OpningControoler));
        foreach (var label in opning.stastuText) Inside(label, opning.playerStatsWindow);
        foreach (var label in opning.sujyouText) Inside(label, opning.sujyouWindow);
    }

    static void Battle()
    {
        var s = EngineLoop.Scene;
        s["HomeControoler"] = Absent;
        s["OpningControoler"] = Absent;
        s["SettingManerger.NPCObj"] = -4;
        foreach (string w in new[] { "BattleView.arrartWindow", "BattleView.charaTextObj", "BattleView.textPlate", "BattleView.hitTextPlate",
            "BattleView.rankText", "BattleView.hitText", "BattleView.criticalEff",
            "BattleView.bossAppearRangeObj", "BattleView.NPCName", "BattleView.PlayerName", "BattleActionControoler.targetObj",
            "SettingManerger.DoRageButton", "SettingManerger.effect", "SettingManerger.gemGetText", "ButtonContooler.battleTweetButton" })
            s[w] = Inactive;
        for (int i = 0; i < 8; i++) s["BattleControoler.rageSkillEff" + i] = Prefab;
        foreach (string w in new[] { "BattleView.gurdGuide", "BattleView.bloodLabel", "BattleView.gametext", "BattleActionControoler.stageIcon",
            "SettingManerger.light" })
            for (int i = 0; i < (int)Common[w]; i++) s[w + i] = Inactive;
        BgmPrefab();
        Setting();
        var view = (BattleView)EngineLoop.SceneInstance(typeof(BattleView));
        Inside(view.rankText, view.textPlate.gameObject);
        Inside(view.battleViewText[0], view.textPlate.gameObject);
        Inside(view.hitText, view.hitTextPlate.gameObject);
        Inside(view.dungeonClearLabel, view.bossAppearRangeObj);
        var action = (BattleActionControoler)EngineLoop.SceneInstance(typeof(BattleActionControoler));
        foreach (Component part in new Component[] { action.targetSprite, action.playerTargetSprite, action.playerTargetMask.transform })
            Inside(part, action.targetObj);
        foreach (var label in view.characterText) Inside(label, view.charaTextObj);
        // The chest prefab is a box with its lid (the second MeshRenderer) and carries TorejyarBox.
        var battle = (BattleControoler)EngineLoop.SceneInstance(typeof(BattleControoler));
        battle.torejyarObj.AddComponent<MeshRenderer>();
        var lid = new GameObject("lid");
        lid.transform.parent = battle.torejyarObj.transform;
        lid.AddComponent<MeshRenderer>();
        battle.torejyarObj.AddComponent<TorejyarBox>();
        // The rage effects turn, flash a light and run particles in real time; the heal effect
        // loops its sparkle.
        foreach (GameObject effect in battle.rageSkillEff)
        {
            effect.AddComponent<MagicArsenal.MagicRotation>().rotateVector = new Vector3(0, 90, 0);
            var flash = new GameObject("light");
            flash.transform.parent = effect.transform;
            flash.AddComponent<Light>().intensity = 2;
            flash.AddComponent<MagicArsenal.MagicLightFade>();
            var particles = new GameObject("particles");
            particles.transform.parent = effect.transform;
            particles.AddComponent<ParticleSystem>();
            particles.AddComponent<EffTimeScale>();
        }
        var sparkle = view.healEff.AddComponent<MagicArsenal.MagicLoopScript>();
        sparkle.chosenEffect = EngineLoop.NewPrefab("sparkle");
        sparkle.loopTimeLimit = 1f;
        // Each pool prefab carries its pool number.
        var pool = (PoolManerger)EngineLoop.SceneInstance(typeof(PoolManerger));
        GameObject[] prefabs = { pool.instanceObj1, pool.instanceObj2, pool.instanceObj3, pool.instanceObj4, pool.instanceObj5, pool.instanceObj6 };
        for (int i = 0; i < prefabs.Length; i++) prefabs[i].AddComponent<PoolObjDell>().poolObjID = i + 1;
        // The bleed labels pulse with their second tween.
        foreach (GameObject label in view.bloodLabel)
        {
            label.AddComponent<DOTweenAnimation>();
            label.AddComponent<DOTweenAnimation>();
        }
        // The game-over share hides the tweet button of the choice panel while it runs.
        EngineLoop.Scene["ShearButtonScript.shearButton"] = ((ButtonContooler)EngineLoop.SceneInstance(typeof(ButtonContooler))).battleTweetButton;
        Windows();
        Hold(typeof(SoundController), typeof(BattleControoler), typeof(ShearButtonScript), typeof(ScreenShot), typeof(CameraRect));
    }

    /// <summary>The Home share script sits on its button, which it hides when done.</summary>
    static void Share(GameObject button)
    {
        EngineLoop.Scene["ShearButtonScript.shearButton"] = button;
        button.AddComponent<ShearButtonScript>();
    }

    /// <summary>The music prefab carries its tag, an AudioSource and AudioDontDestroy.</summary>
    static void BgmPrefab()
    {
        GameObject bgm = EngineLoop.NewPrefab("instanceBGMObj");
        bgm.tag = "BGMObj";
        bgm.AddComponent<AudioSource>();
        bgm.AddComponent<AudioDontDestroy>();
        EngineLoop.Scene["SoundController.instanceBGMObj"] = bgm;
    }
}
