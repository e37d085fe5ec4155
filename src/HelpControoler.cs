/*
 * Runs the help screen: a topic list labelled from the title arrays, and a paged text window for
 * one topic. Help rows live in a two-column table per language, holding the text and its topic ID
 * as a string. Rows of one topic must be contiguous, because InstanceText jumps to the first match
 * and ShowText enables Next and Back only while the neighbouring row has the same ID. nowID and
 * nowTextNum carry the open topic and row between presses, so ShowTextList must run before
 * NextButton or BackButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpControoler : MonoBehaviour {
	public Text             TitleLabel;
	public Text             TextLabel;

	public GameObject       textWindow;
	public GameObject       helpListWindow;

	public GameObject 		nextButton;
	public GameObject		backButton;

	/// <summary>
	/// One label per list entry; ShowHelpList indexes the title array of the active language by the
	/// same position, so this array must not be longer than that title array.
	/// </summary>
	public Text[]           titleLabel;
	private int startNum;
	private int nowID;
	private int nowTextNum;
	public SoundController soundController;

    /// <summary>
    /// Topic titles, indexed by the ID in the second column of the matching text table.
    /// </summary>
    private string[] HelpTitleJP = new string[] { "游戏的目的",
													"关于攻击",
													"关于防御",
													"关于必杀技",
													"关于人物能力值",
													"关于装备强化",
													"关于道具的开发",
													"关于重量",
													"关于物价的变动",
													"获取好道具的窍门"};
	private string[] HelpTitleEn = new string[]{"How to proceed with this game",
											"About abilitys",
											"About stamina",
											"About item BOX", 
											"About level", 
											"About item creation",
											"About parks",
											"About searching",
											"About the explorer",
											"About gameover",
											"About Survival Mode"};


    /// <summary>
    /// Each row is {text, topic ID}. The ID is parsed with int.Parse on every lookup and navigation
    /// step, so it must stay a plain integer string.
    /// </summary>
    private string[,] HelpTextJP = new string[,]{{"你的目的是杀死袭击村庄的15个土匪，为村人报仇","0"},
													{"首先到酒店里去打听一下那15个人的情报吧","0"},
													{"当白色环进入攻击判定圆（青色圆）时，点击屏幕即可进行攻击","1"},
													{"攻击成功时可以连续进行攻击\n※方法和之前一样\n当白环进入攻击判定圆时点击屏幕即可","1"},
													{"下次攻击时攻击判定圆的大小等于上次攻击成功时白环的大小","1"},
													{"攻击失败时，敌人就会开始攻击","2"},
													{"敌人攻击时，手指按照画面显示的箭头方向滑过屏幕就能进行防御","2"},
													{"防御成功时，受到的伤害将会减轻","2"},
													{"在敌人的攻击即将命中的瞬间手指滑过屏幕，可以触发完美防御(JUST GUARD)，大幅减少受到的伤害","2"},
													{"攻击对方或受到攻击，都可以积攒怒气槽","3"},
													{"怒气槽蓄满后，就能发动必杀技","3"},
													{"必杀技根据装备的武器不同而不同","3"},
													{"[力量]\n提升攻击力\n装备力量加成越高的武器时，攻击力越高","4"},
													{"[技巧]\n提升必杀技的威力\n提升暴击率，降低敌人的暴击率\n提升先攻的概率\n装备技巧加成越高的武器时，攻击力越高","4"},
													{"[体力]\n提升HP","4"},
													{"[强壮]\n提升防御力\n提升装备防具时的防御力增加量","4"},
													{"[幸运]\n降低受到NPC主动袭击的几率\n提高逃跑的成功率\n增加NPC携带金币的数量\n降低购买道具的价格\n提高卖出道具的价格\n提升开宝箱的成功率","4"},
													{"装备可以在铁匠铺进行强化","5"},
													{"强化需要使用特定的道具","5"},
													{"在铁匠铺可以进行道具开发","6"},
													{"集齐开发所必须的材料后即可开发某个道具","6"},
													{"开发出的道具无需装备就能一直发挥效果","6"},
													{"开发出的道具还能进行等级提升","6"},
													{"等级提升需要使用相应的材料","6"},
													{"装备都有“重量”这一属性","7"},
													{"装备着的装备总重量越大，对战斗的影响越明显","7"},
													{"[攻击时]\n重量越大，攻击判定圆越小","7"},
													{"[防御时]\n自身的重量比敌人越轻，越不容易受到连续攻击","7"},
													{"这个世界的物价是经常会发生变动的","8"},
													{"同样的道具，在不同的时期，买价卖价都会不同","8"},
													{"可以在商人处打听当前的物价情况","8"},
													{"不断地选择「继续探索」后，高稀有度和高Lv的道具的出现率就会增加","9"},
													{"若想得到更好的道具，就要尽可能多地进行探索，而不能频繁地回城","9"},
													{"但要注意的是，多次探索后遇到高等级敌人的几率也会增加","9"}};


    private string[,] HelpTextEn = new string[,]{
		{"The goal of this game is to defeat the otherworldly god lying in wait on the top floor of Alchemy Castle. ",	"0"},
		{"The monsters in this game are powerful and not easily defeated. ",	"0"},
		{"Use scouting and progress carefully through the dungeon, avoiding reckless battles and collecting fallen items. ",	"0"},
		{"Collect items and you can transmute powerful weapons and armor. ",	"0"},
		{"Avoid going too deep into the dungeon until you have good equipment, and return to your hiding place frequently. ",	"0"},
		{"[Composure]\nIncreases success rate of enemy detection.\nIncreases success rate of hiding.\nIncreases success rate of passing by undetected.\nIncreases success rate of running.",	"1"},
		{"[Life force]\nIncreases maximum life points.\nIncreases maximum stamina points. ",	"1"},
		{"[Strength]\nIncreases physical attack damage. ",	"1"},
		{"[Alchemy ability]\nIncreases the durability of transmuted weapons and armor.",	"1"},
		{"[Dexterity]\nIncreases success rate of lock picking.\nIncreases accuracy for all attacks.\nIncreases rate of critical hits.",	"1"},
		{"[Luck]\nIncreases rate for finding items.\nIncreases chance to evade an attack.\nReduces enemies' rate of critical hits.\nIncreases success rate of passing by undetected.",	"1"},
		{"Stamina points are expended when you go deeper into the dungeon or carry out scouting. ",	"2"},
		{"If you run out of stamina, your life points will be expended instead, so be careful. ",	"2"},
		{"Stamina can be recovered using items. ",	"2"},
		{"Items placed inside an item box will not be lost even if you die. ",	"3"},
		{"Put precious items that you won't be using into an item box for safety. ",	"3"},
		{"If you win a battle, you will earn experience points. ",	"4"},
		{"Build up enough experience points and you will level up, earning growth points. ",	"4"},
		{"With each level, the damage you deal to enemies, as well as your maximum life points and stamina points, will increase a little. ",	"4"},
		{"However, if you die, you will drop back down to level 1. ",	"4"},
		{"Gather the right materials to transmute items. ",	"5"},
		{"Materials used for transmutation will be lost.",	"5"},
		{"Perks provide special bonuses to the player when equipped. ",	"6"},
		{"Perks are acquired from the Perk Machine. ",	"6"},
		{"The effect values of the perks are determined at random, with perks that have a higher rarity rating given higher values. ",	"6"},
		{"The maximum number of perks you can equip at a time is 4. ",	"6"},
		{"If your scouting is successful, you can figure out what lies ahead in the dungeon. ",	"7"},
		{"If you discover monsters or explorers, you can hide from them. ",	"7"},
		{"If your hiding is successful, you can either pass by or launch a surprise attack. ",	"7"},
		{"Also, if you know a monster is ahead when you move forward, you will be able to attack with a pre-emptive strike. ",	"7"},
		{"In addition to monsters, you will sometimes encounter explorers searching the dungeon for treasure. ",	"8"},
		{"Although most explorers are friendly and give you presents or accept trades, some of them will attack you, so be careful. ",	"8"},
		{"If your life points drop to 0 while you are exploring, you will die. ",	"9"},
		{"Although you will be awarded growth points based on your progress level, all the items you were carrying will be lost. ",	"9"},
		{"Also, your level will be reset to 1. ",	"9"},
		{"In survival mode, you push yourself to the limits as you try to progress as far as possible in the dungeon.",	"10"},
		{"In survival mode, you begin with no items in your possession and an empty item box.",	"10"},
		{"You cannot exchange special points for items in survival mode.",	"10"},
		{"Any items you collect while in survival mode will be lost at the end of the run.",	"10"}
};

	/// <summary>
	/// Table selection shared by the navigation lookups: langage 0 selects the JP table and any
	/// other value the English one.
	/// </summary>
	private string[,] HelpText
	{
		get { return GlobalParam.langage == 0 ? HelpTextJP : HelpTextEn; }
	}

	public void  ShowHelpList()
	{
		helpListWindow.SetActive (true);
		for (int i = 0; i < titleLabel.Length; i++) 
		{
			if(GlobalParam.langage == 0)
			{
			titleLabel [i].text = HelpTitleJP [i];
			}
			else
			{
				titleLabel [i].text = HelpTitleEn [i];
			}
		}
	}

	/// <summary>
	/// Plays sound 3 and swaps the text window back for the topic list.
	/// </summary>
	public void CloseHelpWindow ()
	{
		soundController.SoundPlay (3);
		helpListWindow.SetActive (true);
		textWindow.SetActive (false);
	}

	/// <summary>
	/// Resets startNum, hides the list and sets the title, then scans rows top-down and shows the
	/// first row tagged with ID. If no row matches, the window opens with the title but keeps the
	/// text shown last. E.g. ID 2 in the English table starts at row 11, the first row after the
	/// ID-1 rows.
	/// </summary>
	private void InstanceText(int ID)
	{
		startNum = 0;
		nowID = ID;
		helpListWindow.SetActive (false);
		textWindow.SetActive (true);
		if(GlobalParam.langage == 0)
		{
		TitleLabel.text = HelpTitleJP [ID];
		}
		else
		{
			TitleLabel.text = HelpTitleEn [ID];
		}

		for (int i =0; i < HelpText.GetLength (0); i++) 
		{ 
			if (int.Parse (HelpText [i, 1]) == ID) 
			{
				startNum=i;
				ShowText (i);
				break;

			}
		}
	}

	/// <summary>
	/// Shows row num and sets the arrows from its neighbours: Back only when the row above belongs
	/// to nowID, and Next only when the row below does. Row 0 and the last row skip the missing
	/// neighbour, so the table is not indexed out of range. E.g. English row 13, the last ID-2 row,
	/// gets Back but not Next because row 14 is ID 3.
	/// </summary>
	private void  ShowText(int num)
	{
		soundController.SoundPlay (0);
		nowTextNum = num;
		if(GlobalParam.langage == 0)
		{
		TextLabel.text = HelpTextJP [num, 0];
		}
		else
		{
			TextLabel.text = HelpTextEn[num, 0];
		}
		if (num != 0) {
			if (int.Parse (HelpText [num - 1, 1]) != nowID) {
				backButton.SetActive (false);
			} else {
				backButton.SetActive (true);
			}
		} else {
			backButton.SetActive (false);
		}

		if (num < HelpText.GetLength (0)-1) {
			if (int.Parse (HelpText [num + 1, 1]) == nowID) {
				nextButton.SetActive (true);
			} else {
				nextButton.SetActive (false);
			}
		} else {
			nextButton.SetActive (false);
		}
	}

	/// <summary>
	/// Has no bounds check of its own; it relies on nextButton being hidden on a topic's last row.
	/// </summary>
	public void NextButton()
	{
		ShowText (nowTextNum + 1);
	}

	/// <summary>
	/// Relies on backButton being hidden on a topic's first row.
	/// </summary>
	public void BackButton()
	{
		ShowText (nowTextNum - 1);
	}

	/// <summary>
	/// Public entry used by the topic buttons; it goes straight to InstanceText.
	/// </summary>
	public void ShowTextList(int id)
	{
		InstanceText (id);
	}
}
