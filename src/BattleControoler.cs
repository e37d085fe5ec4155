/*
 * Runs one battle scene. Awake reads settings and GlobalParam and PlayerPrefs state, rolls the
 * event and the boss chance, then spawns the player, the enemy (or the torejyar object) with its
 * equipment, and a random area. Update is a two-phase state machine over GlobalParam.nextStep and
 * nowStep. A queued nextStep gets its one-time entry actions in a single frame and is then copied
 * into nowStep; with nothing queued, the current nowStep gets per-frame timing work driven by the
 * AddTime timers. Delays between steps are chained with Invoke, so several methods here are
 * reached only by name. State is shared statically through GlobalParam, EnemyDataBuilder and
 * PlayerPrefs, and scene objects are reached through setting.
 */
using UnityEngine;

public class BattleControoler : MonoBehaviour {

    public SettingManerger setting;
    public RuntimeAnimatorController[] animeControoler;
    /// <summary>
    /// Set once the first-battle HP fill in GetBattleData has run, so later calls from
    /// RestartBattle or SwichEnd in the same scene do not refill the player's HP.
    /// </summary>
    bool HPInFlg = false;
    public GameObject camera;
    public GameObject[] rageSkillEff;//rageeffect
    /// <summary>
    /// Holds the GetState.GetGemChance result taken at DOESCAPE entry, so DoMacryEff, invoked 1.5 s
    /// later, can decide whether to show its alert.
    /// </summary>
    bool tmpGetGetmFlg;
    public GameObject torejyarObj;
    public Vector3[] torejyarPos;
    public GameObject NPCPatamBar;
    /// <summary>
    /// Set by GetEventData on the extra dungeon's target floor; LoadAreaObj then loads the fixed
    /// Area5_10 instead of a random area, which is why Awake calls GetEventData before LoadAreaObj.
    /// </summary>
    bool goalFlg;
    /// <summary>
    /// Scale per enemy slot: slot 0 for the first front enemy, slots 1 and up for queued enemies.
    /// BuildNPCObj reads it by enemyKillCount, so the enemy that steps forward keeps the random
    /// size it was spawned with.
    /// </summary>
    Vector3[] tmpNPCScale = new Vector3[4];
    /// <summary>
    /// Step timers in seconds of scaled time: [0] BATTLESTANDBY, [1] and [2] the two BATTLEEND
    /// stages, [3] RAGE, [4] DOESCAPE. Update clears only [3] itself; the rest are zeroed by
    /// BattleDataFlgReset.
    /// </summary>
    float[] AddTime = new float[5];
    /// <summary>
    /// Progress of the BATTLEEND sequence: [0] is set after the slow-motion and talk stage, [1]
    /// after the HP bar, sound and result stage. Once both are true, later frames do nothing for
    /// that step.
    /// </summary>
    bool[] battleEndFlg = new bool[2];
    /// <summary>
    /// Weapon [0] and shield [1] instances currently attached to the player; ChangeItem destroys
    /// them before attaching new ones.
    /// </summary>
    public GameObject[] nowQuipeItem = new GameObject[2];

    /// <summary>
    /// Everything here is skipped unless the loaded level is named "Battle". The order matters:
    /// enemyFarstAttackFlg is read before BattleDataFlgReset clears it, and eventID is set by
    /// GetEventData before GetBattleData and the spawn branch read it.
    /// </summary>
    void Awake()
    {
        if (Application.loadedLevelName=="Battle")
        {
            for (int i = 0; i < setting.light.Length; i++)
            {
                // ShadowType 0, 1 and 2 map to None, Hard and Soft. Any other value leaves the
                // light unchanged, and a missing key reads as 0, giving no shadows.
                switch (PlayerPrefs.GetInt("ShadowType"))
                {
                    case 0:
                        setting.light[i].shadows = LightShadows.None;
                        break;
                    case 1:
                        setting.light[i].shadows = LightShadows.Hard;
                        break;
                    case 2:
                        setting.light[i].shadows = LightShadows.Soft;
                        break;
                }
            }
            setting.seanChangeEff[0].gameObject.SetActive(true);
            setting.seanChangeEff[0].DOPlayForward();
            setting.seanChangeEff[1].gameObject.SetActive(true);
            setting.seanChangeEff[1].DOPlayForward();
            Resources.UnloadUnusedAssets();

            // In the extra dungeon the label shows the cleared-floor count and battleCount against
            // the target floor from GetState.GetExtraDungeonFloor.
            if (GlobalParam.ExtraDungeonFlg)
			{
				setting.battleView.bossAppearRangeObj.SetActive(true);
				setting.battleView.dungeonClearLabel.text = "地下" + PlayerPrefs.GetInt("ExtraDungeonCleaerCount")+"层\n到下层为止 "+GlobalParam.battleCount+"/"+GetState.GetExtraDungeonFloor();
			}
			else
			{
				// Only missions whose ClearDungeon key is still 0 show and roll the boss chance.
				// Once a mission is cleared, the range object is hidden and rankerBattleRank is
				// not touched here.
				if (PlayerPrefs.GetInt("ClearDungeon" + GlobalParam.missionID) == 0)
				{
					setting.battleView.bossAppearRangeObj.SetActive(true);
					if (GlobalParam.battleCount > MissionData.AreaSeanDatas[GlobalParam.missionID, 4])
					{
						// The chance grows with the square of battleCount, using integer division.
						// For example, battleCount 10 with a column-8 value of 3 gives 10*10*3/100
						// = 3 percent, and battleCount 20 gives 12. Values of 100 or more always
						// pass the roll below.
						int bossAppearPercen = GlobalParam.battleCount * GlobalParam.battleCount * MissionData.AreaSeanDatas[GlobalParam.missionID, 8] / 100;
						setting.battleView.dungeonClearLabel.text = "目标出现率 " + bossAppearPercen + "%";
						// Random.Range with int arguments returns 0 to 99, so a chance of 3 passes
						// on the rolls 0, 1 and 2, three times in a hundred.
						if (bossAppearPercen > Random.Range(0, 100))
						{
							// A value other than -1 marks this as a boss battle. EVENT entry,
							// BATTLESTANDBY entry, BATTLEEND entry and ShowButton all branch on
							// it.
							GlobalParam.rankerBattleRank = MissionData.AreaSeanDatas[GlobalParam.missionID, 5];
						}
					}
					else
					{
						setting.battleView.dungeonClearLabel.text = "目标出现率 0%";
                        GlobalParam.rankerBattleRank = -1;
					}
				}
				else
				{
					setting.battleView.bossAppearRangeObj.SetActive(false);
				}
			}
            // With an enemy first attack, StartAssult shows a talk after 1 s and then
            // BATTLESTANDBY is queued 1 s later, skipping the EVENT step entirely.
            if (GlobalParam.enemyFarstAttackFlg)
            {
                Invoke("StartAssult", 1.0f);
            }
            else
            {
                GlobalParam.nextStep = GlobalParam.STEP.EVENT;
            }
            BattleDataFlgReset();
            GetState.GetPlayerStatsu();
            GetState.GetItemData(-1, true, -1);
            GlobalParam.enemyKillCount = 0;

            // -1 in slot 0 means no enemy switch has been recorded yet in this scene.
            GlobalParam.swichNPCData[0] = -1;
            GlobalParam.NPCSwichFlg = false;
            GlobalParam.bloodFlg[1] = false;
            GlobalParam.bloodQuarCount[1] = 0;
            EnemyDataBuilder.BossItemFlg = false;

            GetEventData();
            GetBattleData();
            UnitObjGenerate();
            // eventID 0 is a normal enemy with full NPC setup. Otherwise the torejyar object takes
            // NPC slot 0, and for eventID 2 it is built but hidden.
            if (GlobalParam.eventID == 0)
            {
                BuildNPCObj();
                setting.battleActionControoler.SetGameData();
            }
            else
            {
                EnemyDataBuilder.BuildTorejyarItem();
                BuildTorejyarObj();
            }
            LoadAreaObj();
            setting.battleView.haveGoldText.text = GlobalParam.haveGold.ToString();
            //set sean
            if (GlobalParam.ExtraDungeonFlg)
            {
                // The skybox and light share one index: 2 in the extra dungeon, otherwise column 7
                // of the mission's area data.
                RenderSettings.skybox = setting.skybox[2];
                setting.light[2].gameObject.SetActive(true);
            }
			else
			{
				RenderSettings.skybox = setting.skybox[MissionData.AreaSeanDatas[GlobalParam.missionID, 7]];
				setting.light[MissionData.AreaSeanDatas[GlobalParam.missionID, 7]].gameObject.SetActive(true);
			}
            setting.aDController.ShowAd();
            // A player blood state carried in from earlier battles is shown again in the new
            // scene's view.
            if (GlobalParam.bloodFlg[0])
            {
                setting.battleView.AddBlood(0);
            }
        }
    }

