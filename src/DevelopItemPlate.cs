/*
 * Fills one development-item plate: the name with its saved level, an effect description, an icon
 * picked by level, and an action button whose label and state depend on the level cap and on
 * whether materials suffice. The level is read from PlayerPrefs under "DevelopPower" plus the ID,
 * again and again. InstancePlate must run before Button, because Button relies on developID and
 * buildOkFlg being set there.
 */
using UnityEngine;
using UnityEngine.UI;

public class DevelopItemPlate : MonoBehaviour {
	public int  posIndex;
	public Button button;
	public DeveropConrooler deveropConrooler;

	public Image        iconSprite;
	/// <summary>
	/// Result of CheckBuildItem from the last InstancePlate; Button reads it to pick the window
	/// mode.
	/// </summary>
	private bool buildOkFlg;
	public GameObject noBuildLavel;

    public Text[] text;

    private int developID;


	public void  InstancePlate()
	{
		developID       = posIndex;
		if(GlobalParam.langage == 0)
		{
		text [0].text = ItemData.DeveropItemName [developID];
		}
		else
		{
			text [0].text = ItemData.DeveropItemName [developID];
		}
		// PlayerPrefs.GetInt returns 0 for a missing key, so an item that was never developed
		// shows Lv.0.
		text [0].text +=  " Lv." + PlayerPrefs.GetInt ("DevelopPower" + developID);
		buildOkFlg = deveropConrooler.CheckBuildItem(developID);


		Debug.Log (buildOkFlg + " + " + developID);



		// Headline text exists only for IDs 0, 11, 22, 33 and 44; any other ID starts empty.
		// Column 7 acts as the level cap: once the saved level reaches it, the maxed wording is
		// used.
		string str = string.Empty;
		switch (developID) 
		{
		case 0:
			if (!PlayerPrefs.HasKey ("DevelopPower" + developID)) {
				str = "攻击力<color=#ffe7bd>10%</color>UP";
			} else if (ItemData.DeveropItemDatas [developID, 7] > PlayerPrefs.GetInt ("DevelopPower" + developID)) {
				str = "攻击力UP效果";
			} else {
				str = "攻击力<color=#ffe7bd>200%</color>UP";
			}
			break;
		case 11:
			if (!PlayerPrefs.HasKey ("DevelopPower" + developID)) {
				str = "防御力<color=#ffe7bd>10%</color>UP";
			} else if (ItemData.DeveropItemDatas [developID, 7] > PlayerPrefs.GetInt ("DevelopPower" + developID)) {
				str = "防御力UP效果";
			} else {
				str = "防御力<color=#ffe7bd>200%</color>UP";
			}
			break;
		case 22:
			if (!PlayerPrefs.HasKey ("DevelopPower" + developID)) {
				str = "HP<color=#ffe7bd>10%</color>UP";
			} else if (ItemData.DeveropItemDatas [developID, 7] > PlayerPrefs.GetInt ("DevelopPower" + developID)) {
				str = "HPUP效果";
			} else {
				str = "HP<color=#ffe7bd>220%</color>UP";
			}
			break;
		// This case has no never-developed branch; a missing key reads as level 0 and gets the
		// below-cap wording.
		case 33:
			if (ItemData.DeveropItemDatas [developID, 7] > PlayerPrefs.GetInt ("DevelopPower" + developID)) {
				str = "可携带的道具数";
			} else {
				str = "可携带道具数为<color=#ffe7bd>30个</color>";
			}
			break;
		case 44:
			if (ItemData.DeveropItemDatas [developID, 7] > PlayerPrefs.GetInt ("DevelopPower" + developID)) {
				str = "道具箱可保管道具数";
			} else {
				str = "可保管道具数为<color=#ffe7bd>30个</color>";
			}
			break;

		}

		// While below the cap, a second line shows current → next. For IDs 33 to 43 the base is
		// defaltHaveItemNum, and above 43 it is defaltHaveItemBoxNum; the level times column 8 is
		// added to it. E.g. level 2 with column 8 equal to 5 gives base+10 → base+15. Unlike lower
		// IDs, level 0 also gets this line.
		if(developID>=33)
		{
			if (ItemData.DeveropItemDatas [developID, 7] > PlayerPrefs.GetInt ("DevelopPower" + developID)) 
			{
	
				if (developID <= 43) {
					str += "\n<color=#ffe7bd>" + (GlobalParam.defaltHaveItemNum + PlayerPrefs.GetInt ("DevelopPower" + developID) * ItemData.DeveropItemDatas [developID, 8]) + "个</color> → <color=#ffe7bd>" + (GlobalParam.defaltHaveItemNum + (PlayerPrefs.GetInt ("DevelopPower" + developID)+1) * ItemData.DeveropItemDatas [developID, 8]) + "个</color>";
				} else {
					str += "\n<color=#ffe7bd>" + (GlobalParam.defaltHaveItemBoxNum + PlayerPrefs.GetInt ("DevelopPower" + developID) * ItemData.DeveropItemDatas [developID, 8]) + "个</color> → <color=#ffe7bd>" + (GlobalParam.defaltHaveItemBoxNum + (PlayerPrefs.GetInt ("DevelopPower" + developID)+1) * ItemData.DeveropItemDatas [developID, 8]) + "个</color>";
				}
			}
		}
		else
		{
			// For ID 22 the step changes after level 10: the first ten levels use its own column
			// 8, and later levels use row 77 column 8. E.g. with steps 10 and 5, level 12 shows
			// 110% → 115%, and level 10 shows 100% → 105% because level minus 9 is 1.
			if(developID==22)
			{
				if(PlayerPrefs.GetInt ("DevelopPower" + developID)>10)
				{
					str += "\n<color=#ffe7bd>" + ((10*ItemData.DeveropItemDatas [developID, 8])+((PlayerPrefs.GetInt ("DevelopPower" + developID)-10) * ItemData.DeveropItemDatas [77, 8])) + "%</color> → <color=#ffe7bd>" 
						+ ((10*ItemData.DeveropItemDatas [developID, 8])+((PlayerPrefs.GetInt ("DevelopPower" + developID)+1-10) * ItemData.DeveropItemDatas [77, 8])) + "%</color>";
				}
				else if(PlayerPrefs.GetInt ("DevelopPower" + developID)==10)
				{
					str += "\n<color=#ffe7bd>" + (10*ItemData.DeveropItemDatas [developID, 8])+ "%</color> → <color=#ffe7bd>"
						+ ((10*ItemData.DeveropItemDatas [developID, 8])+((PlayerPrefs.GetInt ("DevelopPower" + developID)-9) * ItemData.DeveropItemDatas [77, 8]))+ "%</color>";
				}
				else if(ItemData.DeveropItemDatas [developID, 7] > PlayerPrefs.GetInt ("DevelopPower" + developID)
					&&PlayerPrefs.GetInt ("DevelopPower" + developID) != 0)
				{
					str += "\n<color=#ffe7bd>" + (PlayerPrefs.GetInt ("DevelopPower" + developID) * ItemData.DeveropItemDatas [developID, 8]) + "%</color> → <color=#ffe7bd>" 
														+ ((PlayerPrefs.GetInt ("DevelopPower" + developID)+1) * ItemData.DeveropItemDatas [developID, 8]) + "%</color>";
				}
			}
			else if (ItemData.DeveropItemDatas [developID, 7] > PlayerPrefs.GetInt ("DevelopPower" + developID) 
				&& PlayerPrefs.GetInt ("DevelopPower" + developID) != 0) 
			{			
					// Other IDs below 33 get this line only from level 1 up to cap−1; e.g. level 3
					// with step 10 shows 30% → 40%.
					str += "\n<color=#ffe7bd>" + (PlayerPrefs.GetInt ("DevelopPower" + developID) * ItemData.DeveropItemDatas [developID, 8]) + "%</color> → <color=#ffe7bd>" 
													+ ((PlayerPrefs.GetInt ("DevelopPower" + developID)+1) * ItemData.DeveropItemDatas [developID, 8]) + "%</color>";
			}
		}

		text [1].text = str;

		ShowSprite (developID);

		// Below the cap, the button offers create (no key yet) or level-up when materials suffice;
		// otherwise it shows a materials prompt and turns on noBuildLavel. At the cap it shows the
		// maxed label and disables the Button component, so clicks stop.
		if (ItemData.DeveropItemDatas [developID, 7] > PlayerPrefs.GetInt ("DevelopPower" + developID))
		{
			if (buildOkFlg)
			{
				if(GlobalParam.langage == 0){
					if (!PlayerPrefs.HasKey ("DevelopPower" + developID)) {
						button.GetComponentInChildren<Text> ().text = "生成";
					} else {
						button.GetComponentInChildren<Text> ().text = "等级\n提升";
					}
				}else
				{
					button.GetComponentInChildren<Text> ().text = "Transmute";
				}
				noBuildLavel.gameObject.SetActive (false);
			}
			else 
			{
				if(GlobalParam.langage == 0){
				button.GetComponentInChildren<Text> ().text = "材料\n确认";
				}else{
					button.GetComponentInChildren<Text> ().text = "Need materials";
				}
				noBuildLavel.gameObject.SetActive (true);
			}
		}
		else
		{
			if(GlobalParam.langage == 0){
				button.GetComponentInChildren<Text> ().text = "无法\n再进行\n等级提升";
			}else
			{
				button.GetComponentInChildren<Text> ().text = "Transmute";
			}
			noBuildLavel.gameObject.SetActive (false);
			button.enabled = false;
		}
	}

