/*
 * Holds static lookup tables for perks, player powers and rage skills, along with their display
 * names and texts in two languages. No method here reads or changes them. Every field is a public
 * static array, so all readers share one mutable copy that exists without any instance of the
 * component. Parallel tables are tied together only by position or by an id in their first column,
 * so inserting or removing a row shifts every table that shares those positions.
 */
using UnityEngine;

public class ParkData : MonoBehaviour {
	
	/// <summary>
	/// Has 43 rows, and column 0 equals the row index (0–42), so ParkDatas[id, n] reaches a row
	/// directly. Rows whose other two columns are -1 and -1 line up with "none" in ParkNameJp and 0
	/// in ParkGetPar, for example ids 0–4 and 6–11.
	/// </summary>
	public static int[,] ParkDatas = new int[,] {
		{0,	-1,	-1}, {1,	-1,	-1}, {2,	-1,	-1}, {3,	-1,	-1}, {4,	-1,	-1},
		{5,	6,	4}, 	 {6,	-1,	-1}, {7,	-1,	-1}, {8,	-1,	-1}, {9,	-1,	-1}, {10,	-1,	-1},
		{11,	-1,	-1}, {12,	8,	4},  {13,	12,	5}, {14,	20,	8}, {15,	12,	6}, {16,	15,	6},
		{17,	14,	7}, {18,	18,	12}, {19,	-12,-10},{20,	-6,	-3}, {21,	8,	4}, {22,	8,	4},
		{23,	8,	4}, {24,	8,	4}, {25,	8,	3}, {26,	8,	3}, {27,	8,	3}, {28,	12,	4},
		{29,	8,	3}, {30,	8,	3}, {31,	8,	3},{32,	8,	3}, {33,	6,	3}, {34,	16,	6}, {35,	10,	4}, {36,	50,	15},{37,	8,	3}
	       , {38,	18,	6}
	       , {39,	15,	5}
	       , {40,	18,	8}
	       , {41,	30,	20}
	       , {42,	-15,-9}
		};
	/// <summary>
	/// Only 16 ids appear, so row i is not id i; id 34, for example, sits in row 12. Finding an
	/// id's entry means matching column 0.
	/// </summary>
	public static int[,] NegtiveParkDatas = new int[,] {
		{6,	-2,	-1}, {8,	-2,	-1}, {10,	-2,	-1}, {12,	-2,	-1}, {13,	-3,	-2}, {14,	-2,	-2},
		{15,	-4,	-2}, {16,	-4,	-1}, {17,	-2,	-2}, {18,	-2,	-2}, {19,	2,	2}, {20,1,	1}
	       , {34,	-2,	-2}
	       , {38,	-4,	-2}
	       , {39,	-4,	-2}
	       , {41,	-4,	-2}
		};
	/// <summary>
	/// Uses the same 0–42 indexing as ParkDatas. Column 1 holds only 0, 75, 90 or 100, and 0
	/// appears exactly at the ids named "none" in ParkNameJp.
	/// </summary>
	public static int[,] ParkGetPar = new int[,] {
		{0,	0}, {1,	0}, {2,	0}, {3,	0}, {4,	0},
		{5,	75}, {6,	0}, {7,	0}, {8,	0}, {9,	0}, {10,	0}, {11,	0}, {12,	100},
		{13,	100}, {14,	100}, {15,	100}, {16,	100}, {17,	100}, {18,	100}, {19,	100},
		{20,	75}, {21,	90}, {22,	90}, {23,	90}, {24,	90}, {25,	90}, {26,	90}, {27,	90}, {28,	90}, {29,	90}, {30,	90}, {31,	90},
		{32,	75}, {33,	75}, {34,	100}
		,{35,	75}
		,{36,	100}
		,{37,	100}
		,{38,	100}
		,{39,	100}
		,{40,	100}
		,{41,	100}
		,{42,	100}
		};
	/// <summary>
	/// Has 43 entries, one per ParkDatas row, so index 5 is the name for row {5, 6, 4} and index 12
	/// for row {12, 8, 4}.
	/// </summary>
	public static string[] ParkNameJp= new string[] {
		"none", "none", "none", "none", "none",
	"招架", "none", "none", "none", "none", "none", "none", "灵活的双手",
	"肾上腺素", "愤怒之力", "准确的攻击", "要害的知识",  "跑得快", "领袖", "神力", "预判","剑士的心得", "伐木人", "刺客的记忆", "强力打击者", "圣骑士的骄傲", "处刑人"
	, "破坏僧"
	, "铁壁"
	, "步兵的经验"
	, "身轻如燕"
	, "虎背熊腰"
	, "突袭"
	, "威压"
	, "先下手为强"
	, "应急处理"
	, "强力一击"
	, "看破"
	, "金币运"
	, "药剂师"
	, "会心一击"
	, "开膛手"
	, "出血抵抗"
		};

