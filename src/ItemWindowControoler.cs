/*
 * Drives a grid window that lists one of three item lists and acts on the entries the player
 * ticks. InstancePlate picks the list by mode (carried items, item box, or an NPC's or chest's
 * items), builds one icon per entry and sizes GlobalParam.getCheckItems to match, so grid
 * position, list index and tick slot refer to the same entry. The action button then takes, sells
 * or, through a confirmation window, discards the ticked entries, and each path rebuilds the grid
 * afterwards. For upgrades, CheckHaveItem must run before DoItemUpGread, whose timed effects end
 * by rebuilding the window.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class itemWindowControoler : MonoBehaviour {

	public GameObject instancePlate;
	public float varticlMargin;
	public float horaizontalMargin;
	public GameObject gridObj;
	public ItemPlate[] itemPlate;
	public SettingManerger setting;
	public Text titleText;
	public ItemIcon pickIcon;
	public List <ItemDataList> tmpHaveItemDataList=new List<ItemDataList>();
	public GameObject allItemCheckButton;
	public int itemBoxType;//0買い物　１バトル設置　２上限協力
	public GameObject ItemGetButton;
	public GameObject itemArratLabelObj;
	public GameObject itemArratLabel;//長い文章のボタンが置けないので分けた

	/// <summary>
	/// Window mode, assigned in InstancePlate and read again when closing and when the action
	/// button is pressed.
	/// </summary>
	public int type;
	/// <summary>
	/// Set by CheckHaveItem, -1 when nothing matched; DoItemUpGread deletes the matched entry, so
	/// CheckHaveItem has to run first for the same lookup.
	/// </summary>
	public int hitHaveItemIndex;
	public int hitItemBoxIndex;
	/// <summary>
	/// Toggle for the check-all button; cleared on each rebuild, so the first press after opening
	/// ticks rather than unticks.
	/// </summary>
	bool AllCheckFlg;

	public GameObject removeButtonObj;

	public void InstancePlate(int _type){
		AllCheckFlg=false;
		setting.aDController.HideAd();

		// These labels are chosen before type is assigned below, so the type checks here read the
		// previous call's mode; the sell label is set again near the end.
		if(!GlobalParam.itemRemoveFlg)removeButtonObj.GetComponentInChildren<Text>().text="舍弃道具";
		if(GlobalParam.itemRemoveFlg)ItemGetButton.GetComponentInChildren<Text>().text="丢弃\n已打钩的道具";
		else if(GlobalParam.battleWinFlg||GlobalParam.eventID==1){
			if(Application.loadedLevelName=="Battle")ItemGetButton.GetComponentInChildren<Text>().text="夺取\n已打钩的道具";
			else if(type==2)ItemGetButton.GetComponentInChildren<Text>().text="卖出\n已打钩的道具";
		}else if(type==2)ItemGetButton.GetComponentInChildren<Text>().text="卖出\n已打钩的道具";

		type = _type;

		// Old icons, shown or hidden, are destroyed before new ones are built; Destroy is deferred to
		// the end of the frame, so a GetComponentsInChildren in the same frame can still see them.
		DellListPlate ();
		itemPlate [0].gameObject.SetActive (false);
		itemPlate [1].gameObject.SetActive (false);
		itemPlate [2].gameObject.SetActive (false);
		removeButtonObj.SetActive(false);
		allItemCheckButton.SetActive (false);
		itemArratLabelObj.SetActive (false);

		GlobalParam.getCheckItemsCount = 0;
		// Types 0, 2, 4 and 10 show the carried list, 11 the item box, and any other value the
		// NPC's list. The list is taken by reference, so tmpHaveItemDataList and the GetState list
		// are one object.
		if (type == 0 || type == 2 || type == 4 || type == 10 ) {
			tmpHaveItemDataList = GetState.haveItemDataList;
			GlobalParam.getCheckItems = new int[GetState.haveItemDataList.Count];
			titleText.text ="你携带的物品 ("+GlobalParam.itemHaveNum+" / "+GlobalParam.maxHaveItemNum+")";
		}else if(type==11){
			tmpHaveItemDataList = GetState.haveItemBoxDataList;
			GlobalParam.getCheckItems = new int[GetState.haveItemBoxDataList.Count];
			titleText.text ="道具箱 ("+tmpHaveItemDataList.Count+" / "+GlobalParam.itemBoxMaxNum+")";
		}else {
			tmpHaveItemDataList = GetState.NPCHaveItemDataList;
			GlobalParam.getCheckItems = new int[GetState.NPCHaveItemDataList.Count];
			if (GlobalParam.eventID == 1&& Application.loadedLevelName=="Battle") titleText.text ="宝箱";
			else titleText.text = GlobalParam.NPCName+"的持有物";
		}

		if(type==0)removeButtonObj.SetActive(true);

		if (type == 10||type==11) {
			// Box modes 2 and 3 add a prompt asking which item to swap out; other modes show none.
			switch(itemBoxType){
			case 2:
				itemArratLabelObj.SetActive (true);
				itemArratLabel.GetComponentInChildren<Text>().text="道具箱已满。\n请选择想要替换的道具";
				break;
			case 3:
				itemArratLabelObj.SetActive (true);
				itemArratLabel.GetComponentInChildren<Text>().text="无法携带更多的道具了。\n请选择想要替换的道具";
				break;
			}
		}

		// Each icon stores its list position as itemIndex, which the tick code uses to address
		// getCheckItems; entries with ID -1 get a second ShowItemIcon argument of 1 instead of 0.
		for (int i=0; i<tmpHaveItemDataList.Count; i++) {
			GameObject tmpInstance = Instantiate (instancePlate)as GameObject;
			tmpInstance.transform.parent = gridObj.transform;
			tmpInstance.transform.localScale = new Vector3 (1, 1, 1);
			tmpInstance.GetComponent<ItemIcon>().ItemWindowControoler=this;
			tmpInstance.GetComponent<ItemIcon>().itemID = tmpHaveItemDataList[i].ID;
			tmpInstance.GetComponent<ItemIcon>().itemIndex=i;
			if(tmpHaveItemDataList[i].ID==-1){
				tmpInstance.GetComponent<ItemIcon>().ShowItemIcon(type,1);
			}else{
				tmpInstance.GetComponent<ItemIcon>().ShowItemIcon(type,0);
			}
			GlobalParam.getCheckItems[i]=0;
		}

		

		// The action button appears only for the NPC view after a battle win or event 1, and for
		// the sell view; both also get the check-all button.
		if ((type == 1 && (GlobalParam.battleWinFlg || GlobalParam.eventID == 1))||type==2) {
			ItemGetButton.SetActive (true);
			if (type == 2){
				allItemCheckButton.SetActive (true);
				ItemGetButton.GetComponentInChildren<Text>().text="卖出已打钩的道具";
			}else allItemCheckButton.SetActive (true);
		}
		else ItemGetButton.SetActive (false);
	}

	//ICon一覧を破棄
	void DellListPlate(){
		ItemIcon[] ItemIcons = gridObj.GetComponentsInChildren<ItemIcon> (true);	
		foreach (ItemIcon i in ItemIcons)Destroy (i.gameObject);
	}

	//持ち物入手
	void GetItems(){
		for (int i = 0; i < GlobalParam.getCheckItems.Length; i++) {
			if (GlobalParam.getCheckItems [i] == 1) {
				// A target index is fetched for every ticked entry, even gold and ticket entries
				// that write no item record.
				int pickIndex =GetState.GetItemIndex();
				// An ID of -1 with ATK 10000 adds the NPC's held gold, passed through CheckIntNum
				// and saved; ATK 44 adds one ParkGatyaTcikets; both only drop their temporary
				// record.
				if(tmpHaveItemDataList[i].ATK==10000&&tmpHaveItemDataList[i].ID==-1){//金
					GlobalParam.haveGold +=GlobalParam.NPCTmphaveGold;
					GlobalParam.haveGold=GetState.CheckIntNum(GlobalParam.haveGold);
					PlayerPrefs.SetInt("HaveGold",GlobalParam.haveGold);
					setting.battleView.haveGoldText.text=GlobalParam.haveGold.ToString();//バトル獲得金
					PlayerPrefs.DeleteKey("TmpItemData" + tmpHaveItemDataList [i].itemIndex);
				}else if(tmpHaveItemDataList[i].ATK==44&&tmpHaveItemDataList[i].ID==-1){
					PlayerPrefs.SetInt("ParkGatyaTcikets",PlayerPrefs.GetInt("ParkGatyaTcikets")+1);
					PlayerPrefs.DeleteKey("TmpItemData" + tmpHaveItemDataList [i].itemIndex);
				}else{
					// The temporary string is copied under the new ItemData key before its key is
					// deleted, then parsed again to update the in-memory list.
					PlayerPrefs.SetString ("ItemData" + pickIndex, PlayerPrefs.GetString ("TmpItemData" + tmpHaveItemDataList [i].itemIndex));
					PlayerPrefs.DeleteKey("TmpItemData" + tmpHaveItemDataList [i].itemIndex);
					int[] itemData=GetState.ItemIndexData(PlayerPrefs.GetString ("ItemData" + pickIndex));
					GetState.SetItemList(pickIndex,itemData);
				}
				
				PlayerPrefs.SetInt ("GiftMissonProgress0", PlayerPrefs.GetInt ("GiftMissonProgress0") + 1);//アイテムを手に入れた
			}
			// Every slot is unticked, taken or not, before the NPC list is reloaded and the grid
			// rebuilt as type 1.
			GlobalParam.getCheckItems [i] = 0;
		}
		GetState.GetNPCItemData ();
		InstancePlate(1);
	}

	//下部テキスト
	public string GetNormalItemText(int itemID,int level){

		string tmpText=string.Empty;

		int tmpNum=ItemData.NormalItemDatas [itemID, 2];
		// Column 10 picks the description; case 0 replaces the column 2 value with a
		// level-dependent HP amount, and values outside 0 to 6 return an empty string.
		switch(ItemData.NormalItemDatas [itemID, 10])
		{
		case 0://配布の回復道具のみ特殊処理を追加
			tmpNum=GetState.GetItemHpRecoverNum (itemID, level);
			tmpText="回复<color=#ffee88>"+tmpNum+"</color>点HP";
			break;
		case 1:
			tmpText="市面上常见的东西";
			break;
		case 2:
			tmpText="止血的药物";
			break;
		case 3:
			tmpText="可用来打开任何宝箱";
			break;
		case 4:
			tmpText="用于道具开发的材料";
			break;
		case 5:
			tmpText="用于强化装备的矿石";
			break;
		case 6:
			tmpText="接受特別训练所必需的券";
			break;
		}
		return tmpText;

	}

	public void CloseItemWindow_Home(){
		setting.aDController.ShowAd();

		// Type 0 simply closes; type 4 also clears windowOpenFlg[0] and closes the upgrade window;
		// types 10 and 11 reopen the item box only for itemBoxType 0 or 1; other types return to
		// the shop. Discard mode is switched off on every path.
		if(type==0)setting.uiControoler.CloseItemWindow ();
		else if (type == 4)  {
			GlobalParam.windowOpenFlg [0] = false;
			setting.homeControoler.CloseItemGreadUoWindow ();
		}else if(type==10||type==11){//道具箱入替
			if(itemBoxType==0||itemBoxType==1){
				setting.uiControoler.CloseItemWindow ();
				setting.uiControoler.ItemBoxOpenWindow();
			}else{
				setting.uiControoler.CloseItemWindow ();
			}
		}else {
			setting.uiControoler.CloseItemWindow ();
			setting.homeControoler.OpenShopWindow ();
		}

		GlobalParam.itemRemoveFlg=false;
	}

	//強化強化をやめて戻る場合
	void CloseItemUpGreadWindow(){
		setting.homeControoler.CloseItemGreadUoWindow ();
	}


	public void ItemDataSwichi(){
		// Both records are parsed before either is written, so the carried item at pickItemIndex
		// and the box item at pickItemBoxIndex trade contents while each slot keeps its own
		// itemIndex key. The carried slot's protection flag is reset to 0.
		int[] tmpItemDataNPCBox = GetState.ItemIndexData(PlayerPrefs.GetString("ItemBoxData" + GetState.haveItemBoxDataList[GlobalParam.pickItemBoxIndex].itemIndex));
		int[] tmpItemDataPlayer = GetState.ItemIndexData(PlayerPrefs.GetString("ItemData" + GetState.haveItemDataList[GlobalParam.pickItemIndex].itemIndex));
		PlayerPrefs.SetInt("ProtectionItem" + GetState.haveItemDataList[GlobalParam.pickItemIndex].itemIndex, 0);
		GetState.SetGetItemData(tmpItemDataPlayer, GetState.haveItemBoxDataList[GlobalParam.pickItemBoxIndex].itemIndex, true);
		GetState.SetGetItemData(tmpItemDataNPCBox, GetState.haveItemDataList[GlobalParam.pickItemIndex].itemIndex, false);
		GetState.haveItemBoxDataList[GlobalParam.pickItemBoxIndex] = new ItemDataList(GetState.haveItemBoxDataList[GlobalParam.pickItemBoxIndex].itemIndex, tmpItemDataPlayer[0], tmpItemDataPlayer[1], tmpItemDataPlayer[2], tmpItemDataPlayer[3], tmpItemDataPlayer[4], tmpItemDataPlayer[5], tmpItemDataPlayer[6], tmpItemDataPlayer[7], tmpItemDataPlayer[8], tmpItemDataPlayer[9], tmpItemDataPlayer[10], tmpItemDataPlayer[11], tmpItemDataPlayer[12], tmpItemDataPlayer[13], tmpItemDataPlayer[14], tmpItemDataPlayer[15], tmpItemDataPlayer[16]);
		GetState.haveItemDataList[GlobalParam.pickItemIndex] = new ItemDataList(GetState.haveItemDataList[GlobalParam.pickItemIndex].itemIndex, tmpItemDataNPCBox[0], tmpItemDataNPCBox[1], tmpItemDataNPCBox[2], tmpItemDataNPCBox[3], tmpItemDataNPCBox[4], tmpItemDataNPCBox[5], tmpItemDataNPCBox[6], tmpItemDataNPCBox[7], tmpItemDataNPCBox[8], tmpItemDataNPCBox[9], tmpItemDataNPCBox[10], tmpItemDataNPCBox[11], tmpItemDataNPCBox[12], tmpItemDataNPCBox[13], tmpItemDataNPCBox[14], tmpItemDataNPCBox[15], tmpItemDataNPCBox[16]);
	}

	/// <summary>
	/// Only entries with ID -1 are compared, and their ATK holds the ID being sought. The box is
	/// searched only when the carried list has no match, and because neither loop breaks, the last
	/// match in a list is the one recorded.
	/// </summary>
	public bool CheckHaveItem(int itemID){

		bool result = false;

		hitHaveItemIndex = -1;
		hitItemBoxIndex = -1;
		for (int i = 0; i < GetState.haveItemDataList.Count; i++) {
			int tmpID = GetState.haveItemDataList [i].ID;
			if (tmpID == -1){
				tmpID = GetState.haveItemDataList [i].ATK;
				if (itemID == tmpID) {
					result = true;
					hitHaveItemIndex = i;
				}
			}
		}
		if (result == false) {
			for (int i = 0; i < GetState.haveItemBoxDataList.Count; i++) {
				int tmpID = GetState.haveItemBoxDataList [i].ID;
				if (tmpID == -1){
					tmpID = GetState.haveItemBoxDataList [i].ATK;
					if (itemID == tmpID) {
						result = true;
						hitItemBoxIndex = i;
					}
				}
			}
		}

		return result;
	}

	public void DoItemUpGread(int itemDataIndex){

		setting.effect.SetActive (true);
		setting.effect.GetComponent<DOTweenAnimation> ().DORestart (false);
		// EndEffect shows the completion text after twice the tween's duration; the sound plays at
		// 0, 0.55 and 1.1 seconds.
		Invoke ("EndEffect", setting.effect.GetComponent<DOTweenAnimation> ().duration*2);

		setting.soundController.SoundPlay (6);
		Invoke("SEplay",0.55f);
		Invoke("SEplay",1.1f);

		int[] tmpItemDataPlayerItem = GetState.ItemIndexData(PlayerPrefs.GetString("ItemData" + GetState.haveItemDataList[itemDataIndex].itemIndex));

		// Column 17 of ItemDatas picks the stats that grow: 0 raises slot 1 (ATK), 1 raises slots
		// 2 and 4 (DEF and HP), 2 raises slot 2; other values raise none, though the count still
		// rises. Each call receives the new level, slot 15 plus one.
		if (ItemData.ItemDatas[tmpItemDataPlayerItem[0], 17] == 0) {
			tmpItemDataPlayerItem[1] = GetState.GetItemGreadNum (0, tmpItemDataPlayerItem[1], tmpItemDataPlayerItem[15] + 1);
			GetState.haveItemDataList[itemDataIndex].ATK=tmpItemDataPlayerItem[1];
		} else if (ItemData.ItemDatas[tmpItemDataPlayerItem[0], 17] == 1) {
			tmpItemDataPlayerItem[2] = GetState.GetItemGreadNum (1, tmpItemDataPlayerItem[2], tmpItemDataPlayerItem[15] + 1);
			GetState.haveItemDataList[itemDataIndex].DEF=tmpItemDataPlayerItem[2];
			tmpItemDataPlayerItem[4] = GetState.GetItemGreadNum (2, tmpItemDataPlayerItem[4], tmpItemDataPlayerItem[15] + 1);
			GetState.haveItemDataList[itemDataIndex].HP=tmpItemDataPlayerItem[4];
		}else if (ItemData.ItemDatas[tmpItemDataPlayerItem[0], 17] == 2) {
			tmpItemDataPlayerItem[2] = GetState.GetItemGreadNum (1, tmpItemDataPlayerItem[2], tmpItemDataPlayerItem[15] + 1);
			GetState.haveItemDataList[itemDataIndex].DEF=tmpItemDataPlayerItem[2];
		}

		tmpItemDataPlayerItem[15] += 1;
		GetState.haveItemDataList [itemDataIndex].kyoukaCount = tmpItemDataPlayerItem[15];

		GetState.SetGetItemData(tmpItemDataPlayerItem, GetState.haveItemDataList[itemDataIndex].itemIndex, false);
		// The entry matched by CheckHaveItem is consumed only after the upgraded record has been
		// saved.
		if(hitHaveItemIndex!=-1){
			PlayerPrefs.DeleteKey("ItemData"+GetState.haveItemDataList[hitHaveItemIndex].itemIndex);
			GetState.haveItemDataList.Remove(GetState.haveItemDataList[hitHaveItemIndex]);
			GlobalParam.itemHaveNum--;
		}

		if(hitItemBoxIndex!=-1){
			PlayerPrefs.DeleteKey("ItemBoxData"+GetState.haveItemBoxDataList[hitItemBoxIndex].itemIndex);
			GetState.haveItemBoxDataList.Remove(GetState.haveItemBoxDataList[hitItemBoxIndex]);
		}

	}

	void SEplay(){
		setting.soundController.SoundPlay(6);
	}

	void EndEffect(){
		setting.talkControoler.textWindow.SetActive (true);
		setting.talkControoler.text.text = "完成了！瞧瞧吧！";
		// EndEffect2 runs a second later, hides the text and rebuilds the grid in upgrade mode,
		// type 4.
		Invoke ("EndEffect2", 1.0f);
	}

	void EndEffect2(){
		setting.talkControoler.textWindow.SetActive (false);
		setting.ItemWindowControoler.gameObject.SetActive (true);
		setting.effect.SetActive (false);	
		InstancePlate(4);
	}

	void AllItemGet(){
		bool result = false;
		// The toggle changes the tick array and keeps getCheckItemsCount in step with it.
		if (AllCheckFlg == true) {
			AllCheckFlg = false;
			for (int i = 0; i < GetState.NPCHaveItemDataList.Count; i++) {
				if (GlobalParam.getCheckItems [i] == 1) {
					bool jokenFlg=true;
					if (GetState.NPCHaveItemDataList [i].ID == -1) {
						if (GetState.NPCHaveItemDataList [i].ATK == 10000 || GetState.NPCHaveItemDataList [i].ATK == 44)jokenFlg = false;
					}
					// Unticking frees bag room, so it needs none.
					GlobalParam.getCheckItems [i] = 0;
					if (jokenFlg == true)GlobalParam.getCheckItemsCount -= 1;
					result = true;
				}
			}
		}else{
			AllCheckFlg = true;
			for (int i = 0; i < GetState.NPCHaveItemDataList.Count; i++) {
				if (GlobalParam.getCheckItems [i] == 0) {
					bool jokenFlg=true;
					if (GetState.NPCHaveItemDataList [i].ID == -1) {
						if (GetState.NPCHaveItemDataList [i].ATK == 10000 || GetState.NPCHaveItemDataList [i].ATK == 44)jokenFlg = false;
					}
					// Gold and ticket entries (ID -1, ATK 10000 or 44) never count toward
					// getCheckItemsCount and skip the room check. With itemHaveNum 18,
					// maxHaveItemNum 20 and nothing ticked, two ordinary items are ticked, then 18
					// + 2 is not below 20, so later ordinary items stay unticked while gold is
					// still ticked.
					if (GlobalParam.itemHaveNum + GlobalParam.getCheckItemsCount < GlobalParam.maxHaveItemNum||jokenFlg==false) {
						GlobalParam.getCheckItems [i] = 1;
						if (jokenFlg == true)GlobalParam.getCheckItemsCount += 1;
						result = true;
					}
				}
			}
		}

		if (result == true) {
			// Without true, inactive icons are skipped; ticks are matched to icons by position,
			// which follows the creation order in InstancePlate.
			ItemIcon[] ItemIcons = gridObj.GetComponentsInChildren<ItemIcon> ();	
			int indexCount = 0;
			foreach (ItemIcon i in ItemIcons) {
				if (GlobalParam.getCheckItems [indexCount] == 1)i.checkIcon.SetActive (true);
				else i.checkIcon.SetActive (false);
				indexCount++;
			}
		}
	}

	public void ItemWindowActionButton(){

		// Discard mode only opens the confirmation; in the battle scene after a win or event 1 the
		// ticked items are taken; in the sell view they are sold.
		if (GlobalParam.itemRemoveFlg) {
			setting.soundController.SoundPlay (1);
			ItemRemoveDo ();
		} else {
			if ((GlobalParam.battleWinFlg || GlobalParam.eventID == 1) && Application.loadedLevelName == "Battle") {
				GetItems ();
				setting.soundController.SoundPlay (1);
			} else if (type == 2) {
				bool result = false;
				bool equipeResult=false;
				for (int i = 0; i < GlobalParam.getCheckItems.Length; i++) {
					if (GlobalParam.getCheckItems [i] == 1) {
						// Any of the three UnitItem0_ slots holding the sold record is set to -1,
						// and the unit's stats and gear are recomputed once after the loop.
						if(PlayerPrefs.GetInt ("UnitItem0_0")==GetState.haveItemDataList[i].itemIndex){
							PlayerPrefs.SetInt ("UnitItem0_0",-1);
							equipeResult=true;
						}
						if(PlayerPrefs.GetInt ("UnitItem0_1")==GetState.haveItemDataList[i].itemIndex){
							PlayerPrefs.SetInt ("UnitItem0_1",-1);
							equipeResult=true;
						}
						if(PlayerPrefs.GetInt ("UnitItem0_2")==GetState.haveItemDataList[i].itemIndex){
							PlayerPrefs.SetInt ("UnitItem0_2",-1);
							equipeResult=true;
						}
						// GetSellPrice gives the gold, the total passes through CheckIntNum before
						// it is saved, and the record is deleted; GetItemData then reloads the
						// lists before the rebuild.
						GlobalParam.haveGold += GetState.GetSellPrice(GetState.haveItemDataList,i,true);
						GlobalParam.haveGold=GetState.CheckIntNum(GlobalParam.haveGold);
						PlayerPrefs.SetInt ("HaveGold", GlobalParam.haveGold);
						PlayerPrefs.DeleteKey ("ItemData" + GetState.haveItemDataList[i].itemIndex);
						GlobalParam.getCheckItems [i] = 0;
						GlobalParam.itemHaveNum--;
						result = true;
					}
				}
				if (equipeResult == true) {
					GetState.GetUnitParam (false, -1, -1, PlayerPrefs.GetInt ("PlayerLevel"), true, -1, 0, false,null);
					setting.battleControoler.ChangeItem (setting.playerObj);
				}
				if (result == true) {
					GetState.GetItemData (-1, true, -1);
					InstancePlate (type);
					setting.battleView.haveGoldText.text=GlobalParam.haveGold.ToString();//バトル獲得金
				}
				setting.soundController.SoundPlay (9);
			}
		}
	}

	//アイテム一括選択
	public void AllItemCheck(){
		setting.soundController.SoundPlay (0);

		// The sell window (type 2) lists the carried items in battle too.
		if (Application.loadedLevelName == "Battle" && type != 2) {
			AllItemGet ();
		} else {
			ItemIcon[] ItemIcons = gridObj.GetComponentsInChildren<ItemIcon> ();
			// Protected items (ProtectionItem 1) and equipped ones (quipeMark shown) are left as
			// they are in both directions.
			if (AllCheckFlg == true) {
				AllCheckFlg = false;
				foreach (ItemIcon i in ItemIcons) {
					if (GlobalParam.getCheckItems [i.itemIndex] == 1) {
						if (PlayerPrefs.GetInt ("ProtectionItem" + GetState.haveItemDataList[i.itemIndex].itemIndex) != 1&&i.quipeMark.activeSelf==false) {
							GlobalParam.getCheckItems [i.itemIndex] = 0;
							i.checkIcon.SetActive (false);
						}
					}
				}
			} else {
				AllCheckFlg = true;
				foreach (ItemIcon i in ItemIcons) {
					if (GlobalParam.getCheckItems [i.itemIndex] == 0) {
						if (PlayerPrefs.GetInt ("ProtectionItem" + GetState.haveItemDataList[i.itemIndex].itemIndex) != 1&&i.quipeMark.activeSelf==false) {
							GlobalParam.getCheckItems [i.itemIndex] = 1;
							i.checkIcon.SetActive (true);
						}
					}
				}
			}
		}
	}

	//捨てる
	public void ItemRemoveButton(){
		// Works like selling without gold: unequips matched slots, deletes the ticked records,
		// reloads the lists and rebuilds.
		bool result = false;
		bool equipeResult=false;
		for (int i = 0; i < GlobalParam.getCheckItems.Length; i++) {
			if (GlobalParam.getCheckItems [i] == 1) {
				if(PlayerPrefs.GetInt ("UnitItem0_0")==GetState.haveItemDataList[i].itemIndex){
					PlayerPrefs.SetInt ("UnitItem0_0",-1);
					equipeResult=true;
				}
				if(PlayerPrefs.GetInt ("UnitItem0_1")==GetState.haveItemDataList[i].itemIndex){
					PlayerPrefs.SetInt ("UnitItem0_1",-1);
					equipeResult=true;
				}
				if(PlayerPrefs.GetInt ("UnitItem0_2")==GetState.haveItemDataList[i].itemIndex){
					PlayerPrefs.SetInt ("UnitItem0_2",-1);
					equipeResult=true;
				}
				PlayerPrefs.DeleteKey ("ItemData" + GetState.haveItemDataList[i].itemIndex);
				result = true;
			}
		}
		if (equipeResult == true) {
			GetState.GetUnitParam (false, -1, -1, PlayerPrefs.GetInt ("PlayerLevel"), true, -1, 0, false,null);
			setting.battleControoler.ChangeItem (setting.playerObj);
		}
		if (result == true) {
			GetState.GetItemData (-1, true, -1);

			InstancePlate (type);
			// Shown after the rebuild, since InstancePlate hides the action button in the carried
			// view.
			ItemGetButton.SetActive (true);
		}
		gameObject.SetActive (true);

	}

	//捨てるモード切替
	public void RemoveModeButton(){
		setting.soundController.SoundPlay (0);

		// Each branch flips itemRemoveFlg before InstancePlate, which reads it to label the
		// buttons.
		if (GlobalParam.itemRemoveFlg) {
			GlobalParam.itemRemoveFlg = false;
			removeButtonObj.GetComponentInChildren<Text>().text="舍弃道具";
			ItemGetButton.SetActive (false);

			InstancePlate (type);
		} else {
			GlobalParam.itemRemoveFlg = true;
			removeButtonObj.GetComponentInChildren<Text>().text="返回";
			ItemGetButton.GetComponentInChildren<Text>().text="丢弃已打钩的道具";
			InstancePlate (type);
			// Must follow InstancePlate, which hides the action button for type 0.
			ItemGetButton.SetActive (true);
		}
	}

	public void ItemRemoveDo(){
		//捨てますか？
		setting.yesNoButtonControoler.gameObject.SetActive(true);
		// Only opens the yes/no window; nothing is removed here.
		setting.yesNoButtonControoler.ShowYesNoWindow((int)GameParam.YES_NO_KIND.ITEM_REMOVE,-1,-1);
	}

}