    /// <summary>
    /// Reached only through Invoke from Awake; the talk and the later BATTLESTANDBY are spaced 1 s
    /// apart.
    /// </summary>
    void StartAssult()
    {
        setting.talkControoler.ShowTalk(0, EnemyDataBuilder.npcID, 4);
        Invoke("StartBattleStanby", 1.0f);
    }
    /// <summary>
    /// RestartBattle's counterpart of StartAssult: it shows a different talk line before queuing
    /// BATTLESTANDBY.
    /// </summary>
    void RestartBattleDo()
    {
        setting.talkControoler.ShowTalk(0,EnemyDataBuilder.npcID, 5);
        Invoke("StartBattleStanby", 1.0f);
    }
    void StartBattleStanby()
    {
        GlobalParam.nextStep=GlobalParam.STEP.BATTLESTANDBY;
    }

    /// <summary>
    /// Starts the next enemy inside the same scene (Domarcy calls it). Unlike Awake, it neither
    /// rebuilds the player nor reloads the area. enemyFarstAttackFlg is read before GetBattleData,
    /// because GetBattleData's flag reset clears it.
    /// </summary>
    public void RestartBattle()
    {
        if (GlobalParam.enemyFarstAttackFlg)
        {
            Invoke("RestartBattleDo", 1.0f);
        }
        else
        {
            GlobalParam.nextStep = GlobalParam.STEP.EVENT;
        }
        GetBattleData();
        BuildNPCObj();
        setting.battleView.haveGoldText.text = GlobalParam.haveGold.ToString();
        setting.battleActionControoler.SetGameData();
    }

    /// <summary>
    /// Reloads unit parameters, builds NPC state only for normal battles, then pushes HP and rage
    /// values into the view's sliders and texts.
    /// </summary>
    void GetBattleData()
    {
        GetState.GetUnitParam(false, -1, -1, PlayerPrefs.GetInt("PlayerLevel"), true, -1, 0, false, null);
        if (GlobalParam.eventID==0)
        {
            EnemyDataBuilder.BuildNPCState();
        }
        // The player's HP is filled only on the first battle of a run (battleCount 0), and at most
        // once per scene. Later battles carry nowHP[0] over, while the enemy's HP and rage below
        // are always reset to full and empty.
        if (GlobalParam.battleCount == 0 && !HPInFlg)
        {
            GlobalParam.nowHP[0] = GlobalParam.maxHP[0];
            GlobalParam.nowRage[0] = 0;//rage
            setting.battleView.tmpHP[0] = 0;//hp
            HPInFlg = true;
        }
        GlobalParam.nowRage[1]=0;//rage
        GlobalParam.nowHP[1] = GlobalParam.maxHP[1];
        setting.battleView.tmpHP[0] = GlobalParam.nowHP[0];
        setting.battleView.tmpHP[1] = GlobalParam.nowHP[1];
        setting.battleView.ShowRageBar(0);
        setting.battleView.ShowRageBar(1);

        // Bars 0 and 2 track the player and bars 1 and 3 track the enemy; both bars of a unit get
        // the same max and value.
        setting.battleView.HPBar[0].maxValue=GlobalParam.maxHP[0];
        setting.battleView.HPBar[1].maxValue = GlobalParam.maxHP[1];
        setting.battleView.HPBar[2].maxValue = GlobalParam.maxHP[0];
        setting.battleView.HPBar[3].maxValue = GlobalParam.maxHP[1];
        setting.battleView.RageBar[0].maxValue = GlobalParam.maxRage[0];
        setting.battleView.RageBar[1].maxValue = GlobalParam.maxRage[1];

        setting.battleView.HPBar[0].value=GlobalParam.nowHP[0];
        setting.battleView.HPBar[1].value = GlobalParam.nowHP[1];
        setting.battleView.HPBar[2].value = GlobalParam.nowHP[0];
        setting.battleView.HPBar[3].value = GlobalParam.nowHP[1];
        setting.battleView.RageBar[0].value=GlobalParam.nowRage[0];
        setting.battleView.RageBar[1].value = GlobalParam.nowRage[1];

        setting.battleView.HPtext[0].text = GlobalParam.nowHP[0].ToString();
        setting.battleView.HPtext[1].text = GlobalParam.nowHP[1].ToString();

        // Every GetBattleData call ends by clearing per-battle flags and timers, so callers must
        // read enemyFarstAttackFlg or doMarcyFlg before calling it.
        BattleDataFlgReset();
    }

