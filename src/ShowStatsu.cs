/*
 * Fills the status window for one unit: name, base stats, ATK, DEF and HP at the saved level,
 * equipment names and perk icons. GetUnitParam runs first, before baseParameta is read for the
 * stat texts and derived values.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShowStatsu : MonoBehaviour {
	public Text[] statsuText;
	public Text[] battleStatsuText;
	public Text[] qpuipeText;
	public Image[] patkIcon;
	public Image[] parkFlam;
	public SettingManerger setting;
	public Sprite noneParkSprite;
	public Text levelText;
    public Text name;

	public void ShowStatsuWidow(int unitIndex)
	{
        name.text = PlayerPrefs.GetString("PlayerName");
        gameObject.SetActive (true);
		GetState.GetUnitParam (false, -1, -1, PlayerPrefs.GetInt ("PlayerLevel"), true, -1, unitIndex, false, null);

		// Text i shows base column i; the derived values below read columns 0, 4 and 1.
		for (int i = 0; i < statsuText.Length; i++) {
			statsuText [i].text = GlobalParam.baseParameta [unitIndex, i].ToString ();
		}
		levelText.text = "等级 "+PlayerPrefs.GetInt ("PlayerLevel").ToString ();
		battleStatsuText [0].text = GetState.GetUnitATK (PlayerPrefs.GetInt ("PlayerLevel"), -1, 0, GlobalParam.baseParameta [unitIndex, 0]).ToString ();
		battleStatsuText [1].text = GetState.GetUnitDEF (PlayerPrefs.GetInt ("PlayerLevel"), -1, 0, GlobalParam.baseParameta [unitIndex, 4]).ToString ();
		battleStatsuText [2].text = GetState.GetUnitHP (PlayerPrefs.GetInt ("PlayerLevel"), -1, 0, GlobalParam.baseParameta [unitIndex, 1]).ToString ();

		for (int i = 0; i < qpuipeText.Length; i++) {
			// A slot holds the item's saved index, with -1 meaning empty; a missing key reads as
			// 0, not -1. The parsed item uses [12] for the rarity colour, [5] for the level, [0]
			// for the name index and [15] for a bonus shown as +n when above zero.
			if (PlayerPrefs.GetInt ("UnitItem" + unitIndex + "_" + i) != -1) {
				int[] ids = GetState.ItemIndexData (PlayerPrefs.GetString ("ItemData" + PlayerPrefs.GetInt ("UnitItem" + unitIndex + "_" + i)));
				qpuipeText [i].color = setting.rarertyColor [ids [12]];
				qpuipeText [i].text = "Lv." + ids [5] + " " + ItemData.ItemNameJp [ids [0]];
				if (ids [15] > 0) {
					qpuipeText [i].text += "+" + ids [15];
				}
			}else{
				qpuipeText [i].text = "无";
				qpuipeText [i].color = setting.rarertyColor[0];
			}
		}

		// Loops over GlobalParam.maxParkNum slots, so patkIcon and parkFlam need at least that
		// many entries; -1 marks an empty slot.
		for (int i = 0; i < GlobalParam.maxParkNum; i++) 
		{
			patkIcon [i].gameObject.SetActive (true);
			if (PlayerPrefs.GetInt ("EquipPark" + i) != -1) {
				int[] ids = GetState.GetParkData (PlayerPrefs.GetInt ("EquipPark" + i));
				patkIcon [i].sprite = setting.parkAtlas.sprite [ids [1]];
				parkFlam [i].color = setting.rarertyColor [ids [0]];
			}else{
				patkIcon [i].sprite = noneParkSprite;
				parkFlam [i].color = setting.rarertyColor [0];
			}
		}
	}

	public void ParkButton(int num)
	{
		setting.homeControoler.OpenParkWindow (num);
	}
}
