/*
 * Drives a training and reset screen: the two Open methods set resetFlg and show unit 0 after a
 * one-second delay. Plus and minus presses change pending per-stat amounts, a pending level count
 * and a gold total, and each press redraws the window. ShowStatsuWidow compares the stored stats
 * with a preview built from the pending values and gates every button. DoAddParam writes gold,
 * level and stats to PlayerPrefs, clears the pending values and plays the LevelUpEff coroutine. In
 * reset mode, stats go down and gold is returned instead of spent.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class StatsuBuildWindow : MonoBehaviour {

    public Text[] beforeStatsuText;
    public Text[] afterStatsuText;
    public Text[] battleStatsuText;

    public SettingManerger setting;

    public Text[] levelText;
    public Text needLevelUpGoldText;

    public Button doButton;

    /// <summary>
    /// Number of pending steps. Each plus adds one and each minus removes one, so in reset mode it
    /// goes negative and DoAddParam lowers the stored level.
    /// </summary>
    int addLevel;

    int[] addParam = new int[5];

    int unitIndex;

    public Button[] plassButton;
    public Button[] muinusButton;

    /// <summary>
    /// Reverses the direction of gold: in reset mode, lowering a stat adds to needTotalGold, which
    /// is then refunded.
    /// </summary>
    bool resetFlg;

    /// <summary>
    /// Running cost of the pending steps, or in reset mode the running refund when it is positive.
    /// </summary>
    int needTotalGold;

    public GameObject stastuWindow;

    /// <summary>
    /// Row chosen by PlayerObjID minus 108 and column by stat index. CheckDefaltParam treats each
    /// value as the floor that a reset cannot go below.
    /// </summary>
    int[,] sujyouParam = new int[,]
    {
        {10,10,10,10,10},
        {16,12,6,8,8},
        { 5,8,9,21,7},
        {7,9,14,7,13},
        {8,7,16,11,8},
        {11,16,5,4,14}
    };

    //ステータス画面を開くとき
    public void OpenStasuBuildWindow()
    {
        resetFlg = false;
        setting.battleView.ShowCharacterText(2);
        // Delays opening by one second so the character line shown just before stays visible.
        Invoke("ShowStatsuWidow_Start", 1);
    }
    //ステータスリセット画面を開くとき
    public void OpenResetStasuBuildWindow()
    {
        resetFlg = true;
        setting.battleView.ShowCharacterText(2);
        Invoke("ShowStatsuWidow_Start", 1);
    }

    //ステータスまたはステータスリセット画面が始まるとき
    void ShowStatsuWidow_Start()
    {
        // ShowStatsuWidow_Start hides that character line and always starts on unit 0.
        gameObject.SetActive(true);
        setting.battleView.charaTextObj.SetActive(false);
        ShowStatsuWidow(0);



    }

    //ステータスまたはステータスリセット画面を制御するメソッド
    void ShowStatsuWidow(int _unitIndex)
    {
        stastuWindow.SetActive(true);
        unitIndex = _unitIndex;
        GetState.GetUnitParam(false, -1, -1, PlayerPrefs.GetInt("PlayerLevel"), true, -1, unitIndex, false, null);
        gameObject.SetActive(true);

        // ステータス値を代入
        for (int i = 0; i < beforeStatsuText.Length; i++)
        {
            // Before values are read after the first GetUnitParam call, which passes null instead
            // of addParam.
            beforeStatsuText[i].text = GlobalParam.baseParameta[unitIndex, i].ToString();
            

            // The after value appears for a raised stat, or in reset mode for any stat that has
            // changed.
            if (addParam[i] > 0 || (resetFlg && addParam[i]!=0))
            {
                afterStatsuText[i].gameObject.SetActive(true);
                afterStatsuText[i].text = (GlobalParam.baseParameta[unitIndex, i] + addParam[i]).ToString();
            }
            else
            {
                afterStatsuText[i].gameObject.SetActive(false);
            }
            Image[] plassImages = plassButton[i].GetComponentsInChildren<Image>();
            Image[] muinusImages = muinusButton[i].GetComponentsInChildren<Image>();

            // In normal mode, plus works while gold covers the total so far. In reset mode, plus
            // is enabled only for a stat that was lowered, so it can only undo a reset step.
            if ((GlobalParam.haveGold >= needTotalGold && addLevel >= 0 && !resetFlg) || (resetFlg && addParam[i] < 0))
            {
                plassButton[i].enabled = true;
                plassImages[1].GetComponent<Image>().color = setting.ButtonColor[0] ;
                plassButton[i].GetComponentInChildren<Text>().color = setting.ButtonTextColor[0];

            }
            else
            {
                plassButton[i].enabled = false;
                plassImages[1].GetComponent<Image>().color = setting.ButtonColor[1];
                plassButton[i].GetComponentInChildren<Text>().color = setting.ButtonTextColor[1];
            }

            // Minus undoes a raise, or in reset mode lowers a stat as long as it stays above the
            // table floor.
            if (addParam[i]>0 || (resetFlg && !CheckDefaltParam(i)))
            {
                muinusButton[i].enabled = true;
                muinusImages[1].GetComponent<Image>().color = setting.ButtonColor[0];
                muinusButton[i].GetComponentInChildren<Text>().color = setting.ButtonTextColor[0];

            }
            else
            {
                muinusButton[i].enabled = false;
                muinusImages[1].GetComponent<Image>().color = setting.ButtonColor[1];
                muinusButton[i].GetComponentInChildren<Text>().color = setting.ButtonTextColor[1];

            }
        }

        if (addLevel > 0  || resetFlg)
        {
            levelText[1].gameObject.SetActive(true);
        }
        else
        {
            levelText[1].gameObject.SetActive(false);
        }

        // These are battle stats at the stored level, computed before the preview call below.
        int[] unitStasuBefore = new int[3];
        unitStasuBefore[0] = GetState.GetUnitATK(PlayerPrefs.GetInt("PlayerLevel"), -1, 0, GlobalParam.baseParameta[unitIndex, 0]);
        unitStasuBefore[1] = GetState.GetUnitDEF(PlayerPrefs.GetInt("PlayerLevel"), -1, 0, GlobalParam.baseParameta[unitIndex, 4]);
        unitStasuBefore[2] = GetState.GetUnitHP(PlayerPrefs.GetInt("PlayerLevel"), -1, 0 , GlobalParam.baseParameta[unitIndex,1]);

     
        // The preview call passes the raised level and addParam, and the values that follow are
        // read after it.
        GetState.GetUnitParam(false, -1, -1, PlayerPrefs.GetInt("PlayerLevel")+ addLevel, true, -1, unitIndex, false, addParam);

        int[] unitStasu = new int[3];
        unitStasu[0] = GetState.GetUnitATK(PlayerPrefs.GetInt("PlayerLevel") + addLevel, -1, 0, GlobalParam.baseParameta[unitIndex, 0]);
        unitStasu[1] = GetState.GetUnitDEF(PlayerPrefs.GetInt("PlayerLevel") + addLevel, -1, 0, GlobalParam.baseParameta[unitIndex, 4]);
        unitStasu[2] = GetState.GetUnitHP(PlayerPrefs.GetInt("PlayerLevel") + addLevel, -1, 0, GlobalParam.baseParameta[unitIndex,1]);
        // 戦闘用のステータス値を代入
        levelText[0].text = PlayerPrefs.GetInt("PlayerLevel").ToString();
        battleStatsuText[0].text = unitStasuBefore[0].ToString();
        battleStatsuText[1].text =  unitStasuBefore[1].ToString();
        battleStatsuText[2].text =  unitStasuBefore[2].ToString();

        levelText[1].text = (PlayerPrefs.GetInt("PlayerLevel") + addLevel).ToString();
        battleStatsuText[3].text = unitStasu[0].ToString();
        battleStatsuText[4].text = unitStasu[1].ToString();
        battleStatsuText[5].text = unitStasu[2].ToString();

        // A battle stat is coloured as raised only when it is strictly higher than before.
        if(unitStasuBefore[0] < unitStasu[0])
        {
            battleStatsuText[3].color  = setting.upColor;
        }
        else
        {
            battleStatsuText[3].color = setting.normalColor;
        }
        if (unitStasuBefore[1] < unitStasu[1])
        {
            battleStatsuText[4].color = setting.upColor;
        }
        else
        {

            battleStatsuText[4].color = setting.normalColor;
        }
        if (unitStasuBefore[2] < unitStasu[2])
        {
            battleStatsuText[5].color = setting.upColor;
        }
        else
        {
            battleStatsuText[5].color = setting.normalColor;
        }
       


        Image[] doImages = doButton.GetComponentsInChildren<Image>();

        // Since && binds before ||, the button works in normal mode when gold suffices and at
        // least one step is pending, and in reset mode it works unconditionally.
        if ((GlobalParam.haveGold >= needTotalGold && addLevel > 0 || resetFlg))
        {
            doButton.enabled = true;                   
            doImages[1].GetComponent<Image>().color = setting.ButtonColor[0];          
            doButton.GetComponentInChildren<Text>().color = setting.ButtonTextColor[0];
        }
        else
        {
            doButton.enabled = false;           
            doImages[1].GetComponent<Image>().color = setting.ButtonColor[1];
            doButton.GetComponentInChildren<Text>().color = setting.ButtonTextColor[1];
        }

        setting.battleView.ShowGoldText();


        
        if (resetFlg && needTotalGold>0)
        {
            // A positive total in reset mode is a refund, so it is shown with a plus sign.
            needLevelUpGoldText.text = "+" + needTotalGold.ToString();
        }
        else
        {
            needLevelUpGoldText.text = needTotalGold.ToString();
        }





    }

    //ステータスが上がるボタン
    public void AddParamButton(int num)
    {
        // 調整制限値を超えるとき
        if(PlayerPrefs.GetInt("PlayerLevel") + addLevel >= GlobalParam.playerMaxLevel && needTotalGold >= 0)
        {
            // Blocks raising once the stored level plus pending steps reaches playerMaxLevel.
            setting.battleView.ShowArrart(4);
        }
        // レベルパラメータが上限値を超えるとき
        else if (PlayerPrefs.GetInt("PlayerParam" + num + "_" + unitIndex) + addParam[num] >= 99)
        {
            // Blocks when the stored value plus pending steps would pass 98.
            setting.battleView.ShowArrart(23);
        }
        else
        {

            setting.soundController.SoundPlay(0);
            addParam[num]++;
            addLevel++;
            if (resetFlg)
            {
                // The cost is taken after both counters are incremented. With a stored value of
                // 10, the first press costs the price of value 11 at the stored level plus 1.
                needTotalGold -= GetNeedLevelUpGold(PlayerPrefs.GetInt("PlayerParam" + num + "_" + unitIndex) + addParam[num]);
            }
            else
            {
                needTotalGold += GetNeedLevelUpGold(PlayerPrefs.GetInt("PlayerParam" + num + "_" + unitIndex) + addParam[num]);
            }

            ShowStatsuWidow(unitIndex);
        }
    }
    //ステータスが下がるボタン
    public void MusinusParamButton(int num)
    {
        if (addParam[num] > 0 || (resetFlg && !CheckDefaltParam(num)))
        {         
            setting.soundController.SoundPlay(2);
            if (resetFlg)
            {
                // Here the price is taken before the decrement, at the same value and level the
                // matching plus used, so a plus followed by a minus brings the total back to where
                // it started.
                needTotalGold += GetNeedLevelUpGold(PlayerPrefs.GetInt("PlayerParam" + num + "_" + unitIndex) + addParam[num]);
            }
            else
            {
                needTotalGold -= GetNeedLevelUpGold(PlayerPrefs.GetInt("PlayerParam" + num + "_" + unitIndex) + addParam[num]);
            }
            needTotalGold = GetState.CheckIntNum(needTotalGold);
            addParam[num]--;
            addLevel--;
            ShowStatsuWidow(unitIndex);
        }
    }
    //パラメータが初期値以下か
    bool CheckDefaltParam(int num)
    {
        bool flg = false;
        // The player object ID minus 108 selects the row of sujyouParam.
        int characterPos = PlayerPrefs.GetInt("PlayerObjID") - 108;                     
        int param = PlayerPrefs.GetInt("PlayerParam" + num + "_" +   unitIndex) + addParam[num];
        // Returns true when the stored value plus pending change is at or below the floor, which
        // disables lowering that stat further.
        if (param <= sujyouParam[characterPos,num])
        {
            flg = true;
        }
        return flg;
    }

    //次の特訓に必要なお金
    int GetNeedLevelUpGold(int paramNum)
    {

        // The price depends on the level including pending steps, so each further step is priced
        // at a higher level.
        int level = PlayerPrefs.GetInt("PlayerLevel") + addLevel;
        int levelUpNeedGold = GetState.GetLevelUpNeedGold(level , paramNum);
        return levelUpNeedGold;
    }
    //上がったステータスを決定する
    public void DoAddParam()
    {

        // A positive reset total is added to gold as a refund; in every other case the total is
        // subtracted.
        if (resetFlg && needTotalGold > 0)
        {
            GlobalParam.haveGold += needTotalGold;
        }
        else
        {
            GlobalParam.haveGold -= needTotalGold;
        }

        GlobalParam.haveGold = GetState.CheckIntNum(GlobalParam.haveGold);
        PlayerPrefs.SetInt("HaveGold", GlobalParam.haveGold);

        PlayerPrefs.SetInt("PlayerLevel", PlayerPrefs.GetInt("PlayerLevel") + addLevel);

        setting.battleView.haveGoldText.text = GlobalParam.haveGold.ToString();

        for (int i = 0; i < addParam.Length; i++)
        {
            // Normal mode writes only raised stats. Reset mode writes every stat, which for
            // untouched stats adds zero.
            if (addParam[i] > 0 || resetFlg)
            {
                PlayerPrefs.SetInt("PlayerParam" + i + "_" + unitIndex, PlayerPrefs.GetInt("PlayerParam" + i + "_" + unitIndex) + addParam[i]);

            }
            // Pending values are cleared here so the next opening starts from the newly stored
            // stats.
            addParam[i] = 0;
        }
        needTotalGold = 0;
        addLevel = 0;
        stastuWindow.SetActive(false);

        StartCoroutine("LevelUpEff");


        if (resetFlg)
        {
            // Stores the moment of the reset as DateTime ticks in string form under
            // ParamResetTime.
            long now = System.DateTime.Now.Ticks;
            PlayerPrefs.SetString("ParamResetTime", now.ToString());
        }

	}
    //上がったあとの演出メソッド
    IEnumerator LevelUpEff()
    {
        // Fades the overlay in, plays the sound sequence, fades it back out, shows the closing
        // line for one second, and then calls ShowButton(9,0).
        setting.blackFeed.gameObject.SetActive(true);
        setting.blackFeed.DORestart(false);
        yield return new WaitForSeconds(0.2f);
        setting.soundController.SoundPlay(32);
        yield return new WaitForSeconds(0.1f);
        setting.soundController.SoundPlay(21);
        yield return new WaitForSeconds(0.3f);
        setting.soundController.SoundPlay(33);
        yield return new WaitForSeconds(0.1f);
        setting.soundController.SoundPlay(20);
        yield return new WaitForSeconds(0.3f);
        setting.soundController.SoundPlay(34);
        yield return new WaitForSeconds(0.1f);
        setting.soundController.SoundPlay(21);
        yield return new WaitForSeconds(0.3f);
        setting.soundController.SoundPlay(36);
        yield return new WaitForSeconds(0.15f);
        setting.soundController.SoundPlay(22);
        yield return new WaitForSeconds(0.15f);
        setting.soundController.SoundPlay(21);
        setting.blackFeed.DOPlayBackwards();
        yield return new WaitForSeconds(0.7f);


        setting.talkControoler.textWindow.SetActive(true);
        setting.talkControoler.text.text = "到此为止！训练结束了！";
        yield return new WaitForSeconds(0.3f);
        setting.blackFeed.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        setting.talkControoler.textWindow.SetActive(false);
        setting.buttonContooler.ShowButton(9,0);

    }
    //調整中の値をリセットする
    public void ResetData()
    {
        // Discards pending changes without touching gold or PlayerPrefs.
        needTotalGold = 0;
        addLevel = 0;
        for (int i = 0; i < addParam.Length; i++)
        {
            addParam[i] = 0;
        }
    }
}