    /// <summary>
    /// Resets per-battle state: the win, end and window flags, both units' two ATKUP and DEFUP
    /// slots, every AddTime timer and both BATTLEEND stage flags.
    /// </summary>
    void BattleDataFlgReset()
    {
        GlobalParam.battleWinFlg = false;
        GlobalParam.buttobasiFlg = false;
        GlobalParam.battleEndFlg = false;
        GlobalParam.windowOpenFlg[0] = false;
        GlobalParam.windowOpenFlg[1] = false;
        GlobalParam.windowOpenFlg[2] = false;
        GlobalParam.enemyFarstAttackFlg=false;
        GlobalParam.doMarcyFlg = false;
        GlobalParam.doRageUnitIndex = -1;
        GlobalParam.ATKUP[0,0] = 0;
        GlobalParam.ATKUP[0,1] = 0;
        GlobalParam.ATKUP[1,0] = 0;
        GlobalParam.ATKUP[1,1] = 0;
        GlobalParam.DEFUP[0,0] = 0;
        GlobalParam.DEFUP[0,1] = 0;
        GlobalParam.DEFUP[1,0] = 0;
        GlobalParam.DEFUP[1,1] = 0;
        for (int i = 0; i < AddTime.Length;i++)
        {
            AddTime[i] = 0;
        }
        for (int i = 0; i < battleEndFlg.Length; i++)
        {
            battleEndFlg[i] = false;
        }
    }
	/// <summary>
	/// With nothing queued, the current step gets per-frame work. Otherwise the queued step's entry
	/// actions run once and the bottom of the else branch moves it into nowStep. If an entry action
	/// sets nextStep to NONE itself, nowStep becomes NONE and no per-frame work runs until other
	/// code sets a step.
	/// </summary>
	void Update () {
        if (GlobalParam.nextStep == GlobalParam.STEP.NONE)
        {
            switch (GlobalParam.nowStep)
            {
                case GlobalParam.STEP.EVENT:
                    // During EVENT the player is snapped back to the default height whenever it
                    // rises more than 0.005 above it.
                    if (setting.playerObj.transform.position.y > setting.battleActionControoler.defaltPlayerObjPos.y + 0.005f)
                    {
                        setting.playerObj.transform.position = new Vector3(setting.playerObj.transform.position.x, setting.battleActionControoler.defaltPlayerObjPos.y, setting.playerObj.transform.position.z);
                    }
                    break;
                case GlobalParam.STEP.BATTLESTANDBY:
                    // After 2 s of standby, BATTLE is queued. AddTime[0] is not cleared here; it
                    // is zeroed again only through BattleDataFlgReset.
                    AddTime[0] += Time.deltaTime;
                    if (AddTime[0] > 2)
                    {
                        GlobalParam.nextStep = GlobalParam.STEP.BATTLE;
                        // While tutorial flag 2 is still 0, an enemy first attack is cancelled.
                        // Otherwise a pending first attack triggers MissTarget(false) on the
                        // action controller.
                        if (PlayerPrefs.GetInt("TrainingTyutorealFlg2")==0)
                        {
                            GlobalParam.enemyFarstAttackFlg=false;
                        }
                        else
                        {
                            if (GlobalParam.enemyFarstAttackFlg)
                            {
                                setting.battleActionControoler.MissTarget(false);
                            }
                        }
                    }
                    break;
                case GlobalParam.STEP.RAGE:
                    AddTime[3] += Time.deltaTime;
                    // The player's rage waits 0.5 s and the enemy's (unit index 1) waits 1.0 s.
                    // Then DoRage runs, timeScale returns to 1, and the unit's rage is emptied.
                    // DORAGE itself has no per-frame work in this class.
                    float wait=0.5f;
                    if (GlobalParam.doRageUnitIndex == 1)
                    {
                        wait = 1.0f;
                    }
                    if (AddTime[3] > wait)
                    {
                        setting.battleActionControoler.DoRage(GlobalParam.rageSkillID[GlobalParam.doRageUnitIndex], GlobalParam.doRageUnitIndex);//rage
                        AddTime[3] = 0;
                        GlobalParam.nextStep = GlobalParam.STEP.DORAGE;
                        Time.timeScale = 1.0f;
                        GlobalParam.nowRage[GlobalParam.doRageUnitIndex] = 0;//rage
                        setting.battleView.ShowRageBar(GlobalParam.doRageUnitIndex);//rage
                    }
                    break;
                case GlobalParam.STEP.DORAGE:
                    break;
                case GlobalParam.STEP.BATTLEEND:
                    // Stage 1 runs at timeScale 0.1. Because Time.deltaTime is scaled, reaching
                    // 0.2 takes about 2 real seconds; then normal speed returns and the win or
                    // lose talk plays.
                    if (!battleEndFlg[0])
                    {
                        AddTime[1] += Time.deltaTime;
                        Time.timeScale = 0.1f;
                        if (AddTime[1] > 0.2f)
                        {
                            battleEndFlg[0] = true;
                            Time.timeScale = 1.0f;
                            setting.battleView.StartHideHitcount();
                            if (GlobalParam.battleWinFlg)
                            {
                                setting.talkControoler.ShowTalk(3, EnemyDataBuilder.npcID, -1);
                            }
                            else
                            {
                                setting.talkControoler.ShowTalk(4, EnemyDataBuilder.npcID, -1);
                            }
                        }
                    }
                    else if (!battleEndFlg[1])
                    {
                        AddTime[2] += Time.deltaTime;
                        float wait2;
                        // Stage 2 waits 0.2 s when buttobasiFlg is set, otherwise 1.0 s. The death
                        // sound then plays at once or 0.5 s later, and ShowButton follows 2 s
                        // after that.
                        if (GlobalParam.buttobasiFlg)
                        {
                            wait2=0.2f;
                        }
                        else
                        {
                            wait2=1.0f;
                        }
                        if (AddTime[2] >wait2)
                        {
                            setting.battleView.StartPlayerHPBarAnimation();
                            setting.battleView.StartNPCHPBarAnimation();
                            battleEndFlg[1] = true;
                            if (GlobalParam.buttobasiFlg)
                            {
                                PlayDeadSound();
                            }
                            else
                            {
                                Invoke("PlayDeadSound",0.5f);
                            }
                            
                            if (GlobalParam.battleWinFlg)
                            {
                                // The kill count is raised here, after BATTLEEND entry already
                                // ran. That is why the entry code compares enemyNum with
                                // enemyKillCount + 1, while ShowButton compares with
                                // enemyKillCount itself.
                                GlobalParam.enemyKillCount++;
                                setting.battleView.StartShowGameText(1);
                                if (GlobalParam.bloodFlg[1])
                                {
                                    GlobalParam.bloodFlg[1] = false;
                                    GlobalParam.bloodQuarCount[1] = 0;
                                    setting.battleView.QuarBlood(1);
                                }
                                Invoke("ShowButton", 2f);
                            }
                            else
                            {
                                setting.battleView.StartShowGameText(2);
                                Invoke("ShowButton", 2f);
                                setting.soundController.CallBGMStop();
                            }
                        }
                    }
                    break;
                case GlobalParam.STEP.DOESCAPE:
                    // The escape ends after twice the fade duration: one duration fading out
                    // before DOEscape, one fading back. The player then leaves the battle pose and
                    // nowStep is set to NONE.
                    AddTime[4] += Time.deltaTime;
                    if (AddTime[4] > setting.blackFeed.duration * 2)
                    {
                        setting.battleActionControoler.playerAnime.SetBool("Battle", false);
                        GlobalParam.nowStep=GlobalParam.STEP.NONE;
                        setting.buttonContooler.ShowButton(2,-1);
                        setting.blackFeed.gameObject.SetActive(false);
                    }
                    break;
            }
        }
        else
        {
            switch (GlobalParam.nextStep)
            {
                case GlobalParam.STEP.EVENT:
                    // While tutorial flag 5 is 0, the tutorial text replaces all other EVENT
                    // actions. The branches below run in order, so eventID 2 on the extra target
                    // floor is handled before the extra-boss check.
                    if (PlayerPrefs.GetInt("TrainingTyutorealFlg5")==0)
                    {
                        setting.tyutorealControoler.CallShowText(5);
                    }
                    else
                    {
                        if (GlobalParam.bloodFlg[0])
                        {
                            Invoke("GetBloodDamage",1);
                        }
                        if (GlobalParam.eventID == 1)
                        {
                            PlayerPrefs.SetInt("BattleLoseFlg", 0);
                            setting.battleView.ShowArrart(13);
                            setting.buttonContooler.ShowButton(10, -1);
                        }
                        else if (GlobalParam.eventID == 2)
                        {
                            setting.buttonContooler.ShowButton(14, -1);
                        }
                        else if (GlobalParam.ExtraDungeonFlg && GlobalParam.battleCount == GetState.GetExtraDungeonFloor())
                        {
                            // Boss intro: game text 4 for the extra dungeon, or text 3 for a
                            // mission boss, a BGM change and two beeps 1 s apart. The
                            // normal-battle BGM at BATTLESTANDBY entry is skipped only when
                            // rankerBattleRank is not -1.
                            setting.battleView.StartShowGameText(4);
                            setting.soundController.CallBGMChange(2);
                            CallBeep();
                            Invoke("CallBeep", 1f);
                        }
						else if (GlobalParam.rankerBattleRank != -1)
						{
							setting.battleView.StartShowGameText(3);
							setting.soundController.CallBGMChange(2);
                            CallBeep();
                            Invoke("CallBeep",1f);
						}
                        else
                        {
                            setting.battleView.ShowArrart(1);
                            setting.buttonContooler.ShowButton(0, EnemyDataBuilder.npcID);
                        }
                    }
                    break;
                case GlobalParam.STEP.BATTLESTANDBY:
                    setting.battleActionControoler.stageIcon[2].SetActive(false);
                    setting.battleActionControoler.stageIcon[3].SetActive(false);
                    setting.battleView.bloodLabel[1].SetActive(false);
                    if (GlobalParam.rankerBattleRank == -1)
                    {
                        setting.soundController.CallBGMChange(1);
                    }
                    // For an enemy switch, nextStep is set to NONE, so nowStep becomes NONE and
                    // the standby timer stays idle. SwichEnd later sets nowStep to BATTLESTANDBY
                    // directly, which does not rerun this entry code.
                    if (GlobalParam.NPCSwichFlg)
                    {
                        BuildNPCSwichData();
                        setting.blackFeed.gameObject.SetActive(true);
                        setting.blackFeed.DOPlay();
                        Invoke("SwichEnd", setting.blackFeed.duration);
                        GlobalParam.nextStep = GlobalParam.STEP.NONE;
                    }
                    else
                    {
                        setting.battleView.StartShowGameText(0);
                        setting.battleActionControoler.playerAnime.SetBool("Battle", true);
                        setting.battleActionControoler.NPCAnime[0].SetBool("Battle", true);
                    }
                    break;
                case GlobalParam.STEP.BATTLE:
                    // On an enemy first attack the flag is only cleared and no player controls
                    // appear. Otherwise the item and command buttons show, and the rage button
                    // appears once rage reaches its max.
                    if (GlobalParam.enemyFarstAttackFlg)//battle
                    {
                        GlobalParam.enemyFarstAttackFlg = false;
                    }
                    else
                    {
                        setting.itemButton.SetActive(true);
                        setting.buttonContooler.ShowButton(7, EnemyDataBuilder.npcID);
                        if (GlobalParam.nowRage[0] >= GlobalParam.maxRage[0])//rage
                        {
                            setting.DoRageButton.SetActive(true);
                            if (PlayerPrefs.GetInt("TrainingTyutorealFlg4")==0)
                            {
                                setting.tyutorealControoler.CallShowText(4);
                            }
                        }
                    }
                    break;
                case GlobalParam.STEP.RAGE:
                    setting.soundController.SoundPlay(48);
                    if (GlobalParam.doRageUnitIndex==1)
                    {
                        Vector3 pos = new Vector3(setting.NPCObj[0].transform.position.x, setting.NPCObj[0].transform.position.y+0.05f,setting.NPCObj[0].transform.position.z);
                        // Column 0 of the acting unit's rage skill picks the effect prefab,
                        // spawned 0.05 above the actor: NPC slot 0 for unit 1, the player
                        // otherwise. The same column offset by 23 picks the sound played below.
                        GameObject skilleff = Instantiate(rageSkillEff[ParkData.RageSkillDatas[GlobalParam.rageSkillID[GlobalParam.doRageUnitIndex],0]], pos, rageSkillEff[ParkData.RageSkillDatas[GlobalParam.rageSkillID[GlobalParam.doRageUnitIndex],0]].transform.rotation);//rage
                        Destroy(skilleff, 3.0f);
                    }
                    else
                    {
                        Vector3 pos = new Vector3(setting.playerObj.transform.position.x, setting.playerObj.transform.position.y+0.05f,setting.playerObj.transform.position.z);
                        GameObject skilleff = Instantiate(rageSkillEff[ParkData.RageSkillDatas[GlobalParam.rageSkillID[GlobalParam.doRageUnitIndex],0]], pos , rageSkillEff[ParkData.RageSkillDatas[GlobalParam.rageSkillID[GlobalParam.doRageUnitIndex],0]].transform.rotation);//rage
                        Destroy(skilleff, 2.0f);
                    }
                    setting.battleActionControoler.targetObj.SetActive(false);
                    setting.soundController.SoundPlay(23 + ParkData.RageSkillDatas[GlobalParam.rageSkillID[GlobalParam.doRageUnitIndex], 0]);
                    if (GlobalParam.doRageUnitIndex==1)
                    {
                        setting.talkControoler.ShowTalk(5,EnemyDataBuilder.npcID, -1);
                    }
                    break;
                case GlobalParam.STEP.BATTLEEND://battle
                    setting.battleActionControoler.targetObj.SetActive(false);
                    setting.soundController.SoundPlay(12);
                    if (GlobalParam.battleWinFlg)
                    {
                        if (GlobalParam.ExtraDungeonFlg)
                        {
                            // The extra-dungeon clear count rises only when the extra boss is
                            // beaten as the last enemy.
                            if (GlobalParam.ExtraBossFlg && GlobalParam.enemyNum == GlobalParam.enemyKillCount + 1)
                            {
                                PlayerPrefs.SetInt("ExtraDungeonCleaerCount", PlayerPrefs.GetInt("ExtraDungeonCleaerCount") + 1);
                            }
                        }
                        else
                        {
                            // A mission is recorded as cleared only on beating the last enemy of a
                            // boss battle, and only while the ClearDungeon key is absent, so
                            // CleaerCount rises once per mission.
                            if (GlobalParam.rankerBattleRank != -1 && GlobalParam.enemyNum == GlobalParam.enemyKillCount + 1 && !PlayerPrefs.HasKey("ClearDungeon" + GlobalParam.missionID))
                            {
                                PlayerPrefs.SetInt("ClearDungeon" + GlobalParam.missionID, 1);
                                PlayerPrefs.SetInt("CleaerCount", PlayerPrefs.GetInt("CleaerCount") + 1);
                            }
                        }
                        setting.battleActionControoler.CheckBGHumanAnimation(1);
                        // Post-win heal of unitAbrty[0,35] percent of max HP, capped at max. For
                        // example, maxHP 200 at 15 percent adds 200*15/100 = 30, so nowHP 180
                        // becomes 210 and is clamped to 200.
                        GlobalParam.nowHP[0] = GlobalParam.nowHP[0] + GlobalParam.maxHP[0] * GlobalParam.unitAbrty[0, 35] / 100;
                        if (GlobalParam.nowHP[0] > GlobalParam.maxHP[0])
                        {
                            GlobalParam.nowHP[0] = GlobalParam.maxHP[0];
                        }
                    }
                    else
                    {
                        setting.battleActionControoler.CheckBGHumanAnimation(2);
                        // A loss sets BattleLoseFlg to 1. EVENT for eventID 1, a final win in
                        // ShowButton, Domarcy's final win and CallItemBack set it back to 0.
                        PlayerPrefs.SetInt("BattleLoseFlg",1);
                    }
                    break;
                case GlobalParam.STEP.DOESCAPE:
                    // On the doMarcyFlg path the gem chance is rolled now and nowStep becomes
                    // NONE. The other path keeps nowStep at DOESCAPE, so its per-frame timer runs
                    // while the fade plays and DOEscape fires after one duration.
                    if (GlobalParam.doMarcyFlg)
                    {
                        GlobalParam.nextStep = GlobalParam.STEP.NONE;
                        tmpGetGetmFlg= GetState.GetGemChance();
                        if (tmpGetGetmFlg)
                        {
                            setting.talkControoler.ShowTalk(0, EnemyDataBuilder.npcID, 7);
                        }
                        else
                        {
                            setting.talkControoler.ShowTalk(0, EnemyDataBuilder.npcID, 8);
                        }
                        Invoke("DoMacryEff", 1.5f);
                    }
                    else
                    {
                        setting.blackFeed.gameObject.SetActive(true);
                        setting.blackFeed.DORestart(false);
                        Invoke("DOEscape", setting.blackFeed.duration);
                    }
                    break;
            }
            GlobalParam.nowStep = GlobalParam.nextStep;
            GlobalParam.nextStep = GlobalParam.STEP.NONE;
        }
	}

