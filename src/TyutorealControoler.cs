/*
 * Shows a tutorial as a sequence of text pages, one group of rows per tutorial ID. CallShowText
 * locks choice-button input through GlobalParam.windowOpenFlg[0], saves GlobalParam.nowStep, and
 * opens the first row of TyutorealTextJP tagged with that ID. NextButton and BackButton move one
 * row at a time, and stepping onto another ID's row or past either end closes the tutorial.
 * CloseTyutorealList adds 1 to the TrainingTyutorealFlg<ID> PlayerPrefs counter (ButtonContooler
 * checks it against 0 to show tutorials 2 and 4 once), runs the ID's follow-up, restores the saved
 * step and releases the lock.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class TyutorealControoler : MonoBehaviour
{
    //InfoWindow
    public Text TextLabel;
    /// <summary>
    /// Activated by InstanceText and hidden by CloseTyutorealList.
    /// </summary>
    public GameObject textWindow;

    //Hand
    public GameObject[] tyutorealHand;

    /// <summary>
    /// Rows are (text, tutorial ID as a string). An ID's rows must be contiguous, because paging
    /// stops at the first row with another ID: ID 1 is rows 0–2, ID 2 rows 3–6, ID 3 rows 7–11, ID
    /// 4 rows 12–15 and ID 5 rows 16–21.
    /// </summary>
    private string[,] TyutorealTextJP = new string[,]{
        //1
        {"这里是王都格雷诺斯\n也就是你活动的据点","1"},
        {"你的目的是\n杀死袭击村庄的15个土匪\n为村人报仇","1"},
        {"首先到酒店里去\n打听一下那15只畜生的情报吧","1"},

        //2
        {"关于攻击","2"},
        {"当<color=#ffee88>白色环进入青色圆</color>时\n点击屏幕即可进行攻击","2"},
        {"毎次攻击成功后\n可以连续进行攻击\n\n<color=#ffee88>※方法和之前一样\n当白圈进入攻击判定圆时\n点击屏幕即可</color>","2"},
        {"下次攻击时青色圆的大小等于\n<color=#ffee88>上次攻击成功时的白色环的大小</color>","2"},


        //3
        {"关于防御","3"},
        {"攻击失败时\n敌人就会开始攻击","3"},

        {"敌人攻击时\n按照画面显示的\n<color=#ffee88>箭头方向</color>手指滑过屏幕\n即可进行防御","3"},
        {"防御成功时\n受到的伤害将会减轻","3"},
        {"在敌人的攻击\n<color=#ffee88>即将命中的瞬间滑过屏幕</color>\n就能达成完美防御(JUST GUARD)\n大幅减少受到的伤害","3"},

        //4
        {"关于必杀技","4"},
        {"攻击对方或受到攻击\n都可以积攒怒气槽","4"},
        {"怒气槽蓄满后\n即可发动必杀技","4"},
        {"必杀技\n根据装备的武器不同而不同","4"},

        //5
        {"为了达成复仇的目标\n你必须要变得更强","5"},
        {"所以你自己也不得不成为强盗\n去<color=#ffee88>收集各种强力装备</color>","5"},
        {"在探索中与人相遇的话\n建议首先<color=#ffee88>查看对方携带的物品</color>","5"},
        {"如果对方持有对你有用的道具或装备\n<color=#ffee88>就打倒对方将其夺过来</color>吧","5"},
        {"但是，如果对方看上去很强\n最好不要贸然出手","5"},
        {"如果反被对方打倒了\n你的<color=#ffee88>金币和道具就会\n被对方夺走</color>…(装备着的武器防具不会)","5"},
    };

    /// <summary>
    /// Same (text, group number) layout, with group numbers running from 0 to 13.
    /// </summary>
    private string[,] TyutorealTextEN = new string[,]{
        //1
        {"Ready?\n\nLet's begin our fight against the enemy!", "0"},
        {"As the guiding spirit,\nyou must watch over your heroes, who fight by themselves, and guide them to victory.","0"},
        {"First,\n let's take a quick look as your heroes fight.","0"},

        //2
        {"Looks like they're not doing too well.","1"},
        {"Let's cast a spirit spell to help out.","1"},

        {"You can tap a spot on the ground to cast a spirit spell there.","1"},
        {"Go ahead and give it a try.","1"},


        //3
        {"You can only use spirit magic when you have power left in the magic gauge in the lower-right.","2"},
        {"The magic gauge fills up over time.","2"},

        {"If the magic gauge fills all the way up, the level of the spirit magic will increase and you will cast a stronger spell.", "2"},
        {"Rather than casting spells all the time, it's usually more effective to wait for the magic to level up before you cast.", "2"},
        {"Spirit magic does damage based on the average attack power of your party.", "2"},


        //4
        {"Now, let's try using a spirit blessing.","3"},
        {"Tap one of the hero icons on the bottom of the screen.","3"},
        {"A spirit blessing can be cast on one member of your party.", "4"},
        {"The HP of a member with a blessing will recover gradually over time.", "4"},
        {"Their movement and revival speed will also increase,\nso be sure to use it on your party member who needs it most.", "4"},
        {"Be careful though! \n\nWhile a spirit blessing is in effect, the magic gauge will recharge more slowly.","4"},
        {"To remove the spirit blessing,\ntap again on the icon of the hero you blessed.", "4"},
        {"Your spirit blessing restores HP based on the average HP of your party.","4"},

        //5
        {"After you've earned some gold, try raising the levels of your heroes.","5"},
        {"You can raise a hero's level from the Units screen.","5"},

        //6
        {"Finally, let's try using a spirit ability.", "6"},
        {"There are three spirit abilities, all extremely powerful.", "6"},
        {"[Spirit Beam Cannon]\n\nFries enemies with a giant beam cannon","6"},
        {"[Gold Rush]\n\nFor a limited time, you gain gold just by attacking enemies, and you also gain extra gold when you defeat them","6"},
        {"[Magic Burst]\n\nFor a limited time, your spirit magic gauge charges extremely fast","6"},
        {"After you use a spirit ability, you can't use another one for a little while, so be sure to use them carefully.","6"},

        //7
        {"Uh-oh!\n\n Looks like your hero has been defeated.", "7"},
        {"Don't worry, though.", "7"},
        {"If you leave him alone for a little bit, he will recover.", "7"},
        {"After all, he is a hero!", "7"},

        //8BossTime
        {"This is a battle with an enemy boss.", "8"},
        {"Boss battles have a time limit.", "8"},
        {"Be careful!\n\nIf you don't defeat the boss within the time limit, you will lose the battle.", "8"},

        //9
        {"It looks like you have collected a medal.", "9"},
        {"Medals are used to teach your heroes new skills.", "9"},
        {"How about teaching your hero something right now?", "9"},
        {"New skills can be learned from the [ffcc00]Units[-] → [ffcc00]Equipment[-] screen.", "9"},

        //10
        {"Now you can use the Boost button.", "10"},
        {"Using Boost makes the game run faster.", "10"},
        {"You can use Boost as much as you like up until the last area you have reached.", "10"},
        {"Starting with the last area you have reached, using Boost costs Boost Time.", "10"},
        {"Your Boost Time recharges over time.", "10"},

        //11
        {"Your heroes will continue fighting monsters even while you are not playing.", "11"},
        {"You will still receive the gold from the monsters they defeat.", "11"},

        //12
        {"You can now use the prestige system.", "12"},
        {"When you prestige you go back 25 areas, but you gain rewards according to how many areas you have completed", "12"},
        {"If you are having a hard time getting through a certain area, try prestiging.", "12"},
        {"However, you can only prestige once every 12 hours, so be careful","12"},

        //13
        {"Area Skip functionality has been unlocked.", "13"},
        {"Area Skip is an option that allows the heroes to clear through areas depending on the amount of time the app is left alone without being open.", "13"},
        {"However, be aware that you will not be able to use Area Skip to clear areas where you cannot defeat the boss at your current level.", "13"},
    };

    /// <summary>
    /// nowStep captured when a tutorial opens and written back when it closes.
    /// </summary>
    private GlobalParam.STEP tmpStep;

    /// <summary>
    /// True while a tutorial is open. Further CallShowText calls then only set the input lock and
    /// change nothing else.
    /// </summary>
    private bool tyutorealFlg = false;

    public SoundController soundController;
    public SettingManerger setting;

    /// <summary>
    /// Cleared when a page opens and set 0.2 s later by ClickActiveFlgOn.
    /// </summary>
    private bool clickActive;

    /// <summary>
    /// ID of the tutorial on screen; it picks the rows, the PlayerPrefs key and the follow-up
    /// action on close.
    /// </summary>
    private int nowID;
    /// <summary>
    /// Row index of the page on screen; Next and Back move it by one.
    /// </summary>
    private int nowTextNum;

    public void CallShowText(int num)
    {
        // The lock is set before the open check, so it is set even when this call is ignored.
        GlobalParam.windowOpenFlg[0] = true;

        if (!tyutorealFlg)
         {

            clickActive = false;
            tyutorealFlg = true;
            nowID = num;

            switch (nowID)
            {
                // Tutorial 3 clears counterActionFlg while it shows; closing sets the flag again
                // and slows time.
                case 3:
                    tmpStep = GlobalParam.nowStep;
                    GlobalParam.counterActionFlg = false;
                    InstanceText();
                    break;

                // Tutorial 4 hides the choice-button panel, and closing shows it again.
                case 4:
                    tmpStep = GlobalParam.nowStep;
                    InstanceText();
                    setting.buttonContooler.buttonObj.SetActive(false);
                    break;

                default:
                    tmpStep = GlobalParam.nowStep;
                    InstanceText();
                    break;

            }
        }
     }

    public void CloseTyutorealList()
    {
        soundController.SoundPlay(0);

        tyutorealFlg = false;
        // A counter rather than a flag: each close adds 1, so a tutorial closed twice stores 2.
        // The callers shown only test for 0.
        PlayerPrefs.SetInt("TrainingTyutorealFlg" + nowID, PlayerPrefs.GetInt("TrainingTyutorealFlg" + nowID)+1);

        switch (nowID)
        {
            // Tutorial 2 replaces the attack call in ButtonContooler's action 14, so closing it
            // starts the attack that was held back.
            case 2:
                setting.battleActionControoler.StartAttackButton();
                break;

            case 3:
                 GlobalParam.counterActionFlg = true;
                 // Time runs at 0.1 until CloseTyutoreal3 restores 1. Its 0.1 s delay is in scaled
                 // time, so about 1 s of real time passes.
                 Time.timeScale = 0.1f;
                 Invoke("CloseTyutoreal3", 0.1f);
                 break;

            case 4:
                setting.buttonContooler.buttonObj.SetActive(true);
                break;

            case 5:
                // eventID 1 clears BattleLoseFlg and shows alert 13 with panel type 10. Any other
                // event shows alert 1 and panel type 0 for the current NPC.
                if (GlobalParam.eventID == 1)
                {
                    PlayerPrefs.SetInt("BattleLoseFlg", 0);
                    setting.battleView.ShowArrart(13);
                    setting.buttonContooler.ShowButton(10, -1);
                }
                else
                {
                    setting.battleView.ShowArrart(1);
                    setting.buttonContooler.ShowButton(0, EnemyDataBuilder.npcID);
                }
                break;
        }

        // Restores the step saved on open. The input lock is released 1s of real time later, so the
        // closing tap doesn't reach the choice buttons.
        GlobalParam.nowStep = tmpStep;
        Invoke("Off",Time.timeScale);
        textWindow.SetActive(false);
    }

    private void CloseTyutoreal3()
    {
        Time.timeScale = 1f;
    }

    private void Off()
    {
        // Releases the input lock set by CallShowText; scheduled by CloseTyutorealList.
        GlobalParam.windowOpenFlg[0] = false;
    }

    private void ClickActiveFlgOn()
    {
        clickActive = true;
    }

    private void InstanceText()
    {

        textWindow.SetActive(true);
        // Scans from row 0 and opens the first row whose ID equals nowID. The break keeps later
        // rows from overriding it.
        for (int i = 0; i < TyutorealTextJP.GetLength(0); i++)
        {
            if (int.Parse(TyutorealTextJP[i, 1]) == nowID)
            {
                clickActive = false;
                // Page clicks are held off for 0.2 s after the window opens.
                Invoke("ClickActiveFlgOn", 0.2f);
                ShowText(i);
                break;
            }

        }
    }


    private void ShowText(int num)
    {
        nowTextNum = num;
        // Closes instead of showing when num falls outside the table or lands on another ID's row.
        // For ID 2, Next from row 6 reaches row 7 (ID 3) and closes; Back from row 3 reaches row 2
        // (ID 1) and closes.
        if (num >= 0 && num < TyutorealTextJP.GetLength(0))
        {
            if (int.Parse(TyutorealTextJP[num, 1]) != nowID)
            {
                CloseTyutorealList();
            }
            else
            {

                // langage 0 selects the first table's text.
                if (GlobalParam.langage == 0)
                {
                    TextLabel.text = TyutorealTextJP[num, 0];
                }
                else
                {
                    // The English rows do not follow the tutorial IDs, so the same rows are shown.
                    TextLabel.text = TyutorealTextJP[num, 0];
                }
            }

        }
        else
        {
            CloseTyutorealList();
        }
    }

    public void NextButton()
    {
        // Next on the last page of a group ends the tutorial through ShowText.
        ShowText(nowTextNum + 1);
        soundController.SoundPlay(0);
    }


    public void BackButton()
    {
        ShowText(nowTextNum - 1);
        soundController.SoundPlay(0);
    }

    public void TyutorealTextFinish()
    {

    }

    /// <summary>
    /// Parameterless wrappers, so Invoke, which takes no arguments, can open tutorials 1, 3 and 5
    /// after a delay.
    /// </summary>
    private void CallTyutoreal1()
    {
        CallShowText(1);
    }

    private void CallTyutoreal3()
    {
        CallShowText(3);
    }

    private void CallTyutoreal5()
    {
        CallShowText(5);
    }


    
}
