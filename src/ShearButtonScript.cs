/*
 * Shares a message about the player's progress. Outside the Battle scene it shares plain text;
 * inside Battle it shares a screenshot. buttonFlg is set on the first run, so later taps on this
 * instance do nothing. After a share, the text path adds 15 SpecialPoints and records
 * GetShearButtonTime. The battle path calls the battle controller back and records
 * GetBattleShearButtonTime.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using System;

public class ShearButtonScript : MonoBehaviour
{

    string postTextJp;
    public BattleView battleView;
    public BattleControoler battleControoler;
    bool buttonFlg;


    public GameObject shearButton;

    string postTextEn = "I'm playing Knights of Dungeon!\n #KnightsofDungeon \nhttps://game-site.example/en/";


    public void ShearButton()
    {
        // Inside the Battle scene a screenshot is shared; in any other scene only text is shared.
        if (Application.loadedLevelName == "Battle")
        {
            StartCoroutine(ImageShare());
        }
        else
        {
            StartCoroutine(Share());
        }
    }

    public IEnumerator Share()
    {
        if (!buttonFlg)
        {

            buttonFlg = true;

            // Waiting for the end of the frame lets the tap's frame finish rendering before the
            // share intent opens.
            yield return new WaitForEndOfFrame();

            if (GlobalParam.langage == 0)
            {

                // The message includes the saved GiftMissonProgress0 and GiftMissonProgress1
                // counters, which read as 0 when unset.
                postTextJp = "正在游玩SHADOW OF ROGUE \n至今为止掠夺的道具 " + PlayerPrefs.GetInt("GiftMissonProgress0") + "个\n放跑的人数　" + PlayerPrefs.GetInt("GiftMissonProgress1") + "人 #SHADOW OF ROGUE \nhttps://game-site.example/";
                AndroidSocialGate.StartShareIntent("Share", postTextJp, "twi");
            }
            else
            {

                AndroidSocialGate.StartShareIntent("Share", postTextEn, "twi");
            }


            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
            }


            // One second after the share starts, 15 SpecialPoints are added, an alert is shown and
            // this object is hidden. The reward does not depend on whether the player finished the
            // share.
            yield return new WaitForSeconds(1.0f);
            PlayerPrefs.SetInt("SpecialPoints", PlayerPrefs.GetInt("SpecialPoints") + 15);
            battleView.ShowArrart(22);
            gameObject.SetActive(false);



            // The time is stored as raw ticks rather than as a date string.
            long nowTime = System.DateTime.Now.Ticks;
            PlayerPrefs.SetString("GetShearButtonTime", nowTime.ToString());
        }
    }


    public IEnumerator ImageShare()
    {
        if (!buttonFlg)
        {

            buttonFlg = true;
            // The share button and the battle buttons are hidden so they do not appear in the
            // screenshot; nothing here shows them again.
            shearButton.SetActive(false);
            battleControoler.setting.buttonContooler.buttonObj.SetActive(false);

            // The 0.1-second wait gives the hidden UI time to leave the rendered frame before the
            // capture.
            yield return new WaitForSeconds(0.1f);
            // On mobile a relative file name is saved under Application.persistentDataPath, which
            // is where imagePath points.
            Application.CaptureScreenshot("image.png");
            yield return new WaitForEndOfFrame();

            if (GlobalParam.langage == 0)
            {

                postTextJp = "正在游玩SHADOW OF ROGUE \n至今为止掠夺的道具 " + PlayerPrefs.GetInt("GiftMissonProgress0") + "个\n放跑的人数　" + PlayerPrefs.GetInt("GiftMissonProgress1") + "人 #SHADOW OF ROGUE \nhttps://game-site.example/";
                AndroidSocialGate.ShareTwitterGif(imagePath, postTextJp);
            }
            else
            {

                AndroidSocialGate.StartShareIntent("Share", postTextEn, "twi");
            }






            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            }
            else if (Application.platform == RuntimePlatform.Android)
            {


            }


            yield return new WaitForSeconds(1.0f);

            battleControoler.CallItemBack();



            // UnityAdsButton.CheckShowBattleAdButtonEnable reads this tick count and returns true
            // again once 4320 minutes have passed.
            long nowTime = System.DateTime.Now.Ticks;
            PlayerPrefs.SetString("GetBattleShearButtonTime", nowTime.ToString());
        }
    }

    string imagePath
    {
        get { return Application.persistentDataPath + "/image.png"; }
    }

    /// <summary>
    /// Reads the whole file into memory; closing the reader also closes the file stream.
    /// FileMode.Open throws if the file does not exist.
    /// </summary>
    byte[] LoadBytes(string path)
    {
        System.IO.FileStream fileStream = new System.IO.FileStream(path, System.IO.FileMode.Open);
        System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(fileStream);
        byte[] bytes = binaryReader.ReadBytes((int)binaryReader.BaseStream.Length);
        binaryReader.Close();
        return bytes;
    }

}
