/*
 * Drives an NPC talk window in two modes that share one string table, tmpStr. ShowTalk shows one
 * line taken from a per-NPC row and hides it on a timer. ShowMaltipleText starts a click-through
 * conversation whose lines are consecutive table rows tagged with the same id. Update forwards
 * clicks to Click, which advances through ShowText until the id changes or the rows run out.
 * EndTalk then acts on the type that ShowMaltipleText stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkControoler : MonoBehaviour {

    public GameObject textWindow;
    public Text text;
    public SettingManerger setting;
    public Text name;

    /// <summary>
    /// Kept false during single-line talk and for 0.2 seconds after a conversation opens, so an
    /// early click cannot skip the first line.
    /// </summary>
    bool clickActive;
    int nowID;

    #region １行ごとの会話システム

    //会話イベント　１行ずつ
    public void ShowTalk(int type,int id,int subParam){
        // The row comes from NPCData.NPCBaseDatas[id, 15] in every case, and subParam is the
        // column. Types 1 to 4 replace subParam with a random column, type 5 takes it from the
        // rage skill table, and type 6 fixes it at 2. Cancelling the pending hide gives the new
        // line its full 1 or 3 seconds.
        nowID = id;
        clickActive = false;

        switch (type) {
            case 0:
                if (GlobalParam.langage == 0)
                {
                    tmpStr = EventData.NPCTalkDatas0Jp;
                }
                else {
                }
                ShowSingleText(NPCData.NPCBaseDatas[id, 15], subParam);
                CancelInvoke("HideText");
                Invoke("HideText",3);
                break;
            case 1:
                if (GlobalParam.langage == 0)
                {
                    tmpStr = EventData.NPCTalkDatas1Jp;
                }
                else {
                }
                // Random.Range with int arguments excludes the upper bound, so a table with 4
                // columns yields a column from 0 to 3.
                subParam = Random.Range(0, tmpStr.GetLength(1));
                ShowSingleText(NPCData.NPCBaseDatas[id, 15], subParam);
                CancelInvoke("HideText");
                Invoke("HideText", 1);
                break;

            case 2:
                if (GlobalParam.langage == 0)
                {
                    tmpStr = EventData.NPCTalkDatas2Jp;
                }
                else{
                }
                subParam = Random.Range(0, tmpStr.GetLength(1));
                ShowSingleText(NPCData.NPCBaseDatas[id, 15], subParam);
                CancelInvoke("HideText");
                Invoke("HideText", 1);
                break;
            case 3:
                if (GlobalParam.langage == 0)
                {
                    tmpStr = EventData.NPCTalkDatas3Jp;
                }
                else
                {
                }
                subParam = Random.Range(0, tmpStr.GetLength(1));
                ShowSingleText(NPCData.NPCBaseDatas[id, 15], subParam);
                CancelInvoke("HideText");
                Invoke("HideText", 3);
                break;
            case 4:
                if (GlobalParam.langage == 0)
                {
                    tmpStr = EventData.NPCTalkDatas4Jp;
                }
                else
                {
                }

                subParam = Random.Range(0, tmpStr.GetLength(1));
                ShowSingleText(NPCData.NPCBaseDatas[id, 15], subParam);
                CancelInvoke("HideText");
                Invoke("HideText", 3);
                break;
            case 5:
                if (GlobalParam.langage == 0)
                {
                    tmpStr = EventData.NPCTalkDatas5Jp;
                }
                else
                {
                }
                subParam = ParkData.RageSkillDatas[GlobalParam.rageSkillID[1], 0];
                
                ShowSingleText(NPCData.NPCBaseDatas[id, 15], subParam);
                CancelInvoke("HideText");
                Invoke("HideText", 1);
                break;
            case 6:
                if (GlobalParam.langage == 0)
                {
                    tmpStr = EventData.NPCTalkDatas0Jp;
                }
                else
                {
                }
                ShowSingleText(NPCData.NPCBaseDatas[id, 15], 2);
                CancelInvoke("HideText");
                Invoke("HideText", 3);
                break;
        }
    }

    //セリフたち
    void HideText() {
        textWindow.SetActive(false);
    }
    /// <summary>
    /// id here is a table row, not an NPC id; the speaker name comes from GlobalParam.
    /// </summary>
    void ShowSingleText(int id,int num) {
        textWindow.SetActive(true);
        text.text = tmpStr[id, num];
        name.text = GlobalParam.NPCName;
    }



    #endregion

    #region　数行で進む会話システム

    //会話イベント
    public void ShowMaltipleText(int id,int _type){
        // type outlives the conversation: EndTalk reads it, and ShowTalk never changes it.
        type = _type;
        nowID = id;
        // A hide left by a single-line talk would close this conversation.
        CancelInvoke("HideText");
        switch (type) {
            case 0:
                tmpStr = EventData.RankerInfoText;
                break;
            case 1:
                tmpStr = EventData.RankerBattleStartText;
                name.text = GlobalParam.NPCName;
                break;
        }
        InstanceText();
    }
    void Update() {
        if (clickActive)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Click();
            }
        }
    }

    int type;
    /// <summary>
    /// Starts at the first row whose column 1 parses to nowID. int.Parse throws if a row scanned
    /// before the match has a non-integer id.
    /// </summary>
    void InstanceText() {
        textWindow.SetActive(true);
        for (int i = 0; i < tmpStr.GetLength(0); i++) {
            if (int.Parse(tmpStr[i, 1]) == nowID) {
                clickActive = false;
                Invoke("ClickActiveFlgOn",0.2f);
                ShowText(i);
                break;
            }
        }
    }

    void ClickActiveFlgOn() {
        clickActive = true;
    }

    int nowTextNum;


    /// <summary>
    /// Example: if rows 3 to 5 carry id 7, the talk opens at row 3 and two clicks show rows 4 and
    /// 5. The third click reaches row 6, and its different id or the table end calls EndTalk. The
    /// rows of one conversation must therefore be contiguous.
    /// </summary>
    void ShowText(int num) {
        nowTextNum = num;

        if (num < tmpStr.GetLength(0))
        {
            if (int.Parse(tmpStr[num, 1]) != nowID)
            {
                EndTalk();
            } else {
                text.text = tmpStr[num, 0];
            }
        }else {
            EndTalk();
        }
    }

    /// <summary>
    /// In case 1, NPCSwichFlg is set for every NPC except ids 114 and 117 before the step moves to
    /// battle standby.
    /// </summary>
    void EndTalk() {
        textWindow.SetActive(false);
        clickActive = false;

        switch(type){
            case 0:
                setting.homeControoler.OpenRankerBoard();
                break;
            case 1:
                if (EnemyDataBuilder.npcID != 114 && EnemyDataBuilder.npcID   != 117) {
                    GlobalParam.NPCSwichFlg = true;
                }
                GlobalParam.nextStep = GlobalParam.STEP.BATTLESTANDBY;
                break;
        }
    }

    /// <summary>
    /// Sound 0 plays after the advance, so the click that ends the talk also plays it.
    /// </summary>
    void Click() {
        ShowText(nowTextNum+1);
        setting.soundController.SoundPlay(0);
    }

    #endregion


    #region　丁寧な会話システム


    /// <summary>
    /// Single-line tables are indexed as [row, variant]; conversation tables keep the text in
    /// column 0 and the id in column 1. Choosing a table overwrites this field.
    /// </summary>
    string[,] tmpStr;

    bool textFinishFlg;

    #endregion

    #region オンライン掲示板の話

    public void TextFinish() {
        textFinishFlg = true;
    }

    public void SeelInfoText() {
        // The notice shows in the talk window for as long as a single line does.
        textWindow.SetActive(true);
        CancelInvoke("HideText");
        Invoke("HideText",3);
        // GetInt returns 0 when the key is missing, so the stable-market notice is the default.
        // Values outside 0 to 4 leave the previous text showing.
        switch (PlayerPrefs.GetInt("PriceLateStietion")) {
            case 0:
                text.text = "现在整体行情比较稳定。所有商品的价格都比较合理";
                break;
            case 1:
                text.text = "现在由于其他国家爆发了战争，装备和各种金属的价格都暴涨了";
                break;
            case 2:
                text.text = "现在由于发生了大规模的饥荒，所有食物的价格都暴涨了";
                break;
            case 3:
                text.text = "现在行情不错！所有商品的交易价格都比较高！";
                break;
            case 4:
                text.text = "现在行情不好。不建议您现在卖东西";
                break;
        }
    }

    #endregion
}
