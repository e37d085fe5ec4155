/*
 * Plays a timed reveal sequence, then draws one random park, stores it, pays for it and shows the
 * result. StartGetPark starts ParkGetEff by name. The coroutine fades in blackFeed, plays a fixed
 * run of sounds, shows a talk line and fades out, and only then calls GetParkGatya. Payment takes
 * one ParkGatyaTcikets ticket when any remain; otherwise it deducts GetState.GetGatyaPoint() from
 * GrowPoints and counts the purchase in GatyaBuyNum.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class ParkGatyaWindow : MonoBehaviour {
	public Text[]        text;
	public Image[]       iconSprite;
	public HomeControoler homeControoler;
	public Image[]          bar;
	public GameObject		window;

	/// <summary>
	/// Layout of datas as used here: [0] is the rarity index into the setting colours and texts,
	/// [1] the park index for name and sprite, [2] and [3] the first ability, and [4] and [5] a
	/// second ability shown only when [4] is zero or more.
	/// </summary>
	private void GetParkGatya(int parkDataIndex)
	{
		window.SetActive (true);
		int[] datas = ParkDataGenerate.ParkGenerate ();

		GetState.SetGetParkData (datas, parkDataIndex);
		if (PlayerPrefs.GetInt ("ParkGatyaTcikets") > 0) {
			PlayerPrefs.SetInt ("ParkGatyaTcikets", PlayerPrefs.GetInt ("ParkGatyaTcikets") - 1);
			// The badges show the remaining ticket count; both are hidden once it reaches zero.
			if (PlayerPrefs.GetInt ("ParkGatyaTcikets") <= 0) {
				homeControoler.bage [0].SetActive (false);
				homeControoler.bage [1].SetActive (false);
			} else {
				homeControoler.bageText [0].text = PlayerPrefs.GetInt ("ParkGatyaTcikets").ToString ();
				homeControoler.bageText [1].text = PlayerPrefs.GetInt ("ParkGatyaTcikets").ToString ();
			}
		} else {
			// The cost is read before GatyaBuyNum is incremented.
			PlayerPrefs.SetInt ("GrowPoints", PlayerPrefs.GetInt ("GrowPoints") - GetState.GetGatyaPoint ());
			PlayerPrefs.SetInt ("GatyaBuyNum", PlayerPrefs.GetInt ("GatyaBuyNum") + 1);
		}

		if(GlobalParam.langage == 0)
		{
		text [0].text = ParkData.ParkNameJp [datas [1]];
		}
		else
		{
			text [0].text = ParkData.ParkNameEn [datas [1]];
		}
		text [1].text = "<color=#ffe7bd>" + AbirtyText.BuildAbirtyText (datas [2], datas [3]) + "</color>";
		if (datas [4] >= 0) {
			text [1].text += "\n\n<color=#a9ccff>" + AbirtyText.BuildAbirtyText (datas [4], datas [5]) + "</color>";
		}
		text [2].text = homeControoler.setting.reartyText [datas [0]];
		text [2].color = homeControoler.setting.rarertyColor [datas [0]];

		Debug.Log (datas [1]);
		iconSprite [0].sprite = homeControoler.setting.parkAtlas.sprite [datas [1]];
		iconSprite [1].color = homeControoler.setting.rarertyColor [datas [0]];
		iconSprite [2].color = homeControoler.setting.rarertyColor [datas [0]];
		// Rarity 4 and up plays one sound. Lower rarities play rarity+1 chimes 0.1 s apart; e.g.
		// rarity 2 gives three chimes at 0, 0.1 and 0.2 s.
		if (datas [0] >= 4) {
			homeControoler.setting.soundController.SoundPlay (5);
		} else {
			for (int i = 0; i < (datas [0]+1); i++) {
				Invoke ("PlaySE", i * 0.1f);
			}
		}
		// Runs after SetGetParkData, so the park list is read after the new park is stored.
		GetState.GetParkDataList ();
	}

	private void PlaySE()
	{
		homeControoler.setting.soundController.SoundPlay (7);
	}

	public void StartGetPark(int parkDataIndex)
	{
		StartCoroutine ("ParkGetEff",parkDataIndex);
	}

	private IEnumerator ParkGetEff(int parkDataIndex)
	{
		homeControoler.setting.blackFeed.gameObject.SetActive (true);
		homeControoler.setting.blackFeed.DORestart (false);
		yield return new WaitForSeconds (0.2f);
		homeControoler.setting.soundController.SoundPlay (30);
		yield return new WaitForSeconds (0.1f);
		homeControoler.setting.soundController.SoundPlay (21);
		yield return new WaitForSeconds (0.1f);
		homeControoler.setting.soundController.SoundPlay (30);
		yield return new WaitForSeconds (0.05f);
		homeControoler.setting.soundController.SoundPlay (20);
		yield return new WaitForSeconds (0.1f);
		homeControoler.setting.soundController.SoundPlay (32);
		yield return new WaitForSeconds (0.15f);
		homeControoler.setting.soundController.SoundPlay (21);
		yield return new WaitForSeconds (0.15f);
		homeControoler.setting.soundController.SoundPlay (32);
		yield return new WaitForSeconds (0.1f);
		homeControoler.setting.soundController.SoundPlay (36);
		yield return new WaitForSeconds (0.1f);
		homeControoler.setting.soundController.SoundPlay (22);
		homeControoler.setting.blackFeed.DOPlayBackwards ();
		yield return new WaitForSeconds (0.7f);
		homeControoler.setting.talkControoler.textWindow.SetActive (true);
		homeControoler.setting.talkControoler.text.text = "到此为止！\n训练结束了！";
		yield return new WaitForSeconds (0.2f);
		homeControoler.setting.blackFeed.gameObject.SetActive (false);
		yield return new WaitForSeconds (0.8f);
		homeControoler.setting.talkControoler.textWindow.SetActive (false);
		GetParkGatya (parkDataIndex);

	}
}
