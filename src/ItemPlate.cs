/*
 * Builds one item detail panel from an entry in a shared item list and runs the action behind its
 * single button. InstancePlate picks the list from the type code (player inventory, item box or
 * NPC stock). It fills the name, rarity frame, icon and stat comparison through SetWeaponState,
 * SetArmerState or SetItemState, then labels the button for that type. ChoiceButton,
 * ProtectionButton and ItemReplaceButton reuse the fields InstancePlate stores, so it must run
 * first. Equipment slots, protection flags and item records live in PlayerPrefs keys; the actions
 * change those keys together with the GetState lists and then redraw.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Inspector fields point at this panel's labels, icon frames, arrows and its owning window; the
/// private fields hold the entry shown by the last InstancePlate call.
/// </summary>
public class ItemPlate : MonoBehaviour {

	public SettingManerger setting;
	public Text itemNameLabel;
	public Text itemText;
	/// <summary>
	/// Element 0 is tinted with the rarity color; element 1 gets the rarity background color and is
	/// scaled by rarity in InstancePlate.
	/// </summary>
	public Image[] itemIconFlame;
	public Image itemIcon;
	public GameObject equipMark;
	public GameObject buttonObj;
	public Text buttonLabel;
	public Text raretyLabel;
	/// <summary>
	/// Indices 0 to 10 are used: 0 is the item's own stat, 1 the unit total, 2 and 3 the correction
	/// grades (or armor weight delta), 4 and 5 the stat and total deltas, 6 to 8 headings, 9 weapon
	/// weight and 10 the weapon weight delta.
	/// </summary>
	public Text[] koukaNum;
	/// <summary>
	/// Display and action mode passed to InstancePlate; it picks the source list, the button label
	/// and the branch taken in ChoiceButton.
	/// </summary>
	private int type;
	/// <summary>
	/// Slot number of the panel's position; SetWeaponState reads UnitItem{unit}_{itemPos} to find
	/// the item currently worn there.
	/// </summary>
	private int itemPos;
	public GameObject itemRockMark;
	private int unitIndex;
	/// <summary>
	/// Position in tmpHaveItemDataList, not the stored itemIndex that PlayerPrefs keys use.
	/// </summary>
	private int itemDataIndex;
	/// <summary>
	/// Weapons show four of these rows and armor three.
	/// </summary>
	public GameObject[] koukaTextObj;
	/// <summary>
	/// Up or down arrows next to deltas: rotation -90 means an increase and 90 a decrease.
	/// </summary>
	public GameObject[] upDownObj;
	public itemWindowControoler ItemWindowControoler;
	/// <summary>
	/// Price cached when a type 3 plate is drawn; ChoiceButton subtracts this value, so a purchase
	/// charges whatever the last InstancePlate computed.
	/// </summary>
	private int tmpBuyPrice;
	private int itemType;
	public Text[] rageSkillText;
	/// <summary>
	/// True when the shown entry's itemIndex matches one of the unit's three equipment slots.
	/// </summary>
	bool equipeFlg;
	/// <summary>
	/// Element 0 is used when the ProtectionItem flag is 1 and element 1 otherwise.
	/// </summary>
	public Sprite[] protectioButtonSprite;
	public Text normalItemText;
	/// <summary>
	/// Holds a reference to one of the GetState lists rather than a copy, so entries removed
	/// through GetState disappear from it as well.
	/// </summary>
	private List<ItemDataList> tmpHaveItemDataList = new List<ItemDataList>();
	//typw:0 　装備中
	//      1　装備見る
	//      2　アイテムBOXから取得
	//      3　購入
	//      4　強化
	//      5　素材
	//     10　装備中のアイテムを保管する場合
	//     11　アイテムボックス用

	//パラメータ表示設定
	public void InstancePlate(int _itemDataIndex,bool newFlg,int _type,int _itemPos,int _unitIndex,int _itemType){

		// These values are kept in fields because the button handlers call back into this plate
		// without parameters.
		itemType = _itemType;
		type = _type;
		equipeFlg = false;
		// Hides the window's alert label if it is still up from an earlier action.
		if(ItemWindowControoler.itemArratLabelObj != null && ItemWindowControoler.itemArratLabelObj.activeSelf){
			ItemWindowControoler.itemArratLabelObj.SetActive(false);
		}
		// Types 0, 2, 4 and 10 read the player's inventory, 11 reads the item box and every other
		// type reads the NPC list; itemDataIndex must be valid for the chosen list.
		if(type == 0 || type == 2 || type == 4 || type == 10){
			tmpHaveItemDataList = GetState.haveItemDataList;
		}else if(type == 11){
			tmpHaveItemDataList = GetState.haveItemBoxDataList;
		}else{
			tmpHaveItemDataList = GetState.NPCHaveItemDataList;
		}
		gameObject.SetActive(true);
		itemDataIndex = _itemDataIndex;
		buttonObj.SetActive(true);
		equipMark.SetActive(false);
		itemPos = _itemPos;
		unitIndex = _unitIndex;
		// Equipped check compares the entry's itemIndex with slots 0, 1 and 2 of this unit; the
		// lock toggle is only offered for the player's own items.
		if(type == 0 || type == 2 || type == 4 || type == 10){
			if(PlayerPrefs.GetInt("UnitItem" + unitIndex + "_" + 0) == tmpHaveItemDataList[itemDataIndex].itemIndex || PlayerPrefs.GetInt("UnitItem" + unitIndex + "_" + 1) == tmpHaveItemDataList[itemDataIndex].itemIndex|| PlayerPrefs.GetInt("UnitItem" + unitIndex + "_" + 2) == tmpHaveItemDataList[itemDataIndex].itemIndex){
				equipMark.SetActive(true);
				equipeFlg = true;
			}else{
				equipMark.SetActive(false);
			}
			itemRockMark.SetActive(true);
		}else{
			equipMark.SetActive(false);
			itemRockMark.SetActive(false);
		}
		int kind;
		// Equipment reads its kind from column KIND of ItemDatas and hides plate 2 plus plate 1
		// for weapons or plate 0 otherwise; normal items use kind -1 and hide plates 0 and 1.
		if(itemType != (int)GameParam.ITEM_PICT_INDEX.NORMAL_ITEM){
			kind = ItemData.ItemDatas[tmpHaveItemDataList[itemDataIndex].ID,(int)GameParam.ITEM_PARAM_KIND.KIND];
			ItemWindowControoler.itemPlate[2].gameObject.SetActive(false);
			if(kind == (int)GameParam.ITEM_KIND.WEAPON){
				ItemWindowControoler.itemPlate[1].gameObject.SetActive(false);
			}else{
				ItemWindowControoler.itemPlate[0].gameObject.SetActive(false);
			}
		}else{
			kind = -1;
			ItemWindowControoler.itemPlate[0].gameObject.SetActive(false);
			ItemWindowControoler.itemPlate[1].gameObject.SetActive(false);
		}
		// Kind -1 and any kind that is not weapon, armor or sub weapon fall to SetItemState.
		switch(kind){
		case (int)GameParam.ITEM_KIND.WEAPON:
			SetWeaponState();
			break;
		case (int)GameParam.ITEM_KIND.ARMER:
			SetArmerState(kind);
			break;
		case (int)GameParam.ITEM_KIND.SUB_WEAPON:
			SetArmerState(kind);
			break;
		default:
			SetItemState();
			break;
		}
		// Equipment name is "Lv.{level} {rarity name}{item name}", with an extra fixed prefix when
		// ID is 172 or higher and "+n" for enhancements; for example level 3, kyoukaCount 2 gives
		// "Lv.3 " + rarity name + item name + "+2".
		if (itemType == (int)GameParam.ITEM_PICT_INDEX.ITEM) {
			itemText.text = string.Empty;
			if (tmpHaveItemDataList [itemDataIndex].ID >= 172) {
							itemNameLabel.text = "Lv." + tmpHaveItemDataList [itemDataIndex].level + " " + setting.reartyItemNameText [tmpHaveItemDataList [itemDataIndex].Rearty] + "古旧的" + ItemData.ItemNameJp [tmpHaveItemDataList [itemDataIndex].ID];
			} else {
							itemNameLabel.text = "Lv." + tmpHaveItemDataList [itemDataIndex].level + " " + setting.reartyItemNameText [tmpHaveItemDataList [itemDataIndex].Rearty] + ItemData.ItemNameJp [tmpHaveItemDataList [itemDataIndex].ID];
			}
			if (tmpHaveItemDataList [itemDataIndex].kyoukaCount > 0) {
							itemNameLabel.text += "+" + tmpHaveItemDataList [itemDataIndex].kyoukaCount;
			}
			// Lock icon color and sprite follow the stored protection flag for this itemIndex.
			if (PlayerPrefs.GetInt ("ProtectionItem" + tmpHaveItemDataList [itemDataIndex].itemIndex) == 1) {
							itemRockMark.GetComponent<Image> ().color = setting.ButtonColor [0];
							itemRockMark.GetComponent<Image> ().sprite = protectioButtonSprite [0];
			} else {
							itemRockMark.GetComponent<Image> ().color = setting.ButtonColor [1];
							itemRockMark.GetComponent<Image> ().sprite = protectioButtonSprite [1];
			}
			raretyLabel.text = setting.reartyText [tmpHaveItemDataList [itemDataIndex].Rearty];
			raretyLabel.color = setting.rarertyColor [tmpHaveItemDataList [itemDataIndex].Rearty];
			itemIconFlame [0].color = setting.rarertyColor [tmpHaveItemDataList [itemDataIndex].Rearty];
			itemIconFlame [1].color = setting.rarertyBGColor [tmpHaveItemDataList [itemDataIndex].Rearty];
			// Rarity 0 to 5 maps to 1.0 + 0.2 × rarity, so rarity 3 scales the background frame to
			// 1.6; any other rarity keeps 1.0.
			float scale = 1.0f;
			switch (tmpHaveItemDataList [itemDataIndex].Rearty) {
			case 0:
				scale = 1.0f;
				break;
			case 1:
				scale = 1.2f;
				break;
			case 2:
				scale = 1.4f;
				break;
			case 3:
				scale = 1.6f;
				break;
			case 4:
				scale = 1.8f;
				break;
			case 5:
				scale = 2.0f;
				break;
			}
			itemIconFlame [1].rectTransform.localScale = new Vector3 (scale, scale, scale);
			ShowBunasText ();
		} else if (tmpHaveItemDataList[itemDataIndex].ATK == 10000) {
			itemNameLabel.text = GlobalParam.NPCTmphaveGold + "金币";
		} else {
			// For normal items the ATK field holds the normal item number used to index
			// NormalItemNameJp and NormalItemDatas.
			itemNameLabel.text = "Lv." + tmpHaveItemDataList [itemDataIndex].level + " " + ItemData.NormalItemNameJp [tmpHaveItemDataList [itemDataIndex].ATK];
			if (PlayerPrefs.GetInt ("ProtectionItem" + tmpHaveItemDataList [itemDataIndex].itemIndex) == 1) {
							itemRockMark.GetComponent<Image> ().color = setting.ButtonColor [0];
							itemRockMark.GetComponent<Image> ().sprite = protectioButtonSprite [0];
			} else {
							itemRockMark.GetComponent<Image> ().color = setting.ButtonColor [1];
							itemRockMark.GetComponent<Image> ().sprite = protectioButtonSprite [1];
			}
		}
			
		// Icon source: ATK 10000 uses the last sprite of itemAtlas; ID -1 uses normalItemAtlas at
		// NormalItemDatas[ATK,0]; otherwise column 10 of ItemDatas picks the itemAtlas sprite.
		// That last case sizes it from the sprite bounds times 100, so bounds of 0.64 by 0.32 give
		// 64 by 32.
		if (tmpHaveItemDataList [itemDataIndex].ATK == 10000) {
			itemIcon.sprite = ItemWindowControoler.setting.itemAtlas.sprite [ItemWindowControoler.setting.itemAtlas.sprite.Length - 1];
			itemIcon.rectTransform.sizeDelta = new Vector2(80,80);
		} else if (tmpHaveItemDataList [itemDataIndex].ID == -1) {
			itemIcon.sprite = ItemWindowControoler.setting.normalItemAtlas.sprite [ItemData.NormalItemDatas [tmpHaveItemDataList [itemDataIndex].ATK,0]];
			itemIcon.rectTransform.sizeDelta = new Vector2(80,80);
		} else {
			itemIcon.sprite = ItemWindowControoler.setting.itemAtlas.sprite [ItemData.ItemDatas [tmpHaveItemDataList [itemDataIndex].ID, 10]];
			itemIcon.rectTransform.sizeDelta = new Vector2(ItemWindowControoler.setting.itemAtlas.sprite [ItemData.ItemDatas [tmpHaveItemDataList [itemDataIndex].ID, 10]].bounds.size.x*100,ItemWindowControoler.setting.itemAtlas.sprite [ItemData.ItemDatas [tmpHaveItemDataList [itemDataIndex].ID, 10]].bounds.size.y*100);
		}
		// ColorBlock is a struct copy, so the edits below only apply when it is assigned back to
		// the button after the switch.
		ColorBlock colorBlock = buttonObj.GetComponent<Button>().colors;
		switch(type){
		// For non-equipment the button offers Use only when the item's USE_ENABLE flag is 1 and
		// the scene is Battle. For equipment it offers Remove when worn, otherwise Equip or a
		// disabled Can't Equip as CheckQuiteEnable decides.
		case 0:
			if(itemType != (int)GameParam.ITEM_PICT_INDEX.ITEM){
				if(tmpHaveItemDataList[itemDataIndex].ATK == 10000){
					buttonObj.SetActive(false);
				}else if(ItemData.NormalItemDatas[tmpHaveItemDataList[itemDataIndex].ATK,(int)GameParam.ITEM_DETAILS.USE_ENABLE] == 1 && Application.loadedLevelName == "Battle"){
					if(GlobalParam.langage == 0){
						buttonLabel.text = "使用";
					}else{
						buttonLabel.text = "Use";
					}
					buttonObj.GetComponent<Button>().enabled = true;
					colorBlock.normalColor = setting.ButtonColor[0];
					buttonLabel.color = setting.ButtonColor[0];
					buttonObj.SetActive(true);
				}else{
					buttonObj.SetActive(false);
				}
			}else{
				if(equipeFlg){
					if(GlobalParam.langage == 0){
						buttonLabel.text = "卸下";
					}else{
						buttonLabel.text = "Remove";
					}
					buttonObj.GetComponent<Button>().enabled = true;
					colorBlock.normalColor = setting.ButtonColor[0];
					buttonLabel.color = setting.ButtonColor[0];
					buttonObj.SetActive(true);
				}else{
					buttonObj.SetActive(true);
					bool quiteFlg = GetState.CheckQuiteEnable(itemDataIndex,unitIndex);
					if(quiteFlg){
						if(GlobalParam.langage == 0){
							buttonLabel.text = "装备";
						}else{
							buttonLabel.text = "Equip";
						}
						buttonObj.GetComponent<Button>().enabled = true;
						colorBlock.normalColor = setting.ButtonColor[0];
						buttonLabel.color = setting.ButtonColor[0];
					}else{
						if(GlobalParam.langage == 0){
							buttonLabel.text = "无法\n装备";
						}else{
							buttonLabel.text = "Can't Equip";
						}
						buttonObj.GetComponent<Button>().enabled = false;
						colorBlock.normalColor = setting.ButtonColor[1];
						buttonLabel.color = setting.ButtonColor[1];
					}
				}
			}
			break;
		// Types 1 and 2 are view only, so the button is hidden.
		case 1:
			buttonObj.SetActive(false);
			break;
		case 2:
			buttonObj.SetActive(false);
			break;
		// Buying starts disabled and grey. Entries 0 to 2 in the Battle scene, the gold entry and
		// normal items with column 5 equal to 1 are marked not for sale. Otherwise the price is
		// cached and the button is enabled only when haveGold covers it: a price of 500 with 300
		// gold stays disabled.
		case 3:
			buttonObj.GetComponent<Button>().enabled = false;
			colorBlock.normalColor = setting.ButtonColor[1];
			buttonLabel.color = setting.ButtonColor[1];
			if(itemDataIndex <= 2 && Application.loadedLevelName == "Battle"){
				if(GlobalParam.langage == 0){
					buttonLabel.text = "非卖品";
				}else{
					buttonLabel.text = "No sale";
				}
			}else if (tmpHaveItemDataList[itemDataIndex].ATK == 10000) {
				if(GlobalParam.langage == 0){
					buttonLabel.text = "非卖品";
				}else{
					buttonLabel.text = "No sale";
				}
			}else if(tmpHaveItemDataList[itemDataIndex].ID == -1 && ItemData.NormalItemDatas[tmpHaveItemDataList[itemDataIndex].ATK,5] == 1){ //道具
				if(GlobalParam.langage == 0){
					buttonLabel.text = "非卖品";
				}else{
					buttonLabel.text = "No sale";
				}
			}else{
				tmpBuyPrice = GetState.GetBuyPrice(tmpHaveItemDataList,itemDataIndex);
				if(tmpBuyPrice > GlobalParam.haveGold){
					if(GlobalParam.langage == 0){
						buttonLabel.text = tmpBuyPrice + "\n金币不足";
					}else{
						buttonLabel.text = "Sale";
					}
				}else{
					buttonObj.GetComponent<Button>().enabled = true;
					colorBlock.normalColor = setting.ButtonColor[0];
					buttonLabel.color = setting.ButtonColor[0];
					if(GlobalParam.langage == 0){
						buttonLabel.text = tmpBuyPrice + "G\n购买";
					}else{
						buttonLabel.text = "Sale";
					}
				}
			}
			break;
		// Enhancement is refused once kyoukaCount reaches 9; below that the button is enabled.
		case 4:
			buttonObj.GetComponent<Button>().enabled = false;
			colorBlock.normalColor = setting.ButtonColor[1];
			buttonLabel.color = setting.ButtonColor[1];
			if(tmpHaveItemDataList[itemDataIndex].kyoukaCount >= 9){
				if(GlobalParam.langage == 0){
					buttonLabel.text = "无法再进一步强化了";
				}else{
					buttonLabel.text = "Sale";
				}
			}else{
				buttonObj.GetComponent<Button>().enabled = true;
				colorBlock.normalColor = setting.ButtonColor[0];
				buttonLabel.color = setting.ButtonColor[0];
				if(GlobalParam.langage == 0){
					buttonLabel.text = "强化";
				}else{
					buttonLabel.text = "Sale";
				}
			}
			break;
		// Type 5 leaves the button active with whatever label and colors it already had.
		case 5:
		
			break;
		// Types 10 and 11 always enable the button; itemBoxType only changes the label between the
		// store or take-out wording and the swap wording.
		case 10:
			buttonObj.GetComponent<Button>().enabled = true;
			colorBlock.normalColor = setting.ButtonColor[0];
			buttonLabel.color = setting.ButtonColor[0];
			if(ItemWindowControoler.itemBoxType == 0){
				if(GlobalParam.langage == 0){
					buttonLabel.text = "存放";
				}else{
					buttonLabel.text = "Sale";
				}
			}else{
				if(GlobalParam.langage == 0){
					buttonLabel.text = "替换";
				}else{
					buttonLabel.text = "Sale";
				}
			}
			break;
		case 11:
			buttonObj.GetComponent<Button>().enabled = true;
			colorBlock.normalColor = setting.ButtonColor[0];
			buttonLabel.color = setting.ButtonColor[0];
			if(ItemWindowControoler.itemBoxType == 1){
				if(GlobalParam.langage == 0){
					buttonLabel.text = "取出";
				}else{
					buttonLabel.text = "Sale";
				}
			}else{
				if(GlobalParam.langage == 0){
					buttonLabel.text = "替换";
				}else{
					buttonLabel.text = "Sale";
				}
			}
			break;
		}
		buttonObj.GetComponent<Button>().colors = colorBlock;
		// Removal mode hides the button for every type, after all the labels above are set.
		if(GlobalParam.itemRemoveFlg == true){
			buttonObj.SetActive(false);
		}
	}

	/// <summary>
	/// Nothing happens while windowOpenFlg[1] is set; types 1 and 5 have no case and do nothing.
	/// </summary>
	public void ChoiceButton(){
		if(!GlobalParam.windowOpenFlg[1]){
			switch(type){
			case 0:
				// A normal item is consumed by UseItem and then the whole list is rebuilt, since
				// the entry has been removed from the inventory.
				if(itemType != (int)GameParam.ITEM_PICT_INDEX.ITEM){
					UseItem();
					ItemWindowControoler.InstancePlate(type);
				}else{
					// If a bow or wand is worn and this unworn item is a sub weapon, an alert is
					// shown instead of equipping it.
					bool arrowAccept = false;
					if(GlobalParam.weaponObjID[0] != -1){
						if(ItemData.ItemDatas[tmpHaveItemDataList[itemDataIndex].ID, (int)GameParam.ITEM_PARAM_KIND.KIND] == (int)GameParam.ITEM_KIND.SUB_WEAPON){
							if(ItemData.ItemDatas[GlobalParam.weaponObjID[0], (int)GameParam.ITEM_PARAM_KIND.SUB_KIND] == (int)GameParam.WEAPON_KIND.BOW || ItemData.ItemDatas[GlobalParam.weaponObjID[0], (int)GameParam.ITEM_PARAM_KIND.SUB_KIND] == (int)GameParam.WEAPON_KIND.WAND){
								if(!equipeFlg){
									arrowAccept = true;
								}
							}
						}
					}

					if(arrowAccept){
						setting.battleView.ShowArrart((int)GameParam.ARRART.PLAYER_BOW);
					}else{
						setting.soundController.SoundPlay((int)GameParam.SE.EQUIP);
						// The item's KIND value doubles as the slot number in
						// UnitItem{unit}_{kind}, so toggling writes -1 to unequip or the itemIndex
						// to equip. Equipping a bow or wand also clears slot 2.
						if(equipeFlg){
							PlayerPrefs.SetInt("UnitItem" + unitIndex + "_" + ItemData.ItemDatas[tmpHaveItemDataList[itemDataIndex].ID, (int)GameParam.ITEM_PARAM_KIND.KIND],-1);
						}else{
							PlayerPrefs.SetInt("UnitItem" + unitIndex + "_" + ItemData.ItemDatas[tmpHaveItemDataList[itemDataIndex].ID, (int)GameParam.ITEM_PARAM_KIND.KIND],tmpHaveItemDataList[itemDataIndex].itemIndex);
							if(ItemData.ItemDatas[tmpHaveItemDataList[itemDataIndex].ID, (int)GameParam.ITEM_PARAM_KIND.SUB_KIND] == (int)GameParam.WEAPON_KIND.BOW || ItemData.ItemDatas[tmpHaveItemDataList[itemDataIndex].ID, (int)GameParam.ITEM_PARAM_KIND.SUB_KIND] == (int)GameParam.WEAPON_KIND.WAND){
								PlayerPrefs.SetInt("UnitItem" + unitIndex + "_2",-1);
							}
						}
						// After the slot change the plate and list are redrawn, unit parameters
						// recomputed and applied to the player object; in Battle, changing the
						// weapon resets the rage gauge to 0.
						InstancePlate(itemDataIndex,false,type,itemPos,unitIndex,itemType);
						ItemWindowControoler.InstancePlate(type);
						GetState.GetUnitParam(false,-1,-1,PlayerPrefs.GetInt("PlayerLevel"),true,-1,0,false,null);
						setting.battleControoler.ChangeItem(setting.playerObj);
						if(Application.loadedLevelName == "Battle"){
							if(ItemData.ItemDatas[tmpHaveItemDataList[itemDataIndex].ID, (int)GameParam.ITEM_PARAM_KIND.KIND] == (int)GameParam.ITEM_KIND.WEAPON){
								GlobalParam.nowRage[0] = 0;
								setting.battleView.ShowRageBar(0);
							}
						}
					}
				}
				break;
			case 2:
				break;
			case 3:
				// A purchase needs a free inventory place, except for the normal item with ATK 44
				// and ID -1. Gold moves from the player to the NPC's temporary total and is saved.
				if(GlobalParam.itemHaveNum < GlobalParam.maxHaveItemNum || (tmpHaveItemDataList[itemDataIndex].ATK == 44 && tmpHaveItemDataList[itemDataIndex].ID == -1)){
					GlobalParam.haveGold -= tmpBuyPrice;
					GlobalParam.NPCTmphaveGold += tmpBuyPrice;
					PlayerPrefs.SetInt("HaveGold", GlobalParam.haveGold);
					setting.battleView.haveGoldText.text = GlobalParam.haveGold.ToString();
					// That special item only increments the ParkGatyaTcikets counter and deletes
					// its temporary record.
					if(tmpHaveItemDataList[itemDataIndex].ATK == 44 && tmpHaveItemDataList[itemDataIndex].ID == -1){
						PlayerPrefs.SetInt("ParkGatyaTcikets",PlayerPrefs.GetInt("ParkGatyaTcikets") + 1);
						PlayerPrefs.DeleteKey("TmpItemData" + tmpHaveItemDataList[itemDataIndex].itemIndex);
					}else{
						// Other items get a new inventory index, their TmpItemData string is
						// copied to ItemData{index} and parsed into the list. Then the NPC list is
						// reloaded and the window redrawn.
						int index = GetState.GetItemIndex();
						PlayerPrefs.SetString("ItemData" + index, PlayerPrefs.GetString("TmpItemData" + tmpHaveItemDataList[itemDataIndex].itemIndex));
						PlayerPrefs.DeleteKey("TmpItemData" + tmpHaveItemDataList[itemDataIndex].itemIndex);
						int[] haveItemData = GetState.ItemIndexData(PlayerPrefs.GetString("ItemData" + index));
						GetState.SetItemList(index,haveItemData);
					}
					GetState.GetNPCItemData();
					ItemWindowControoler.InstancePlate(type);
					setting.soundController.SoundPlay((int)GameParam.SE.GET_ITEM);
				}else{
					setting.battleView.ShowArrart((int)GameParam.ARRART.ITEM_BOX_BUY);
				}
				break;
			case 4:
				// The material needed depends on the enhancement count. When the player has it,
				// the yes/no window is opened with the KYOUKA kind, so the enhancement itself runs
				// from that window; otherwise an alert names the missing material.
				int needItem = GetNeedItem();
				bool completeFlg = ItemWindowControoler.CheckHaveItem(needItem);
				if(completeFlg){
					setting.yesNoButtonControoler.gameObject.SetActive(true);
					setting.yesNoButtonControoler.ShowYesNoWindow((int)GameParam.YES_NO_KIND.KYOUKA,needItem,itemDataIndex);
					setting.soundController.SoundPlay((int)GameParam.SE.PLAYER_WINDOW);
				}else{
					switch(needItem){
					case (int)GameParam.ITEM_INDEX.KYOUKA_ITEM_TYUU:
						setting.battleView.ShowArrart((int)GameParam.ARRART.NEED_TYUU);
						break;
					case (int)GameParam.ITEM_INDEX.KYOUKA_ITEM_LITTLE_DAI:
						setting.battleView.ShowArrart((int)GameParam.ARRART.NEED_DAI);
						break;
					case (int)GameParam.ITEM_INDEX.KYOUKA_ITEM_BIG_DAI:
						setting.battleView.ShowArrart((int)GameParam.ARRART.NEED_BIG_DAI);
						break;
					}
				}
				break;
			// Types 10 and 11 both go through ItemReplaceButton, which decides between storing,
			// taking out and swapping from itemBoxType.
			case 10:
				ItemReplaceButton();
				setting.soundController.SoundPlay((int)GameParam.SE.PLAYER_WINDOW);
				break;
			case 11:
				ItemReplaceButton();
				setting.soundController.SoundPlay((int)GameParam.SE.PLAYER_WINDOW);
				break;
			}
		}
	}

	/// <summary>
	/// kyoukaCount 0 to 3 needs TYUU, 4 to 6 LITTLE_DAI and 7 or more BIG_DAI; for example a count
	/// of 5 returns LITTLE_DAI.
	/// </summary>
	private int GetNeedItem(){
		int needItem = -1;
		if(tmpHaveItemDataList[itemDataIndex].kyoukaCount < 4){
			needItem = (int)GameParam.ITEM_INDEX.KYOUKA_ITEM_TYUU;
		}else if(tmpHaveItemDataList[itemDataIndex].kyoukaCount < 7){
			needItem = (int)GameParam.ITEM_INDEX.KYOUKA_ITEM_LITTLE_DAI;
		}else{
			needItem = (int)GameParam.ITEM_INDEX.KYOUKA_ITEM_BIG_DAI;
		}
		return needItem;
	}

	/// <summary>
	/// Each bonus slot whose id is not -1 adds one line; with SP1 and SP3 set and SP2 at -1 the
	/// text has two lines. The None text appears only when all three are -1.
	/// </summary>
	private void ShowBunasText(){
		bool bunasExistFlg = false;
		itemText.text = string.Empty;
		if(tmpHaveItemDataList[itemDataIndex].SP1 != -1){
			bunasExistFlg = ShowAbrtyText(0,tmpHaveItemDataList[itemDataIndex].SP1,tmpHaveItemDataList[itemDataIndex].SP1Num);
		}
		if(tmpHaveItemDataList[itemDataIndex].SP2 != -1){
			bunasExistFlg = ShowAbrtyText(1,tmpHaveItemDataList[itemDataIndex].SP2,tmpHaveItemDataList[itemDataIndex].SP2Num);
		}
		if(tmpHaveItemDataList[itemDataIndex].SP3 != -1){
			bunasExistFlg = ShowAbrtyText(2,tmpHaveItemDataList[itemDataIndex].SP3,tmpHaveItemDataList[itemDataIndex].SP3Num);
		}
		if(!bunasExistFlg){
			if(GlobalParam.langage == 0){
				itemText.text += "无";
			}else{
				itemText.text += "None";
			}
		}
	}

	/// <summary>
	/// Inside this method the type and koukaNum parameters hide the plate's fields of the same
	/// names. The result is always true, which is what tells ShowBunasText a bonus line was
	/// written.
	/// </summary>
	private bool ShowAbrtyText(int i,int type,int koukaNum){

		bool exitFlg = true;

		itemText.text += AbirtyText.BuildAbirtyText(type,koukaNum);
		itemText.text += "\n";
		return exitFlg;
	}

	/// <summary>
	/// Toggles ProtectionItem{itemIndex}: deleting the key unprotects, setting 1 protects.
	/// </summary>
	public void ProtectionButton(){
		setting.soundController.SoundPlay((int)GameParam.SE.PLAYER_WINDOW);
		if(PlayerPrefs.GetInt("ProtectionItem" + tmpHaveItemDataList[itemDataIndex].itemIndex) == 1){
			PlayerPrefs.DeleteKey("ProtectionItem" + tmpHaveItemDataList[itemDataIndex].itemIndex);
			itemRockMark.GetComponent<Image>().color = setting.ButtonColor[0];
			itemRockMark.GetComponent<Image>().sprite = protectioButtonSprite[0];
			// On unprotect, a type 2 plate shows the sell price again in normal color, while
			// removal mode hides the sell label.
			if(type == 2){
				ItemWindowControoler.pickIcon.sellLabel.color = setting.normalColor;
				ItemWindowControoler.pickIcon.sellLabel.text = GetState.GetSellPrice(tmpHaveItemDataList,itemDataIndex,true) + "G";
			}else if(GlobalParam.itemRemoveFlg){
				ItemWindowControoler.pickIcon.sellLabel.gameObject.SetActive(false);
			}
		}else{
			PlayerPrefs.SetInt("ProtectionItem" + tmpHaveItemDataList[itemDataIndex].itemIndex,1);
			itemRockMark.GetComponent<Image>().color = setting.ButtonColor[1];
			itemRockMark.GetComponent<Image>().sprite = protectioButtonSprite[1];
			// On protect, the sell label shows the protected text in upColor, and the check icon
			// and getCheckItems entry are cleared so the item is no longer selected.
			if(type == 2 || GlobalParam.itemRemoveFlg){
				ItemWindowControoler.pickIcon.sellLabel.gameObject.SetActive(true);
				ItemWindowControoler.pickIcon.sellLabel.color = setting.upColor;
				if(GlobalParam.langage == 0){
					ItemWindowControoler.pickIcon.sellLabel.text = "保护中";
				}else{
					ItemWindowControoler.pickIcon.sellLabel.text = "No sale";
				}
				ItemWindowControoler.pickIcon.checkIcon.SetActive(false);
				GlobalParam.getCheckItems[itemDataIndex] = 0;
			}
		}
		// Redraws the panel so the icon and label match the new flag.
		InstancePlate(itemDataIndex,false,type,itemPos,unitIndex,itemType);
	}

	/// <summary>
	/// num is a 0 to 100 correction value and num2 the koukaNum index: 0 shows "-", 1 to 20 D, 21
	/// to 40 C, 41 to 60 B, 61 to 80 A, 81 to 100 S, so 55 shows B. Values outside 0 to 100 leave
	/// the text unchanged.
	/// </summary>
	private void HoseiText(int num,int num2){
		if(num == 0){
			koukaNum[num2].text = "-";
		}else if(num > 0 && num <= 20){
			koukaNum[num2].text = "D";
		}else if(num > 20 && num <= 40){
			koukaNum[num2].text = "C";
		}else if(num > 40 && num <= 60){
			koukaNum[num2].text = "B";
		}else if(num > 60 && num <= 80){
			koukaNum[num2].text = "A";
		}else if(num > 80 && num <= 100){
			koukaNum[num2].text = "S";
		}
	}

	/// <summary>
	/// Shows the weapon rows, resets the arrows and fills the rage skill name, "Lv.current / max"
	/// with max from RageSkillDatas column 5, and its description.
	/// </summary>
	private void SetWeaponState(){
		int level = PlayerPrefs.GetInt("PlayerLevel");
		koukaTextObj[0].SetActive(true);
		koukaTextObj[1].SetActive(true);
		koukaTextObj[2].SetActive(true);
		koukaTextObj[3].SetActive(true);
		koukaNum[4].gameObject.SetActive(true);
		koukaNum[5].gameObject.SetActive(true);
		koukaNum[10].gameObject.SetActive(true);
		upDownObj[0].SetActive(false);
		upDownObj[1].SetActive(false);
		upDownObj[2].SetActive(false);
		koukaNum[6].text = "威力";
		koukaNum[7].text = "攻击力";
		koukaNum[8].text = "重量";
		rageSkillText[0].text = ParkData.RageSkillName[tmpHaveItemDataList[itemDataIndex].rageSkillID];
		rageSkillText[1].text = "Lv." + tmpHaveItemDataList[itemDataIndex].rageSkillLevel + " / "  +ParkData.RageSkillDatas[tmpHaveItemDataList[itemDataIndex].rageSkillID,5];
		rageSkillText[2].text = AbirtyText.BuildRageSkillText(ParkData.RageSkillDatas[tmpHaveItemDataList[itemDataIndex].rageSkillID,0],GetState.GetRageSkillNum(tmpHaveItemDataList[itemDataIndex].rageSkillID,tmpHaveItemDataList[itemDataIndex].rageSkillLevel,0),ParkData.RageSkillDatas[tmpHaveItemDataList[itemDataIndex].rageSkillID,4]);
		koukaNum[9].text = ": " + tmpHaveItemDataList[itemDataIndex].Weight;
		// Enhancement preview: ATK is the grade value at kyoukaCount + 1. The gain is added to
		// GlobalParam.unitAbrty[unitIndex,7] after beforelevel is read and before nextlevel is
		// read, so this preview writes to shared unit stats.
		if(type == 4){
			int[] haveItemData = GetState.GetUnitParam(true,(int)GameParam.ITEM_PARAM_KIND.WEAPON,tmpHaveItemDataList[itemDataIndex].itemIndex,level,true,-1,unitIndex,false,null);
			int beforelevel = GetState.GetUnitATK(PlayerPrefs.GetInt("PlayerLevel"),-1,0,GlobalParam.baseParameta[unitIndex,0]);
			int ATK = GetState.GetItemGreadNum((int)GameParam.ITEM_PARAM_KIND.WEAPON,tmpHaveItemDataList[itemDataIndex].ATK,tmpHaveItemDataList[itemDataIndex].kyoukaCount + 1);
			GlobalParam.unitAbrty[unitIndex,7] += ATK - tmpHaveItemDataList[itemDataIndex].ATK;
			int nextlevel = GetState.GetUnitATK(PlayerPrefs.GetInt("PlayerLevel"),-1,0,GlobalParam.baseParameta[unitIndex,0]);
			koukaNum[1].text = ": " + beforelevel;
			koukaNum[0].text = ": " + tmpHaveItemDataList[itemDataIndex].ATK;
			HoseiText(ItemData.ItemDatas[tmpHaveItemDataList[itemDataIndex].ID, (int)GameParam.ITEM_PARAM_KIND.HAIRSHITU_R],2);
			HoseiText(ItemData.ItemDatas[tmpHaveItemDataList[itemDataIndex].ID, (int)GameParam.ITEM_PARAM_KIND.SUB_HAIRSHITU_R],3);
			// Deltas are shown only while the next count stays below 10; at kyoukaCount 9 they are
			// hidden.
			if(tmpHaveItemDataList[itemDataIndex].kyoukaCount + 1 < 10){
				koukaNum[4].text = "+" + (ATK - tmpHaveItemDataList[itemDataIndex].ATK).ToString();
				koukaNum[4].color = setting.upColor;
				upDownObj[0].SetActive(true);
				upDownObj[0].transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
				upDownObj[0].GetComponent<Image>().color = setting.upColor;
				koukaNum[5].text = "+" + (nextlevel - beforelevel).ToString();
				koukaNum[5].color = setting.upColor;
				upDownObj[1].SetActive(true);
				upDownObj[1].transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
				upDownObj[1].GetComponent<Image>().color = setting.upColor;
			}else{
				upDownObj[0].SetActive(false);
				koukaNum[4].gameObject.SetActive(false);
				upDownObj[1].SetActive(false);
				koukaNum[5].gameObject.SetActive(false);
			}
			upDownObj[2].SetActive(false);
			koukaNum[10].gameObject.SetActive(false);
		}else{
			// Comparison mode reads nowlevel after the GetUnitParam call for the item worn in slot
			// itemPos and nextlevel after the call for this item; type 1 passes true as the last
			// but one argument.
			int[] nowItemData = GetState.GetUnitParam(false,(int)GameParam.ITEM_PARAM_KIND.WEAPON,PlayerPrefs.GetInt("UnitItem" + unitIndex + "_" + itemPos),level,true,-1,unitIndex,false,null);
			int nowlevel = GetState.GetUnitATK(PlayerPrefs.GetInt("PlayerLevel"),-1,0,GlobalParam.baseParameta[unitIndex,0]);
			int[] haveItemData;
			if(type == 1){
				haveItemData = GetState.GetUnitParam(true,(int)GameParam.ITEM_PARAM_KIND.WEAPON,tmpHaveItemDataList[itemDataIndex].itemIndex,level,true,-1,unitIndex,true,null);
			}else{
				haveItemData = GetState.GetUnitParam(true,(int)GameParam.ITEM_PARAM_KIND.WEAPON,tmpHaveItemDataList[itemDataIndex].itemIndex,level,true,-1,unitIndex,false,null);
			}
			int nextlevel = GetState.GetUnitATK(PlayerPrefs.GetInt("PlayerLevel"),-1,0,GlobalParam.baseParameta[unitIndex,0]);
			koukaNum[1].text = ": " + nextlevel;
			koukaNum[0].text = ": " + tmpHaveItemDataList[itemDataIndex].ATK;
			HoseiText(ItemData.ItemDatas[tmpHaveItemDataList[itemDataIndex].ID, (int)GameParam.ITEM_PARAM_KIND.HAIRSHITU_R],2);
			HoseiText(ItemData.ItemDatas[tmpHaveItemDataList[itemDataIndex].ID, (int)GameParam.ITEM_PARAM_KIND.SUB_HAIRSHITU_R],3);
			// The weapon in slot 0 is the baseline; when that slot is -1 its ATK and weight count
			// as 0, so every stat appears as a gain.
			int[] nowHaveItemData = GetState.ItemIndexData(PlayerPrefs.GetString("ItemData" + PlayerPrefs.GetInt("UnitItem" + unitIndex + "_" + 0)));
			if(PlayerPrefs.GetInt("UnitItem" + unitIndex + "_" + 0) == -1){
				nowHaveItemData[(int)GameParam.ITEM_DATA_INDEX.ATK] = 0;
				nowHaveItemData[(int)GameParam.ITEM_DATA_INDEX.WEIGHT] = 0;
			}
			// Example: item ATK 30 against a worn 25 shows " +5" with an up arrow; equal values
			// hide both the arrow and the label.
			if(tmpHaveItemDataList[itemDataIndex].ATK > nowHaveItemData[(int)GameParam.ITEM_DATA_INDEX.ATK]){
				koukaNum[4].text = " +" + (tmpHaveItemDataList[itemDataIndex].ATK - nowHaveItemData[(int)GameParam.ITEM_DATA_INDEX.ATK]);
				koukaNum[4].color = setting.upColor;
				upDownObj[0].SetActive(true);
				upDownObj[0].transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
				upDownObj[0].GetComponent<Image>().color = setting.upColor;
			}else if(tmpHaveItemDataList[itemDataIndex].ATK < nowHaveItemData[(int)GameParam.ITEM_DATA_INDEX.ATK]){
				koukaNum[4].text = " " + (tmpHaveItemDataList[itemDataIndex].ATK - nowHaveItemData[(int)GameParam.ITEM_DATA_INDEX.ATK]);
				koukaNum[4].color = setting.downColor;
				upDownObj[0].SetActive(true);
				upDownObj[0].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
				upDownObj[0].GetComponent<Image>().color = setting.downColor;
			}else{
				upDownObj[0].SetActive(false);
				koukaNum[4].gameObject.SetActive(false);
			}
			if(nextlevel > nowlevel){
				koukaNum[5].text = " +" + (nextlevel - nowlevel);
				koukaNum[5].color = setting.upColor;
				upDownObj[1].SetActive(true);
				upDownObj[1].transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
				upDownObj[1].GetComponent<Image>().color = setting.upColor;
			}else if(nextlevel < nowlevel){
				koukaNum[5].text = " " + (nextlevel - nowlevel);
				koukaNum[5].color = setting.downColor;
				upDownObj[1].SetActive(true);
				upDownObj[1].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
				upDownObj[1].GetComponent<Image>().color = setting.downColor;
			}else{
				upDownObj[1].SetActive(false);
				koukaNum[5].gameObject.SetActive(false);
			}
			// Weight is reversed: a heavier item is shown in downColor with an up arrow, and a
			// lighter one in upColor.
			if(tmpHaveItemDataList[itemDataIndex].Weight > nowHaveItemData[(int)GameParam.ITEM_DATA_INDEX.WEIGHT]){

				koukaNum[10].text = " +" + (tmpHaveItemDataList[itemDataIndex].Weight - nowHaveItemData[(int)GameParam.ITEM_DATA_INDEX.WEIGHT]);
				koukaNum[10].color = setting.downColor;
				upDownObj[2].SetActive(true);
				upDownObj[2].transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
				upDownObj[2].GetComponent<Image>().color = setting.downColor;
			}else if(tmpHaveItemDataList[itemDataIndex].Weight < nowHaveItemData[(int)GameParam.ITEM_DATA_INDEX.WEIGHT]){
				koukaNum[10].text = " " + (tmpHaveItemDataList[itemDataIndex].Weight - nowHaveItemData[(int)GameParam.ITEM_DATA_INDEX.WEIGHT]);
				koukaNum[10].color = setting.upColor;
				upDownObj[2].SetActive(true);
				upDownObj[2].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
				upDownObj[2].GetComponent<Image>().color = setting.upColor;
			}else{
				upDownObj[2].SetActive(false);
				koukaNum[10].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// kind is both the item kind and the slot read from UnitItem{unit}_{kind}. Unlike weapons,
	/// unchanged deltas are cleared to an empty string rather than hidden.
	/// </summary>
	private void SetArmerState(int kind){
		koukaTextObj[0].SetActive(true);
		koukaTextObj[1].SetActive(true);
		koukaTextObj[2].SetActive(true);
		upDownObj[0].SetActive(false);
		upDownObj[1].SetActive(false);
		upDownObj[2].SetActive(false);
		koukaNum[0].text = ": " + tmpHaveItemDataList[itemDataIndex].DEF;
		koukaNum[2].text = ": " + tmpHaveItemDataList[itemDataIndex].Weight;
		koukaNum[6].text = "强度";
		koukaNum[7].text = "防御力";
		koukaNum[8].text = "重量";
		// Enhancement preview: beforedef is GlobalParam.DEF[0] after GetUnitParam for this item.
		// The DEF gain at kyoukaCount + 1 is added to GlobalParam.unitAbrty before nextdef is
		// computed.
		if(type == 4){
			int[] haveItemData = GetState.GetUnitParam(true,kind,tmpHaveItemDataList[itemDataIndex].itemIndex,PlayerPrefs.GetInt("PlayerLevel"),true,-1,unitIndex,false,null);
			int beforedef = GlobalParam.DEF[0];
			int getDEF = GetState.GetItemGreadNum((int)GameParam.ITEM_KIND.ARMER,tmpHaveItemDataList[itemDataIndex].DEF,tmpHaveItemDataList[itemDataIndex].kyoukaCount + 1);
			GlobalParam.unitAbrty[unitIndex,(int)GameParam.UNIT_STATUS.DEF] += getDEF - tmpHaveItemDataList[itemDataIndex].DEF;
			int nextdef = GetState.GetUnitDEF(PlayerPrefs.GetInt("PlayerLevel"),-1,0,GlobalParam.baseParameta[unitIndex,4]);

			if(tmpHaveItemDataList[itemDataIndex].kyoukaCount + 1 < 10){
				koukaNum[4].text = "+" + (getDEF - tmpHaveItemDataList[itemDataIndex].DEF).ToString();
				koukaNum[4].color = setting.upColor;
				koukaNum[1].text = ": " + beforedef;
				koukaNum[3].text = string.Empty;
				koukaNum[5].text = "+" + (nextdef - beforedef).ToString();
				koukaNum[5].color = setting.upColor;
				upDownObj[1].SetActive(true);
				upDownObj[1].transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
				upDownObj[1].GetComponent<Image>().color = setting.upColor;
				upDownObj[0].SetActive(true);
				upDownObj[0].transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
				upDownObj[0].GetComponent<Image>().color = setting.upColor;
			}else{
				upDownObj[0].SetActive(false);
				koukaNum[3].text = string.Empty;
				koukaNum[4].text = string.Empty;
				koukaNum[5].text = string.Empty;
				
			}
		}else{
			// Comparison mode: nowDEF is read after parameters for the worn item and nextDEF after
			// parameters for this item, both from GlobalParam.DEF[0].
			int level = PlayerPrefs.GetInt("PlayerLevel");
			int[] nowHaveItemData = GetState.ItemIndexData(PlayerPrefs.GetString("ItemData" + PlayerPrefs.GetInt("UnitItem" + unitIndex + "_" + kind)));
			int[] nowItemData = GetState.GetUnitParam(false,(int)GameParam.ITEM_PARAM_KIND.WEAPON,PlayerPrefs.GetInt("UnitItem" + unitIndex + "_" + kind),level,true,-1,unitIndex,false,null);
			int nowDEF = GlobalParam.DEF[0];
			int[] haveItemData;
			if(type == 1){
				haveItemData = GetState.GetUnitParam(true,kind,tmpHaveItemDataList[itemDataIndex].itemIndex,level,true,-1,unitIndex,true,null);
			}else{
				haveItemData = GetState.GetUnitParam(true,kind,tmpHaveItemDataList[itemDataIndex].itemIndex,level,true,-1,unitIndex,false,null);
			}
			int nextDEF = GlobalParam.DEF[0];
			koukaNum[1].text = ": " + nextDEF;
			if(tmpHaveItemDataList[itemDataIndex].DEF > nowHaveItemData[(int)GameParam.ITEM_DATA_INDEX.DEF]){
				koukaNum[4].text = " +" + (tmpHaveItemDataList[itemDataIndex].DEF - nowHaveItemData[(int)GameParam.ITEM_DATA_INDEX.DEF]);
				koukaNum[4].color = setting.upColor;
				upDownObj[0].SetActive(true);
				upDownObj[0].transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
				upDownObj[0].GetComponent<Image>().color = setting.upColor;
			}else if(tmpHaveItemDataList[itemDataIndex].DEF < nowHaveItemData[(int)GameParam.ITEM_DATA_INDEX.DEF]){
				koukaNum[4].text = " " + (tmpHaveItemDataList[itemDataIndex].DEF - nowHaveItemData[(int)GameParam.ITEM_DATA_INDEX.DEF]);
				koukaNum[4].color = setting.downColor;
				upDownObj[0].SetActive(true);
				upDownObj[0].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
				upDownObj[0].GetComponent<Image>().color = setting.downColor;
			}else{
				upDownObj[0].SetActive(false);
				koukaNum[4].text = string.Empty;
			}
			if(nextDEF > nowDEF){
				koukaNum[5].text = " +" + (nextDEF - nowDEF);
				koukaNum[5].color = setting.upColor;
				upDownObj[1].SetActive(true);
				upDownObj[1].transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
				upDownObj[1].GetComponent<Image>().color = setting.upColor;
			}else if(nextDEF < nowDEF){
				koukaNum[5].text = " " + (nextDEF - nowDEF);
				koukaNum[5].color = setting.downColor;
				upDownObj[1].SetActive(true);
				upDownObj[1].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
				upDownObj[1].GetComponent<Image>().color = setting.downColor;
			}else{
				upDownObj[1].SetActive(false);
				koukaNum[5].text = string.Empty;
			}
			// Armor weight delta goes to koukaNum[3], not koukaNum[10] as for weapons.
			if(tmpHaveItemDataList[itemDataIndex].Weight > nowHaveItemData[(int)GameParam.ITEM_DATA_INDEX.WEIGHT]){

				koukaNum[3].text = " +" + (tmpHaveItemDataList[itemDataIndex].Weight - nowHaveItemData[(int)GameParam.ITEM_DATA_INDEX.WEIGHT]);
				koukaNum[3].color = setting.downColor;
				upDownObj[2].SetActive(true);
				upDownObj[2].transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
				upDownObj[2].GetComponent<Image>().color = setting.downColor;
			}else if(tmpHaveItemDataList[itemDataIndex].Weight < nowHaveItemData[(int)GameParam.ITEM_DATA_INDEX.WEIGHT]){
				koukaNum[3].text = " " + (tmpHaveItemDataList[itemDataIndex].Weight - nowHaveItemData[(int)GameParam.ITEM_DATA_INDEX.WEIGHT]);
				koukaNum[3].color = setting.upColor;
				upDownObj[2].SetActive(true);
				upDownObj[2].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
				upDownObj[2].GetComponent<Image>().color = setting.upColor;
			}else{
				upDownObj[2].SetActive(false);
				koukaNum[3].text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Normal items show their description plus an average price line from GetSellPrice with false
	/// as the last argument; the gold entry shows only the amount.
	/// </summary>
	private void SetItemState(){
		if(tmpHaveItemDataList[itemDataIndex].ATK == 10000){
			normalItemText.text = GlobalParam.NPCTmphaveGold + "金币";
		}else{
			normalItemText.text = ItemWindowControoler.GetNormalItemText(tmpHaveItemDataList[itemDataIndex].ATK,tmpHaveItemDataList[itemDataIndex].level);
			int itemATK = tmpHaveItemDataList[itemDataIndex].ATK;
			int price = GetState.GetSellPrice(tmpHaveItemDataList,itemDataIndex,false);
			normalItemText.text += "\n\n平均交易价:" + price + "金币";
		}
	}

	//アイテム使用
	private void UseItem(){

		// The effect comes from column 1 of NormalItemDatas. HP recovery is capped at max: 80 HP
		// with a max of 100 and a recovery of 50 ends at 100.
		switch(ItemData.NormalItemDatas[tmpHaveItemDataList[itemDataIndex].ATK, 1]){
		case (int)GameParam.NORMAL_ITEM_EFF.HP_RECOVER:
			int recoverNum = 0;
			recoverNum = GetState.GetItemHpRecoverNum(tmpHaveItemDataList[itemDataIndex].ATK,tmpHaveItemDataList[itemDataIndex].level);
			GlobalParam.nowHP[0] += recoverNum;
			if(GlobalParam.nowHP[0] > GlobalParam.maxHP[0]){
				GlobalParam.nowHP[0] = GlobalParam.maxHP[0];
			}
			setting.battleView.StartPlayerHPBarAnimation();
			setting.battleView.ShowEff(recoverNum,(int)GameParam.OBJECT_KIND.PLAYER,true,false);
			setting.soundController.SoundPlay((int)GameParam.SE.HEAL);
			break;
		case (int)GameParam.NORMAL_ITEM_EFF.STATE_CURE:
			setting.battleView.QuarBlood(0);
			setting.battleView.ShowEff(0,(int)GameParam.OBJECT_KIND.PLAYER,true,false);
			setting.soundController.SoundPlay((int)GameParam.SE.HEAL);
			break;
		}
		// The item is removed whatever its effect: its record and protection keys are deleted and
		// it leaves GetState.haveItemDataList at itemDataIndex, so only player inventory entries
		// are valid here.
		PlayerPrefs.DeleteKey("ItemData" + tmpHaveItemDataList[itemDataIndex].itemIndex);
		PlayerPrefs.DeleteKey("ProtectionItem" + tmpHaveItemDataList[itemDataIndex].itemIndex);
		GetState.haveItemDataList.Remove(GetState.haveItemDataList[itemDataIndex]);
		GlobalParam.itemHaveNum --;
	}

	//ゴミアイテム捨てるする場合
	public void ItemRemoveButton(){
		// Only one yes/no window is opened at a time. The flag is set here, and the removal itself
		// is handled by the yes/no controller with itemDataIndex and type.
		if(!GlobalParam.windowOpenFlg[(int)GameParam.RAIN_WINDOW.YES_NO]){
			GlobalParam.windowOpenFlg[(int)GameParam.RAIN_WINDOW.YES_NO] = true;
			setting.yesNoButtonControoler.ShowYesNoWindow((int)GameParam.YES_NO_KIND.ITEM_REMOVE,itemDataIndex,type);
			setting.yesNoButtonControoler.gameObject.SetActive(true);
		}
	}

	//検査　保管ボタン押した場合
	public void ItemReplaceButton(){
		// itemBoxType 0 stores an inventory item, 1 takes a box item out, and 2 and 3 finish a
		// swap when the target side is full.
		int itemQuestionIndex = -1;
		switch(setting.ItemWindowControoler.itemBoxType){
		case 0:
			// When the box has a free index, the item is unequipped if worn and its protection
			// flag set to 0. Its record string moves from ItemData to ItemBoxData under the new
			// index, and counts and lists are updated. The ItemDataList takes the new index plus
			// the 17 parsed values.
			itemQuestionIndex = GetState.GetItemBoxIndex();
			if(itemQuestionIndex != -1){
				if(equipeFlg){
					PlayerPrefs.SetInt("UnitItem" + unitIndex + "_" + ItemData.ItemDatas[tmpHaveItemDataList[itemDataIndex].ID, (int)GameParam.ITEM_PARAM_KIND.KIND],-1);
				}
				PlayerPrefs.SetInt("ProtectionItem" + tmpHaveItemDataList[itemDataIndex].itemIndex,0);
				int[] haveItemData = GetState.ItemIndexData(PlayerPrefs.GetString("ItemData" + tmpHaveItemDataList[itemDataIndex].itemIndex));
				GetState.haveItemBoxDataList.Add(new ItemDataList(itemQuestionIndex, haveItemData[0],haveItemData[1],haveItemData[2],haveItemData[3],haveItemData[4],haveItemData[5],haveItemData[6],haveItemData[7],haveItemData[8],haveItemData[9],haveItemData[10],haveItemData[11],haveItemData[12],haveItemData[13],haveItemData[14],haveItemData[15],haveItemData[16]));
				PlayerPrefs.SetString("ItemBoxData" + itemQuestionIndex, PlayerPrefs.GetString("ItemData" + tmpHaveItemDataList[itemDataIndex].itemIndex));
				PlayerPrefs.DeleteKey("ItemData" + tmpHaveItemDataList[itemDataIndex].itemIndex);
				GetState.haveItemDataList.Remove(GetState.haveItemDataList[itemDataIndex]);
				GlobalParam.itemHaveNum --;
				setting.uiControoler.OpenItemBoxWindow(10,0);
			}else{
				// Box full: the chosen inventory entry is remembered and the box list is opened so
				// a box item can be picked for a swap.
				GlobalParam.pickItemIndex = itemDataIndex;
				setting.uiControoler.OpenItemBoxWindow(11,2);
			}
			break;
		case 1:
			itemQuestionIndex = GetState.GetItemIndex();
			if(itemQuestionIndex != -1){
				// Taking out mirrors storing: the record moves from ItemBoxData to ItemData under
				// a free inventory index and itemHaveNum goes up. A full inventory instead
				// remembers the box entry and opens the inventory list.
				int[] haveItemData = GetState.ItemIndexData(PlayerPrefs.GetString("ItemBoxData" + GetState.haveItemBoxDataList[itemDataIndex].itemIndex));
				GetState.haveItemDataList.Add(new ItemDataList(itemQuestionIndex,haveItemData[0],haveItemData[1],haveItemData[2],haveItemData[3],haveItemData[4],haveItemData[5],haveItemData[6],haveItemData[7],haveItemData[8],haveItemData[9],haveItemData[10],haveItemData[11],haveItemData[12],haveItemData[13],haveItemData[14],haveItemData[15],haveItemData[16]));
				PlayerPrefs.SetString("ItemData" + itemQuestionIndex, PlayerPrefs.GetString("ItemBoxData" + tmpHaveItemDataList[itemDataIndex].itemIndex));
				PlayerPrefs.DeleteKey("ItemBoxData" + tmpHaveItemDataList[itemDataIndex].itemIndex);
				GetState.haveItemBoxDataList.Remove(GetState.haveItemBoxDataList[itemDataIndex]);
				GlobalParam.itemHaveNum ++;
				setting.uiControoler.OpenItemBoxWindow(11,1);
			}else{
				GlobalParam.pickItemBoxIndex = itemDataIndex;
				setting.uiControoler.OpenItemBoxWindow(10,3);
			}
			break;
		case 2:
			// Cases 2 and 3 store this entry's index in the field that the full-storage branch
			// above did not set, then let ItemDataSwichi exchange the two records.
			GlobalParam.pickItemBoxIndex = itemDataIndex;
			ItemWindowControoler.ItemDataSwichi();
			setting.uiControoler.OpenItemBoxWindow(10,0);
			break;
		case 3:
			GlobalParam.pickItemIndex = itemDataIndex;
			ItemWindowControoler.ItemDataSwichi();
			setting.uiControoler.OpenItemBoxWindow(11,1);
			break;
		}
	}

}