    /// <summary>
    /// Invoked 1.5 s after the doMarcyFlg talk. doMarcyFlg is still set when DOEscape runs, so that
    /// call goes on to Domarcy.
    /// </summary>
    void DoMacryEff()
    {
        if (tmpGetGetmFlg)
        {
            setting.battleView.ShowArrart(25);
        }
        setting.blackFeed.gameObject.SetActive(true);
        setting.blackFeed.DORestart(false);
        Invoke("DOEscape", setting.blackFeed.duration);
    }

    /// <summary>
    /// Deals 10 percent of max HP but never drops the player below 1. For example, maxHP 150 gives
    /// 15; with nowHP 12, 12-15 is at most 0, so the damage becomes 11 and leaves 1 HP.
    /// </summary>
    void GetBloodDamage()
    {
        int damage = GlobalParam.maxHP[0] * 10 / 100;
        if (0>=GlobalParam.nowHP[0]-damage)
        {
            damage = GlobalParam.nowHP[0] - 1;
        }
        setting.battleActionControoler.Setdmage(true,damage, 2, false);
        // The cure chance is twice the square of bloodQuarCount[0] in percent: 0 never cures, 3
        // gives 18, and 8 or more (128) always cures. Each failed roll raises the count by one.
        if (GlobalParam.bloodQuarCount[0] * GlobalParam.bloodQuarCount[0] * 2 > Random.Range(0, 100))
        {
            setting.battleView.QuarBlood(0);
        }
        else
        {
            GlobalParam.bloodQuarCount[0]++;
        }
    }
    void CallBeep()
    {
        setting.soundController.SoundPlay(49);
    }
    void PlayDeadSound()
    {
        setting.soundController.SoundPlay(16);
    }

