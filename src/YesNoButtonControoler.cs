/*
 * Runs one confirmation dialog whose meaning is chosen by a type code. ShowYesNoWindow stores the
 * type and two parameters, resets which parts are visible and, only when GlobalParam.langage is 0,
 * fills the text for that type. Button1 (yes) and Button2 (no) switch on the stored type, so a
 * show call must come first. Both buttons ignore input while windowOpenFlg slot 1 is set. Types 2
 * and 8 play the scene-change effects backwards and load the Battle scene after 1 second.
 */
using UnityEngine;
using DG.Tweening;
public class YesNoButtonControoler : MonoBehaviour {

	public UnityEngine.UI.Text text;
	public GameObject[] textObj;
	public UnityEngine.UI.Text[] characterText;
	public UnityEngine.UI.Text[] buttonLabel;
	public SettingManerger setting;
	public HomeControoler homeControoler;
	public GameObject closeButton;
	public GameObject backWindw;

	/// <summary>
	/// These hold the arguments of the last show call, which the two button handlers read later.
	/// </summary>
	int type;
	int param1;
	int param2;
	

	/// <summary>
	/// Used only by type 7 to start the game.
	/// </summary>
	public OpningControoler opningControoler;

	public void ShowYesNoWindow(int _type,int _param1,int _param2){

		param1 = _param1;
		param2 = _param2;
	
		type = _type;

		// Each show resets visibility and the YES/NO labels, so a type that changes them, such as
		// 5, does not carry over into the next dialog. textObj[0] is used without a null check, so
		// it must be assigned.
		textObj[0].gameObject.SetActive(true);
		if(textObj[1]!=null)
			textObj[1].SetActive(false);
		if(closeButton!=null)
			closeButton.SetActive(false);
		if(backWindw!=null)
			backWindw.SetActive(false);
		
		buttonLabel[0].text = "YES";
		buttonLabel[1].text = "NO";

		// For any other langage value the text is left as it was from the last dialog.
		if(GlobalParam.langage==0){

		switch(type){
		case 0:
			
		
			break;
		case 1:

			// With no tickets, the prompt shows the growth-point cost and the current balance.
			// Otherwise it offers to spend a ticket.
			if(PlayerPrefs.GetInt("ParkGatyaTcikets")<=0){
				text.text = "要使用成长点数<color=#ffdd88>"+GetState.GetGatyaPoint()+"</color>\n抽取被动技能扭蛋吗？";
				text.text+="\n\n<color=#ffdd88>成长点数:"+PlayerPrefs.GetInt("GrowPoints")+"</color>";
			}else{
				text.text = "要使用被动技能扭蛋券\n抽取被动技能扭蛋吗？";
				text.text+="\n\n<color=#ffdd88>被动技能扭蛋券:"+PlayerPrefs.GetInt("ParkGatyaTcikets")+"</color>";
			}
			break;
		case 2:
			// param1 is a row of MissionData.AreaSeanDatas: column 7 picks the time text, column 6
			// the area name and column 2 the level. The level is shown plus one, so a stored 4
			// displays as 5.
			text.text = "<color=#ffdd88>"+MissionData.TimeText[MissionData.AreaSeanDatas[param1,7]]+"的\n"+MissionData.AreaNameJp[MissionData.AreaSeanDatas[param1,6]]+"</color>\n要前去探索吗？";
			text.text+="\n\n推荐等级:"+(MissionData.AreaSeanDatas[param1,2]+1);
			backWindw.SetActive(true);
			break;
		// Types 3 and 9 use the character dialog and activate this object themselves, because
		// HomeControoler.CloseGatyaWindow calls this method directly without opening the dialog
		// first.
		case 3:
			textObj[0].gameObject.SetActive(false);
			textObj[1].gameObject.SetActive(true);
			this.gameObject.SetActive(true);
			characterText[0].text = "骑士阿尔伯特";
			characterText[1].text = "如果有特別训练券的话\n就可以进行能够学习被动技能的训练。\n怎么样，要训练吗？\n\n<color=#ffdd88>特別训练券:"+PlayerPrefs.GetInt("ParkGatyaTcikets")+"张</color>";
			break;
		// The item window and its plates are hidden while asking. Button2 shows the window again
		// on "no".
		case 4:
			text.text = "要丢弃所有打钩的道具吗？";
			setting.ItemWindowControoler.gameObject.SetActive(false);
			setting.ItemWindowControoler.itemPlate[0].gameObject.SetActive(false);
			setting.ItemWindowControoler.itemPlate[1].gameObject.SetActive(false);
			setting.ItemWindowControoler.itemPlate[2].gameObject.SetActive(false);
			
			break;
		case 5:
			// This is the only type that shows the close button and renames both buttons, to store
			// and take out.
			closeButton.SetActive(true);

			text.text = "道具箱\n可以用来保管道具"+
					"\n\n即便战败\n保管的道具也不会被夺走";
			buttonLabel[0].text = "存放道具";
			buttonLabel[1].text = "取出道具";

			break;
		case 6:
			setting.ItemWindowControoler.gameObject.SetActive(false);
			setting.ItemWindowControoler.itemPlate[0].gameObject.SetActive(false);
			setting.ItemWindowControoler.itemPlate[1].gameObject.SetActive(false);
			setting.ItemWindowControoler.itemPlate[2].gameObject.SetActive(false);
			// param1 indexes the consumed normal item and param2 indexes haveItemDataList. A "+N"
			// suffix appears only when kyoukaCount is not zero; for example, a count of 2 shows
			// "Name+2".
			if(GetState.haveItemDataList[param2].kyoukaCount==0){
			text.text = "<color=#ffdd88>"+ItemData.NormalItemNameJp[param1]+"</color>将会被消耗，用来强化\n<color=#ffdd88>"+ItemData.ItemNameJp[GetState.haveItemDataList[param2].ID]+"</color>，确定吗？";
			}else{
			text.text = "<color=#ffdd88>"+ItemData.NormalItemNameJp[param1]+"</color>将会被消耗，用来强化\n<color=#ffdd88>"+ItemData.ItemNameJp[GetState.haveItemDataList[param2].ID]+"+"+GetState.haveItemDataList[param2].kyoukaCount+"</color>，确定吗？";
			}
			break;
		case 7:
			text.text = "要开始游戏吗？";
			break;
		case 8:
			
			text.text = "<color=#ffdd88>王室墓地</color>\n要前去探索吗？";
			text.text+="\n\n推荐等级:100以上";
			backWindw.SetActive(true);
			break;
		case 9:
			textObj[0].gameObject.SetActive(false);
			textObj[1].gameObject.SetActive(true);
			this.gameObject.SetActive(true);
			
			characterText[0].text = "骑士阿尔伯特";
			characterText[1].text = "想要再进行训练吗？\n再进行训练的话，之后3天内无法再进该训练，可以吗？";
			break;
			}



		}else{



		}
	}