	/// <summary>
	/// Icons for IDs under 32 sit in the atlas as consecutive per-level frames starting at the ID,
	/// with the level clamped to 10. E.g. ID 11 at level 3 uses sprite 14, and at level 12 it uses
	/// sprite 21. Other IDs use the single sprite at their ID.
	/// </summary>
	private void ShowSprite(int developID)
	{
		if (developID < 32) {
			if (PlayerPrefs.GetInt ("DevelopPower" + developID) < 10) {
				iconSprite.sprite = deveropConrooler.setting.developPowerAtlas.sprite [developID + PlayerPrefs.GetInt ("DevelopPower" + developID)];
			} else {
				iconSprite.sprite = deveropConrooler.setting.developPowerAtlas.sprite [developID + 10];
			}
		} else {
			iconSprite.sprite = deveropConrooler.setting.developPowerAtlas.sprite [developID];
		}

        iconSprite.rectTransform.sizeDelta = new Vector2(iconSprite.sprite.bounds.size.x * 100, iconSprite.sprite.bounds.size.y * 100);
    }

	/// <summary>
	/// Opens the materials window in mode 1 when buildOkFlg is set and in mode 0 otherwise; it does
	/// nothing while GlobalParam.windowOpenFlg[1] is set.
	/// </summary>
	public void Button()
	{
		if (!GlobalParam.windowOpenFlg [1])
		{
			if (buildOkFlg) {
				deveropConrooler.OpenNeewMaterialsWindow (developID,1);
			} else {
				deveropConrooler.OpenNeewMaterialsWindow (developID,0);
			}
		}
	}

}