    /// <summary>
    /// The checks run in order after a win: last enemy of a boss battle, last enemy on the extra
    /// target floor, last enemy of a normal battle, otherwise more enemies remain. A loss shows
    /// alert 6 and takes the NPC out of its battle pose.
    /// </summary>
    void ShowButton()
    {
        if (GlobalParam.battleWinFlg)
        {
			if (GlobalParam.rankerBattleRank != -1 && GlobalParam.enemyNum == GlobalParam.enemyKillCount)
			{
				setting.buttonContooler.ShowButton(5, EnemyDataBuilder.npcID);
				setting.battleActionControoler.playerAnime.SetBool("Battle", false);
			}
			else if (GlobalParam.ExtraDungeonFlg && GlobalParam.enemyNum == GlobalParam.enemyKillCount && GlobalParam.battleCount==GetState.GetExtraDungeonFloor())
			{
                setting.buttonContooler.ShowButton(13, EnemyDataBuilder.npcID);
                setting.battleActionControoler.playerAnime.SetBool("Battle", false);
			}
            else if (GlobalParam.enemyNum == GlobalParam.enemyKillCount)
            {
                setting.buttonContooler.ShowButton(1, EnemyDataBuilder.npcID);
                setting.soundController.CallBGMChange(0);
                PlayerPrefs.SetInt("BattleLoseFlg",0);
                setting.battleActionControoler.playerAnime.SetBool("Battle",false);
            }
            else
            {
                setting.buttonContooler.ShowButton(6, EnemyDataBuilder.npcID);
            }
        }
        else
        {
            setting.battleView.ShowArrart(6);
            setting.buttonContooler.ShowButton(12, EnemyDataBuilder.npcID);
            setting.battleActionControoler.NPCAnime[0].SetBool("Battle",false);
        }
    }

    /// <summary>
    /// On the escape path every NPC object, queued ones included, is hidden behind the fade, which
    /// then plays backwards while the player returns to IDLE.
    /// </summary>
    void DOEscape()
    {
        if (GlobalParam.doMarcyFlg)
        {
            Domarcy();
        }
        else
        {

            for (int i = 0; i < setting.NPCObj.Length; i++)
            {
                if (setting.NPCObj[i] != null)
                {
                    setting.NPCObj[i].SetActive(false);
                }
            }
            setting.blackFeed.DOPlayBackwards();
            setting.battleActionControoler.playerAnime.PlayInFixedTime("IDLE",-1,0.0f);
        }
    }

