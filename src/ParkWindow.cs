/*
 * Shows the owned-park list in one of two modes and lets the player re-sort it or switch modes.
 * Mode 0 shows the equip plate for the chosen slot, and mode 1 hides it. The sort order is kept in
 * PlayerPrefs under sortNum. tmpParkEquipPos and type hold the current slot and mode, so
 * SortButton and the mode toggle can reopen the window the same way.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParkWindow : MonoBehaviour {
	public SettingManerger setting;
	public ParkPlate equipParkPlate;
	public ScrollerController scrollerController;
	public int type;
	private int tmpParkEquipPos;
	float margin = 0.265f;
	public Text sortText;

	public Text  parkChangeButtonLabel;


	public void OpenWindow(int parkEquipPos ,int _type)
	{
		GetState.GetParkDataList();
		gameObject.SetActive(true);
		// A sortNum of 0, which is also what a missing key reads as, sorts with CompareReartyAsc;
		// any other value sorts with CompareReartyDesc.
		if (PlayerPrefs.GetInt ("sortNum") == 0) {
			GetState.haveParkDataList.Sort (ParkDataList.CompareReartyAsc);
			if(GlobalParam.langage == 0)
			{
			sortText.text = "稀有度从高到低";
			}else{
				sortText.text = "Rarity : Low";
			}
		}else{
			GetState.haveParkDataList.Sort (ParkDataList.CompareReartyDesc);
			if(GlobalParam.langage == 0)
			{
			sortText.text = "稀有度从低到高";
			}else{
				sortText.text = "Rarity : High";
			}
		}

		// The label names the mode the toggle switches to.
		if (_type == 1) {
			if (GlobalParam.langage == 0) {
				parkChangeButtonLabel.text = "装备被动技能";
			} else {
				parkChangeButtonLabel.text = "Equip";
			}
		} else {
			if (GlobalParam.langage == 0) {
				parkChangeButtonLabel.text = "变卖被动技能";
			} else {
				parkChangeButtonLabel.text = "Remove";
			}
		}
		type = _type;
		tmpParkEquipPos = parkEquipPos;
		if (type == 0) {
			equipParkPlate.parkEquipPos = parkEquipPos;
			equipParkPlate.InstanceEquipPlate ();
		} else {
			equipParkPlate.gameObject.SetActive (false);
		}
		scrollerController.ShowParkPlate (tmpParkEquipPos, this ,type);
	}

	public void SortButton()
	{
		setting.soundController.SoundPlay (0);
		if (PlayerPrefs.GetInt ("sortNum") == 0) {
			PlayerPrefs.SetInt("sortNum",1);
		}else{
			PlayerPrefs.SetInt("sortNum",0);
		}
		OpenWindow (tmpParkEquipPos, type);
	}

	/// <summary>
	/// Flips between modes by reopening the window with the other type; going from mode 1 back to 0
	/// also reloads the park list first.
	/// </summary>
	public void WindowModeChangeButton()
	{
		if (type == 0) {
			OpenBuyParkWindow ();
			if (GlobalParam.langage == 0) {
				parkChangeButtonLabel.text = "装备被动技能";
			} else {
				parkChangeButtonLabel.text = "Equip";
			}
				
		} else {
			setting.soundController.SoundPlay (0);
			GetState.GetParkDataList ();
			OpenWindow (tmpParkEquipPos, 0);
			if (GlobalParam.langage == 0) {
				parkChangeButtonLabel.text = "变卖被动技能";
			} else {
				parkChangeButtonLabel.text = "Remove";
			}
		}
	}

	public void OpenBuyParkWindow()
	{
		setting.soundController.SoundPlay (0);
		OpenWindow (tmpParkEquipPos, 1);
	}
}
