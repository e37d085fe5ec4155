/*
 * Drives the choice-button panel used in talks, trades, treasure chests and battles.
 * ShowButton(type, subParam) fills each button's label from row `type` of EventData.ButtonDatas,
 * using the even columns, and hides any button whose label is "-1". It then applies per-type
 * overrides such as ad, ticket and token checks. A tap goes through Button, which reads the action
 * ID from the odd column beside the label and runs it in the DoButtonEvent coroutine. Most actions
 * end by opening a window, loading a scene, setting GlobalParam.nextStep, or re-showing the panel
 * after a delay through Invoke-driven helpers, with subParam, tmpActionID and tmpStep carrying
 * state into those later callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using DG.Tweening;
using UnityEngine.Advertisements;

public class ButtonContooler : MonoBehaviour {
    //Button
    public  Button[] choiceButton;
    /// <summary>
    /// Hub through which every other controller, view and scene object is reached; nearly every
    /// method dereferences it, so it must be assigned before the panel is used.
    /// </summary>
    public SettingManerger setting;
    /// <summary>
    /// Row of EventData.ButtonDatas currently on screen. Button reads the action ID from this same
    /// row, so it has to match the visible panel.
    /// </summary>
    public int buttonType;
    /// <summary>
    /// Root of the panel. Hiding it stops input to the choice buttons until ShowButton or ShowMenu
    /// activates it again.
    /// </summary>
    public GameObject buttonObj;
    /// <summary>
    /// Shown only on panel type 12, and only when the battle-ad check allows it.
    /// </summary>
    public GameObject battleTweetButton;

    /// <summary>
    /// Action ID of the last pressed button, starting at -1. The parameterless ShowButton reuses it
    /// as the panel type.
    /// </summary>
    private int tmpActionID=-1;
    /// <summary>
    /// GlobalParam.nowStep saved by action 13 before an escape attempt, so NoEscape can decide
    /// whether to resume the battle or restart it.
    /// </summary>
    private GlobalParam.STEP tmpStep;
    /// <summary>
    /// Value passed to the last ShowButton call. It is forwarded to talk lines and character text;
    /// for example, tutorial 5 passes the NPC ID with panel type 0.
    /// </summary>
    private int subParam;
    /// <summary>
    /// Set once the merchant's stock has been built, so action 6 builds it only on the first visit
    /// for this component.
    /// </summary>
    private bool ShoninItemBuildFlg;

    /// <summary>
    /// Together with toreadFlg, caches GetState.ToreadCheck: action 0 calls it only the first time
    /// and reuses the stored result afterwards.
    /// </summary>
    private bool toreadCheackFlg;
    private bool toreadFlg;

    //宝箱開け
    public Vector3[] torajyarObjOpenVec;


    
	public void ShowButton(int _type,int _subParam) {
        // Only coroutines started by name can be stopped this way, which is how Button starts
        // DoButtonEvent. This keeps a pending action from running on past the new panel.
        StopCoroutine("DoButtonEvent");
        subParam = _subParam;
        buttonObj.SetActive(true);
        buttonObj.GetComponent<DOTweenAnimation>().DORestart();
        buttonType = _type;
        
        // On the Home scene the ticket badge and gem text are reset here; the type 9 and type 4
        // blocks below may turn them back on.
        if (Application.loadedLevelName == "Home")
        {
            setting.homeControoler.bage[1].SetActive(false);
            setting.gemGetText.SetActive(false);
        }
        else
        {
            setting.itemButton.SetActive(true);
        }

        // Button i reads its label from column i*2, so button 2 uses column 4. These data-driven
        // settings come first, and the per-type blocks below can override both visibility and
        // labels.
        for (int i= 0; i < choiceButton.Length; i++) {

            if(EventData.ButtonDatas[buttonType,i* 2]!="-1" ){
                choiceButton[i].gameObject.SetActive(true);

                if (i == 2)
                {
                    // For panel types 0, 1, 6 and 7, the third button's label is prefixed with the
                    // current NPC name and a line break.
                    if (buttonType == 0 || buttonType == 1 || buttonType == 6 || buttonType == 7)
                    {
                        choiceButton[i].GetComponentInChildren<Text>().text = GlobalParam.NPCName + "的\n" + EventData.ButtonDatas[buttonType, i * 2];
                        
                    }
                    else
                    {
                        choiceButton[i].GetComponentInChildren<Text>().text = EventData.ButtonDatas[buttonType, i * 2];
                        
                    }
                }
                else
                {
                    choiceButton[i].GetComponentInChildren<Text>().text = EventData.ButtonDatas[buttonType, i * 2];
                }
            }
            else
            {
                choiceButton[i].gameObject.SetActive(false);
            }
        }

        if (setting.battleView.charaTextObj != null)
        {
            // Column 8 controls the speech bubble: "-1" hides it, and any other value shows the
            // character text chosen by subParam.
            if (EventData.ButtonDatas[buttonType, 8] == "-1"){
                setting.battleView.charaTextObj.SetActive(false);
            }
            else
            {
                setting.battleView.ShowCharacterText(subParam);
            }
        }

        if (buttonType == 10)
        {

                choiceButton[1].gameObject.SetActive(false);

                // Type 10 shows its second button only when the inventory holds an entry with ID
                // -1 and ATK 43. Action 21 consumes that same entry.
                int tmpTokenID = 43;
                for (int i = 0; i < GetState.haveItemDataList.Count; i++)
                {
                    if (GetState.haveItemDataList[i].ID == -1 && tmpTokenID == GetState.haveItemDataList[i].ATK)
                    {
                        choiceButton[1].gameObject.SetActive(true);
                        break;
                    }
                }
        }

        if (buttonType == 9)
        {
            // The ticket badge appears only when the stored ticket count is above zero.
            if(PlayerPrefs.GetInt("ParkGatyaTcikets") > 0)
            {
                setting.homeControoler.bage[1].SetActive(true);
                setting.homeControoler.bageText[1].text = PlayerPrefs.GetInt("ParkGatyaTcikets").ToString();
            }

            // The first button is offered only when CheckResetParamTime returns true.
            if (CheckResetParamTime())
            {
                choiceButton[0].gameObject.SetActive(true);
            }
            else
            {
                choiceButton[0].gameObject.SetActive(false);
            }
        }
        else if(buttonType==12){
            // Button 3 is hidden when the game-over ad is unavailable; otherwise it keeps the
            // visibility the loop gave it from the data.
            if (!setting.aDController.unityAdsButton.CheckGameOverAdButton())
            {
                choiceButton[3].gameObject.SetActive(false);
            }

            if (setting.aDController.unityAdsButton.CheckShowBattleAdButtonEnable())
            {
                battleTweetButton.SetActive(true);
            }
            else
            {
                battleTweetButton.SetActive(false);
            }

            // Type 12 hides the item button that the other non-Home panels show at the top of this
            // method.
            setting.itemButton.SetActive(false);
        }else if(buttonType==4){
            if (setting.unityAdsButton.CheckShowAdButtonEnable()) {
                setting.gemGetText.SetActive(true);
            }
        }else if(buttonType==7){
            // A full rage gauge shows the rage button. While TrainingTyutorealFlg4 is still 0,
            // tutorial 4 also opens, and it hides this panel until it closes.
            if (GlobalParam.nowRage[0] >= GlobalParam.maxRage[0]) {
                setting.DoRageButton.SetActive(true);
                if (PlayerPrefs.GetInt("TrainingTyutorealFlg4") == 0)
                {
                    setting.tyutorealControoler.CallShowText(4);
                }
            }

            // Same test as the mercy branch of action 13: the enemy is below 35% of max HP, it is
            // not a ranker battle, and the step is BATTLE. For example, max HP 200 gives a
            // threshold of 70. The second button is then relabelled for that choice.
            if(GlobalParam.nowHP[1] < GlobalParam.maxHP[1] * 0.35f && GlobalParam.rankerBattleRank == -1 && GlobalParam.nowStep == GlobalParam.STEP.BATTLE)
            {
                choiceButton[1].GetComponentInChildren<Text>().text = "放走";
            }
        }
	}

    private bool CheckResetParamTime()
    {
        // With a stored reset time, the string is parsed as a DateTime tick count, so it must be a
        // base-10 long or Convert.ToInt64 throws. The tick difference is turned into whole minutes
        // and compared with 4320 (72 hours); a value stored 80 hours ago gives 4800 and returns
        // true. Without a stored time, the result is true only once EndingFlg is 1.
        bool tmpFlg = false;

        if (PlayerPrefs.HasKey("ParamResetTime"))
        {
            string timeString = PlayerPrefs.GetString("ParamResetTime");
            long oldTime = System.Convert.ToInt64(timeString);
            long timeElapsedMinutes = (DateTime.Now.Ticks - oldTime) / System.TimeSpan.TicksPerSecond / 60;

            if (timeElapsedMinutes >= 4320f)
            {
                tmpFlg = true;
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("EndingFlg") == 1)
            {
                tmpFlg = true;
            }
        }

        return tmpFlg;
    }

	public void Button(int buttonID)
	{
        // Taps are ignored while windowOpenFlg[0] is set, which tutorials and the ad shop use as
        // an input lock. The action ID comes from column buttonID*2+1; a non-integer entry there
        // makes int.Parse throw.
        if (!GlobalParam.windowOpenFlg[0])
        {
            StartCoroutine("DoButtonEvent", int.Parse(EventData.ButtonDatas[buttonType, buttonID * 2 + 1]));
            buttonObj.SetActive(false);

            setting.soundController.SoundPlay(1);
        }

	}

    IEnumerator DoButtonEvent(int actionID)
    {
        // Stored so the parameterless ShowButton can reopen the panel using this ID as the panel
        // type.
        tmpActionID = actionID;
        // Most cases only open a window or schedule a helper with Invoke. Cases 1 and 3 wait
        // inside the coroutine, so a ShowButton call during their one-second wait stops them
        // before their remaining steps run.
        switch (actionID)
        {
            //ボタンを回答する
            case 0:
                if (!toreadCheackFlg)
                {
                    toreadFlg = GetState.ToreadCheck();
                    toreadCheackFlg = true;
                }
                

                if (!toreadFlg)
                {
                    setting.talkControoler.ShowTalk(0, subParam, 1);
                    Invoke("ShowButton", 1f);
                }
                else
                {
                    //商談テキスト
                    setting.talkControoler.ShowTalk(0, subParam, 0);
                    
                    Invoke("StartTrade", 1f);
                }
                
                break;

                //逃げる
            case 1:
                // On success the NPCs walk off and the lose flag is cleared. On failure the talk
                // line plays, and 1 s later the flow moves to battle standby with a fresh
                // first-attack roll.
                if (GetLeaveSuccssess())
                {
                    //ボタンを表示する
                    StartCoroutine("HideNPC");

                    //負けフラグを戻す
                    PlayerPrefs.SetInt("BattleLoseFlg", 0);
                }
                else
                {
                        setting.talkControoler.ShowTalk(0, subParam, 2);
                        yield return new WaitForSeconds(1f);
                        GlobalParam.nextStep = GlobalParam.STEP.BATTLESTANDBY;
                        GlobalParam.enemyFarstAttackFlg = GetState.GetEnemyFarstAttack();
                }
                
                break;

            //道具を使う
            case 2:
                setting.uiControoler.OpenItemWindow(1);
                
                break;

            //宝箱開け
            case 3:
                //宝箱を叩く
                setting.talkControoler.ShowTalk(0, subParam, 3);
                //ボタンを消す
                setting.DoRageButton.SetActive(false);
                yield return new WaitForSeconds(1f);
                GlobalParam.enemyFarstAttackFlg = GetState.GetEnemyFarstAttack();
                // Column 20 of the NPC's base data being 0 sets NPCSwichFlg before the step
                // changes to battle standby.
                if (NPCData.NPCBaseDatas[EnemyDataBuilder.npcID, 20] == 0)
                {
                    GlobalParam.NPCSwichFlg = true;
                }

                GlobalParam.nextStep = GlobalParam.STEP.BATTLESTANDBY;

                break;

            case 4:
                // Counts consecutive battles. GetLeaveSuccssess adds this counter to its escape
                // threshold, and action 24 resets it to 0.
                GlobalParam.battleCount++;
                setting.seanChangeEff[0].gameObject.SetActive(true);
                // Both transition effects play backwards, and the Battle scene loads 1 s later
                // through ChangeBattleSean.
                setting.seanChangeEff[0].DOPlayBackwards();
                setting.seanChangeEff[1].gameObject.SetActive(true);
                setting.seanChangeEff[1].DOPlayBackwards();

                setting.soundController.BGMObj.PlayOneShot(setting.soundController.audioSoce[11]);
                Invoke("ChangeBattleSean", 1f);
                break;

            case 5:
                setting.seanChangeEff[0].gameObject.SetActive(true);
                setting.seanChangeEff[0].DOPlayBackwards();
                setting.seanChangeEff[1].gameObject.SetActive(true);
                setting.seanChangeEff[1].DOPlayBackwards();
                Invoke("ChangeHomeSean", 1f);
                break;

            //商人アイテム処理
            case 6:
                // Builds the merchant's item list and its item data once, then opens the buy
                // window on every visit.
                if (!ShoninItemBuildFlg)
                {
                    EnemyDataBuilder.GetNPCItem(1);
                    GetState.GetNPCItemData();
                    ShoninItemBuildFlg = true;
                }

                OpenBuyShop();
                break;

            //アイテム入手処理
            case 7:
                setting.uiControoler.OpenItemWindow(2);
                break;


            //次セリフを回答する（ショップを閉じる）
            case 8:
                setting.homeControoler.CloseShopWindow();
                break;

                //ランキング画面を開く
            case 9:
                // Without a stored PlayerPrefs rank, the window opens at the last row of
                // RankerDatas; otherwise at PlayerRank - 2, so rank 5 opens row 3.
                if (!PlayerPrefs.HasKey("PlayerRank"))
                {
                    setting.homeControoler.OpenYesNoWindow(3, NPCData.RankerDatas.GetLength(0)-1, -1);
                }
                else
                {
                    setting.homeControoler.OpenYesNoWindow(3, PlayerPrefs.GetInt("PlayerRank")-2, -1);
                }
                Debug.Log(PlayerPrefs.GetInt("PlayerRank")+"等级");

                break;

                //ランキングバトル 回答
            case 10:
                setting.battleView.ShowCharacterText(8);
                Invoke("ShowRankerBoard", 1f);
                break;

                //ランキングバトル 閉じる
            case 11:
                setting.homeControoler.CloseRankBattleWindowdo();
                break;

            //バトルシーンの頭から始める
            //リトライ
            case 12:
                // The black fade restarts, and BattleRestart runs once the fade's duration has
                // passed; BattleRestart then hides the fade after one more duration.
                setting.blackFeed.gameObject.SetActive(true);
                setting.blackFeed.DORestart();
                Invoke("BattleRestart", setting.blackFeed.duration);
                break;

            //マーシー・逃げる
            case 13:
                setting.DoRageButton.SetActive(false);
                setting.battleActionControoler.targetObj.SetActive(false);
                setting.battleActionControoler.missFlg = true;
                // Saved before any step change so NoEscape can tell whether the attempt began
                // mid-battle.
                tmpStep = GlobalParam.nowStep;

                if (GlobalParam.nowHP[1] < GlobalParam.maxHP[1] * 0.35f && GlobalParam.rankerBattleRank == -1 && GlobalParam.nowStep == GlobalParam.STEP.BATTLE)
                {
                    if (GetState.CheckMarcy())
                    {
                        setting.battleView.ShowArrart(24);
                        GlobalParam.doMarcyFlg = true;
                        GlobalParam.nextStep = GlobalParam.STEP.DOESCAPE;
                        // Each successful mercy adds 1 to the GiftMissonProgress1 counter.
                        PlayerPrefs.SetInt("GiftMissonProgress1", (PlayerPrefs.GetInt("GiftMissonProgress1") + 1));
                    }
                    else
                    {
                        setting.talkControoler.ShowTalk(0, EnemyDataBuilder.npcID, 6);
                        // Setting the step to NONE halts battle processing until NoEscape restores
                        // or restarts it 1.5 s later.
                        GlobalParam.nowStep = GlobalParam.STEP.NONE;
                        Invoke("NoEscape", 1.5f);
                    }
                }
                else
                {
                    if (GetState.GetEscape())
                    {
                        setting.battleView.ShowArrart(8);
                        GlobalParam.nextStep = GlobalParam.STEP.DOESCAPE;
                    }
                    else
                    {
                        GlobalParam.nowStep = GlobalParam.STEP.NONE;
                        setting.battleView.ShowArrart(9);
                        Invoke("NoEscape", 1.5f);
                    }
                }
                break;

            //攻撃へ
            case 14:
                // The first attack opens tutorial 2 instead. Closing that tutorial calls
                // StartAttackButton itself, so the attack still begins.
                if (PlayerPrefs.GetInt("TrainingTyutorealFlg2") == 0)
                {
                    setting.tyutorealControoler.CallShowText(2);
                }
                else
                {
                    setting.battleActionControoler.StartAttackButton();
                }

                break;

            //お宝バトルへ
            case 15:
                GlobalParam.windowOpenFlg[0] = false;
                setting.uiControoler.OpenItemWindow(4);

                break;

            //編成を開く
            case 16:
                setting.battleView.charaTextObj.SetActive(false);
                setting.homeControoler.deveropConrooler.gameObject.SetActive(true);
                setting.homeControoler.deveropConrooler.ShowDevelopWindow(-1);
                
                break;

            //ギルドトレーニング説明
            case 17:
                setting.talkControoler.SeelInfoText();
                Invoke("ShowMenu",1f);
                
                break;

            //ギルドトレーニングへ
            case 18:
                setting.homeControoler.statsuBuildWindow.OpenStasuBuildWindow();
                break;

            //宝サーチ ショート 00フリーガチャ
            case 19:
                setting.yesNoButtonControoler.ShowYesNoWindow(3, -1, -1);
                break;

            //宝箱開封
            case 20:
                // The crouch animation plays, and 1.2 s later the chest either opens
                // (GetOpenTorejyar true) or the failure path runs through OpenFeald.
                setting.playerObj.GetComponent<Animator>().PlayInFixedTime("S_From_Idle_To_Crouch", -1, 0);
                if (GetState.GetOpenTorejyar())
                {
                    Invoke("TorejyarOpen", 1.2f);
                }
                else
                {
                    Invoke("OpenFeald", 1.2f);
                }

                break;

            //ショートリミット開封
            case 21:
                setting.playerObj.GetComponent<Animator>().PlayInFixedTime("S_From_Idle_To_Crouch", -1, 0);
                Invoke("TorejyarOpen", 1.2f);

                // Spends exactly one token: the first entry with ID -1 and ATK 43 loses its saved
                // ItemData key, is removed from the list, and itemHaveNum drops by 1. The break
                // stops the loop right after Remove. With no token present, nothing is removed.
                int tmpTokenID = 43;
                for (int i = 0; i < GetState.haveItemDataList.Count; i++)
                {
                    if (GetState.haveItemDataList[i].ID == -1 && tmpTokenID == GetState.haveItemDataList[i].ATK)
                    {
                        PlayerPrefs.DeleteKey("ItemData" + GetState.haveItemDataList[i].itemIndex);
                        GetState.haveItemDataList.Remove(GetState.haveItemDataList[i]);
                        GlobalParam.itemHaveNum--;
                        break;
                    }
                }

                break;

            //サポートキャラを回答する
            case 22:
                setting.battleView.ShowCharacterText(10);
                Invoke("ShowSpWindow",1f);
                
                break;

                
            //動画再生ショップを開く
            case 23:
                setting.aDController.ShowAdMoviewButton();
                // Sets the input lock, so Button ignores taps while the ad shop is open.
                GlobalParam.windowOpenFlg[0] = true;
                break;

            case 24:

                // Starts a fresh run: the battle counter and the last mission list ID are reset
                // before the same transition as action 4.
                GlobalParam.battleCount = 0;
                GetDoropItem.lastBuildListMissionID = -1;
                setting.seanChangeEff[0].gameObject.SetActive(true);
                setting.seanChangeEff[0].DOPlayBackwards();
                setting.seanChangeEff[1].gameObject.SetActive(true);
                setting.seanChangeEff[1].DOPlayBackwards();

                setting.soundController.BGMObj.PlayOneShot(setting.soundController.audioSoce[11]);
                Invoke("ChangeBattleSean",1f);
                break;

            case 25:
                setting.yesNoButtonControoler.ShowYesNoWindow(9, -1, -1);
                break;
        }
    }

    private void ShowSpWindow()
    {
        setting.adMoviewWindow.OpenWindow();
    }


    void ChangeBattleSean()
    {
        Application.LoadLevel("Battle");
    }

    void ChangeHomeSean()
    {
        Application.LoadLevel("Home");
    }

    private void OpenFeald()
    {
        // Failure path of action 20: marks the failed open, shows alert 15 and plays sound 19,
        // then shows panel type 10 after 0.5 s.
        GlobalParam.torejyarOpenFealdFlg = true;
        setting.battleView.ShowArrart(15);

        setting.soundController.SoundPlay(19);
        

        Invoke("ShowButton0",0.5f);
    }

    private void ShowButton0()
    {
        // The third button is hidden after ShowButton, because ShowButton's loop sets visibility
        // from the data.
        setting.buttonContooler.ShowButton(10, -1);
        choiceButton[2].gameObject.SetActive(false);
    }

    private void TorejyarOpen()
    {
        setting.battleView.ShowArrart(14);

        setting.soundController.SoundPlay(18);

        // Moves the second MeshRenderer found under the chest object (index 1) to the open pose:
        // position from torajyarObjOpenVec[0], Euler rotation from torajyarObjOpenVec[1]. This
        // needs at least two renderers and two vectors. Panel type 11 follows 0.5 s later.
        MeshRenderer[] tmpRender = setting.buildTorejyarObj.GetComponentsInChildren<MeshRenderer>();
        tmpRender[1].gameObject.transform.localPosition = torajyarObjOpenVec[0];
        tmpRender[1].gameObject.transform.localRotation = Quaternion.Euler(torajyarObjOpenVec[1]);

        Invoke("ShowButton1", 0.5f);
    }

    private void ShowButton1()
    {
        setting.buttonContooler.ShowButton(11, -1);
    }

    private void ShowMenu()
    {
        // Re-activates the panel as it was, without rebuilding labels, after the info text of
        // action 17.
        setting.buttonContooler.buttonObj.SetActive(true);
    }


    private void NoEscape(){
        // If the attempt started in BATTLE, the target is missed and the step returns to BATTLE;
        // from any other step the battle restarts.
        if (tmpStep == GlobalParam.STEP.BATTLE)
        {
            setting.battleActionControoler.MissTarget(false);
            GlobalParam.nowStep = GlobalParam.STEP.BATTLE;
        }
        else
        {
            BattleRestart();
        }
    }

    private void ShowRankerBoard()
    {

        setting.battleView.charaTextObj.SetActive(false);
        setting.homeControoler.OpenRankerBoard();
    }

    private void OpenBuyShop()
    {
        GlobalParam.windowOpenFlg[0] = false;
        setting.uiControoler.OpenItemWindow(3);
    
    }

    private void ShowButton()
    {
        // Parameterless so Invoke can call it. For example, after action 0 it shows panel 0 again
        // with the same subParam.
        ShowButton(tmpActionID, subParam);
    }

    //逃走判定
    private bool GetLeaveSuccssess()
    {
        bool tmpFlg = false;

		int tmpVectoryVal = 0;

		// A penalty applies only when the NPC level is at most the player's level, and then
		// (npcLevel - (playerLevel + 5)) * 5 is always negative.
		if (EnemyDataBuilder.tmpNPCLevel <= PlayerPrefs.GetInt("PlayerLevel"))
        {
			tmpVectoryVal = (EnemyDataBuilder.tmpNPCLevel - (PlayerPrefs.GetInt ("PlayerLevel") + 5)) * 5;
        }

		tmpVectoryVal += GlobalParam.battleCount;


		// The threshold is NPC base-data column 17 plus the penalty and battleCount, minus
		// baseParameta[0,3].
		int tmpParam = NPCData.NPCBaseDatas [EnemyDataBuilder.npcID, 17] + tmpVectoryVal - GlobalParam.baseParameta [0, 3];


		// Random.Range(0, 100) returns 0–99, and escape succeeds when the roll exceeds tmpParam.
		// Example: NPC level 10, player level 12, battleCount 2, column 17 = 60, stat 20 gives
		// (10-17)*5 = -35, plus 2 = -33, and 60 - 33 - 20 = 7, so rolls 8–99 succeed (92%). A
		// threshold below 0 always succeeds, and 99 or more never does.
		if (UnityEngine.Random.Range(0, 100) > tmpParam)
        {
			tmpFlg = true;
        }

        return tmpFlg;
    }

    private void StartTrade()
    {
        setting.uiControoler.OpenItemWindow(3);
    }

    IEnumerator HideNPC()
    {

        //NPCアニメ
        setting.battleActionControoler.walkFlg = true;
        // Entry 0 is animated through NPCAnime[0]; the loop covers the rest of NPCObj.
        setting.battleActionControoler.NPCAnime[0].Play("M_walk");
        
        // Entry 3 leaves toward NPCLeavePos2, and every other present entry toward NPCLeavePos.
        // Null entries are skipped.
        for (int i = 1; i < setting.NPCObj.Length; i++)
        {
            if (setting.NPCObj[i] != null)
            {
                setting.NPCObj[i].GetComponent<Animator>().Play("M_walk");
                setting.NPCObj[i].GetComponent<BGHumanAnimation>().moveSpeed = 1f;
                setting.NPCObj[i].GetComponent<BGHumanAnimation>().moveFlg = true;
                if(i==3){
                    setting.NPCObj[i].GetComponent<BGHumanAnimation>().NPCLeavePos = setting.battleActionControoler.NPCLeavePos2.transform.position;
                }else{
                    setting.NPCObj[i].GetComponent<BGHumanAnimation>().NPCLeavePos = setting.battleActionControoler.NPCLeavePos.transform.position;
                }
            }
        }

        // Panel type 2 appears 1 s in, and NPCObj[0] is deactivated 4 s after that.
        yield return new WaitForSeconds(1f);
        ShowButton(2, -1);
        yield return new WaitForSeconds(4f);
        setting.NPCObj[0].SetActive(false);
    }

    public void CloseUiButton()
    {
        buttonObj.SetActive(false);
        // charaTextObj may be null, as ShowButton also checks before touching it.
        if (setting.battleView.charaTextObj != null)
        {
            setting.battleView.charaTextObj.SetActive(false);
        }
    }

    private void BattleRestart()
    {
        // Used by retry (action 12) and by NoEscape when the failed attempt did not start in
        // BATTLE. The fade is hidden after one more blackFeed duration.
        Invoke("BlackFeedOff", setting.blackFeed.duration);
        GlobalParam.nextStep = GlobalParam.STEP.NEXTBATTLESTNBUY;
        // enemyKillCount picks both the dead-position marker that NPCObj[0] moves to and the
        // NPCObj entry that is destroyed.
        setting.NPCObj[0].transform.position = setting.enemyDeadPos[GlobalParam.enemyKillCount].transform.position;
        setting.NPCObj[0].transform.rotation = setting.enemyDeadPos[GlobalParam.enemyKillCount].transform.rotation;
        setting.NPCObj[0].isStatic = true;
        Destroy(setting.NPCObj[GlobalParam.enemyKillCount]);
        // The restarted battle begins with the enemy attacking first.
        GlobalParam.enemyFarstAttackFlg = true;
        setting.battleControoler.RestartBattle();
    }

    //BlackFeedOff
    private void BlackFeedOff()
    {
        setting.blackFeed.gameObject.SetActive(false);
    }
}