    /// <summary>
    /// The player is built only while no enemy of the scene has been killed, and the name is shown
    /// only in the Battle scene.
    /// </summary>
    public void UnitObjGenerate()
    {
        if (GlobalParam.enemyKillCount == 0)
        {
            PlayerObjBuild();
            if (Application.loadedLevelName == "Battle")
            {
                setting.battleView.ShowPlayerName();
            }
        }
    }
    void BuildNPCObj()
    {
        GameObject obj = null;
        // The prefab path zero-pads the id from column 0 to three digits, so an id of 7 loads
        // "character/ch007". NPCs use layer 10 and the player uses layer 9.
        GameObject objResource=Resources.Load("character/ch"+NPCData.NPCBaseDatas[EnemyDataBuilder.npcID,0].ToString("D3")) as GameObject;
        obj = Instantiate(objResource, setting.battleActionControoler.defaltNPCObjPos, objResource.transform.rotation) as GameObject;
        obj.layer = 10;

        // nRand goes to the x and z scale (0.9 to 1.1) and nRandZ to the y scale (0.9 to 1.125).
        // When column 16 is 1 they shrink by 0.02 and 0.08. Only ids below 108 or from 123 to 139
        // are rescaled; others keep their prefab scale.
        float nRand = Random.Range(0.9f, 1.1f);
        float nRandZ = Random.Range(0.9f, 1.125f);
        if (NPCData.NPCBaseDatas[EnemyDataBuilder.npcID,16]==1)
        {
            nRand -= 0.02f;
            nRandZ -= 0.08f;
        }
        if (EnemyDataBuilder.npcID < 108 || (EnemyDataBuilder.npcID > 122 && EnemyDataBuilder.npcID < 140))
        {
            if (GlobalParam.enemyKillCount > 0)
            {
                // A later front enemy reuses the scale stored when it was spawned in the queue, so
                // it does not change size when stepping forward.
                obj.transform.localScale = tmpNPCScale[GlobalParam.enemyKillCount];
            }
            else
            {
                tmpNPCScale[0] = new Vector3(nRand,nRandZ,nRand);
                obj.transform.localScale = new Vector3(nRand, nRandZ, nRand);
            }
        }


        setting.NPCObj[0] = obj;
        bool mirtyFlg=false;
        // If Root's x scale is exactly 1, item offsets from itemPos are multiplied by 0.01; any
        // other scale uses them as is.
        GameObject rootObj=obj.transform.FindChildByRecursive("Root").gameObject;
        if (rootObj.transform.localScale.x==1)
        {
            mirtyFlg=true;
        }

        GameObject parentObj=obj.transform.FindChildByRecursive("Hand_R").gameObject;
        // Item prefabs load from "item/<column 16>/item_<column 10>". Column 21 indexes itemPos
        // and itemRotate, and column 18 picks the animator controller.
        GameObject itemResource = Resources.Load("item/" + ItemData.ItemDatas[GlobalParam.weaponObjID[1], 16] + "/item_" + ItemData.ItemDatas[GlobalParam.weaponObjID[1], 10]) as GameObject;
        GameObject itemObj = Instantiate(itemResource, Vector3.zero, itemResource.transform.rotation) as GameObject;
        itemObj.transform.parent = parentObj.transform;
        if (mirtyFlg)
        {
            itemObj.transform.localPosition = setting.itemPos[ItemData.ItemDatas[GlobalParam.weaponObjID[1], 21]] * 0.01f;
        }
        else
        {
            itemObj.transform.localPosition = setting.itemPos[ItemData.ItemDatas[GlobalParam.weaponObjID[1], 21]];
        }
        itemObj.transform.localRotation = Quaternion.Euler(setting.itemRotate[ItemData.ItemDatas[GlobalParam.weaponObjID[1], 21]]);
        setting.NPCObj[0].GetComponent<Animator>().runtimeAnimatorController = animeControoler[ItemData.ItemDatas[GlobalParam.weaponObjID[1], 18]];
        // A shield is attached only if its id is not -1 and its column 16 is not 9. Having one
        // replaces the weapon's controller with animeControoler[0].
        if (GlobalParam.shealdObjID[1] != -1 && ItemData.ItemDatas[GlobalParam.shealdObjID[1], 16] != 9)
        {
            GameObject itemResource2 = Resources.Load("item/" + ItemData.ItemDatas[GlobalParam.shealdObjID[1], 16] + "/item_" + ItemData.ItemDatas[GlobalParam.shealdObjID[1], 10]) as GameObject;
            GameObject itemObj2 = Instantiate(itemResource2) as GameObject;
            GameObject parentObj2 = obj.transform.FindChildByRecursive("Hand_L").gameObject;
            itemObj2.transform.parent = parentObj2.transform;
            if (mirtyFlg)
            {
                itemObj2.transform.localPosition = setting.itemPos[ItemData.ItemDatas[GlobalParam.shealdObjID[1], 21]] * 0.01f;
            }
            else
            {
                itemObj2.transform.localPosition = setting.itemPos[ItemData.ItemDatas[GlobalParam.shealdObjID[1], 21]];
            }
            itemObj2.transform.localRotation = Quaternion.Euler(setting.itemRotate[ItemData.ItemDatas[GlobalParam.shealdObjID[1], 21]]);
            setting.NPCObj[0].GetComponent<Animator>().runtimeAnimatorController = animeControoler[0];
        }
        setting.NPCObj[0].transform.position = setting.battleActionControoler.defaltNPCObjPos;

        // Queued enemies are spawned only on the first build of the scene, at enemyDeadPos slots 1
        // to enemyNum-1, with BGHumanAnimation type 11. Their objects stay in NPCObj[i] until
        // Domarcy destroys the one whose turn comes.
        if (GlobalParam.enemyNum > 1 && GlobalParam.enemyKillCount == 0)
        {
            for (int i = 1; i < GlobalParam.enemyNum; i++)
            {
                objResource = Resources.Load("character/ch" + NPCData.NPCBaseDatas[GlobalParam.tmpNPCNum[i], 0].ToString("D3")) as GameObject;
                obj = Instantiate(objResource, setting.enemyDeadPos[i].transform.position, setting.enemyDeadPos[i].transform.rotation) as GameObject;
                obj.layer = 10;

                nRand = Random.Range(0.9f, 1.1f);
                nRandZ = Random.Range(0.88f, 1.125f);
                if (NPCData.NPCBaseDatas[GlobalParam.tmpNPCNum[i], 16] == 1)
                {
                    nRand -= 0.02f;
                    nRandZ -= 0.08f;
                }
                if (GlobalParam.tmpNPCNum[i] < 108 || (GlobalParam.tmpNPCNum[i] > 122 && GlobalParam.tmpNPCNum[i] < 140))
                {
                tmpNPCScale[i] = new Vector3(nRand, nRandZ, nRand);
                obj.transform.localScale = new Vector3(nRand, nRandZ, nRand);
                }
                obj.AddComponent<BGHumanAnimation>();
                obj.GetComponent<BGHumanAnimation>().animationType = 11;
                setting.NPCObj[i] = obj;
            }
        }

        setting.battleView.ShowNPCName();
    }

    /// <summary>
    /// The player prefab comes from the PlayerObjID pref and is stored in setting.playerObj before
    /// ChangeItem, because ChangeItem sets the animator on setting.playerObj.
    /// </summary>
    public void PlayerObjBuild()
    {
        GameObject obj = null;
        GameObject objResource=Resources.Load("character/ch"+PlayerPrefs.GetInt("PlayerObjID").ToString("D3")) as GameObject;
        Vector3 rota=new Vector3(0, 42, 0);
        obj = Instantiate(objResource, setting.battleActionControoler.defaltPlayerObjPos,Quaternion.Euler(rota)) as GameObject;
        obj.layer = 9;
        setting.playerObj = obj;
        ChangeItem(obj);
    }

