/*
 * Holds one drop entry as an item ID and its drop chance Par, and provides two comparisons usable
 * with List.Sort that order entries by ID. Nulls sort first in ascending order and last in
 * descending order.
 */
using UnityEngine;
using System;

/// <summary>
/// ドロップデータのクラス
/// </summary>
public class DropItemDataList {

	public int ID;
	public int Par;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="ID">アイテムID</param>
	/// <param name="Par">ドロップ確率</param>
	public DropItemDataList(int ID,int Par){

		this.ID = ID;
		this.Par = Par;

	}
		
	public static int CompareIDAsc(DropItemDataList a, DropItemDataList b)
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
		return a.ID.CompareTo(b.ID);
	}

	/// <summary>
	/// Swapping b and a makes larger IDs come first.
	/// </summary>
	public static int CompareIDDesc(DropItemDataList a, DropItemDataList b)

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
		return (b.ID).CompareTo(a.ID);
	}
	}
