/*
 * Sets up the home screen and handles its menu windows. Start picks one of three paths from saved
 * PlayerPrefs: a first run sets up game data and loads the "Opning" scene; a save with 15 or more
 * clears and no ending seen also loads "Opning"; any other save stays on the home screen. On that
 * last path it applies any pending battle-loss penalty, applies the shadow setting, reloads state
 * through GetState, builds the player object and schedules either the first tutorial or the
 * login-bonus check. Every Open/Close pair shares GlobalParam.windowOpenFlg as a layered lock.
 * Most opens test slot 0, and a close is refused while the next slot up is set.
 */
using UnityEngine;
using DG.Tweening;

public class HomeControoler : MonoBehaviour {

	public GameObject parkDetealWindow;
	public ShowStatsu showStatsu;
	public BattleView battleView;
	public SettingManerger setting;
	public GameObject ParkWindowObj;
	public ParkWindow parkWindow;
	public GameObject PlayerObj;
	/// <summary>
	/// Filled in Start from the DOTweenAnimation components on meinCamera, in component order.
	/// CrieitTweeAnimation uses element 0 for position and element 1 for rotation, so the camera
	/// needs at least two such components in that order.
	/// </summary>
	DOTweenAnimation[] cameraAnimation;
	public GameObject menuButton;
	public GameObject[] bage;
	public UnityEngine.UI.Text[] bageText;
	public GameObject meinCamera;
	/// <summary>
	/// Recorded once in Start after the player object is built. Update uses its y as the highest
	/// height the player may reach.
	/// </summary>
	Vector3 defaltPlayerObjPos;
	public SettingWindow settingWindow;
	public GameObject rankingButton;
	public ScialWindow scialWindow;
	public GameObject loginBunasWindow;
	public GameObject showAdMuviewButton;
	public ParkGatyaWindow parkGatyaWindow;
	public YesNoButtonControoler yesNoButtonControoler;
	public GameObject[] cameraPos;
	public StatsuBuildWindow statsuBuildWindow;
	public GameObject MapObj;
	public RankerBoard rankerBoard;
	public GameObject rankerBoarObj;
	public DeveropConrooler deveropConrooler;
	public HelpControoler helpControoler;
	
