/*
 * Shows one inventory slot in an item window and handles taps on it. ShowItemIcon reads the
 * controller's tmpHaveItemDataList entry at itemIndex and sets the sprite, the frame colours and
 * scale, the equip mark and the sell or protection label, depending on the window type. Butto
 * opens one of three item plates. In some window types it also toggles this slot's entry in
 * GlobalParam.getCheckItems, and it makes this icon the controller's single highlighted pickIcon.
 * Butto relies on type and itemType, which ShowItemIcon stores, so ShowItemIcon has to run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemIcon : MonoBehaviour {
	/// <summary>
	/// An itemID of -1 marks a sub item whose real id sits in the entry's ATK field. The value
	/// 10000 selects the last sprite of itemAtlas.
	/// </summary>
	public int itemID;
	public itemWindowControoler ItemWindowControoler;
	public int itemIndex;
	public GameObject checkIcon;
	public Image icon;
	public Image[] iconFrame;
	public Image pickImage;
	public Color[] pickColor;
	public GameObject quipeMark;
	public Text sellLabel;
	/// <summary>
	/// Window type and item kind are saved from the ShowItemIcon arguments so that Butto can choose
	/// a plate and a check rule later.
	/// </summary>
	int type;
	int itemType;

	public void ShowItemIcon(int _type,int _itemType){
		pickImage.color = pickColor[0];

		bool usesubItemFlg = false;
		// The looked-up ATK value is written back into itemID, so the field holds it after this
		// call. Only the call that sees -1 sets usesubItemFlg and hides the background frame.
		if(itemID == -1){
			itemID = ItemWindowControoler.tmpHaveItemDataList[itemIndex].ATK;
			usesubItemFlg = true;
			iconFrame[1].gameObject.SetActive(false);
		}else{
			iconFrame[1].gameObject.SetActive(true);
		}
		type = _type;
		// Sprite sizing: id 10000 and sub items get a fixed 80x80. Other items take column 10 of
		// ItemDatas as the sprite index and size to the sprite's bounds times 100, so a sprite
		// 0.64 units wide becomes 64 px.
		if(itemID == 10000){
			icon.sprite = ItemWindowControoler.setting.itemAtlas.sprite[ItemWindowControoler.setting.itemAtlas.sprite.Length - 1];
			icon.rectTransform.sizeDelta = new Vector2 (80, 80);
		}else if(usesubItemFlg){
			icon.sprite = ItemWindowControoler.setting.normalItemAtlas.sprite[ItemData.NormalItemDatas[itemID,0]];
			icon.rectTransform.sizeDelta = new Vector2 (80, 80);
		}else{
			icon.sprite = ItemWindowControoler.setting.itemAtlas.sprite[ItemData.ItemDatas[itemID,10]];
			icon.rectTransform.sizeDelta = new Vector2 (ItemWindowControoler.setting.itemAtlas.sprite[ItemData.ItemDatas[itemID,10]].bounds.size.x * 100, ItemWindowControoler.setting.itemAtlas.sprite[ItemData.ItemDatas[itemID,10]].bounds.size.y * 100);
		}
		// Rearty indexes both colour arrays, so each array needs an entry for every rarity value
		// in use.
		iconFrame[0].color = ItemWindowControoler.setting.rarertyColor[ItemWindowControoler.tmpHaveItemDataList[itemIndex].Rearty];
		iconFrame[1].color = ItemWindowControoler.setting.rarertyBGColor[ItemWindowControoler.tmpHaveItemDataList[itemIndex].Rearty];
		icon.color = ItemWindowControoler.setting.ButtonColor[0];


		float tmpScale = 1;
		// The scale grows by 0.2 per rarity step, from 1 at rarity 0 to 2 at rarity 5. For
		// example, rarity 3 gives 1.6, and a value outside 0 to 5 keeps 1.
		switch (ItemWindowControoler.tmpHaveItemDataList [itemIndex].Rearty) {
			case 0:
				tmpScale = 1f;
				break;
			case 1:
				tmpScale = 1.2f;
				break;
			case 2:
				tmpScale = 1.4f;
				break;
			case 3:
				tmpScale = 1.6f;
				break;
			case 4:
				tmpScale = 1.8f;
				break;
			case 5:
				tmpScale = 2f;
				break;
		}

		iconFrame [1].rectTransform.localScale = new Vector3 (tmpScale, tmpScale, tmpScale);


		itemType = _itemType;
		// The equip mark appears only for itemType 0 in window types 0, 2, 4 and 10. It shows when
		// the entry's itemIndex matches one of the three saved UnitItem0_0 to UnitItem0_2 slots.
		if (itemType == 0) {
			if (type == 0 || type == 2 || type == 4 || type == 10) {
				if (PlayerPrefs.GetInt ("UnitItem0_0") == ItemWindowControoler.tmpHaveItemDataList [itemIndex].itemIndex || 
				   PlayerPrefs.GetInt ("UnitItem0_1") == ItemWindowControoler.tmpHaveItemDataList [itemIndex].itemIndex || 
				   PlayerPrefs.GetInt ("UnitItem0_2") == ItemWindowControoler.tmpHaveItemDataList [itemIndex].itemIndex) {
					quipeMark.SetActive (true);
				} else {
					quipeMark.SetActive (false);
				}
			} else {
				quipeMark.SetActive (false);
			}
		} else {
			quipeMark.SetActive (false);
		}

		// In type 4, a sub item's button is disabled and greyed. Type 2 always shows the label:
		// protected entries (ProtectionItem key equal to 1) get the protection text, and all
		// others get the sell price followed by "G". When itemRemoveFlg is set, only protected
		// entries show the label. In any other case the label is left as it was.
		if (type == 4 && usesubItemFlg) {
			GetComponent<Button>().enabled = false;
			GetComponent<Image>().color = ItemWindowControoler.setting.ButtonColor[1];
			icon.color = ItemWindowControoler.setting.iconDisEnableColor;
		} else if (type == 2) {
			if (PlayerPrefs.GetInt ("ProtectionItem" + ItemWindowControoler.tmpHaveItemDataList [itemIndex].itemIndex) == 1) {
				sellLabel.gameObject.SetActive (true);
				sellLabel.color = ItemWindowControoler.setting.upColor;
				if (GlobalParam.langage == 0) {
					sellLabel.text = "保护中";
				} else {
					sellLabel.text = "No sale";
				}
			} else {
				sellLabel.gameObject.SetActive (true);
				sellLabel.color = ItemWindowControoler.setting.normalColor;
				sellLabel.text = GetState.GetSellPrice (ItemWindowControoler.tmpHaveItemDataList, itemIndex, true) + "G";
			}
		}else if(GlobalParam.itemRemoveFlg == true){
			if (PlayerPrefs.GetInt ("ProtectionItem" + ItemWindowControoler.tmpHaveItemDataList [itemIndex].itemIndex) == 1) {
				sellLabel.gameObject.SetActive (true);
				sellLabel.color = ItemWindowControoler.setting.upColor;
				if (GlobalParam.langage == 0) {
					sellLabel.text = "保护中";
				} else {
					sellLabel.text = "No sale";
				}
			} else {
				sellLabel.gameObject.SetActive (false);
			}
		}
	}

	public void Butto(){
		ItemWindowControoler.setting.soundController.SoundPlay (0);
		if (itemType == 0) {
			// Column 17 of ItemDatas decides between plate 0 (value 0) and plate 1 (any other
			// value). Items whose itemType is not 0 always use plate 2.
			if (ItemData.ItemDatas [ItemWindowControoler.tmpHaveItemDataList [itemIndex].ID, 17] == 0) {
				ItemWindowControoler.itemPlate[0].InstancePlate (itemIndex, false, type,-1,0,itemType);
			} else{
				ItemWindowControoler.itemPlate[1].InstancePlate (itemIndex, false, type,-1,0,itemType);
			}
		} else {
			ItemWindowControoler.itemPlate[2].InstancePlate (itemIndex, false, type,-1,0,itemType);
		}

		if(type == 1 && (GlobalParam.battleWinFlg == true || GlobalParam.eventID == 1)){
			// Sub items with ATK 10000 or 44 clear jokenFlg. They are then not counted in
			// getCheckItemsCount and skip the capacity test.
			bool jokenFlg = true;
			if (ItemWindowControoler.tmpHaveItemDataList [itemIndex].ID == -1) {
				if (ItemWindowControoler.tmpHaveItemDataList [itemIndex].ATK == 10000 ||
					ItemWindowControoler.tmpHaveItemDataList [itemIndex].ATK == 44) {
					jokenFlg = false;
				}
			}
			if (GlobalParam.getCheckItems [itemIndex] == 0) {
				// Capacity example: with itemHaveNum 18, a count of 1 and a max of 20, 19 < 20
				// passes and the count becomes 2. The next counted item fails the test because 20
				// < 20 is false, so the alert is shown instead.
				if (GlobalParam.itemHaveNum + GlobalParam.getCheckItemsCount < GlobalParam.maxHaveItemNum || !jokenFlg) {
					GlobalParam.getCheckItems [itemIndex] = 1;
					checkIcon.SetActive (true);
					if (jokenFlg) {
						GlobalParam.getCheckItemsCount++;
					}
				} else {
					ItemWindowControoler.setting.battleView.ShowArrart (0);
				}
			} else {
				GlobalParam.getCheckItems [itemIndex] = 0;
				checkIcon.SetActive (false);
				if (jokenFlg) {
					GlobalParam.getCheckItemsCount--;
				}
			}
		} else if(type == 2 && (quipeMark.activeSelf == false) || GlobalParam.itemRemoveFlg == true){
			// Protected entries can't be checked in this branch. For every other entry, a tap
			// flips the flag between 0 and 1 and shows or hides the check icon to match.
			if(PlayerPrefs.GetInt("ProtectionItem" + GetState.haveItemDataList [itemIndex].itemIndex) != 1){
				if (GlobalParam.getCheckItems [itemIndex] == 0) {
					GlobalParam.getCheckItems [itemIndex] = 1;
					checkIcon.SetActive (true);
				} else {
					GlobalParam.getCheckItems [itemIndex] = 0;
					checkIcon.SetActive (false);
				}
			}
		}

		// This keeps a single highlight per window: the previous pickIcon is reset before this
		// icon takes its place. Tapping the icon that is already picked changes nothing here.
		if(ItemWindowControoler.pickIcon != this){
			pickImage.color = pickColor[1];
			if(ItemWindowControoler.pickIcon != null){
				ItemWindowControoler.pickIcon.HidePickIcon();
			}
			ItemWindowControoler.pickIcon = this;
		}
	}

	public void HidePickIcon(){
		pickImage.color = pickColor[0];
	}
}