    /// <summary>
    /// torejyarPos[0] is used as a position and torejyarPos[1] as Euler angles. The object occupies
    /// NPC slot 0, so code that clears or hides NPCObj also covers it.
    /// </summary>
    void BuildTorejyarObj()
    {
        GameObject obj = (GameObject)Instantiate(torejyarObj);
        setting.buildTorejyarObj=obj;
        setting.NPCObj[0] = obj;

        setting.buildTorejyarObj.transform.position = torejyarPos[0];
        setting.buildTorejyarObj.transform.rotation = Quaternion.Euler(torejyarPos[1]);

        if (GlobalParam.eventID == 2)
        {
            setting.NPCObj[0].SetActive(false);
        }

    }

    void LoadAreaObj()
    {
        GameObject areaObject=null;
        if (GlobalParam.ExtraDungeonFlg)
        {
            if (!goalFlg)
            {
                // Random.Range(0, 10) on ints yields 0 to 9, so random extra floors use Area5_0 to
                // Area5_9, leaving Area5_10 for the goal floor. The spawned area is not kept in
                // any field.
                GameObject areaObj = Resources.Load("Area/Area5_"+UnityEngine.Random.Range(0,10) ) as GameObject;
                areaObject = Instantiate(areaObj) as GameObject;
            }
            else
            {
                GameObject areaObj = Resources.Load("Area/Area5_10") as GameObject;
                areaObject = Instantiate(areaObj) as GameObject;
            }
        }
        else
        {
            GameObject areaObj = Resources.Load("Area/Area" + MissionData.AreaSeanDatas[GlobalParam.missionID, 6] + "_" + UnityEngine.Random.Range(0, 10)) as GameObject;
            areaObject = Instantiate(areaObj) as GameObject;
        }
    }

    /// <summary>
    /// Items are parented under obj's hand bones, while animator changes go to setting.playerObj.
    /// With no weapon (-1) controller 1 is used, and a shield overrides whichever controller was
    /// set with controller 0. In the Home scene the items stay attached but hidden.
    /// </summary>
    public void ChangeItem(GameObject obj)
    {
        if (nowQuipeItem[0]!=null)
        {
          Destroy(nowQuipeItem[0]);
        }
        if (nowQuipeItem[1]!=null)
        {
          Destroy(nowQuipeItem[1]);
        }
		bool mirtyFlg = false;
		GameObject rootObj = obj.transform.FindChildByRecursive("Root").gameObject;
		if (rootObj.transform.localScale.x == 1)
		{
			mirtyFlg = true;
		}
		if (GlobalParam.weaponObjID[0] != -1)
		{
			GameObject itemResource = Resources.Load("item/" + ItemData.ItemDatas[GlobalParam.weaponObjID[0], 16] + "/item_" + ItemData.ItemDatas[GlobalParam.weaponObjID[0], 10]) as GameObject;
			nowQuipeItem[0] = Instantiate(itemResource) as GameObject;
			GameObject parentObj = obj.transform.FindChildByRecursive("Hand_R").gameObject;
			nowQuipeItem[0].transform.parent = parentObj.transform;
			if (mirtyFlg)
			{
				nowQuipeItem[0].transform.localPosition = setting.itemPos[ItemData.ItemDatas[GlobalParam.weaponObjID[0], 21]] * 0.01f;
			}
			else
			{
				nowQuipeItem[0].transform.localPosition = setting.itemPos[ItemData.ItemDatas[GlobalParam.weaponObjID[0], 21]];
			}
			nowQuipeItem[0].transform.localRotation = Quaternion.Euler(setting.itemRotate[ItemData.ItemDatas[GlobalParam.weaponObjID[0], 21]]);
			setting.playerObj.GetComponent<Animator>().runtimeAnimatorController = animeControoler[ItemData.ItemDatas[GlobalParam.weaponObjID[0], 18]];
            // Action parameters are refreshed only when a weapon is attached, not in the no-weapon
            // branch.
            setting.battleActionControoler.SetActionParamate();
			if (Application.loadedLevelName == "Home")
			{
				nowQuipeItem[0].SetActive(false);
			}
		}
		else
		{
			setting.playerObj.GetComponent<Animator>().runtimeAnimatorController = animeControoler[1];
		}
		if (GlobalParam.shealdObjID[0] != -1 && ItemData.ItemDatas[GlobalParam.shealdObjID[0], 16] != 9)
		{
			GameObject itemResource2 = Resources.Load("item/" + ItemData.ItemDatas[GlobalParam.shealdObjID[0], 16] + "/item_" + ItemData.ItemDatas[GlobalParam.shealdObjID[0], 10]) as GameObject;
			nowQuipeItem[1] = Instantiate(itemResource2) as GameObject;
			GameObject parentObj2 = obj.transform.FindChildByRecursive("Hand_L").gameObject;
			nowQuipeItem[1].transform.parent = parentObj2.transform;
			if (Application.loadedLevelName == "Home")
			{
				nowQuipeItem[1].SetActive(false);
			}
			if (mirtyFlg)
			{
				nowQuipeItem[1].transform.localPosition = setting.itemPos[ItemData.ItemDatas[GlobalParam.shealdObjID[0], 21]] * 0.01f;
			}
			else
			{
				nowQuipeItem[1].transform.localPosition = setting.itemPos[ItemData.ItemDatas[GlobalParam.shealdObjID[0], 21]];
			}
			nowQuipeItem[1].transform.localRotation = Quaternion.Euler(setting.itemRotate[ItemData.ItemDatas[GlobalParam.shealdObjID[0], 21]]);
			setting.playerObj.GetComponent<Animator>().runtimeAnimatorController = animeControoler[0];
		}
        Resources.UnloadUnusedAssets();

        obj.transform.position = setting.battleActionControoler.defaltPlayerObjPos;
        Vector3 adjut=new Vector3(0, 42, 0);
        obj.transform.rotation = Quaternion.Euler(adjut);

    }