	void Start () {

		settingWindow.LoadSetting ();
		// With no "GameDataInstance" key, the data is initialized and the opening scene loads, and
		// the rest of Start is skipped. The next branch sends a save with "CleaerCount" of 15 or
		// more and "EndingFlg" 0 to the same scene, with GlobalParam.endingFlg set.
		if (!PlayerPrefs.HasKey ("GameDataInstance")) {
						GetState.GameDataInstance ();
						Application.LoadLevel ("Opning");
				} else if (PlayerPrefs.GetInt ("CleaerCount") >= 15 && PlayerPrefs.GetInt ("EndingFlg") == 0) {
						GlobalParam.endingFlg = true;
						Application.LoadLevel ("Opning");
				} else {
						// The two scene-change effects play forward on entry.
						// YesNoButtonControoler plays the same pair backwards before it loads the
						// Battle scene.
						setting.seanChangeEff [0].gameObject.SetActive (true);
						setting.seanChangeEff [0].DOPlayForward ();
						setting.seanChangeEff [1].gameObject.SetActive (true);
						setting.seanChangeEff [1].DOPlayForward ();
						// The battle-loss penalty makes maxHaveItemNum / 2 random draws; for
						// example, a maximum of 20 gives 10 draws. A draw that lands on an empty
						// slot or on one already cleared in this loop removes nothing, so fewer
						// than dellCount items may be lost.
						if (PlayerPrefs.GetInt ("BattleLoseFlg") == 1) {
								int dellCount = GlobalParam.maxHaveItemNum / 2;
								for (int i = 0; i < dellCount; i++) {

										// The upper bound grows with the bag device "DevelopPower33".
										// It is exclusive, so indices run from 0 to the current bag
										// size minus 1.
										int rand = Random.Range (0, GlobalParam.defaltHaveItemNum + PlayerPrefs.GetInt ("DevelopPower33") * ItemData.DeveropItemDatas [33, 8]);

										// A slot is deleted only if it holds an item and its index
										// is not one of the three equipped indices in
										// "UnitItem0_0" to "UnitItem0_2". Its "ProtectionItem" key
										// goes with it.
										if (PlayerPrefs.HasKey ("ItemData" + rand) && PlayerPrefs.GetInt ("UnitItem0_0") != rand && PlayerPrefs.GetInt ("UnitItem0_1") != rand && PlayerPrefs.GetInt ("UnitItem0_2") != rand) {					
												PlayerPrefs.DeleteKey ("ItemData" + rand);
												PlayerPrefs.DeleteKey ("ProtectionItem" + rand);
												Debug.Log (" -------------- Dell Index ----------------- " + rand);			
										} 	
					
								}

								// Random.Range with ints excludes the max, so the kept share is 35
								// to 84 percent. For example, 1000 gold with rate 40 keeps 400.
								int dellRate = Random.Range (35, 85);
								// Widening to long keeps the product from overflowing int before
								// the division when the gold total is large.
								PlayerPrefs.SetInt ("HaveGold", (int)((long)PlayerPrefs.GetInt ("HaveGold") * dellRate / 100));

								// Clearing the flag makes the penalty apply once per loss, not on
								// every later return home.
								PlayerPrefs.SetInt ("BattleLoseFlg", 0);
						}

						for (int i = 0; i < setting.light.Length; i++) {
								// A "ShadowType" value outside 0 to 2 leaves each light's shadow
								// mode as it is.
								switch (PlayerPrefs.GetInt ("ShadowType")) {
								case 0:
										setting.light [i].shadows = LightShadows.None;
										break;
								case 1:
										setting.light [i].shadows = LightShadows.Hard;
										break;
								case 2:
										setting.light [i].shadows = LightShadows.Soft;
										break;
								}
						}

						// The saved state is reloaded before the player object is built and before
						// GlobalParam.haveGold is shown in the gold text.
						GetState.GetTradRate ();
                           
						GetState.GetPlayerStatsu ();
						GetState.GetUnitParam (false, -1, -1, PlayerPrefs.GetInt ("PlayerLevel"), true, -1, 0, false, null);
						GetState.GetItemData (-1, true, -1);

						GetState.GetItemBoxList ();
						GetState.GetParkDataList ();
				
						// These per-run battle counters and the extra-dungeon flag are reset, so
						// the next expedition starts from zero.
						GlobalParam.battleCount = 0;
						GlobalParam.enemyNum = 0;
						GlobalParam.bloodFlg [0] = false;
						GlobalParam.bloodQuarCount [0] = 0;
						GlobalParam.ExtraDungeonFlg = false;
						setting.battleControoler.PlayerObjBuild ();
						setting.battleView.haveGoldText.text = GlobalParam.haveGold.ToString ();

						cameraAnimation = meinCamera.GetComponents<DOTweenAnimation> ();
						// The position is read after PlayerObjBuild, so the baseline is the newly
						// built object's position.
						defaltPlayerObjPos = setting.playerObj.transform.position;
						// While the first training tutorial is unfinished, slot 0 is locked and
						// the tutorial starts after 1 second. The login bonus is then not checked
						// on this visit. Invoke finds methods by name, so renaming either target
						// breaks this call silently.
						if (PlayerPrefs.GetInt ("TrainingTyutorealFlg1") == 0) {
								GlobalParam.windowOpenFlg [0] = true;
								this.Invoke ("CallTyutoreal1", 1);
						} else {
								Invoke ("CheckRoginBunas", 1);
						}

		
						// Both badges show the ticket count whenever at least one ticket is held.
						if (PlayerPrefs.GetInt ("ParkGatyaTcikets") > 0) {
				
								setting.homeControoler.bage [0].SetActive (true);
								setting.homeControoler.bage [1].SetActive (true);
								setting.homeControoler.bageText [0].text = PlayerPrefs.GetInt ("ParkGatyaTcikets").ToString ();
								setting.homeControoler.bageText [1].text = PlayerPrefs.GetInt ("ParkGatyaTcikets").ToString ();
						}

						// The ranking button appears only once an extra-dungeon clear count has
						// been saved.
						if (PlayerPrefs.HasKey ("ExtraDungeonCleaerCount")) {
								rankingButton.SetActive (true);
						} else {
								rankingButton.SetActive (false);
						}

				}

	}