	/// <summary>
	/// Holds 44 names and, unlike ParkNameJp, has no "none" placeholders.
	/// </summary>
	public static string[] ParkNameEn= new string[] {
		"Hard Hitter", "Magician's Soul", "Blacksmith Experience", "Silent", "Good Stomach", "Knowledge of Herbs", "Sixth sense", "invisible", "Footwork", "Aiming", "Magic Control", "Head Crusher", "Knowledge of Vitals",
	    "Defensive posture", "Charisma", "Rapid Growth", "Concentration", "Rage", "Calm Brain", "Runner", "Handy Fingers", "Greedy Eyes", "Quick Hemostasis", "Resistant to Bleeding", "Knowledge of the human body","Intimidation",
	    "Scavenger", 
	    "Increase ", 
		"Heavy weapon discovery rate increase",
	    "Strong to hunger",
	    "Knowledge of Demons",
	    "Murderer",
	    "Monster Hunter",
	    "Sneaky Blow",
	    "Fighter",
	    "Ability to Healing",
	    "Revenger",
	    "Warcry",
	    "First Aid",
	    "Monster Eater",
	    "Soul Eater",
	    "Indomitable Fighting Spirit",
	    "Mouse Eater",
	    "Rusher"
		};

	/// <summary>
	/// Has seven rows, one per entry in PowerNameJp, PowerNameEn, PowerTextJp and PowerTextEn.
	/// Column 2 gives the amounts quoted in the texts (5, 5, 5, 1, 1, 1). Row 6 alone has -1 in its
	/// last column.
	/// </summary>
	public static int[,] PlayerPowerDatas = new int[,] {
		{25, 25, 5, 25}, {50, 50, 5, 20}, {50, 50, 5, 20}, 
	    {100, 100, 1, 10}, {100, 100, 1, 10}, {100, 250, 1, 3}, {100, 500, 1, -1},
	};

	public static string[] PowerNameJp= new string[] {
		"增加能力点数",	"伤害增加", 	"LIFE增加", 	"持有道具数增加",	"道具箱扩展","装备被动技能数增加","能力点数重置"
	};

	public static string[] PowerNameEn= new string[] {
		"Awakening Ability",	"Power of Destruction", 	"Power of Life", 	"Extension Backpack",	"Extension Item Box","Extension Perks","Reset"
	};

	/// <summary>
	/// Each [ffdd88]…[-] pair wraps the highlighted amount, so these numbers, and those in
	/// PowerTextEn, must stay in step with column 2 of PlayerPowerDatas.
	/// </summary>
	public static string[] PowerTextJp= new string[] {
		"可分配能力点数追加[ffdd88]5[-]",	"对敌人造成的伤害增加[ffdd88]5%[-]", 	"LIFE最大值增加[ffdd88]5%[-]", 	"可持有的道具数量增加[ffdd88]1[-]",	"可装入道具箱的道具数量增加[ffdd88]1[-]","可装备的被动技能数量增加[ffdd88]1[-]","可将已经分配的能力点数重置并重新分配"
	};
	public static string[] PowerTextEn= new string[] {
		"Gain [ffdd88]5[-] ability points to allocate as you wish.", "Increase your damage to enemies by [ffdd88]5%[-].", "Increase your maximum LIFE by [ffdd88]5%[-].", "Increase the maximum items you can possess by [ffdd88]1[-].", "Increase the maximum items your Item Box can hold by [ffdd88]1[-].", "Increase the number of perks you can equip by [ffdd88]1[-].", "Reset your allocated ability points and reallocate them."
	};
	   
