/*
 * Loads and changes the player's settings (frame rate, shadows, language, BGM and SE volume),
 * stores each in PlayerPrefs and shows the current choice by colouring buttons. LoadSetting
 * applies the saved values when the window opens. Each button method then changes the engine or
 * audio state, saves the new value and recolours its group. The two button arrays are paired by
 * index: 0–1 are the 30/60 FPS buttons, 2–4 shadow off/hard/soft, and 5–6 the two languages.
 * setting.ButtonColor[1] marks the selected option and ButtonColor[0] marks the rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingWindow : MonoBehaviour
{

    public Text bgmVol;
    public Text seVol;

    /// <summary>
    /// Volumes are kept on a 0–100 scale in steps of 10, and are divided by 100 when handed to an
    /// AudioSource.
    /// </summary>
    float BGMVol;
    float SEVol;

    /// <summary>
    /// Shared scene object that supplies the button colours, the lights whose shadows are switched,
    /// and the sound controller.
    /// </summary>
    public SettingManerger setting;

    public Text[] buttonText;

    public Image[] buttonFlame;

    /// <summary>
    /// Reads every saved setting and refreshes the display. Missing keys read as 0, so a first run
    /// shows volume 0, 30 FPS, shadows off and language 0.
    /// </summary>
    public void LoadSetting()
    {
        BGMVol = PlayerPrefs.GetFloat("BGMVol");
        bgmVol.text = BGMVol.ToString();

        SEVol = PlayerPrefs.GetFloat("SEVol");
        seVol.text = SEVol.ToString();

        //FPS制限
        if (PlayerPrefs.GetInt("FPSFlg") == 0)
        {
            // vSyncCount must be 0 for targetFrameRate to take effect; with VSync on, the frame
            // rate follows the display instead.
            Application.targetFrameRate = 30;
            QualitySettings.vSyncCount = 0;  // VSyncをさせない
            buttonText[0].color = setting.ButtonColor[1];
            buttonFlame[0].color = setting.ButtonColor[1];
            buttonText[1].color = setting.ButtonColor[0];
            buttonFlame[1].color = setting.ButtonColor[0];
        }
        else
        {
            Application.targetFrameRate = 60;
            QualitySettings.vSyncCount = 0;  // VSyncをさせない
            buttonText[0].color = setting.ButtonColor[0];
            buttonFlame[0].color = setting.ButtonColor[0];
            buttonText[1].color = setting.ButtonColor[1];
            buttonFlame[1].color = setting.ButtonColor[1];
        }

        // Only the shadow buttons are recoloured here; the lights' shadow mode is changed only by
        // the three shadow buttons. A saved value outside 0–2 leaves all three colours as they
        // were.
        switch (PlayerPrefs.GetInt("ShadowType"))
        {

            case 0:
                buttonText[2].color = setting.ButtonColor[1];
                buttonFlame[2].color = setting.ButtonColor[1];
                buttonText[3].color = setting.ButtonColor[0];
                buttonFlame[3].color = setting.ButtonColor[0];
                buttonText[4].color = setting.ButtonColor[0];
                buttonFlame[4].color = setting.ButtonColor[0];
                break;
            case 1:
                buttonText[2].color = setting.ButtonColor[0];
                buttonFlame[2].color = setting.ButtonColor[0];
                buttonText[3].color = setting.ButtonColor[1];
                buttonFlame[3].color = setting.ButtonColor[1];
                buttonText[4].color = setting.ButtonColor[0];
                buttonFlame[4].color = setting.ButtonColor[0];
                break;
            case 2:
                buttonText[2].color = setting.ButtonColor[0];
                buttonFlame[2].color = setting.ButtonColor[0];
                buttonText[3].color = setting.ButtonColor[0];
                buttonFlame[3].color = setting.ButtonColor[0];
                buttonText[4].color = setting.ButtonColor[1];
                buttonFlame[4].color = setting.ButtonColor[1];
                break;

        }


        //Langage
        if (PlayerPrefs.GetInt("LangageFlg") == 0)
        {
            //日本語
            GlobalParam.langage = 0;
            // GlobalParam.langage, set just above, is the value the other windows read to choose
            // between their two texts.
            buttonText[5].color = setting.ButtonColor[1];
            buttonFlame[5].color = setting.ButtonColor[1];
            buttonText[6].color = setting.ButtonColor[0];
            buttonFlame[6].color = setting.ButtonColor[0];

        }
        else
        {

            //英語
            GlobalParam.langage = 1;
            buttonText[5].color = setting.ButtonColor[0];
            buttonFlame[5].color = setting.ButtonColor[0];
            buttonText[6].color = setting.ButtonColor[1];
            buttonFlame[6].color = setting.ButtonColor[1];

        }
    }

    /// <summary>
    /// Puts the game in the same state as the FPSFlg 0 branch of LoadSetting, then saves 0 so that
    /// state is restored next time.
    /// </summary>
    public void FPS30Button()
    {
        Application.targetFrameRate = 30;
        QualitySettings.vSyncCount = 0;  // VSyncをさせない
        buttonText[0].color = setting.ButtonColor[1];
        buttonFlame[0].color = setting.ButtonColor[1];
        buttonText[1].color = setting.ButtonColor[0];
        buttonFlame[1].color = setting.ButtonColor[0];

        PlayerPrefs.SetInt("FPSFlg", 0);
    }

    public void FPS60Button()
    {

        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;  // VSyncをさせない
        buttonText[0].color = setting.ButtonColor[0];
        buttonFlame[0].color = setting.ButtonColor[0];
        buttonText[1].color = setting.ButtonColor[1];
        buttonFlame[1].color = setting.ButtonColor[1];
        PlayerPrefs.SetInt("FPSFlg", 1);
    }

    /// <summary>
    /// Turns off shadows on every light in setting.light; with an empty array the method only saves
    /// and recolours.
    /// </summary>
    public void ShadowOffButton()
    {
        for (int i = 0; i < setting.light.Length; i++)
        {
            setting.light[i].shadows = LightShadows.None;

        }


        // The values 0 (off), 1 (hard) and 2 (soft) are the ones LoadSetting's switch expects.
        PlayerPrefs.SetInt("ShadowType", 0);

        buttonText[2].color = setting.ButtonColor[1];
        buttonFlame[2].color = setting.ButtonColor[1];
        buttonText[3].color = setting.ButtonColor[0];
        buttonFlame[3].color = setting.ButtonColor[0];
        buttonText[4].color = setting.ButtonColor[0];
        buttonFlame[4].color = setting.ButtonColor[0];
    }

    public void ShadowHardButton()
    {
        for (int i = 0; i < setting.light.Length; i++)
        {
            setting.light[i].shadows = LightShadows.Hard;

        }

        PlayerPrefs.SetInt("ShadowType", 1);


        buttonText[2].color = setting.ButtonColor[0];
        buttonFlame[2].color = setting.ButtonColor[0];
        buttonText[3].color = setting.ButtonColor[1];
        buttonFlame[3].color = setting.ButtonColor[1];
        buttonText[4].color = setting.ButtonColor[0];
        buttonFlame[4].color = setting.ButtonColor[0];
    }

    public void ShadowSoftButton()
    {
        for (int i = 0; i < setting.light.Length; i++)
        {
            setting.light[i].shadows = LightShadows.Soft;

        }



        PlayerPrefs.SetInt("ShadowType", 2);

        buttonText[2].color = setting.ButtonColor[0];
        buttonFlame[2].color = setting.ButtonColor[0];
        buttonText[3].color = setting.ButtonColor[0];
        buttonFlame[3].color = setting.ButtonColor[0];
        buttonText[4].color = setting.ButtonColor[1];
        buttonFlame[4].color = setting.ButtonColor[1];
    }


    /// <summary>
    /// Saves the choice and reloads Home so the scene is built again. windowOpenFlg[0] is a static
    /// flag that survives the load, so it is cleared here to keep it from blocking buttons in the
    /// new scene.
    /// </summary>
    public void JapaneseButton()
    {
        PlayerPrefs.SetInt("LangageFlg", 0);
        Application.LoadLevel("Home");
        GlobalParam.windowOpenFlg[0] = false;


    }
    public void EnglishButton()
    {
        PlayerPrefs.SetInt("LangageFlg", 1);
        Application.LoadLevel("Home");
        GlobalParam.windowOpenFlg[0] = false;

    }



    /// <summary>
    /// The click sound plays first, so it uses the current SE volume. BGM is then lowered by 10 and
    /// clamped at 0; for example 0 becomes −10, then 0, and the source gets volume 0.
    /// </summary>
    public void BGMVolNuinas()
    {
        setting.soundController.SoundPlay(0);
        BGMVol = BGMVol - 10;

        if (BGMVol < 0)
        {
            BGMVol = 0;
        }

        PlayerPrefs.SetFloat("BGMVol", BGMVol);
        bgmVol.text = BGMVol.ToString();

        // The division is done in float, so a volume of 70 becomes 0.7.
        setting.soundController.BGMObj.volume = BGMVol / 100;


    }

    /// <summary>
    /// For example 100 becomes 110, which is clamped back to 100, and the BGM source gets 1.0.
    /// </summary>
    public void BGMVolPlus()
    {

        setting.soundController.SoundPlay(0);
        BGMVol = BGMVol + 10;

        if (BGMVol > 100)
        {
            BGMVol = 100;
        }

        PlayerPrefs.SetFloat("BGMVol", BGMVol);
        bgmVol.text = BGMVol.ToString();


        setting.soundController.BGMObj.volume = BGMVol / 100;

    }

    /// <summary>
    /// Uses the same 10-step change and 0–100 clamp as BGM, but applies the result to
    /// soundController.audio instead of BGMObj.
    /// </summary>
    public void SEVolNuinas()
    {
        setting.soundController.SoundPlay(0);
        SEVol = SEVol - 10;

        if (SEVol < 0)
        {
            SEVol = 0;
        }

        PlayerPrefs.SetFloat("SEVol", SEVol);
        seVol.text = SEVol.ToString();

        setting.soundController.audio.volume = SEVol / 100;

    }

    public void SEVolPlus()
    {
        setting.soundController.SoundPlay(0);
        SEVol = SEVol + 10;

        if (SEVol > 100)
        {
            SEVol = 100;
        }

        PlayerPrefs.SetFloat("SEVol", SEVol);
        seVol.text = SEVol.ToString();

        setting.soundController.audio.volume = SEVol / 100;

    }




    /// <summary>
    /// Opens a fixed store page through Application.OpenURL.
    /// </summary>
    public void GameWebJumpButon()
    {
        string url = "https://play.google.com/store/apps/dev?id=0000000000000000000";

        Application.OpenURL(url);


    }

}
