/*
 * Opens and closes the item window and the item box prompt, switching ads, sounds and the
 * surrounding UI for the battle scene or the home scene. GlobalParam.windowOpenFlg[0] marks a
 * window as open and blocks a second open. Closing is skipped while windowOpenFlg[1] is set.
 * Closing recomputes the player's unit parameters and can lead straight into the item box window.
 */
using UnityEngine;
using DG.Tweening;

public class UIControoler : MonoBehaviour {
	public SettingManerger setting;
	public itemWindowControoler ItemWindowControoler;

	public void OpenItemWindow(int type){
		if(GlobalParam.windowOpenFlg[0] == false){
				setting.aDController.HideAd();
				setting.soundController.SoundPlay(1);
				GlobalParam.windowOpenFlg[0] = true;
				ItemWindowControoler.InstancePlate(type);
				ItemWindowControoler.gameObject.SetActive(true);
				if(Application.loadedLevelName == "Battle" ){
					setting.BAttleUIObj.SetActive(false);
					setting.buttonContooler.buttonObj.SetActive(false);
					setting.DoRageButton.SetActive(false);
				}else{
					setting.homeControoler.menuButton.SetActive(false);
				}
				setting.talkControoler.textWindow.SetActive(false);
		}
	} 

	public void CloseItemWindow(){
		if(GlobalParam.windowOpenFlg[1] == false){
			setting.aDController.ShowAd();
			setting.soundController.SoundPlay(2);
			GlobalParam.windowOpenFlg[0] = false;
			ItemWindowControoler.gameObject.SetActive(false);
			ItemWindowControoler.itemPlate[0].gameObject.SetActive(false);
			ItemWindowControoler.itemPlate[1].gameObject.SetActive(false);
			ItemWindowControoler.itemPlate[2].gameObject.SetActive(false);
			GlobalParam.itemRemoveFlg = false;
			
			GetState.GetUnitParam(false ,-1, -1, PlayerPrefs.GetInt("PlayerLevel") ,true ,-1 , 0 ,false ,null);

			if(Application.loadedLevelName == "Battle" ){
				setting.BAttleUIObj.SetActive(true);
					setting.buttonContooler.buttonObj.SetActive(true);
					setting.itemButton.SetActive(true);
					setting.battleActionControoler.waitingFlag = true;
					// The rage button comes back only when rage is full and the step is BATTLE.
					if(GlobalParam.nowRage[0] >= GlobalParam.maxRage[0] && GlobalParam.nowStep == GlobalParam.STEP.BATTLE)
					{
						setting.DoRageButton.SetActive(true);
					}
						// During EVENT or BATTLEEND the choice buttons are rebuilt, and with
						// eventID 1 and torejyarOpenFealdFlg set the second choice stays hidden.
						if(GlobalParam.nowStep == GlobalParam.STEP.EVENT || GlobalParam.nowStep == GlobalParam.STEP.BATTLEEND){
					setting.buttonContooler.ShowButton(ItemWindowControoler.setting.buttonContooler.buttonType,EnemyDataBuilder.npcID);
						if( GlobalParam.torejyarOpenFealdFlg == true && GlobalParam.eventID == 1){
							setting.buttonContooler.choiceButton[1].gameObject.SetActive(false);
					}
				}
			}else{
					setting.homeControoler.menuButton.SetActive(true);
			}
				// For item box windows of type 10 or 11, itemBoxType 2 or 3 reopens the box window
				// at once and sets the open flag again, because OpenItemBoxWindow does not set it.
				if(setting.ItemWindowControoler.type == 10 || setting.ItemWindowControoler.type == 11){
					switch(setting.ItemWindowControoler.itemBoxType){
						case 2:
							GlobalParam.windowOpenFlg[0] = true;
							OpenItemBoxWindow(10,0);
							break;
						case 3:
							GlobalParam.windowOpenFlg[0] = true;
							OpenItemBoxWindow(11,1);
							break;
					}
				}

		}
	}

	public void ItemBoxOpenWindow(){
		if(GlobalParam.windowOpenFlg[0] == false){
			setting.soundController.SoundPlay(0);
			setting.yesNoButtonControoler.gameObject.SetActive(true);
			setting.yesNoButtonControoler.ShowYesNoWindow(5 , -1 ,-1);
			setting.homeControoler.menuButton.SetActive(false);
			GlobalParam.windowOpenFlg[0] = true;
		}
	}
	
	/// <summary>
	/// Callers must set windowOpenFlg[0] themselves. This method only stores buttonType as
	/// itemBoxType, builds the plates and hides the text window and menu button.
	/// </summary>
	public void OpenItemBoxWindow(int type , int buttonType){
		ItemWindowControoler.itemBoxType = buttonType;
		ItemWindowControoler.InstancePlate(type);
		ItemWindowControoler.gameObject.SetActive(true);
		setting.talkControoler.textWindow.SetActive(false);
		setting.homeControoler.menuButton.SetActive(false);
	}
}
