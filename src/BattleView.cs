/*
 * Drives the battle screen's UI and hit effects from shared game state. HP bars, HP numbers and
 * rage bars read the static GlobalParam values. The HP display is eased toward those values by
 * repeating coroutines, one per side. Short-lived banners (attack rank, guard results, hit count,
 * alerts, game-phase text) are shown with DOTween animations and hidden later by Invoke or
 * coroutine timers, and several of them share the same textPlate object. Damage, heal and blood
 * effects are placed at the centre of the player's or the first NPC's skinned mesh, taking some
 * objects from setting.Pool and instantiating others directly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class BattleView : MonoBehaviour
{
    public Text rankText; public Text hitText; public SettingManerger setting;
    public Text haveGoldText; public Text dungeonClearLabel;
    public GameObject bossAppearRangeObj;
    /// <summary>
    /// Displayed HP for each side, indexed like GlobalParam.nowHP (0 is the side animated by
    /// GetHPCounterPlayer, 1 by GetHPCounterNPC). It lags behind the real value and is stepped
    /// toward it by HPBarCounter.
    /// </summary>
    public float[] tmpHP;
    public Text[] HPtext;
    /// <summary>
    /// HPBarCounter uses four entries: indices 0 and 1 are each side's main bar, and indices 2 and
    /// 3 are the trailing bars for sides 0 and 1.
    /// </summary>
    public Slider[] HPBar;
    public Slider[] RageBar;
    /// <summary>
    /// One colour per text-plate use: indices 0 to 3 go with the attack ranks in ShowAttackResult,
    /// and 4 to 7 with the guard and miss texts in ShowText.
    /// </summary>
    public DOTweenAnimation textPlate; public Color[] textPlateColor;
    public DOTweenAnimation hitTextPlate;
    public Text[] battleViewText;
    public GameObject[] gurdGuide;
    public GameObject damageCanvas,criticalEff; public Color[] damageTextColor;
    public GameObject bloodEff, healEff, healText;

    public GameObject[] bloodLabel;
    public GameObject[] gametext;

    public GameObject arrartWindow;
    /// <summary>
    /// Item index read by ShowArrart case 16, so it must be set before that call.
    /// </summary>
    public int arrartParam;
    public GameObject charaTextObj;
    public Text[] characterText;
    public Text NPCName,PlayerName;

    public Color[] dangerColor;

    /// <summary>
    /// Stopping the coroutine by name before starting it again keeps only one easing loop running
    /// for this side, however often this is called.
    /// </summary>
    public void StartPlayerHPBarAnimation()
    {
        StopCoroutine("GetHPCounterPlayer");
        StartCoroutine("GetHPCounterPlayer");
    }
    public void StartNPCHPBarAnimation()
    {
        StopCoroutine("GetHPCounterNPC");
        StartCoroutine("GetHPCounterNPC");
    }
    public void ShowRageBar(int index)
    {
        RageBar[index].value = GlobalParam.nowRage[index];
    }
    /// <summary>
    /// The loop never exits on its own. It runs until StopCoroutine is called with its name, as
    /// StartPlayerHPBarAnimation does, and it ticks every 25 ms.
    /// </summary>
    IEnumerator GetHPCounterPlayer()
    {
        while (true)
        {
            HPBarCounter(0);
            if (tmpHP[0] == GlobalParam.nowHP[0])
            {
                StopCoroutine("GetGoldCounterPlayer");
            }
            yield return new WaitForSeconds(0.025f);
        }
    }

    IEnumerator GetHPCounterNPC()
    {
        while (true)
        {
            HPBarCounter(1);
            if (tmpHP[1] == GlobalParam.nowHP[1])
            {
                StopCoroutine("GetGoldCounterNPC");
            }
            yield return new WaitForSeconds(0.025f);
        }
    }

    /// <summary>
    /// Moves tmpHP[type] one step toward GlobalParam.nowHP[type] each call. The step size is chosen
    /// by the size of the gap, and it is never larger than the gap, so the value never overshoots.
    /// A gap under 1 snaps exactly to the target. Example: target 100, shown 400 gives a gap of
    /// -300, which falls in the -75 band, so the shown value becomes 325; the next gap is -225,
    /// which falls in the -25 band, so it becomes 300, and so on.
    /// </summary>
    void HPBarCounter(int type)
    {
        var tmp = GlobalParam.nowHP[type] - tmpHP[type];
        if (tmp > 0)
        {
            // On a rise, the main bar jumps straight to the new HP while the trailing bar at type
            // + 2 climbs with tmpHP.
            HPBar[type].value = GlobalParam.nowHP[type];
            if (tmp < 1)
            {
                tmpHP[type] = GlobalParam.nowHP[type];
            }
            else if (tmp < 10)
            {
                tmpHP[type] += 1;
            }
            else if (tmp < 50)
            {
                tmpHP[type] += 5;
            }
            else if (tmp < 250)
            {
                tmpHP[type] += 25;
            }
            else if (tmp < 750)
            {
                tmpHP[type] += 75;
            }
            else
            {
                tmpHP[type] += 375;
            }
            HPBar[type + 2].value = tmpHP[type];
        }
        else if (tmp < 0)
        {
            if (tmp > -1)
            {
                tmpHP[type] = GlobalParam.nowHP[type];
            }
            else if (tmp > -10)
            {
                tmpHP[type] -= 1;
            }
            else if (tmp > -50)
            {
                tmpHP[type] -= 5;
            }
            else if (tmp > -250)
            {
                tmpHP[type] -= 25;
            }
            else if (tmp > -750)
            {
                tmpHP[type] -= 75;
            }
            else
            {
                tmpHP[type] -= 375;
            }
            // On a fall, the main bar follows the eased value downward. The trailing bar is not
            // touched in this branch.
            HPBar[type].value = tmpHP[type];
        }
        // The text shows the eased float, not the real HP, so during an animation the number
        // counts toward the target.
        HPtext[type].text = tmpHP[type].ToString();
    }

    /// <summary>
    /// The rank picks both the label and textPlateColor[rank]. A rank outside 0 to 3 leaves the
    /// previous label in place but still indexes the colour array.
    /// </summary>
    public void ShowAttackResult(int rank)
    {
        textPlate.gameObject.SetActive(true);
        textPlate.DORestart();
        rankText.gameObject.SetActive(true);
        // Cancelling before scheduling restarts the one-second hide timer, so quick repeated
        // results keep the plate visible until one second after the last call.
        CancelInvoke("HideAttackResult");
        Invoke("HideAttackResult", 1.0f);
        switch (rank)
        {
            case 0:
                rankText.text = "BAD";
                break;
            case 1:
                rankText.text = "GOOD";
                break;
            case 2:
                rankText.text = "GREAT";
                break;
            case 3:
                rankText.text = "EXCELLENT";
                break;
        }
        textPlate.GetComponent<Image>().color = textPlateColor[rank];
    }
    public void ShowHitCount(int count)
    {
        // The plate animation restarts only when the plate is hidden. While it is already up, only
        // the number and the text's own pop animation refresh.
        if (!hitTextPlate.gameObject.activeSelf)
        {
            hitTextPlate.gameObject.SetActive(true);
            hitText.gameObject.SetActive(true);
            hitTextPlate.DORestart();
        }
        hitText.text = count + " HITS!";
        hitText.GetComponent<DOTweenAnimation>().DORestart();
    }

    /// <summary>
    /// Blinks the hit text by toggling it every 50 ms from 0.05 s to 0.4 s, ending visible. At 2 s
    /// HideHitCount plays the plate out, and it is deactivated one second after that.
    /// </summary>
    public void StartHideHitcount()
    {
        Invoke("HideHitText", 0.05f);
        Invoke("ShowHitCount", 0.1f);
        Invoke("HideHitText", 0.15f);
        Invoke("ShowHitCount", 0.2f);
        Invoke("HideHitText",0.25f);
        Invoke("ShowHitCount", 0.3f);
        Invoke("HideHitText", 0.35f);
        Invoke("ShowHitCount", 0.4f);
        Invoke("HideHitCount", 2f);
    }

    void HideHitText()
    {
        hitText.gameObject.SetActive(false);
    }

    void HideHitCount()
    {
        // Plays the plate's tween in reverse; HideHitObj deactivates it after the one second that
        // gives this reverse time to run.
        hitTextPlate.DOPlayBackwards();

        Invoke("HideHitObj", 1f);
    }
    void HideHitObj()
    {
        hitTextPlate.gameObject.SetActive(false);
    }

    void ShowHitCount()
    {
        hitText.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Shared by ShowAttackResult's timer. It deactivates the plate before rewinding its tween.
    /// </summary>
    public void HideAttackResult()
    {
        textPlate.gameObject.SetActive(false);
        textPlate.DOPlayBackwards();
    }
    /// <summary>
    /// Reuses the attack-result plate with battleViewText[0] for types 0 to 3, using plate colours
    /// 4 to 7. Unlike ShowAttackResult, this does not cancel earlier hides, so a hide scheduled by
    /// an earlier call still fires one second after that earlier call.
    /// </summary>
    public void ShowText(int type)
    {
        switch (type)
        {
            case 0:
                textPlate.gameObject.SetActive(true);
                textPlate.DORestart();
                battleViewText[0].gameObject.SetActive(true);
                battleViewText[0].text = "GUARD";
                textPlate.GetComponent<Image>().color = textPlateColor[4];
                Invoke("HideGuardSucceeseText", 1.0f);
                break;
            case 1:
                textPlate.gameObject.SetActive(true);
                textPlate.DORestart();
                battleViewText[0].gameObject.SetActive(true);
                battleViewText[0].text = "JUST GUARD";
                textPlate.GetComponent<Image>().color = textPlateColor[5];
                Invoke("HideGuardSucceeseText", 1.0f);
                break;
            case 2:
                textPlate.gameObject.SetActive(true);
                textPlate.DORestart();
                battleViewText[0].gameObject.SetActive(true);
                battleViewText[0].text = "MISS";
                textPlate.GetComponent<Image>().color = textPlateColor[6];
                Invoke("HideGuardSucceeseText", 1.0f);
                break;
            case 3:
                textPlate.gameObject.SetActive(true);
                textPlate.DORestart();
                battleViewText[0].gameObject.SetActive(true);
                battleViewText[0].text = "AVOID";
                textPlate.GetComponent<Image>().color = textPlateColor[7];
                Invoke("HideGuardSucceeseText", 1.0f);
                break;
        }
    }
    /// <summary>
    /// Clears both the shared plate and battleViewText[0]. It does not touch rankText.
    /// </summary>
    void HideGuardSucceeseText()
    {
        textPlate.gameObject.SetActive(false);
        textPlate.DOPlayBackwards();
        battleViewText[0].gameObject.SetActive(false);
    }

    public void ShowGuardGuide(int type)
    {
        gurdGuide[type].SetActive(true);
        gurdGuide[type].GetComponent<DOTweenAnimation>().DORestart();
    }

    /// <summary>
    /// Hides exactly indices 0 to 3, so gurdGuide needs at least four entries.
    /// </summary>
    public void HideGuardGuide()
    {
        gurdGuide[0].SetActive(false);
        gurdGuide[1].SetActive(false);
        gurdGuide[2].SetActive(false);
        gurdGuide[3].SetActive(false);
    }

    /// <summary>
    /// num is the number to float up, and -1 shows no number. type 0 and 1 are hits that differ
    /// only in which pooled impact effect they spawn, type 2 is blood and type 3 is heal. playerFlg
    /// picks which character the effect appears on. criticalflg swaps in the critical colour,
    /// effect and sound for types 0 and 1.
    /// </summary>
    public void ShowEff(int num, int type, bool playerFlg, bool criticalflg)
    {
        Vector3 targetPos;
        Vector3 targetRotate;

        if (playerFlg)
        {
            // The centre of the model's render bounds is used, not the transform origin, so
            // effects appear mid-body whatever the mesh's pivot.
            targetPos = setting.playerObj.GetComponentInChildren<SkinnedMeshRenderer>().bounds.center;
            targetRotate = setting.playerObj.transform.rotation.eulerAngles;
        }
        else
        {
            targetPos= setting.NPCObj[0].GetComponentInChildren<SkinnedMeshRenderer>().bounds.center;
            targetRotate = setting.NPCObj[0].transform.rotation.eulerAngles;
        }
        switch (type)
        {
            case 0:
                if(num!=-1)
                {
                    GameObject obj1 = setting.Pool.InstangeObj1(targetPos,Quaternion.Euler(targetRotate));
                    obj1.GetComponent<Text>().text = num.ToString();
                    // The number is parented to damageCanvas after the pool hands it back, keeping
                    // the world position it was created at.
                    obj1.transform.parent = damageCanvas.transform;

                    if (criticalflg)
                    {
                        obj1.GetComponent<Text>().color = damageTextColor[1];
                    }
                    else
                    {
                        obj1.GetComponent<Text>().color = damageTextColor[0];
                    }
                    if (playerFlg)
                    {
                        // The player-side number keeps positive scale and is thrown toward
                        // negative x. The NPC-side number is given -0.1 x scale and thrown toward
                        // positive x, so the two sides fly apart in opposite directions.
                        obj1.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                        obj1.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-1.0f, -2.0f), Random.Range(0.5f, 1.5f), Random.Range(-1.0f, 1.0f));
                    }
                    else
                    {
                        obj1.transform.localScale = new Vector3(-0.1f, 0.1f, 0.1f);
                        obj1.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(2.0f, 4.0f), Random.Range(0.5f, 1.5f), Random.Range(-2.0f, 1.0f));
                    }
                }

                // The impact effect is offset 0.25 from the body centre, on x and z for the player
                // and only on x (negative) for the NPC, so it sits apart from the floating number.
                if (playerFlg)
                {
                    targetPos = new Vector3(targetPos.x + 0.25f, targetPos.y, targetPos.z + 0.25f);
                }
                else
                {
                    targetPos = new Vector3(targetPos.x - 0.25f, targetPos.y, targetPos.z);
                }
                if (criticalflg)
                {
                    // A critical hit instantiates criticalEff and plays sound 14 instead of taking
                    // the normal pooled impact effect.
                    GameObject obj4 = Instantiate(criticalEff);
                    setting.soundController.SoundPlay(14);
                    obj4.transform.position = targetPos;
                }
                else
                {
                    setting.Pool.InstangeObj2(targetPos, Quaternion.Euler(targetRotate));
                }

                break;
            case 1:
                if(num!=-1)
                {
                    GameObject obj1 = setting.Pool.InstangeObj1(targetPos, Quaternion.Euler(targetRotate));
                    obj1.GetComponent<Text>().text = num.ToString();
                    obj1.transform.parent = damageCanvas.transform;

                    if (criticalflg)
                    {
                        obj1.GetComponent<Text>().color = damageTextColor[1];
                    }
                    else
                    {
                        obj1.GetComponent<Text>().color = damageTextColor[0];
                    }

                    if (playerFlg)
                    {
                        obj1.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                        obj1.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-1.0f, -2.0f), Random.Range(0.5f, 1.5f), Random.Range(-1.0f, 1.0f));
                    }
                    else
                    {
                        obj1.transform.localScale = new Vector3(-0.1f, 0.1f, 0.1f);
                        obj1.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(2.0f, 4.0f), Random.Range(0.5f, 1.5f), Random.Range(-2.0f, 1.0f));
                    }
                }
                if (playerFlg)
                {
                    targetPos = new Vector3(targetPos.x + 0.25f, targetPos.y, targetPos.z + 0.25f);
                }
                else
                {
                    targetPos = new Vector3(targetPos.x - 0.25f, targetPos.y, targetPos.z);
                }
                if (criticalflg)
                {
                    GameObject obj4 = Instantiate(criticalEff);
                    setting.soundController.SoundPlay(14);
                    obj4.transform.position = targetPos;
                }
                else
                {
                    setting.Pool.InstangeObj3(targetPos, Quaternion.Euler(targetRotate));
                }
                break;
            case 2:
                if (num != -1)
                {
                    GameObject obj1 = setting.Pool.InstangeObj1(targetPos, Quaternion.Euler(targetRotate));
                    obj1.GetComponent<Text>().text = num.ToString();
                    obj1.transform.parent = damageCanvas.transform;
                    // Blood numbers always use damageTextColor[2], whatever criticalflg is.
                    obj1.GetComponent<Text>().color = damageTextColor[2];

                    if (playerFlg)
                    {
                        obj1.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                        obj1.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-1.0f, -2.0f), Random.Range(0.5f, 1.5f), Random.Range(-1.0f, 1.0f));
                    }
                    else
                    {
                        obj1.transform.localScale = new Vector3(-0.1f, 0.1f, 0.1f);
                        obj1.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(2.0f, 4.0f), Random.Range(0.5f, 1.5f), Random.Range(-2.0f, 1.0f));
                    }
                }
                if (playerFlg)
                {
                    targetPos = new Vector3(targetPos.x + 0.25f, targetPos.y, targetPos.z + 0.25f);
                }
                else
                {
                    targetPos = new Vector3(targetPos.x - 0.25f, targetPos.y, targetPos.z);
                }
                // The blood effect keeps the prefab's own rotation, not the target's, and is
                // destroyed after one second.
                GameObject obj = Instantiate(bloodEff, targetPos, bloodEff.transform.rotation);
                Destroy(obj, 1.0f);

                break;
            case 3:
                if (num != -1)
                {
                    // Heal numbers only appear for positive amounts, but the heal effect still
                    // plays for 0 and -1. Both are destroyed after 2 s. Heal text rises straight
                    // up at the same speed for either side.
                    if (num > 0)
                    {
                        // Heal text is a fresh instance, not pooled, and uses damageTextColor[3].
                        GameObject obj1 = Instantiate(healText, targetPos, damageCanvas.transform.rotation);
                        obj1.GetComponent<Text>().text = num.ToString();
                        obj1.transform.parent = damageCanvas.transform;
                        obj1.GetComponent<Text>().color = damageTextColor[3];
                        if (playerFlg)
                        {
                            obj1.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                            obj1.GetComponent<Rigidbody>().velocity = new Vector3(0.0f, 0.5f, 0.0f);
                        }
                        else
                        {
                            obj1.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                            obj1.GetComponent<Rigidbody>().velocity = new Vector3(0.0f, 0.5f, 0.0f);
                        }
                        Destroy(obj1, 2.0f);
                    }
                }
                if (playerFlg)
                {
                    targetPos = new Vector3(targetPos.x + 0.25f, targetPos.y, targetPos.z + 0.25f);
                }
                else
                {
                    targetPos = new Vector3(targetPos.x - 0.25f, targetPos.y, targetPos.z);
                }
                // The heal effect uses bloodEff's rotation and is always spawned, even when num is
                // 0 or -1.
                GameObject obj2 = Instantiate(healEff,targetPos, bloodEff.transform.rotation);
                Destroy(obj2, 2.0f);
                break;
        }
    }

   /// <summary>
   /// Shows the bleed label for one side and restarts only its second DOTweenAnimation component,
   /// so the label object needs at least two.
   /// </summary>
   public void AddBlood(int index)
    {
        bloodLabel[index].SetActive(true);
        DOTweenAnimation[] anime = bloodLabel[index].GetComponents<DOTweenAnimation>();
        anime[1].DORestart();
    }
    /// <summary>
    /// Clears the bleed state in GlobalParam for that side as well as hiding its label.
    /// </summary>
    public void QuarBlood(int index)
    {
        GlobalParam.bloodFlg[index] = false;
        GlobalParam.bloodQuarCount[index] = 0;
        bloodLabel[index].SetActive(false);
    }

    /// <summary>
    /// Started by name with an argument, so StopCoroutine("ShowGameText") can end it.
    /// </summary>
    public void StartShowGameText(int type)
    {
        StartCoroutine("ShowGameText",type);
    }

    /// <summary>
    /// Shows gametext[type], restarts every tween under it, waits a length of time set per type,
    /// runs any follow-up, then hides it. A type with no case here hides in the same frame it was
    /// shown.
    /// </summary>
    IEnumerator ShowGameText(int type)
    {
        gametext[type].SetActive(true);
        DOTweenAnimation[] anime = gametext[type].GetComponentsInChildren<DOTweenAnimation>();
        for (int i = 0; i < anime.Length; i++)
        {
            anime[i].DORestart();
        }
        switch (type)
        {
            case 0: yield return new WaitForSeconds(1.5f);
                break;
            case 1:
                yield return new WaitForSeconds(2.5f);
                break;
            case 2:
                yield return new WaitForSeconds(2f);
                break;
            case 3:
                yield return new WaitForSeconds(2f);
                // After the phase text, type 3 hands off to the talk controller using the current
                // ranker rank.
                setting.talkControoler.ShowMaltipleText(GlobalParam.rankerBattleRank, 1);
                break;
            case 4:
                yield return new WaitForSeconds(2f);
                // Type 4 shows special talk when the stored extra-dungeon clear count is exactly
                // 100 or 200. Otherwise it shows NPC talk and sets the next step to BATTLESTANDBY;
                // the 100 and 200 cases leave the step unchanged.
                if (PlayerPrefs.GetInt("ExtraDungeonCleaerCount") == 100)
                {
                    setting.talkControoler.ShowMaltipleText(15, 1);
                }
                else if (PlayerPrefs.GetInt("ExtraDungeonCleaerCount") == 200)
                {
                    setting.talkControoler.ShowMaltipleText(16, 1);
                }
                else
                {
                    setting.talkControoler.ShowTalk(6, EnemyDataBuilder.npcID, -1);
                    GlobalParam.nextStep = GlobalParam.STEP.BATTLESTANDBY;
                }
                break;
        }
        gametext[type].SetActive(false);
    }

    public void ShowTarget()
    {
        setting.battleActionControoler.targetObj.SetActive(true);
    }

    /// <summary>
    /// Shows a timed alert whose text, colour and sound depend on type. A type with no case keeps
    /// the previous text.
    /// </summary>
    public void ShowArrart(int type)
    {
        arrartWindow.SetActive(true);
        // The position is reset on every call because the bleed alerts (cases 20 and 21) move the
        // window to y = -330, and that offset would otherwise stick for later alerts.
        arrartWindow.transform.localPosition = new Vector3(0, 0, 0);
        arrartWindow.GetComponent<DOTweenAnimation>().DORestart();
        // Restarting the timer means each new alert stays up for a full 1.5 s.
        CancelInvoke("HideArrart");
        Invoke("HideArrart",1.5f);
        switch (type)
        {
            case 0:
                setting.soundController.SoundPlay(3);
                arrartWindow.GetComponentInChildren<Text>().text = "无法再携带更多道具了";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[1];
                break;
            case 1:
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                // The NPC name colour depends on its level minus the stored player level: more
                // than 20 gives red markup, more than 10 gives yellow markup, and 10 or less gives
                // plain text tinted dangerColor[0]. Example: NPC 35 against player 20 is a gap of
                // 15, so the name is yellow.
                if (EnemyDataBuilder.tmpNPCLevel - PlayerPrefs.GetInt("PlayerLevel") > 20)
                {
                    arrartWindow.GetComponentInChildren<Text>().text = "<color=#ff0000>"+ GlobalParam.NPCName + "</color>出现了";
                }
                else if (EnemyDataBuilder.tmpNPCLevel - PlayerPrefs.GetInt("PlayerLevel") > 10)
                {
                    arrartWindow.GetComponentInChildren<Text>().text = "<color=#ffff00>" + GlobalParam.NPCName + "</color>出现了";
                }
                else
                {
                    arrartWindow.GetComponentInChildren<Text>().text = GlobalParam.NPCName + "出现了";
                    arrartWindow.GetComponentInChildren<Text>().color = dangerColor[0];
                }
                break;
            case 2:
                setting.soundController.SoundPlay(3);
                arrartWindow.GetComponentInChildren<Text>().text = "相同种类的被动技能不能同时装备";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break;
            case 3:
                setting.soundController.SoundPlay(3);
                arrartWindow.GetComponentInChildren<Text>().text = "点数不足";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break;
            case 4:
                setting.soundController.SoundPlay(3);
                arrartWindow.GetComponentInChildren<Text>().text = "无法再提升等级";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break;
            case 5:
                setting.soundController.SoundPlay(3);
                arrartWindow.GetComponentInChildren<Text>().text = "金币不足";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break;
            case 6:
                arrartWindow.GetComponentInChildren<Text>().text = "失去了金币及部分道具…";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break;
            case 7:
                setting.soundController.SoundPlay(3);
                arrartWindow.GetComponentInChildren<Text>().text = "装备双手武器时无法再装备盾牌";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break;
            case 8:
                arrartWindow.GetComponentInChildren<Text>().text = "逃跑成功";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break;
            case 9:
                arrartWindow.GetComponentInChildren<Text>().text = "逃跑失败";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break;
            case 10:
                setting.soundController.SoundPlay(3);
                arrartWindow.GetComponentInChildren<Text>().text = "强化这件装备需要\n<color=#ffcc00>" + ItemData.NormalItemNameJp[36] + "</color>";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break; 
            case 11:
                setting.soundController.SoundPlay(3);
                arrartWindow.GetComponentInChildren<Text>().text = "强化这件装备需要\n<color=#ffcc00>" + ItemData.NormalItemNameJp[37] + "</color>";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break; 
            case 12:
                setting.soundController.SoundPlay(3);
                arrartWindow.GetComponentInChildren<Text>().text = "强化这件装备需要\n<color=#ff0000>" + ItemData.NormalItemNameJp[38] + "</color>";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break;
            case 13:
                arrartWindow.GetComponentInChildren<Text>().text = "发现了宝箱";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break; 
            case 14:
                arrartWindow.GetComponentInChildren<Text>().text = "宝箱解锁成功!";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break;
            case 15:
                arrartWindow.GetComponentInChildren<Text>().text = "宝箱解锁失败…";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break;
            case 16:
                setting.soundController.SoundPlay(9);
                // arrartParam must already hold a valid index into ItemData.NormalItemNameJp.
                arrartWindow.GetComponentInChildren<Text>().text = ItemData.NormalItemNameJp[arrartParam] + "到手了";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break;
            case 17:
                setting.soundController.SoundPlay(3);
                arrartWindow.GetComponentInChildren<Text>().text = "未能下载视频广告";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break; 
            case 18:
                setting.soundController.SoundPlay(8);
                arrartWindow.GetComponentInChildren<Text>().text = "获得了<color=#ffcc00>100颗</color>宝石！";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break; 
            case 19:
                setting.soundController.SoundPlay(8);
                arrartWindow.GetComponentInChildren<Text>().text = "失去的金币和道具又飞回来了！";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break;
            case 20:
                arrartWindow.transform.localPosition = new Vector3(0, -330, 0);
                setting.soundController.SoundPlay(8);
                arrartWindow.GetComponentInChildren<Text>().text = "出血了！";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[1];
                break;
            case 21:
                arrartWindow.transform.localPosition = new Vector3(0, -330, 0);
                setting.soundController.SoundPlay(8);
                arrartWindow.GetComponentInChildren<Text>().text = "使敌人出血了！";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[1];
                break;
            case 22:
                setting.soundController.SoundPlay(8);
                arrartWindow.GetComponentInChildren<Text>().text = "获得了<color=#ffcc00>15颗</color>宝石";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break;
            case 23:
                setting.soundController.SoundPlay(3);
                arrartWindow.GetComponentInChildren<Text>().text = "无法再提升这项能力值";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break;
            case 24:
                arrartWindow.GetComponentInChildren<Text>().text = GlobalParam.NPCName + "被你放走了";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break;
            case 25:
                // Random.Range with int arguments excludes the maximum, so the reward is 5 to 19,
                // and it is written straight to the SpecialPoints preference.
                int rand = Random.Range(5, 20);
                arrartWindow.GetComponentInChildren<Text>().text = GlobalParam.NPCName + "给了你<color=#ffcc00>" + rand + "颗</color>宝石";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                PlayerPrefs.SetInt("SpecialPoints", PlayerPrefs.GetInt("SpecialPoints") + rand);
                break; 
            case 26:
                setting.soundController.SoundPlay(3);
                arrartWindow.GetComponentInChildren<Text>().text = "该迷宫现在无法进入\n将在版本更新后开放";
                arrartWindow.GetComponentInChildren<Text>().color = setting.arrartColor[0];
                break;
        }
    }

    void HideArrart()
    {
        arrartWindow.SetActive(false);
    }

    public void ShowGoldText()
    {
        haveGoldText.text = GlobalParam.haveGold.ToString();
    }

    /// <summary>
    /// Opens the character panel and sets the speaker name in characterText[0] and the line in
    /// characterText[1]. Types outside 0 to 10 leave the panel as it was, without activating it.
    /// </summary>
    public void ShowCharacterText(int type)
    {
        switch (type)
        {
            case 0:
                charaTextObj.SetActive(true);
                characterText[0].text = "商人罗伊德";
                characterText[1].text = "哟！\n今天是什么风把你吹来了？";
                break;
            case 1:
                charaTextObj.SetActive(true);
                characterText[0].text = "骑士阿尔伯特";
                characterText[1].text = "想要变得更强\n就只有多多训练！";
                break;
            case 2:
                charaTextObj.SetActive(true);
                characterText[0].text = "骑士阿尔伯特";
                characterText[1].text = "想要锻炼哪项能力？";
                break;
            case 3:
                charaTextObj.SetActive(true);
                characterText[0].text = "铁匠铺";
                characterText[1].text = "今天想锻造什么？";
                break;
            case 4:
                charaTextObj.SetActive(true);
                characterText[0].text = "铁匠铺";
                characterText[1].text = "下次再见";
                break;
            case 5:
                charaTextObj.SetActive(true);
                characterText[0].text = "城守赫里奥斯";
                characterText[1].text = "你要去哪儿？";
                break;
            case 6:
                charaTextObj.SetActive(true);
                characterText[0].text = "城守赫里奥斯";
                characterText[1].text = "怎么，放弃了吗";
                break;
            case 7:
                charaTextObj.SetActive(true);
                characterText[0].text = "情报贩子雷蒙德";
                characterText[1].text = "打听情报或者购买黑市道具\n找我就对了";
                break;
            case 8:
                charaTextObj.SetActive(true);
                characterText[0].text = "情报贩子雷蒙德";
                characterText[1].text = "想打听什么人的情报？";
                break;
            case 9:
                charaTextObj.SetActive(true);
                characterText[0].text = "铁匠巴尔加斯";
                characterText[1].text = "有何贵干？";
                break;
            case 10:
                charaTextObj.SetActive(true);
                characterText[0].text = "情报贩子雷蒙德";
                characterText[1].text = "这次的货是\n这些宝贝";
                break;
        }
    }

    /// <summary>
    /// Uses the same level-gap thresholds as ShowArrart case 1: a gap over 20 gives dangerColor[2],
    /// over 10 gives dangerColor[1], and otherwise dangerColor[0].
    /// </summary>
    public void ShowNPCName()
    {
        NPCName.gameObject.SetActive(true);
        NPCName.text = GlobalParam.NPCName;
        if (EnemyDataBuilder.tmpNPCLevel - PlayerPrefs.GetInt("PlayerLevel") > 20)
        {
            NPCName.color = dangerColor[2];
        }
        else if (EnemyDataBuilder.tmpNPCLevel - PlayerPrefs.GetInt("PlayerLevel") > 10)
        {
            NPCName.color = dangerColor[1];
        }
        else
        {
            NPCName.color = dangerColor[0];
        }
    }

    public void ShowPlayerName()
    {
        PlayerName.gameObject.SetActive(true);
        // Both the level and the name come from PlayerPrefs, not GlobalParam, so they reflect the
        // last saved values.
        PlayerName.text = "Lv." + PlayerPrefs.GetInt("PlayerLevel") + " " + PlayerPrefs.GetString("PlayerName");
    }
}
