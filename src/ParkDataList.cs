using UnityEngine;
using System;

/// <summary>
/// One owned perk: its save slot and the 6-int record (rarity, perk id, buff id, buff value,
/// debuff id or -1, debuff value).
/// </summary>
public class ParkDataList {

	public int dataIndex;
	public int rearty;
	public int parkID;
	public int buffID;
	public int buffNum;
	public int debuffID;
	public int debuffNum;

	public ParkDataList(int dataIndex, int rearty, int parkID, int buffID, int buffNum, int debuffID, int debuffNum){

		this.dataIndex = dataIndex;
		this.rearty = rearty;
		this.parkID = parkID;
		this.buffID = buffID;
		this.buffNum = buffNum;
		this.debuffID = debuffID;
		this.debuffNum = debuffNum;

	}

	/// <summary>
	/// Comparison delegate for List.Sort by rarity; nulls sort before all entries.
	/// </summary>
	public static int CompareReartyAsc(ParkDataList a, ParkDataList b)
	{
		if(a == null){
			if (b == null) {
				return 0;
			} else {
				return -1;
			}
		}
		if (b == null) {
			return 1;
		}
		return a.rearty.CompareTo(b.rearty);
	}

	/// <summary>
	/// Reverse order by rarity, with nulls placed last.
	/// </summary>
	public static int CompareReartyDesc(ParkDataList a, ParkDataList b)
	{
		if(a == null){
			if (b == null) {
				return 0;
			} else {
				return 1;
			}
		}
		if (b == null) {
			return -1;
		}
		return (b.rearty).CompareTo(a.rearty);
	}
}