	/// <summary>
	/// Has 25 rows of six columns, matching RageSkillName by position. Rows 0–11 come in threes
	/// with column 0 set to 1, 2, 3 and 4, while rows 12–24 have 0 there. Column 5 is 4 in every
	/// row.
	/// </summary>
	public static int[,] RageSkillDatas = new int[,] {
		{1,	25,	80,	0,	0, 4},
		{1,	32,	100,	0,	0, 4},
		{1,	40,	120,	0,	0, 4},
		{2,	20,	60,	1,	0, 4},
		{2,	35,	90,	1,	0, 4},
		{2,	50,	120,	1,	0, 4},
		{3,	25,	80,	0,	2, 4},
		{3,	32,	100,	0,	2, 4},
		{3,	40,	120,	0,	2, 4},
		{4,	25,	80,	0,	2, 4},
		{4,	32,	100,	0,	2, 4},		
		{4,	40,	120,	0,	2, 4},
		{0,	130,	70,	2,	2, 4},
		{0,	350,	90,	3,	1, 4},
		{0,	145,	110,	4,	3, 4},
		{0,	260,	130,	5,	2, 4},
		{0,	60,	70,	6,	5, 4},
		{0,	390,	90,	7,	1, 4},
		{0,	480,	110,	8,	1, 4},
		{0,	190,130,	10,	3, 4},
		{0,	85,	70,	11,	3, 4},
		{0,	83,	90,	12,	4, 4},
		{0,	410,	110,	13,	1, 4},
		{0,	100,	130,	14,	5, 4},
		{0,	250,	100,	8,	1, 4}

	};


	public static string[]RageSkillName = new string[] {
		"应急处理(小)","应急处理(中)","应急处理(大)","挑衅小","挑衅中","挑衅大","守备态势","气场护罩","金钟罩","攻击态势","狂暴","力量爆发","狂野挥击","爆头","钻头攻击","旋转攻击","突袭","龙卷斩","重斩","三连牙","浮空斩","佯攻","巨人的一击","旋风","王的制裁"
	};


	/// <summary>
	/// Each row is five pairs, with the first element in columns 0, 2, 4, 6, 8 (the row's leading
	/// value, then 3, 4, 5, 6) and the second in the column after. The second elements of every row
	/// add to 100; in row 0, for example, 55 + 15 + 0 + 15 + 15 = 100.
	/// </summary>
	public static int[,] RageTypeEncount = new int[,] {
		{1, 55, 3, 15, 4, 0, 5, 15, 6, 15},
		{1, 70, 3, 0, 4, 0, 5, 0, 6, 30},
		{1, 50, 3, 0, 4, 0, 5, 0, 6, 50},
		{1, 50, 3, 20, 4, 0, 5, 30, 6, 0},

		{2, 60, 3, 0, 4, 0, 5, 20, 6, 20},
		{2, 70, 3, 0, 4, 0, 5, 0, 6, 30},
		{2, 60, 3, 10, 4, 0, 5, 30, 6, 0},

		{0, 60, 3, 40, 4, 0, 5, 0, 6, 0},

	};
	/// <summary>
	/// Each row holds four pairs whose second elements sum to 100. The first elements fall in 0–23,
	/// within RageSkillDatas's 25 rows; row 3, for example, lists 0–2, the rows whose column 0 is
	/// 1. Because an int[,] must be rectangular, rows with three ids end with the filler pair -1,
	/// 0, which adds nothing to the sum.
	/// </summary>
	public static int[,] RageIDEncount = new int[,] {
		{12, 25, 13, 25, 14, 25, 15, 25},
		{16, 25, 17, 25, 18, 25, 19, 25},
		{20, 25, 21, 25, 22, 25, 23, 25},
		
		
		
		
		
		
		{0, 35, 1, 35, 2, 30, -1, 0},
		{3, 35, 4, 35, 5, 30, -1, 0},
		{6, 35, 7, 35, 8, 30, -1, 0},
		{9, 35, 10, 35, 11, 30, -1, 0},
		
		
	};


}
