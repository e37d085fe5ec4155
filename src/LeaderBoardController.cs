/*
 * Opens the Google Play leaderboard from a UI button, first submitting the saved
 * ExtraDungeonCleaerCount as the score. When there is no connection it starts a sign-in instead,
 * so the player has to tap again once connected.
 */
using UnityEngine;
using SA.Common.Pattern;


public class LeaderBoardController : MonoBehaviour
{
    public SoundController soundController;
    public string leaderboardID;


    string tmpTime;



    //リーダーボードで使う
    public void ShowRanking()
    {
        // Does nothing while GlobalParam.windowOpenFlg[0] is set, for example while the review
        // window is open.
        if (!GlobalParam.windowOpenFlg[0])
        {
            soundController.SoundPlay(0);

            if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
            {

                // レーダーボードの開き方2
                ScorePost();
                Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
            }
            else
            {
                GoogleSignIn();
            }
        }
    }

    //スコアを送信する
    public void ScorePost()
    {
        // Submitting needs a live connection; without one the call is skipped and nothing is
        // queued for later.
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            Singleton<GooglePlayManager>.Instance.SubmitScoreById(leaderboardID, PlayerPrefs.GetInt("ExtraDungeonCleaerCount"));

        }
    }

    void GoogleSignIn()
    {
        if (!Singleton<GooglePlayConnection>.Instance.IsInitialized)
        {
            Singleton<GooglePlayConnection>.Instance.Connect();
        }

        // Sinin is written as 1 only on the first sign-in attempt and is not reset here.
        if (!PlayerPrefs.HasKey("Sinin"))
        {
            PlayerPrefs.SetInt("Sinin", 1);
        }
    }



}