	/// <summary>
	/// The stored value is a DateTime.Now.Ticks number written as a string. Ticks divided by
	/// TicksPerSecond and then by 60 gives whole minutes, and 1440 minutes is 24 hours; for
	/// example, 25 hours gives 1500 minutes and grants the bonus. Inside that window, the review
	/// prompt is offered once, after at least 2 clears. Convert.ToInt64 throws if the saved string
	/// is not a number.
	/// </summary>
	void CheckRoginBunas(){
		if (PlayerPrefs.HasKey ("GetLoginBunasTime")) {
			string timeString = PlayerPrefs.GetString("GetLoginBunasTime");
			long oldTime = System.Convert.ToInt64(timeString);
			long timeElapsedTicks = System.DateTime.Now.Ticks - oldTime;
			long timeElapsedMinutes = timeElapsedTicks / System.TimeSpan.TicksPerSecond/60;
			
			if(timeElapsedMinutes>=24*60){
				GetLoginBunas();
			}else{

				if(PlayerPrefs.GetInt ("ReviewWindowFlg")==0&&PlayerPrefs.GetInt ("CleaerCount")>=2){
					
					scialWindow.gameObject.SetActive(true);
					scialWindow.ShowReviewWindow();
					PlayerPrefs.SetInt ("ReviewWindowFlg",1);
				}
			
			}
		}else{
			GetLoginBunas();
		}
	}

	/// <summary>
	/// Grants one ticket and 25 special points and stamps the current time for the next 24-hour
	/// check. Slot 0 stays locked until CloseLogionButton clears it.
	/// </summary>
	void GetLoginBunas(){
		GlobalParam.windowOpenFlg[0]=true;
		loginBunasWindow.SetActive(true);
		PlayerPrefs.SetInt ("ParkGatyaTcikets",PlayerPrefs.GetInt ("ParkGatyaTcikets")+1);
		PlayerPrefs.SetInt ("SpecialPoints",PlayerPrefs.GetInt ("SpecialPoints")+25);
		long tarTime = System.DateTime.Now.Ticks;
		PlayerPrefs.SetString("GetLoginBunasTime",tarTime.ToString());

		bage [0].SetActive (true);
		bageText [0].text = PlayerPrefs.GetInt ("ParkGatyaTcikets").ToString ();
		
		bage [1].SetActive (true);
		bageText [1].text = PlayerPrefs.GetInt ("ParkGatyaTcikets").ToString ();
	}

	/// <summary>
	/// The loginAdButton flag is set before the ad controller is asked to show its button. The
	/// button hides itself, so it can be used only once per window.
	/// </summary>
	public void ShowAdButton_Login(){
		GlobalParam.loginAdButton=true;
		showAdMuviewButton.SetActive(false);
		setting.aDController.ShowAdMoviewButton();
	}

	public void CloseLogionButton(){
		GlobalParam.windowOpenFlg[0]=false;
		loginBunasWindow.SetActive(false);
	}

	void CallTyutoreal1(){

		setting.tyutorealControoler.CallShowText (1);

	
	}

	/// <summary>
	/// The player may move down freely. Any rise of more than 0.005 above the baseline is snapped
	/// back to the baseline height, while x and z are kept.
	/// </summary>
	void Update(){

		if (setting.playerObj != null) {

						if (setting.playerObj.transform.position.y > defaltPlayerObjPos.y + 0.005f) 
				
								setting.playerObj.transform.position = new Vector3 (setting.playerObj.transform.position.x, defaltPlayerObjPos.y, setting.playerObj.transform.position.z);
				
						}
		}

