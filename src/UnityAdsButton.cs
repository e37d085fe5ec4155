/*
 * Shows a Unity Ads rewarded video and decides, from times saved in PlayerPrefs, when ad-related
 * buttons may appear. ShowAd registers HandleShowResult, which gives a reward through ADController
 * only for a finished view and closes the ad window in every case. The check methods compare the
 * current time with AdButtonTime (8 minutes), GetBattleShearButtonTime (4320 minutes, stored as
 * ticks) and GameOverAdButtonTime (over 20 minutes, plus a ready ad). A missing key passes the
 * time test.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class UnityAdsButton : MonoBehaviour
{
    public ADController aDController;

    public SoundController soundControler;

    public string gameId = "YOUR_UNITY_ADS_GAME_ID";

    // example relies on string ids, you could also do this with a 
    // reference to the platform-specific advertisement object
    public string placementId = "rewardedVideo";

    bool gameOverAdFlg;

    void Start()
    {


        // Initialises only when ads are supported and the placement is not yet ready; the second
        // argument turns on test mode.
        if (!Advertisement.IsReady(placementId) && Advertisement.isSupported)
        {
            Advertisement.Initialize(gameId, true);
        }

        // In Home the button starts hidden and is shown at once if the wait has already passed.
        if (Application.loadedLevelName == "Home")
        {
            aDController.setting.adMovieButton.SetActive(false);
            CheckAdButton();
        }
    }



    // Implement a function for showing a rewarded video ad:
    public void ShowAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;

        Advertisement.Show(placementId, options);



    }

    void HandleShowResult(ShowResult result)
    {
        // Only Finished gives the reward; Skipped and Failed both go to AdMovieLoadDeald.
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            // Reward the user
            aDController.GetAdReword();

        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
            aDController.AdMovieLoadDeald();

        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
            aDController.AdMovieLoadDeald();

        }

        // Runs after every result, including failures.
        aDController.AdMoviewClose();

    }

    IEnumerator CheckAdButtonCrutin()
    {
        while (true)
        {
            CheckAdButton();


            yield return new WaitForSeconds(1f);
        }
    }


    /// <summary>
    /// Once the button is enabled the polling coroutine is stopped, so the check no longer repeats.
    /// </summary>
    void CheckAdButton()
    {
        gameOverAdFlg = false;
        if (CheckShowAdButtonEnable())
        {
            aDController.setting.adMovieButton.SetActive(true);
            aDController.setting.adMovieButtonEff.SetActive(true);

            StopCoroutine("CheckAdButtonCrutin");

        }
        else
        {
            aDController.setting.adMovieButton.SetActive(false);
            aDController.setting.adMovieButtonEff.SetActive(false);

        }

    }

    public bool CheckShowAdButtonEnable()
    {
        gameOverAdFlg = false;

        if (PlayerPrefs.HasKey("AdButtonTime"))
        {

            string timestring = PlayerPrefs.GetString("AdButtonTime");

            // DateTime.Parse throws if AdButtonTime is not a valid date.
            System.DateTime datetime = System.DateTime.Parse(timestring);

            System.TimeSpan span = System.DateTime.Now - datetime;


            // These are TimeSpan components, so together they mean at least 8 minutes: 7m59s
            // fails, and 1h02m passes through Hours. A saved time in the future gives a negative
            // span and fails.
            if (span.Minutes >= 8 || span.Hours >= 1 || span.Days >= 1)
            {
                gameOverAdFlg = true;

            }


        }
        else
        {
            gameOverAdFlg = true;

        }

        return gameOverAdFlg;

    }

    public bool CheckShowBattleAdButtonEnable()
    {
        // This method shares the gameOverAdFlg field with CheckShowAdButtonEnable, and each call
        // overwrites it.
        gameOverAdFlg = false;

        if (PlayerPrefs.HasKey("GetBattleShearButtonTime"))
        {

            string timestring = PlayerPrefs.GetString("GetBattleShearButtonTime");

            long oldTime = System.Convert.ToInt64(timestring);

            // 10,000,000 ticks per second times 60 gives ticks per minute. Integer division
            // truncates, so 4319.9 minutes counts as 4319.
            long timeElapsedMinutes = (System.DateTime.Now.Ticks - oldTime) / (10000000 * 60);

            // 4320 minutes is 72 hours.
            if (timeElapsedMinutes >= 4320)
            {
                gameOverAdFlg = true;

            }


        }
        else
        {
            gameOverAdFlg = true;

        }

        return gameOverAdFlg;

    }

    public bool CheckGameOverAdButton()
    {
        // This local variable hides the field, so this check leaves gameOverAdFlg untouched.
        bool gameOverAdFlg = false;


        if (PlayerPrefs.HasKey("GameOverAdButtonTime"))
        {

            string timestring = PlayerPrefs.GetString("GameOverAdButtonTime");

            System.DateTime datetime = System.DateTime.Parse(timestring);

            System.TimeSpan span = System.DateTime.Now - datetime;
            // Minutes > 20 needs a full 21 minutes, and beyond an hour the Hours test passes
            // instead. Even once the time has passed, the result also needs a ready placement.
            if (span.Minutes > 20 || span.Hours >= 1 || span.Days >= 1)
            {
                if (Advertisement.IsReady(placementId))
                {
                    gameOverAdFlg = true;
                }
            }
        }
        else
        {
            if (Advertisement.IsReady(placementId))
            {
                gameOverAdFlg = true;
            }
        }

        return gameOverAdFlg;
    }



}