	public void Button1(){
		if(!GlobalParam.windowOpenFlg[1]){
		switch (type) {
		case 0:
			setting.soundController.SoundPlay(1);

			break;
		case 1:
			setting.soundController.SoundPlay(1);

				// CloseYesNoWindow runs before OpenGatyaWindow because the open is refused while
				// slot 0 is set, and the close clears it. Without tickets, too few growth points
				// show alert 3 and keep the dialog open.
				if(PlayerPrefs.GetInt("ParkGatyaTcikets")>0){
					homeControoler.CloseYesNoWindow();
					homeControoler.OpenGatyaWindow();
				}else{
					if(PlayerPrefs.GetInt("GrowPoints")<GetState.GetGatyaPoint()){
						homeControoler.setting.battleView.ShowArrart(3);
					}else{
						homeControoler.CloseYesNoWindow();
						homeControoler.OpenGatyaWindow();
					}
				}
			break;
		case 2:
			setting.soundController.SoundPlay(1);
			// A normal mission has rankerBattleRank -1 and missionID set to the area row. The
			// scene loads after 1 second so the effect can play first.
			GlobalParam.rankerBattleRank = -1;
			GlobalParam.missionID = param1;
			setting.seanChangeEff[0].gameObject.SetActive(true);
			setting.seanChangeEff[0].DOPlayBackwards();
			setting.seanChangeEff[1].gameObject.SetActive(true);
			setting.seanChangeEff[1].DOPlayBackwards();
			setting.soundController.SoundPlay(11);
			this.Invoke("GoToFloor",1);
		break;
		case 3:
			setting.soundController.SoundPlay(1);
			if(PlayerPrefs.GetInt("ParkGatyaTcikets")>0){

				// When the park count is at its maximum, or when there is no ticket, a message is
				// shown and the stat build view reopens 1 second later through EndParkGatya.
				if(GlobalParam.haveParkNum>=GlobalParam.maxHaveParkNum){
					characterText[0].text = "骑士阿尔伯特";
					characterText[1].text = "无法再学习更多被动技能了\n先变卖掉不需要的技能吧";
					this.gameObject.SetActive(false);
					this.Invoke("EndParkGatya",1);
				}else{
					textObj[1].gameObject.SetActive(false);
					this.gameObject.SetActive(false);
					setting.homeControoler.OpenGatyaWindow();
				}

			}else{
				characterText[0].text = "骑士阿尔伯特";
				characterText[1].text = "你没有特別训练券啊";
				this.gameObject.SetActive(false);
				this.Invoke("EndParkGatya",1);
			}
			break;
		case 4:
			setting.soundController.SoundPlay(1);
			setting.ItemWindowControoler.ItemRemoveButton();
			// The YES_NO enum slot is cleared here so the item window can take input again.
			GlobalParam.windowOpenFlg[(int)GameParam.RAIN_WINDOW.YES_NO]=false;
			this.gameObject.SetActive(false);

			break;
		case 5:
			setting.soundController.SoundPlay(1);
			this.gameObject.SetActive(false);
			setting.uiControoler.OpenItemBoxWindow(10,0);

			break;
		case 6:
			setting.soundController.SoundPlay(1);
			setting.ItemWindowControoler.DoItemUpGread(param2);
			this.gameObject.SetActive(false);
			break;
		case 7:
			opningControoler.StartGame();
			break;
		// The extra dungeon sets ExtraDungeonFlg instead of a missionID before it loads the same
		// Battle scene.
		case 8:

			setting.soundController.SoundPlay(1);
			GlobalParam.rankerBattleRank = -1;
			GlobalParam.ExtraDungeonFlg = true;
			setting.seanChangeEff[0].gameObject.SetActive(true);
			setting.seanChangeEff[0].DOPlayBackwards();
			setting.seanChangeEff[1].gameObject.SetActive(true);
			setting.seanChangeEff[1].DOPlayBackwards();
			setting.soundController.SoundPlay(11);
			this.Invoke("GoToFloor",1);

			break;
		case 9:
			setting.homeControoler.statsuBuildWindow.OpenResetStasuBuildWindow();
			this.gameObject.SetActive(false);
			break;

		

		}
		}
	}