	/// <summary>
	/// moveID indexes cameraPos. Index 0 is the view every close returns to. The end values are
	/// written before CreateTween so the rebuilt tweens aim at the new target rather than the
	/// previous one.
	/// </summary>
	void CrieitTweeAnimation(int moveID){
		cameraAnimation [0].endValueV3 = cameraPos [moveID].transform.position;
		
		cameraAnimation [0].CreateTween ();
		cameraAnimation [0].DOPlay ();

		cameraAnimation [1].endValueV3 = cameraPos [moveID].transform.rotation.eulerAngles;
		cameraAnimation [1].CreateTween ();
		cameraAnimation [1].DOPlay ();
	}

	/// <summary>
	/// The equipped item objects in nowQuipeItem are shown only while this view is open and are
	/// hidden again by CloseStatsuWindow.
	/// </summary>
	public void OpenStatsuWindow(){

		if(!GlobalParam.windowOpenFlg[0]){
			setting.soundController.SoundPlay(0);
			showStatsu.ShowStatsuWidow(0);
			GlobalParam.windowOpenFlg[0]=true;
			CrieitTweeAnimation(1);
			menuButton.SetActive(false);

			if(setting.battleControoler.nowQuipeItem[0]!=null)
				setting.battleControoler.nowQuipeItem[0].SetActive(true);
			if(setting.battleControoler.nowQuipeItem[1]!=null)
				setting.battleControoler.nowQuipeItem[1].SetActive(true);

		}

	}

	public void CloseStatsuWindow(){
		if(!GlobalParam.windowOpenFlg[1]){
			setting.soundController.SoundPlay(2);
			showStatsu.gameObject.SetActive(false);
			GlobalParam.windowOpenFlg[0]=false;
			CrieitTweeAnimation(0);
			menuButton.SetActive(true);
			if(setting.battleControoler.nowQuipeItem[0]!=null)
				setting.battleControoler.nowQuipeItem[0].SetActive(false);
			if(setting.battleControoler.nowQuipeItem[1]!=null)
				setting.battleControoler.nowQuipeItem[1].SetActive(false);
		}

	}

	/// <summary>
	/// This window is nested at slot 1 above the status view. The status view is hidden while it is
	/// open and shown again when it closes.
	/// </summary>
	public void OpenParkWindow(int pos){
		if(!GlobalParam.windowOpenFlg[1]){
			setting.soundController.SoundPlay(0);
			ParkWindowObj.SetActive(true);
			showStatsu.gameObject.SetActive(false);	
			parkWindow.OpenWindow(pos,0);
			GlobalParam.windowOpenFlg[1]=true;
		}
	}
	public void CloseParkWindow(){
		if(!GlobalParam.windowOpenFlg[2]){
			setting.soundController.SoundPlay(2);
			showStatsu.gameObject.SetActive(true);	
			ParkWindowObj.SetActive(false);
			GlobalParam.windowOpenFlg[1]=false;
		}
	}

	/// <summary>
	/// The index from GetState.GetParkIndex is passed straight to StartGetPark. Closing clears slot
	/// 0 and then shows the type 3 dialog, which asks whether to train again.
	/// </summary>
	public void OpenGatyaWindow(){
		if(!GlobalParam.windowOpenFlg[0]){
			
			parkGatyaWindow.gameObject.SetActive(true);	
			parkGatyaWindow.StartGetPark(GetState.GetParkIndex());
			GlobalParam.windowOpenFlg[0]=true;
		}
	}
	public void CloseGatyaWindow(){
		if(!GlobalParam.windowOpenFlg[1]){

			setting.soundController.SoundPlay(2);	
			parkGatyaWindow.gameObject.SetActive(false);
			parkGatyaWindow.window.SetActive(false);
			GlobalParam.windowOpenFlg[0]=false;
			
			setting.yesNoButtonControoler.ShowYesNoWindow(3,-1,-1);
		}
	}

	/// <summary>
	/// The three arguments are passed unchanged to YesNoButtonControoler.ShowYesNoWindow, which
	/// stores them for its button handlers.
	/// </summary>
	public void OpenYesNoWindow(int num,int parm1,int pram2){
		if(!GlobalParam.windowOpenFlg[0]){
			
			setting.soundController.SoundPlay(0);	
			yesNoButtonControoler.gameObject.SetActive(true);
			yesNoButtonControoler.ShowYesNoWindow(num,parm1,pram2);
			GlobalParam.windowOpenFlg[0]=true;
		}
	}
	public void CloseYesNoWindow(){
		if(!GlobalParam.windowOpenFlg[1]){
			setting.soundController.SoundPlay(2);	
			yesNoButtonControoler.gameObject.SetActive(false);
			menuButton.SetActive(true);
			GlobalParam.windowOpenFlg[0]=false;
		}
	}

