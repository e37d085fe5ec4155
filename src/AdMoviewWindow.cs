/*
 * Runs a special-point shop window whose total lives in PlayerPrefs under SpecialPoints; the label
 * counts toward that stored value frame by frame, so any change to it shows as a running tally.
 * OpenWindow fills plate 0 with a fixed offer and plates 1 to 3 with sale offers, rerolled at most
 * hourly and otherwise rebuilt from saved IDs and prices. Start shows shearButton when no
 * timestamp is stored or three days have passed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AdMoviewWindow : MonoBehaviour {

	float margin=0.285f;
	public int tmpSPPoint;
	int instanceCount;
	public SettingManerger setting;
	public GameObject shearButton;
	public Text SPLabel;
	public GameObject[] spItemPlate;

	void Start(){
		SPLabel.text=PlayerPrefs.GetInt ("SpecialPoints").ToString ();
		tmpSPPoint = PlayerPrefs.GetInt ("SpecialPoints");
		if (PlayerPrefs.HasKey ("GetShearButtonTime")) {
			string timeString = PlayerPrefs.GetString ("GetShearButtonTime");
			long oldTime = System.Convert.ToInt64 (timeString);
			// Ticks are 100 ns, so this yields whole minutes; the button returns after 4320
			// minutes, which is three days.
			long timeElapsedMinutes = ((System.DateTime.Now.Ticks - oldTime)) / 10000000 / 60;

			if (timeElapsedMinutes >= 60 * 24 * 3) {
				shearButton.SetActive (true);
			} else {
				shearButton.SetActive (false);
			}
		}else {
			shearButton.SetActive (true);
		}

	}

	void Update(){
		if(PlayerPrefs.GetInt ("SpecialPoints")!=tmpSPPoint)Counter();
	}

	void Counter(){
		// Steps by 1 while the gap is under 10, else by 5, so a gap of 23 shows three steps of 5
		// and then eight steps of 1, never overshooting.
		float countNum=PlayerPrefs.GetInt ("SpecialPoints")-tmpSPPoint;
		if (countNum > 0) {
			if (countNum < 10)tmpSPPoint++;
			else tmpSPPoint += 5;
		} else if (countNum < 0) {
			if (countNum > -10)tmpSPPoint--;
			else tmpSPPoint -= 5;
		}
		SPLabel.text=tmpSPPoint.ToString();

	}

	public void OpenWindow(){
		gameObject.SetActive (true);
		setting.talkControoler.textWindow.SetActive (false);

		instanceCount = 0;
		SPLabel.text=tmpSPPoint.ToString();

		spItemPlate [0].SetActive (false);
		spItemPlate [1].SetActive (false);
		spItemPlate [2].SetActive (false);
		spItemPlate [3].SetActive (false);
		InstancePlate (44, 50,0);//パーク食べ放題ご招待券

		CheckSaleItem ();
	}

	void CheckSaleItem(){
		bool instanceFlg = false;
		if (PlayerPrefs.HasKey ("ItemSaleTime")) {
			string itemSaleTimeStr = PlayerPrefs.GetString ("ItemSaleTime");
			DateTime oldTime = DateTime.Parse (itemSaleTimeStr);
			DateTime nowTime = DateTime.Now;
			// The cast truncates, so 59 minutes gives 0 and keeps the saved offers.
			int tmpTime = (int)(nowTime - oldTime).TotalHours;
			if (tmpTime >= 1) {
				instanceFlg = true;
			}
		} else {
			instanceFlg = true;
		}

		if (instanceFlg == true) {
			GetSaleItemID();
		}else {
			for (int i = 0; i < 3; i++) {
				// ID 0 marks a slot GetSaleItemID left empty, so its plate stays hidden.
				if (PlayerPrefs.GetInt ("SaleItemID" + i) != 0) {
					InstancePlate (PlayerPrefs.GetInt ("SaleItemID" + i), PlayerPrefs.GetInt ("SaleItemPoint" + i), i+1);
				}
			}
		}
	}

	void GetSaleItemID(){
		
		DateTime nowTime = DateTime.Now;
		PlayerPrefs.SetString("ItemSaleTime",nowTime.ToString());
		PlayerPrefs.SetInt ("SaleItemID0", 0);
		PlayerPrefs.SetInt ("SaleItemID1", 0);
		PlayerPrefs.SetInt ("SaleItemID2", 0);

		for (int i = 0;i<3; i++) {

			bool getFlg = false;
			// Integer Range excludes its max: this is a 200-in-1000 chance, matID runs 46 to 59,
			// and its threshold row runs 17 to 30.
			if (PlayerPrefs.HasKey ("ExtraDungeonCleaerCount")&&UnityEngine.Random.Range (0,1000)<200) {
				int matID=UnityEngine.Random.Range (46, 60);
				// A count of 100 gives 120 + 65 = 185.
				int saleNum = 120+(int)(PlayerPrefs.GetInt ("ExtraDungeonCleaerCount") * 0.65f);
				if(saleNum>=MissionData.ItemMaterialList[matID-46+17,1]){
					InstancePlate (matID,150,i+1);
					PlayerPrefs.SetInt ("SaleItemID"+i,matID);
					PlayerPrefs.SetInt ("SaleItemPoint"+i,150);
					getFlg=true;
				}
			}
			if (getFlg==false) {

				int randNum = UnityEngine.Random.Range (0, 1000);
				int randCount = 0;

				// Weighted pick: weights 500 and 300 with randNum 650 land on row 1. If that row's
				// CleaerCount need (column 2) fails, the next row that meets it is taken, since
				// the running sum only grows; if none does, the slot stays 0.
				for (int j = 0; j < ItemData.SaleItemData.GetLength (0); j++) {
					randCount += ItemData.SaleItemData [j, 3];
					if (randNum <= randCount) {
						if (PlayerPrefs.GetInt ("CleaerCount") >= ItemData.SaleItemData [j, 2]) {
							InstancePlate (ItemData.SaleItemData [j, 0], ItemData.SaleItemData [j, 1], i + 1);
							PlayerPrefs.SetInt ("SaleItemID" + i, ItemData.SaleItemData [j, 0]);
							PlayerPrefs.SetInt ("SaleItemPoint" + i, ItemData.SaleItemData [j, 1]);
							break;
						}
					}
				}

			}
		}
	}

	void InstancePlate(int itemID,int salePoint,int num){
		spItemPlate [num].SetActive (true);
		spItemPlate [num].GetComponent<SpecialItemPlate>().itemID = itemID;
		spItemPlate [num].GetComponent<SpecialItemPlate>().salePoint = salePoint;
		spItemPlate [num].GetComponent<SpecialItemPlate>().setting = setting;
		spItemPlate [num].GetComponent<SpecialItemPlate>().ShowPlate ();
		instanceCount++;
	}

	/// <summary>
	/// Only the stored total changes here; Update then animates the label toward it.
	/// </summary>
	public void GetReword(){
		PlayerPrefs.SetInt ("SpecialPoints",PlayerPrefs.GetInt ("SpecialPoints") + 100);
		setting.battleView.ShowArrart (18);
	}

	public void CloseWindow(){
		gameObject.SetActive (false);
		setting.homeControoler.OpenRankBattleWindow ();
	}

}