	void EndParkGatya(){
		setting.homeControoler.OpenStatsuBuildWindow();
	}
	void EndReflesh(){
		this.Invoke ("EndReflesh2", 2);
	}

	public void Button2(){
		if(!GlobalParam.windowOpenFlg[1]){
		switch (type) {
		case 0:
			setting.soundController.SoundPlay(2);
			break;
		case 1:
			setting.soundController.SoundPlay(2);
					homeControoler.CloseYesNoWindow();
					setting.soundController.SoundPlay(2);

		
			break;

		case 2:
			setting.soundController.SoundPlay(2);

				setting.soundController.SoundPlay(2);
				// Declining a mission returns to the area selection window and frees slot 0.
				setting.SeanSelectWindow.SetActive(true);
				setting.soundController.SoundPlay(2);
				this.gameObject.SetActive(false);
				GlobalParam.windowOpenFlg[0]=false;
			break;
			case 3:
			setting.soundController.SoundPlay(2);

			this.gameObject.SetActive(false);
			setting.homeControoler.OpenStatsuBuildWindow();
			break;
		case 4:
			setting.soundController.SoundPlay(2);
			this.gameObject.SetActive(false);
			GlobalParam.windowOpenFlg[(int)GameParam.RAIN_WINDOW.YES_NO]=false;
			setting.ItemWindowControoler.gameObject.SetActive(true);
				break;
		case 5:
			// The take-out button opens the item box with arguments 11 and 1. The store button in
			// Button1 uses 10 and 0.
			setting.soundController.SoundPlay(1);
			this.gameObject.SetActive(false);
			setting.uiControoler.OpenItemBoxWindow(11,1);
			
			break;
		case 6:
			setting.soundController.SoundPlay(2);
			this.gameObject.SetActive(false);
			setting.ItemWindowControoler.gameObject.SetActive(true);
			setting.soundController.SoundPlay(2);
			break;
		case 7:
			this.gameObject.SetActive(false);
			GlobalParam.windowOpenFlg[0]=false;
			break;
		case 8:
			// Declining the extra dungeon frees both slot 0 and slot 2.
			GlobalParam.windowOpenFlg[0]=false;
			GlobalParam.windowOpenFlg[2]=false;
			this.gameObject.SetActive(false);
			setting.soundController.SoundPlay(2);
			break;
		case 9:
			setting.soundController.SoundPlay(2);
			this.gameObject.SetActive(false);
			setting.homeControoler.OpenStatsuBuildWindow();
			break;

		default:
			// Any type without its own case closes the dialog through HomeControoler, which also
			// frees slot 0.
			homeControoler.CloseYesNoWindow();
			setting.soundController.SoundPlay(2);
			break;
		}
		}
	}
	/// <summary>
	/// Called by name through Invoke from types 2 and 8, so the method name must stay the same.
	/// </summary>
	void GoToFloor(){
		
		Application.LoadLevel ("Battle");
	}

}
