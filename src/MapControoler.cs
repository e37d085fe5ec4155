/*
 * Drives the area map. OpenMap shows every area button with its name, and shows the extra dungeon
 * only once EndingFlg is 1. SelectSeanButton opens the stage window for one area and stores that
 * area in tmpAreaID; MapButton then uses it to pick the stage id it sends to the yes/no window.
 * windowOpenFlg[1] and [2] record which window is open, so that taps on other areas are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapControoler : MonoBehaviour {

	public GameObject mapObj;
	public float[] maxPos;
	public float[] minPos;
	public SettingManerger setting;
	public GameObject[] mapButton;
	public GameObject extraDungeon;
	int tmpAreaID;

	public GameObject seanSelectWindow;
	public GameObject[] targetKillMark;

	public void OpenMap(){
		for (int i = 0; i < mapButton.Length; i++) {
			mapButton[i].SetActive(true);

			// Button i takes AreaNameJp[i], so that array needs at least as many entries as
			// mapButton.
			mapButton[i].GetComponentInChildren<Text>().text = MissionData.AreaNameJp[i];
		}

		if (PlayerPrefs.GetInt("EndingFlg") == 1) {
			extraDungeon.SetActive (true);
		} else {
			extraDungeon.SetActive (false);
		}
	}

	public void MapButton(int seanNum){
		GlobalParam.windowOpenFlg [1] = false;
		GlobalParam.windowOpenFlg [2] = true;
		seanSelectWindow.SetActive (false);
		// The stage id comes from tmpAreaID, so SelectSeanButton must have run earlier.
		setting.homeControoler.OpenYesNoWindow (2,MissionData.AreaDatas[tmpAreaID,seanNum],0);
	}

	public void SelectSeanButton(int areaNum){
		// The tap is ignored while the stage window or the yes/no window is open.
		if (!GlobalParam.windowOpenFlg [1] && !GlobalParam.windowOpenFlg [2]) {
			setting.soundController.SoundPlay (0);
			GlobalParam.windowOpenFlg [1] = true;
			tmpAreaID = areaNum;
			seanSelectWindow.SetActive (true);

			// Each area has three stages. A stage gets its mark when its ClearDungeon key is 1.
			for (int i = 0; i < 3; i++) {
				if(PlayerPrefs.GetInt ("ClearDungeon" + MissionData.AreaDatas[areaNum,i]) == 1){
					targetKillMark[i].SetActive(true);
				}else{
					targetKillMark[i].SetActive(false);
				}
			}
		}
	}

	public void closeSeanButton(){
		setting.soundController.SoundPlay (2);
		GlobalParam.windowOpenFlg [1] = false;
		GlobalParam.windowOpenFlg [2] = false;
		seanSelectWindow.SetActive (false);
	}

	public void ExtraDungeon(){
		GlobalParam.windowOpenFlg [1] = false;
		GlobalParam.windowOpenFlg [2] = true;
		seanSelectWindow.SetActive (false);
		setting.homeControoler.OpenYesNoWindow (8,-1,0);
	}
}