	/// <summary>
	/// The camera moves to position 2 and the shared button controller shows set 3 with argument 0.
	/// Closing returns the camera to position 0.
	/// </summary>
	public void OpenShopWindow(){
		if(!GlobalParam.windowOpenFlg[0]){
			setting.soundController.SoundPlay(0);
			CrieitTweeAnimation(2);
			setting.buttonContooler.ShowButton(3,0);
			menuButton.SetActive(false);
			
		}
	}
	public void CloseShopWindow(){
		if(!GlobalParam.windowOpenFlg[1]){
			
			setting.soundController.SoundPlay(2);
			GlobalParam.windowOpenFlg[0]=false;
			CrieitTweeAnimation(0);
			setting.buttonContooler.CloseUiButton();
			menuButton.SetActive(true);
		}
	}

	public void OpenStatsuBuildWindow(){
		if(!GlobalParam.windowOpenFlg[0]){
			setting.soundController.SoundPlay(0);
			CrieitTweeAnimation(3);
			setting.buttonContooler.ShowButton(9,1);
			menuButton.SetActive(false);
			
		}
	}
	/// <summary>
	/// Closing shows button set 9 again and leaves the camera at position 3, so the user stays in
	/// the build view. ResetData runs after the window is hidden.
	/// </summary>
	public void CloseStatsuBuildWindow(){
		if(!GlobalParam.windowOpenFlg[1]){
			setting.soundController.SoundPlay(2);
			GlobalParam.windowOpenFlg[0]=false;

			statsuBuildWindow.gameObject.SetActive(false);

			statsuBuildWindow.ResetData();

			setting.buttonContooler.ShowButton(9,1);
		}
	}


	public void OpenItemGreadUoWindow(){
		if(!GlobalParam.windowOpenFlg[0]){
			setting.soundController.SoundPlay(0);
			CrieitTweeAnimation(4);
			OpenItemUpGreadWindowDo();
			menuButton.SetActive(false);
			
		}
	}

	/// <summary>
	/// Shared by the upgrade, item-close and develop-close paths to return to the upgrade button
	/// set 8 with argument 9.
	/// </summary>
	void OpenItemUpGreadWindowDo(){
		setting.battleView.charaTextObj.SetActive(false);
		setting.buttonContooler.ShowButton(8,9);
	}

	/// <summary>
	/// The three item plates and the item window are hidden, and the upgrade button set is shown
	/// again instead of going back home.
	/// </summary>
	public void CloseItemGreadUoWindow(){
		if(!GlobalParam.windowOpenFlg[1]){
			setting.soundController.SoundPlay(2);
			setting.ItemWindowControoler.itemPlate[0].gameObject.SetActive(false);
			setting.ItemWindowControoler.itemPlate[1].gameObject.SetActive(false);
			setting.ItemWindowControoler.itemPlate[2].gameObject.SetActive(false);
			setting.ItemWindowControoler.gameObject.SetActive(false);
			
			OpenItemUpGreadWindowDo();
		}
	}

	public void OpenMapWindow(){
		if(!GlobalParam.windowOpenFlg[0]){
			setting.soundController.SoundPlay(0);
			CrieitTweeAnimation(5);
			setting.battleView.ShowCharacterText(5);
			this.Invoke("OpenMapWindowDo",1);
			menuButton.SetActive(false);
			
		}
	}

	void OpenMapWindowDo(){
		setting.battleView.charaTextObj.SetActive(false);
		MapObj.SetActive(true);
		MapObj.GetComponent<MapControoler>().OpenMap();
		MapObj.GetComponent<DG.Tweening.DOTweenAnimation>().DORestart();
	}

