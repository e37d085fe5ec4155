/*
 * Shows Google banner and interstitial ads and handles a rewarded video ad. Awake initialises the
 * ad plugin and, on the Home scene only, shows the banner and counts one step toward an
 * interstitial. The reward-video methods share the adMovierShow flag, GlobalParam.loginAdButton
 * and GlobalParam.windowOpenFlg[0]. ShowAdMoviewButton starts a video, then GetAdReword,
 * AdMoviewClose or AdMovieLoadDeald handle its outcome.
 */
using UnityEngine;


public class ADController : MonoBehaviour {

	private int maxAdAccoiunt;
	public SettingManerger setting;

    public UnityAdsButton unityAdsButton;
    private bool adMovierShow;
	// Use this for initialization
	void Awake(){

        if (GoogleMobileAd.IsInited == false) {
			GoogleMobileAd.Init();
		}

		if(Application.loadedLevelName == "Home"){
			//端末の言語設定の取得
			if(Application.systemLanguage.ToString() != "Japanese"){
				// Both language branches set 6, so on Home an interstitial shows on every sixth
				// load.
				maxAdAccoiunt = 6;
			}else{
				maxAdAccoiunt = 6;
			}

			ShowAd ();
			InterStatiol ();
		}

	}

	public void HideAd(){
		// SendMessage reaches a HideBanner method on any component of this same GameObject.
		this.gameObject.SendMessage ("HideBanner");
	}

	public void ShowAd(){
		this.gameObject.SendMessage ("ShowBanner");

	}

	/// <summary>
	/// The counter persists across sessions in "ADCount", e.g. stored 5 becomes 6, reaches the
	/// limit, shows the ad and is saved as 0. If Awake did not run on Home, maxAdAccoiunt is 0 and
	/// every call shows one.
	/// </summary>
	public void InterStatiol(){
	  int count = 0;
		//ゲームオーバーのカウントを取得
		if (PlayerPrefs.HasKey ("ADCount")) {
			count = PlayerPrefs.GetInt ("ADCount");
		}
		count ++;
		//最大のカウントを超えたら
		if (count >= maxAdAccoiunt) {

            GoogleMobileAd.StartInterstitialAd();

			count = 0;
		}

		PlayerPrefs.SetInt ("ADCount",count);


	}


    public void ShowAdMoviewButton()
    {
        // The flag blocks a second video until AdMoviewClose clears it.
        if (adMovierShow == false) {
            unityAdsButton.ShowAd();
            adMovierShow = true;
        }
    }

    private void AdLoadOKFlg()
    {

    }

    public void GetAdReword ()
    {

        if (Application.loadedLevelName == "Home") {

            // This local shadows the setting field, which the non-Home branch below uses instead.
            SettingManerger setting = GameObject.FindWithTag("Setting").GetComponent<SettingManerger>();

            if (GlobalParam.loginAdButton == true) {
                // With the login ad flag set, the reward is 3 park tickets, shown on both badge
                // texts.
                PlayerPrefs.SetInt("ParkGatyaTcikets", PlayerPrefs.GetInt("ParkGatyaTcikets") + 3);
                setting.homeControoler.bageText[0].text = PlayerPrefs.GetInt("ParkGatyaTcikets").ToString();
                setting.homeControoler.bageText[1].text = PlayerPrefs.GetInt("ParkGatyaTcikets").ToString();
            }
            else
            {
                setting.adMoviewWindow.GetReword();
                setting.adMovieButton.SetActive(false);
                setting.adMovieButtonEff.SetActive(false);
                setting.effect.SetActive(false);
            }

            // DateTime.ToString uses the current culture's format, so whatever reads
            // "AdButtonTime" must parse that same format.
            System.DateTime saveDate = System.DateTime.Now;

            PlayerPrefs.SetString("AdButtonTime", saveDate.ToString());

           
        } else {

            setting.battleControoler.CallItemBack ();

            //セーブ
            System.DateTime saveDate = System.DateTime.Now;

            PlayerPrefs.SetString ("GameOverAdButtonTime", saveDate.ToString ());

        }
    }

    //モービュー見なかったら
    public void AdMoviewClose() {


        if (Application.loadedLevelName == "Home")
        {
            SettingManerger setting = GameObject.FindWithTag("Setting").GetComponent<SettingManerger>();

            adMovierShow = false;

            GlobalParam.windowOpenFlg [0] = false;

            if (GlobalParam.loginAdButton == false) {
                setting.adMoviewWindow.GetComponent<AdMoviewWindow>().OpenWindow();
            }



            // Clearing the flag after 0.1 s keeps it true through the check above.
            this.Invoke ("LoginAdFlgOff", 0.1f);
            

            GlobalParam.windowOpenFlg [0] = false;
        }
        else
        {
            adMovierShow = false;
            GlobalParam.windowOpenFlg [0] = false;
        }
    }

    //ログインしたけどADwidow開いたのでflgを下す。
    private void LoginAdFlgOff()
    {
        GlobalParam.loginAdButton = false;
    }

    public void AdMovieLoadDeald() {
		SettingManerger setting = GameObject.FindWithTag("Setting").GetComponent<SettingManerger>();
		GlobalParam.windowOpenFlg[0] = false;
		setting.battleView.ShowArrart(17);

        if (Application.loadedLevelName != "Home")
        {
            // Only outside Home is the battle button restored.
            setting.buttonContooler.ShowButton(5, EnemyDataBuilder.npcID);
        }

	}








}