    void GetEventData()
    {
        GlobalParam.eventID = -1;
        // The torejyar chance falls by 10 for each mission beyond the cleared count and is capped
        // at 15. For example, missionID 4 with CleaerCount 3 gives 5, missionID 5 gives -5
        // (never), and missionID 2 gives 25, capped to 15.
        int torejyarRate = 15-(GlobalParam.missionID-PlayerPrefs.GetInt("CleaerCount"))*10;
        if (torejyarRate>15)
        {
            torejyarRate=15;
        }
        // torejyarApearFlg blocks two torejyar events in a row: it is set when one appears and
        // cleared on the next normal battle.
        if (Random.Range(0,100)<torejyarRate && !GlobalParam.torejyarApearFlg)
        {
            GlobalParam.eventID = 1;
            NPCPatamBar.SetActive(false);
            GlobalParam.torejyarApearFlg = true;
            GlobalParam.torejyarOpenFealdFlg = false;
        }
        else
        {
            GlobalParam.eventID = 0;
            GlobalParam.torejyarApearFlg = false;
        }

        GlobalParam.ExtraBossFlg = false;
        // On the extra target floor the roll is overridden. Cleared counts divisible by 5,
        // including 0, give a boss battle; others give eventID 2 and raise the count immediately.
        // Either way goalFlg selects the goal area.
        if (GlobalParam.ExtraDungeonFlg && GlobalParam.battleCount == GetState.GetExtraDungeonFloor())//extraboss
        {
            if (PlayerPrefs.GetInt("ExtraDungeonCleaerCount") % 5 == 0)
            {
                GlobalParam.eventID = 0;
                GlobalParam.torejyarApearFlg = false;
                NPCPatamBar.SetActive(true);
                GlobalParam.ExtraBossFlg = true;
            }
            else
            {
                GlobalParam.eventID = 2;
                PlayerPrefs.SetInt("ExtraDungeonCleaerCount", PlayerPrefs.GetInt("ExtraDungeonCleaerCount") + 1);
                NPCPatamBar.SetActive(false);
            }
            goalFlg = true;
        }
    }

    void BuildNPCSwichData()
    {
        // Copies the NPC's item slots of TmpItemData to TmpNPCSwichData and deletes any stale copy
        // first, so that empty slots stay empty.
        for (int i = 0; i < GlobalParam.maxNPCItemDataNum; i++)
        {
            PlayerPrefs.DeleteKey("TmpNPCSwichData" + i);
            if (PlayerPrefs.HasKey("TmpItemData" + i))
            {
                PlayerPrefs.SetString("TmpNPCSwichData" + i, PlayerPrefs.GetString("TmpItemData" + i));
            }
        }

        // Searches the queue from the back for the first enemy whose column 20 is 1 and swaps it
        // with the current front enemy. The old front's level, slot, gold, levelHosei and name are
        // saved in swichNPCData. If none matches, nothing is swapped.
        for (int i = GlobalParam.enemyNum-1; i > 0; i--)
        {
            if (NPCData.NPCBaseDatas[GlobalParam.tmpNPCNum[i],20]==1 )//player
            {
                int tmpNextNPC=GlobalParam.tmpNPCNum[i];
                GlobalParam.swichNPCData[0]=EnemyDataBuilder.npcID;
                GlobalParam.tmpNPCNum[i]=EnemyDataBuilder.npcID;
                EnemyDataBuilder.npcID=tmpNextNPC;

                GlobalParam.swichNPCData[1]=EnemyDataBuilder.tmpNPCLevel;
                GlobalParam.swichNPCData[2]=i;
                GlobalParam.swichNPCData[3]=GlobalParam.NPCTmphaveGold;
                GlobalParam.swichNPCData[4]=EnemyDataBuilder.levelHosei;
                GlobalParam.swichNPCName=GlobalParam.NPCName;
                break;
            }
        }
    }

    /// <summary>
    /// Destroys every NPC object, then rebuilds data and the front enemy for the swapped npcID.
    /// Setting nowStep directly resumes the standby timer without rerunning BATTLESTANDBY entry,
    /// and the first-attack flag is rolled anew after GetBattleData cleared it.
    /// </summary>
    void SwichEnd()
    {
        for (int i = 0; i < setting.NPCObj.Length; i++)
        {
            if (setting.NPCObj[i] != null)
            {
                Destroy(setting.NPCObj[i]);
            }
        }
        GetBattleData();
        BuildNPCObj();
        setting.battleActionControoler.SetGameData();
        setting.talkControoler.textWindow.SetActive(false);
        Invoke("SwichTextPlay",0.5f);

        Invoke("BlackFeedOff", setting.blackFeed.duration);
        GlobalParam.nowStep=GlobalParam.STEP.BATTLESTANDBY;
        GlobalParam.enemyFarstAttackFlg = GetState.GetEnemyFarstAttack();
    }

    /// <summary>
    /// Repeats the normal BATTLESTANDBY entry actions, plus the first-attack talk line, 0.5 s after
    /// the switch.
    /// </summary>
    void SwichTextPlay()
    {
        setting.talkControoler.ShowTalk(0,EnemyDataBuilder.npcID, 4);
        setting.battleView.StartShowGameText(0);
        setting.battleActionControoler.playerAnime.SetBool("Battle", true);
        setting.battleActionControoler.NPCAnime[0].SetBool("Battle", true);
    }

    void BlackFeedOff()
    {
        setting.blackFeed.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the effect for 2 s; HideEff then shows an alert and button set 5 with choice button 3
    /// and the item button hidden.
    /// </summary>
    public void CallItemBack()
    {
        PlayerPrefs.SetInt("BattleLoseFlg", 0);
        setting.effect.SetActive(true);
        Invoke("HideEff", 2.0f);
    }

    void HideEff()
    {
        setting.effect.SetActive(false);
        setting.battleView.ShowArrart(19);
        setting.buttonContooler.ShowButton(5, EnemyDataBuilder.npcID);
        setting.buttonContooler.choiceButton[3].gameObject.SetActive(false);
        setting.itemButton.SetActive(false);
    }

    /// <summary>
    /// Counts the released enemy as a kill. After the last one, the battle is marked won. Otherwise
    /// the front object and the queued object at slot enemyKillCount are destroyed, and
    /// RestartBattle builds the next enemy. Because enemyFarstAttackFlg is set just before,
    /// RestartBattle takes its first-attack path.
    /// </summary>
    void Domarcy()
    {
        Invoke("BlackFeedOff", setting.blackFeed.duration);
        // NEXTBATTLESTNBUY has no case in this Update, so it only passes into nowStep. The
        // BATTLESTANDBY queued by RestartBattleDo about 2 s later replaces it.
        GlobalParam.nextStep = GlobalParam.STEP.NEXTBATTLESTNBUY;
        GlobalParam.enemyFarstAttackFlg = true;
        GlobalParam.enemyKillCount++;
        if (GlobalParam.enemyNum == GlobalParam.enemyKillCount)
        {
            GlobalParam.battleWinFlg = true;
            setting.NPCObj[0].SetActive(false);
            setting.buttonContooler.ShowButton(2, EnemyDataBuilder.npcID);
            setting.soundController.CallBGMChange(0);
            PlayerPrefs.SetInt("BattleLoseFlg", 0);
            setting.battleActionControoler.playerAnime.SetBool("Battle", false);
        }
        else
        {
            Destroy(setting.NPCObj[0]);
            // Slot enemyKillCount holds the queued object of the enemy that now steps forward;
            // BuildNPCObj recreates it at the front with its saved scale.
            Destroy(setting.NPCObj[GlobalParam.enemyKillCount]);
             
            // An enemy blood state does not carry over to the next enemy.
            if (GlobalParam.bloodFlg[1])
            {
                GlobalParam.bloodFlg[1] = false;
                GlobalParam.bloodQuarCount[1] = 0;
                setting.battleView.QuarBlood(1);
            }
            RestartBattle();
        }
    }
}
