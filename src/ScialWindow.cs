/*
 * Shows a review request in the current language, opens the store page and closes the window.
 * While the window is open GlobalParam.windowOpenFlg[0] stays true, and other buttons check that
 * flag before acting.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScialWindow : MonoBehaviour
{

    public Text label;


    public void ShowReviewWindow()
    {
        GlobalParam.windowOpenFlg[0] = true;

        if (GlobalParam.langage == 0)
        {

            label.text = "对于您游玩本游戏\n我们表示衷心的感谢\n\n如果可以的话\n能否请您写下\n对本游戏的评论？";
        }
        else
        {

            label.text = "Thank you for\nplaying so far!\n\nWould you care to\nwrite a review?";
        }
    }


    public void ReviewWebJump()
    {
        string url = "https://play.google.com/store/apps/details?id=com.example.game";
        Application.OpenURL(url);

    }

    public void CloseReviewButton()
    {
        // The window hides at once, but the flag is cleared 0.2 seconds later by Off, so input in
        // that short gap is still blocked.
        Invoke("Off", 0.2f);
        gameObject.SetActive(false);
    }

    void Off()
    {
        GlobalParam.windowOpenFlg[0] = false;
    }



}