	/// <summary>
	/// Closing needs both slots 1 and 2 clear. The map hides at once, but slot 0 is freed and the
	/// camera returns only after the 1-second delay in CloseMapWindowdo.
	/// </summary>
	public void CloseMapWindow(){
		if(!GlobalParam.windowOpenFlg[1]&&!GlobalParam.windowOpenFlg[2]){
			setting.soundController.SoundPlay(2);
			setting.battleView.ShowCharacterText(6);
			this.Invoke("CloseMapWindowdo",1);
			MapObj.SetActive(false);


		}
	}

	void CloseMapWindowdo(){
		GlobalParam.windowOpenFlg[0]=false;
		CrieitTweeAnimation(0);
		menuButton.SetActive(true);
		setting.battleView.charaTextObj.SetActive(false);
	}
	public void OpenRankBattleWindow(){
		if(!GlobalParam.windowOpenFlg[0]){
			setting.soundController.SoundPlay(0);
			CrieitTweeAnimation(6);
			setting.buttonContooler.ShowButton(4,7);
			menuButton.SetActive(false);
			
		}
	}
	/// <summary>
	/// Unlike the other closes, this one does not check any windowOpenFlg slot before returning
	/// home.
	/// </summary>
	public void CloseRankBattleWindowdo(){
		setting.soundController.SoundPlay(2);
		GlobalParam.windowOpenFlg[0]=false;
		CrieitTweeAnimation(0);
		menuButton.SetActive(true);
		setting.battleView.charaTextObj.SetActive(false);
	}
	/// <summary>
	/// Opens without checking a lock or playing a sound. Closing is refused while slot 2 is set.
	/// </summary>
	public void OpenRankerBoard(){
		rankerBoarObj.SetActive(true);
		rankerBoard.ShowPlate();
	}

	public void CloseRankerBoard(){
		if(!GlobalParam.windowOpenFlg[2]){
			setting.soundController.SoundPlay(2);
			rankerBoarObj.SetActive(false);
		}
	}
	
	/// <summary>
	/// Opening sets slot 0. Closing hides the develop window and shows the upgrade button set
	/// again.
	/// </summary>
	public void OpenDevelopWindow(){
		if(!GlobalParam.windowOpenFlg[0]){
			setting.soundController.SoundPlay(0);
			menuButton.SetActive(false);
			deveropConrooler.gameObject.SetActive(true);
			deveropConrooler.ShowDevelopWindow(-1);
			GlobalParam.windowOpenFlg[0]=true;
		}
	}

	public void CloseDevelopWindow(){
			if(!GlobalParam.windowOpenFlg[1]){
					setting.soundController.SoundPlay(2);
					deveropConrooler.gameObject.SetActive(false);
					OpenItemUpGreadWindowDo();
			}
	}


	/// <summary>
	/// Opening and closing follow the same pattern as the setting window: open needs slot 0 clear
	/// and sets it, and close needs slot 1 clear and frees slot 0.
	/// </summary>
	public void OpenHelpWindow(){
		if(!GlobalParam.windowOpenFlg[0]){
			setting.soundController.SoundPlay(0);
			menuButton.SetActive(false);
			helpControoler.gameObject.SetActive(true);
			helpControoler.ShowHelpList();
			GlobalParam.windowOpenFlg[0]=true;
		}
	}
	
	public void CloseHelpWindow(){
		if(!GlobalParam.windowOpenFlg[1]){
			setting.soundController.SoundPlay(2);
			helpControoler.gameObject.SetActive(false);
			GlobalParam.windowOpenFlg[0]=false;
			menuButton.SetActive(true);
		}
	}
	
	public void OpenSettingWindow(){
		if(!GlobalParam.windowOpenFlg[0]){
			setting.soundController.SoundPlay(0);
			menuButton.SetActive(false);
			settingWindow.gameObject.SetActive(true);
			GlobalParam.windowOpenFlg[0]=true;
		}
	}
	
	public void CloseSettingWindow(){
		if(!GlobalParam.windowOpenFlg[1]){
			setting.soundController.SoundPlay(2);
			settingWindow.gameObject.SetActive(false);
			GlobalParam.windowOpenFlg[0]=false;
			menuButton.SetActive(true);
		}
	}
}
