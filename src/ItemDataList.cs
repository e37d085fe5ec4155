using UnityEngine;
using System;

/// <summary>
/// One saved item: its save slot and the 17-int record (ID, ATK, DEF, Weight, HP, level, three
/// ability pairs, rarity, serial, rage skill, upgrade count, rage skill level). ID -1 is a plain
/// item whose normal item id is kept in ATK.
/// </summary>
public class ItemDataList {

	public int itemIndex;
	public int ID;
	public int ATK;
	public int DEF;
	public int Weight;
	public int HP;
	public int level;
	public int SP1;
	public int SP1Num;
	public int SP2;
	public int SP2Num;
	public int SP3;
	public int SP3Num;
	public int Rearty;
	public int serial;
	public int rageSkillID;
	public int kyoukaCount;
	public int rageSkillLevel;

	public ItemDataList(int itemIndex, int ID, int ATK, int DEF, int Weight, int HP, int level, int SP1, int SP1Num, int SP2, int SP2Num, int SP3, int SP3Num, int Rearty, int serial, int rageSkillID, int kyoukaCount, int rageSkillLevel){

		this.itemIndex = itemIndex;
		this.ID = ID;
		this.ATK = ATK;
		this.DEF = DEF;
		this.Weight = Weight;
		this.HP = HP;
		this.level = level;
		this.SP1 = SP1;
		this.SP1Num = SP1Num;
		this.SP2 = SP2;
		this.SP2Num = SP2Num;
		this.SP3 = SP3;
		this.SP3Num = SP3Num;
		this.Rearty = Rearty;
		this.serial = serial;
		this.rageSkillID = rageSkillID;
		this.kyoukaCount = kyoukaCount;
		this.rageSkillLevel = rageSkillLevel;

	}
}
