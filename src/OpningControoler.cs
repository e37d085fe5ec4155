/*
 * Plays the opening or the ending story one line at a time, then moves to a follow-up screen.
 * ShowText picks a table by endingFlg and langage and shows row nowTextNum. DoClick fades that row
 * out and calls ShowText again 1.5 s later, until the table runs out. EndOpning then opens either
 * the thank-you window or the character build window 2 s later. In the build window the player
 * picks one of six backgrounds, whose starting stats are saved to PlayerPrefs, and types a name on
 * a touch keyboard that Update polls. StartGame and EndingButton fade the screen and load the Home
 * scene 3 s later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class OpningControoler : MonoBehaviour {
	/// <summary>
	/// Column 1 holds a group id that is compared with nowID. Every row here uses "0" and nowID is
	/// never assigned, so every row matches and the tables play to their end.
	/// </summary>
	string[,] TyutorealTextJP = new string[,]{

		{"那一天\n\n一个村庄消失了","0"},

		{"那是一个不满100人的小村庄\n\n大家齐心协力\n\n过着虽不富裕但也算安稳的生活\n","0"},

		{"但是\n\n15名土匪的到来打破了这一切\n\n那一刻","0"},

		{"那里化为了人间地狱","0"},
		{"破坏\n\n抢夺\n\n虐杀","0"},
		{"经历了这残忍的一切之后\n\n这个村庄在一夜之间变为了废墟","0"},
		{"村人们\n\n被土匪一个不留地杀光了\n","0"},
		{"土匪们都是这么认为的","0"},

		{"然而这一天\n\n你正好离开了村子\n\n于是幸免于难","0"},
		{"当你回到村子之后\n\n土匪们已经离开了","0"},
		{"被烧毁的家园","0"},
		{"被吊起来的尸体","0"},
		{"眼前的惨状\n\n让你的心支离破碎","0"},
		{"这时候，一个念头\n\n彻底支配了你的意识","0"},
		{"- 要把袭击村子的土匪全部杀光 -","0"},
		{"你转身离开了\n\n已经化为废墟的村庄","0"},
		{"一定要报仇雪恨！\n\n你在心中立下了誓言…","0"},

	};

	/// <summary>
	/// The English tables have different row counts from the Chinese ones. ShowText bounds its loop
	/// by whichever table it is using, so the counts don't have to match.
	/// </summary>
	string[,] TyutorealTextEN = new string[,]{
		{"Long, long ago,","0"},
		{"a man discovered alchemy. ","0"},
		{"Using this art to improve his station,\n\nthe man became king of a small country. ","0"},
		{"This man, known as 'the King of Alchemy,'\n\nhad ambitions to expand his country's territory,\n\nand carried out a ritual for this purpose. ","0"},
		{"-Summoning a god from another world-","0"},
		{"If the summoning had succeeded,\n\nhe would gain power beyond measure","0"},
		{"But alas, it failed. ","0"},
		{"The god he summoned\n\nkilled the King of Alchemy,\nL\naid ruin to his kingdom,\n\nAnd brought darkness to the world. ","0"},
		{"-Time passes-","0"},
		{"One brave man\n\nentered the ruined castle\n\nOf the King of Alchemy. ","0"},
		{"This man was\n\nThe King of Alchemy's son.\n\nWhen the kingdom was destroyed,\n\nHe was the sole survivor. ","0"},
		{"His father, the King of Alchemy of Alchemy,\n\npassed the art on to him,\n\nAnd he returned to get his revenge,","0"},
		{"and repel the darkness covering the world,","0"},
		{"he set out to destroy the god once and for all. ","0"},

	};

	string[,] EndingTextJP = new string[,]{
		{"袭击村庄的土匪\n\n已经全都死了","0"},
		{"你终于\n\n为村人们报了仇","0"},
		{"完成了复仇大业的你\n\n离开了王都格雷诺斯\n\n回到了已经化成废墟的村子","0"},
		{"村子里一片宁静\n\n仿佛那一幕惨剧并没有发生过","0"},
		{"你跪倒在地\n\n静静地闭上眼睛","0"},
		{"村里曾经的一幕幕\n\n浮上心头","0"},
		{"下地干农活的男人们","0"},
		{"在灶台前谈笑的女人们","0"},
		{"奔跑打闹的天真的孩子们","0"},
		{"你不由自主地哭喊着\n\n向他们伸出手去","0"},
		{"然而他们渐渐\n\n消失在了黑暗中","0"},
		{"回过神来\n\n你已泪流成河","0"},
		{"自从村子消失以来\n\n一次也没流过的泪，此刻绝提了…","0"},
		{"虽然大仇已报\n\n但你的心仍然伤痕累累","0"},
		{"不过，从发生惨剧的那一天起\n\n你心中已经死去的某种东西","0"},
		{"此刻确确实实\n\n又活了过来","0"},
		{"你为全村的人制作了墓碑\n\n接着就离开了","0"},
		{"只有那残骸中悄悄发芽的新叶\n\n无言地目送着你离去","0"},
		{"END","0"},
	};

	string[,] EndingTextEN = new string[,]{
		{"With a bloodcurdling shriek of agony,\n\nthe god from another world disappears\n\nbefore your eyes.","0"},
		{"The room becomes so quiet and still\n\nthat the battle that raged up\n\nuntil now seems like a lie.","0"},
		{"You put everything you had into the fight,\n\nand you collapse from exhaustion\n\non the spot.","0"},
		{"The cold silence of the space\n\nis broken only by your heartbeat\n\nGradually slowing down. ","0"},
		{"\"Has the shroud of darkness been cleared\n\naway from the world?\"","0"},
		{"There's no way for you\n\nto know the answer.","0"},
		{"However, \n\ngetting revenge for your father's death\n\nmakes you feel at ease. ","0"},
		{"The pain is gone. ","0"},
		{"The rage and terror as well. ","0"},
		{"This is the conclusion you longed for. ","0"},
		{"The light gradually fades from your eyes,\n\nand the stillness in the room is now \n\nComplete. ","0"},
		{"Now that the god from another world is gone,\n\nwill the light come back to this one? ","0"},
		{"You fought without knowing the answer,\n\nand now you die without knowing. ","0"},
		{"This is the story of a hero. ","0"},
		{"END","0"},
	};

	public AudioClip[] audioClip;
	public GameObject bloackEff;
	public Text TextLabel;
	public AudioSource audio;
	public GameObject feed;
	public GameObject playerStatsWindow;
	public GameObject sujyouWindow;
	public GameObject endingWindow;
	public GameObject skipButton;
	int nowID;
	bool clickActive;
	int nowTextNum;
	public Text[] stastuText;
	/// <summary>
	/// sujyou, sujyouTexts and sujyouParam are all indexed by nowType and have six entries each.
	/// </summary>
	string[] sujyou = { "老兵", "原盗贼", "道具店少女", "村长的女儿", "猎人", "流浪的骑士" };
	string[] sujyouTexts = { "出生在这个村子的他\n曾经是王都格雷诺斯的骑士。\n\n但是，对轻视人民的国王逐渐失去了忠诚心，最后回到了村里。\n\n回村之后不再舞刀弄剑，而是选择了平静的农耕生活。", 
		"原本是梅尔诺亚开拓地周边的盗贼。后来被同伙背叛，失去了财产和右眼。\n\n临死之际被村民所救，总算捡回了一条命。\n\n坦白自己的盗贼身份之后依然得到了村民的接纳，感动的他从此以后改邪归正，住在了村里。",
		"在村里唯一的道具店工作的少女。\n\n容姿秀丽性格温柔，在村里的男性中有很高的人气\n\n而且商业头脑也不错\n老板把店里的大小事务都交给了她。\n\n为了实现有朝一日能在王都格雷诺斯开店的梦想，她正在努力地存钱。", 
		"作为村长的女儿，从小受到良好的教育，以便将来能够担任下一任村长。\n\n但她并不愿接受家里的安排，而是梦想成为王都的骑士而学习剑术。\n\n现在她的剑术已经能够凌驾村里所有的男人，她正计划参加近期在王都将要举行的骑士招募考试。", 
		"村里最优秀的猎人的独生女。\n\n从小跟随父亲进出森林里，练就了一身狩猎的本领。\n\n现在的实力已经不弱于其父，曾经捕获过比自己体形大一倍的鹿，轰动了整个村子。", 
		"某一天突然来到这个村子的骑士。\n\n从不透露自己的过往，眼神中始终带着一丝忧伤。\n\n村民们接纳了这个沉默寡言的骑士，也没有过多打探他的往事，心存感激的他决定终老于此地" };
	/// <summary>
	/// The five columns are saved as PlayerParam0_0 to PlayerParam4_0. Every row adds up to 50; for
	/// example, the second row is 16+12+6+8+8.
	/// </summary>
	int[,] sujyouParam = { { 10, 10, 10, 10, 10 }, { 16, 12, 6, 8, 8 }, { 5, 8, 9, 21, 7 }, { 7, 9, 14, 7, 13 }, { 8, 7, 16, 11, 8 }, { 11, 16, 5, 4, 14 } };
	string unitName;
	int nowType;

	public GameObject PrefabObj;
	string inputUnitName;

	/// <summary>
	/// The keyboard field is non-null only while a name entry is open, and Update polls it each
	/// frame until it reports done.
	/// </summary>
	TouchScreenKeyboard keyboard;

	public YesNoButtonControoler yesNoButtonControoler;


	void Start () {
		// ClickActiveFlgOn cancels any other pending call to itself, so overlapping unlock timers
		// collapse into a single unlock.
		Invoke ("InstanceText", 1f);
		Invoke ("ClickActiveFlgOn",1f);
	}

	public void StartGame(){
		audio.PlayOneShot (audioClip[2]);
		bloackEff.SetActive (true);
		bloackEff.GetComponent<DOTweenAnimation> ().DOPlayForward ();
		// GameDataInstance is saved before the 3 s fade, so the Home scene finds it already set.
		PlayerPrefs.SetInt("GameDataInstance",1);
		Invoke ("ChangeSean", 3f);
	}

	void ChangeSean(){
		// This releases the lock that DisideButton set, before the scene changes.
		GlobalParam.windowOpenFlg [0] = false;
		Application.LoadLevel("Home");
	}

	void ClickActiveFlgOn(){
		CancelInvoke ("ClickActiveFlgOn");
		clickActive = true;
	}

	void InstanceText(){
		// The story starts only if some Chinese row has an id equal to nowID. The Chinese tables
		// are checked whatever the language is.
		if (GlobalParam.endingFlg) {
			for (int i = 0; i < EndingTextJP.GetLength (0); i++) {
				if (int.Parse (EndingTextJP [i, 1]) == nowID) {
					clickActive = false;
					TextLabel.gameObject.SetActive (true);
					ShowText();
					break;
				}
			}
		} else {
			for (int i = 0; i < TyutorealTextJP.GetLength (0); i++) {
				if (int.Parse (TyutorealTextJP [i, 1]) == nowID) {
					clickActive = false;
					TextLabel.gameObject.SetActive (true);
					ShowText();
					break;
				}
			}
		}
	}

	void ShowText(){
		string[,] tmpOpeningTextLabel;
		if (GlobalParam.endingFlg) {
			if (GlobalParam.langage == 0) {
				tmpOpeningTextLabel = EndingTextJP;
			} else {
				tmpOpeningTextLabel = EndingTextEN;
			}
		} else {
			if (GlobalParam.langage == 0) {
				tmpOpeningTextLabel = TyutorealTextJP;
			} else {
				tmpOpeningTextLabel = TyutorealTextEN;
			}
		}

		// The story ends when nowTextNum passes the last row or reaches a row from another group.
		// For example, the English opening has 14 rows, so after the 14th advance nowTextNum is 14
		// and EndOpning runs.
		if (nowTextNum < tmpOpeningTextLabel.GetLength (0)) {
			if (int.Parse (tmpOpeningTextLabel [nowTextNum, 1]) != nowID) {
				EndOpning();
			} else {
				// The text fades in, and taps are accepted again 1.25 s later so that a tap can't
				// cut the fade short.
				TextLabel.GetComponent<DOTweenAnimation> ().DOPlayForward ();
				Invoke ("ClickActiveFlgOn",1.25f);
				TextLabel.text = tmpOpeningTextLabel [nowTextNum, 0];
			}
		} else {
			EndOpning ();
		}
	}

	public void DoClick(){
		// Clearing clickActive blocks a second tap during the 1.5 s fade-out, which would
		// otherwise skip a row.
		if (clickActive) {
			nowTextNum++;
			Invoke("ShowText", 1.5f);
			TextLabel.GetComponent<DOTweenAnimation> ().DOPlayBackwards ();
			clickActive = false;
		}
	}

	void EndOpning(){
		// Both the normal end and the skip reach this point, so the skip button is hidden
		// whichever way the story ends.
		skipButton.SetActive (false);

		if (GlobalParam.endingFlg) {
			Invoke ("OpenEndingWindow", 2f);
		} else {
			Invoke ("OpenPlayerBuildWindow", 2f);
		}
	}

	void OpenPlayerBuildWindow(){
		TextLabel.gameObject.SetActive (false);
		playerStatsWindow.SetActive (true);
		ShowPlayerStast ();
	}

	void OpenEndingWindow(){
		endingWindow.SetActive (true);
		if (GlobalParam.langage == 0) {
			endingWindow.GetComponentInChildren<Text> ().text = "祝贺你通关了！\n\n衷心感谢你\n游玩本游戏！";
		} else {
			endingWindow.GetComponentInChildren<Text> ().text = "Thank you for playing the game up to this point!\n\nAnd an extra dungeon has been added!";
		}
	}

	public void EndingButton(){
		bloackEff.SetActive (true);
		bloackEff.GetComponent<DOTweenAnimation> ().DOPlayForward ();
		endingWindow.gameObject.SetActive (false);
		Invoke ("ChangeSean", 3f);
		GlobalParam.endingFlg = false;
		// The map reads EndingFlg 1 to show the extra dungeon.
		PlayerPrefs.SetInt ("EndingFlg", 1);
	}

	public void SkipButton(){
		audio.PlayOneShot (audioClip[0]);
		// The story's pending line and click timers end here, and taps no longer advance it.
		CancelInvoke ("InstanceText");
		CancelInvoke ("ShowText");
		CancelInvoke ("ClickActiveFlgOn");
		clickActive = false;
		TextLabel.gameObject.SetActive (false);
		// Skipping goes through the same end path as finishing the story, with the same 2 s delay.
		EndOpning ();
	}

	public void ShowPlayerStast(){
		playerStatsWindow.SetActive (true);
		PrefabObj.SetActive (true);
		// The stats are read back from PlayerPrefs, so they show whatever SujyouButton last saved.
		stastuText[0].text = PlayerPrefs.GetString("PlayerName");
		stastuText [1].text = sujyou [nowType];
		stastuText [2].text = PlayerPrefs.GetInt ("PlayerParam0_0").ToString();
		stastuText [3].text = PlayerPrefs.GetInt ("PlayerParam1_0").ToString();
		stastuText [4].text = PlayerPrefs.GetInt ("PlayerParam2_0").ToString();
		stastuText [5].text = PlayerPrefs.GetInt ("PlayerParam3_0").ToString();
		stastuText [6].text = PlayerPrefs.GetInt ("PlayerParam4_0").ToString();
	}

	void Update(){
		if (keyboard != null) {
			if (keyboard.done) {
				// Only non-empty names of up to 16 characters are kept; anything else leaves the
				// previous name. The keyboard is released either way so polling stops.
				if (keyboard.text != string.Empty && keyboard.text.Length <= 16) {
					unitName = keyboard.text;
					stastuText[0].text = unitName;
					PlayerPrefs.SetString("PlayerName",unitName);
					inputUnitName = unitName;
				}
				keyboard = null;
			}
		}
	}

	public void InputName(){
		// Name entry is blocked while the confirm dialog holds windowOpenFlg[0]. Language 0 opens
		// the NamePhonePad layout and any other language opens ASCIICapable.
		if (!GlobalParam.windowOpenFlg [0]) {
			audio.PlayOneShot (audioClip[0]);
			if (GlobalParam.langage == 0) {
				keyboard = TouchScreenKeyboard.Open (inputUnitName, TouchScreenKeyboardType.NamePhonePad, true, false, false, false, unitName);
			} else {
				keyboard = TouchScreenKeyboard.Open (inputUnitName, TouchScreenKeyboardType.ASCIICapable, true, false, false, false, unitName);
			}
		}
	}

	public void SujyouButton(){
		audio.PlayOneShot(audioClip[1]);
		// The character object id is 108 plus the background index, so the third background
		// (nowType 2) saves 110.
		PlayerPrefs.SetInt ("PlayerObjID", 108 + nowType);
		PlayerPrefs.SetInt ("PlayerParam0_0", sujyouParam [nowType, 0]);
		PlayerPrefs.SetInt ("PlayerParam1_0", sujyouParam [nowType, 1]);
		PlayerPrefs.SetInt ("PlayerParam2_0", sujyouParam [nowType, 2]);
		PlayerPrefs.SetInt ("PlayerParam3_0", sujyouParam [nowType, 3]);
		PlayerPrefs.SetInt ("PlayerParam4_0", sujyouParam [nowType, 4]);
		ShowPlayerStast ();
		sujyouWindow.SetActive (false);
	}

	public void OpenSujyouWindow(){
		if (!GlobalParam.windowOpenFlg [0]) {
			audio.PlayOneShot (audioClip[0]);
			sujyouWindow.SetActive (true);
			playerStatsWindow.SetActive (false);
			ShowSujyou ();
		} 
	}

	public void ShowSujyou(){
		sujyouText[0].text = sujyou[nowType];
		sujyouText[1].text = sujyouTexts[nowType];
		// Only the object for the current background stays active.
		for(int i = 0;i < playerObj.Length;i++){
			if(i == nowType){
				playerObj[i].SetActive(true);
			}else{
				playerObj[i].SetActive(false);
			}
		}
	}

	public GameObject[] playerObj;
	public Text[] sujyouText;

	public void NextButton(){
		audio.PlayOneShot (audioClip[0]);
		nowType++;
		// nowType wraps within playerObj.Length and also indexes the six-entry background arrays.
		// With six objects, Next from 5 goes to 0 and Back from 0 goes to 5.
		if (nowType >= playerObj.Length) {
			nowType = 0;
		}
		ShowSujyou ();
	}

	public void BackButton(){
		audio.PlayOneShot (audioClip[0]);
		nowType--;
		if (nowType < 0) {
			nowType = playerObj.Length - 1;
		}
		ShowSujyou ();
	}

	public void DisideButton(){
		if (!GlobalParam.windowOpenFlg [0]) {
			audio.PlayOneShot (audioClip[1]);
			// Setting the flag blocks name entry, the background window and a second confirm until
			// ChangeSean clears it.
			GlobalParam.windowOpenFlg [0] = true;
			yesNoButtonControoler.gameObject.SetActive (true);
			yesNoButtonControoler.ShowYesNoWindow (7,-1,-1);
		}
	}
}
