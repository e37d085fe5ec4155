/*
 * Sets up and drives the game's audio. Awake turns stored percentages into volumes, then reuses
 * the object tagged BGMObj or instantiates one. It applies the saved "Sound" on/off choice and
 * starts the scene's first track. Afterwards SoundPlay plays effects with a short guard against
 * repeats, and SoundSwich toggles muting and saves the choice. The SoundUpData coroutine fades the
 * BGM and is steered by two flags that CallBGMStop and CallBGMChange set. GlobalParam.audioFlg
 * holds the on/off state that these methods read and write.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class SoundController : MonoBehaviour {

    public AudioClip[] audioSoce; // 効果音配列
    public GameObject Lisner;
    public Image soundButton; // サウンドのON,OFF用のボタン
    private AudioListener lisner;
    public AudioSource BGMObj;
    public GameObject instanceBGMObj;
    public AudioSource audio;
    private float fadeSpeed = 1;//一秒間にフェードアウトする速度.
    private bool bgmChangeFlg = false;
    private bool bgmStopFlg = false;
    private float defaltVolum;
    private float defaltSEVolum;
    public Sprite[] buttonSprite; //画像保持用変数
    public AudioClip[] BGM = new AudioClip[4];
    private int bgmType = -1;
    private float vol;
    private int lastPlayAudiNum = -1;
    private int lastPlayEffectAudiNum = -1;


    void Awake()
    {
        // Stored values are percentages, so 80 becomes 0.8; a missing key reads as 0 and gives
        // silence.
        defaltVolum = PlayerPrefs.GetFloat("BGMVol") /100;
        defaltSEVolum = PlayerPrefs.GetFloat("SEVol") / 100;

        bool zeroFlg = false;
        // The sound button reads the listener whatever the branch below.
        lisner = Lisner.GetComponent<AudioListener>();

		// With at least 15 clears and EndingFlg at 0, the existing BGM object is destroyed and
		// zeroFlg skips the whole setup below, so BGMObj and audio keep whatever the inspector
		// assigned.
		if (PlayerPrefs.GetInt ("CleaerCount") >= 15 && PlayerPrefs.GetInt ("EndingFlg") == 0) {
			zeroFlg = true;
			if(GameObject.FindWithTag("BGMObj") != null){
				Destroy(GameObject.FindWithTag("BGMObj"));
			}
		}
        // Setup runs only once the GameDataInstance key exists.
        if (PlayerPrefs.HasKey("GameDataInstance") && !zeroFlg)
        {
            if (GameObject.FindWithTag("BGMObj") == null)
            {
                var instance = Instantiate<GameObject>(instanceBGMObj);
                instance.GetComponent<AudioDontDestroy>().notDestroyFlg = true;
                BGMObj = instance.GetComponent<AudioSource>();
                vol = BGMObj.volume;
            }
            else
            {
                BGMObj = GameObject.FindWithTag("BGMObj").GetComponent<AudioSource>();
            }

            audio = gameObject.GetComponent<AudioSource>();

            // Only the Home branch updates the button sprite; index 0 shows sound on and index 1
            // shows sound off.
            if (Application.loadedLevelName == "Home")
            {
                if (PlayerPrefs.HasKey("Sound"))
                {
                    if (PlayerPrefs.GetString("Sound") == "On")
                    {
                        GlobalParam.audioFlg = true;
                        audio.mute = false;
                        BGMObj.mute = false;
                        if (Application.loadedLevelName != "UnitBuildSean")
                        {
                            this.soundButton.sprite = buttonSprite[0];
                        }

                    }
                    else
                    {
                        GlobalParam.audioFlg = false;
                        audio.mute = true;
                        BGMObj.mute = true;
                        lisner.enabled = false;
                        if (Application.loadedLevelName != "UnitBuildSean")
                        {
                            this.soundButton.sprite = buttonSprite[1];
                        }
                    }

                }
                else
                {
                    PlayerPrefs.SetString("Sound", "On");
                    GlobalParam.audioFlg = true;
                    audio.mute = false;
                    BGMObj.mute = false;
                    lisner.enabled = true;
                    if (Application.loadedLevelName != "UnitBuildSean")
                    {
                        this.soundButton.sprite = buttonSprite[0];
                    }
                }
            }
            else
            { //ホーム以外の場合.
                if (PlayerPrefs.HasKey("Sound"))
                {
                    if (PlayerPrefs.GetString("Sound") == "On")
                    {
                        GlobalParam.audioFlg = true;
                        audio.mute = false;
                        BGMObj.mute = false;
                    }
                    else
                    {
                        GlobalParam.audioFlg = false;
                        audio.mute = true;
                        BGMObj.mute = true;
                        lisner.enabled = false;
                    }

                }
                else
                {
                    PlayerPrefs.SetString("Sound", "On");
                    GlobalParam.audioFlg = true;
                    audio.mute = false;
                    BGMObj.mute = false;
                    lisner.enabled = true;
                }

                if(GlobalParam.ExtraDungeonFlg)
                {
                    // Copying slot 3 into slot 0 makes the clip check below select the extra
                    // dungeon track, and the array keeps that change afterwards.
                    BGM[0] = BGM[3];
                }
            }

            // A reused BGM object already playing this clip continues without restarting.
            if(BGMObj.clip != BGM[0])
            {
				BGMObj.clip = BGM[0];
				BGMObj.Play();
            }

            //ボリューム反映
            BGMObj.volume = defaltVolum;
            audio.volume = defaltSEVolum;
        }
    }

    /// <summary>
    /// 徐々に音量を下げる
    /// </summary>
    IEnumerator SoundUpData()
    {
        // Every tick (about 0.01 s) removes deltaTime * fadeSpeed from the volume. At 60 fps that
        // is about 0.0167 per tick, so a volume of 0.8 reaches zero after about 48 ticks.
        while(true)
        {
            if(bgmStopFlg)
            {
                float fade = Mathf.Clamp01(Time.deltaTime * fadeSpeed);
                BGMObj.volume -= fade;
                if (BGMObj.volume <= 0)
                {
                    bgmStopFlg = false;
                    // The clip is left playing at volume zero rather than stopped;
                    // BGMController(true) or BGMPlayer(true) restore defaltVolum. Stopping by name
                    // works because the coroutine is always started by its string name.
                    StopCoroutine("SoundUpData");
                }
            }
            // A stop and a change can both be active and each subtracts a step within the same
            // tick.
            if(bgmChangeFlg)
            {
                BGMChange();
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    // サウンドのON,OFF
    public void SoundSwich()
    {
        // The saved "On"/"Off" string is what Awake reads in the next scene.
        if (GlobalParam.audioFlg) 
		{
            GlobalParam.audioFlg = false;
            audio.mute = true;
            BGMObj.mute = true;
            lisner.enabled = false;
            PlayerPrefs.SetString("Sound", "Off");
            this.soundButton.sprite = buttonSprite[1];
        }
        else
        {
            GlobalParam.audioFlg = true;
            audio.mute = false;
            BGMObj.mute = false;
            lisner.enabled = true;
            PlayerPrefs.SetString("Sound", "On");
            this.soundButton.sprite = buttonSprite[0];
        }
    }

    //効果音の再生
    public void SoundPlay(int audioNum)
    {
        // The same index cannot replay until SoundPlayFlgDown clears the guard 0.05 s later, but a
        // different index goes through and replaces the guard. While muted, nothing plays and the
        // guard is unchanged.
        if (GlobalParam.audioFlg && lastPlayAudiNum != audioNum) {
            lastPlayAudiNum = audioNum;
            audio.PlayOneShot(audioSoce[audioNum]);
            Invoke("SoundPlayFlgDown", 0.05f);
        }
    }

    //最後に再生した効果音の番号をリセット
    void SoundPlayFlgDown(){
        lastPlayAudiNum = -1;
    }

    void EffectSoundPlayFlgDown(){
        lastPlayEffectAudiNum = -1;
    }

    //Trueなら再生、Falseならフェードアウトして停止
    public void BGMController(bool swich)
    {
        // Unlike BGMPlayer, false here fades out through the coroutine instead of stopping at
        // once.
        if (swich)
        {
            BGMObj.volume = defaltVolum;
            BGMObj.Play();
        }
        else
        {
            CallBGMStop();
        }
    }

    /// <summary>
    /// BGM再生制御.
    /// </summary>
    public void BGMPlayer(bool swich)
    {
        if (swich)
        {
            BGMObj.volume = defaltVolum;
            BGMObj.Play();
        }
        else
        {
            BGMObj.Stop();
        }
    }

    /// <summary>
    /// BGM切替.
    /// </summary>
    void BGMChange()
    {
        // When the volume reaches zero, the clip swaps to BGM[bgmType], so bgmType must be a valid
        // index into BGM.
        float fade = Mathf.Clamp01(Time.deltaTime * fadeSpeed);
        BGMObj.volume -= fade;
        if (BGMObj.volume <= 0)
        {
            BGMObj.clip = BGM[bgmType];
            BGMObj.volume = defaltVolum;
            BGMObj.Play();
            StopCoroutine("SoundUpData");
            bgmChangeFlg = false;
        }
    }

    public void CallBGMStop()
    {
        // StartCoroutine runs the body up to its first yield before the flag is set, so the fade
        // starts on the next tick.
        StartCoroutine("SoundUpData");
        bgmStopFlg = true;
    }

    public void CallBGMChange(int _bgmType)
    {
        // Asking for the current track does nothing. bgmType starts at -1, so the first request
        // always fades.
        if (bgmType != _bgmType)
        {
            
            StartCoroutine("SoundUpData");
            bgmChangeFlg = true;
            bgmType = _bgmType;
        }
    }
}
