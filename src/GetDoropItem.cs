/*
 * Picks equipment drops by weighted random choice. BuildList fills three static lists, one per
 * rarity step, with item IDs and weights. The weights come from a level value built from the area,
 * the battle count and the extra dungeon state. DropItemCheck rebuilds the lists only when those
 * inputs change, filters the chosen list by item type and equip list, then rolls against the
 * summed weights. GetItemRearty rolls the rarity that DropItemCheck then takes as its list index.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetDoropItem : MonoBehaviour {

	public static List<DropItemDataList> dropItemDataList0 = new List<DropItemDataList>();
	public static List<DropItemDataList> dropItemDataList1 = new List<DropItemDataList>();
	public static List<DropItemDataList> dropItemDataList2 = new List<DropItemDataList>();
	public static List<DropItemDataList> dropItemDataList3 = new List<DropItemDataList>();
	public static List<DropItemDataList> dropItemDataList4 = new List<DropItemDataList>();
	static int maxCount = 15;
	static int SPmaxCount = 15;

	public static void BuildList(int missionID,int itemType,int itemKind)
	{
		dropItemDataList0.Clear ();
		dropItemDataList1.Clear ();
		dropItemDataList2.Clear ();
		int[,] NPCEquipeItemList = MissionData.NPCEquipeItemList;
		int battle =GlobalParam.battleCount;
		if(battle > 30)
		{
			battle = 30;
		}
		for(int i=0;i< MissionData.NPCEquipeItemList.GetLength(0);i++)
		{

			// Each row is tested once per rarity list, and rarer lists raise the level value by 10
			// or 20, so the battle cap of 30 above also caps the level gain from battles.
			for(int reaty =0;reaty<3;reaty++)
			{
				int check = 0;
				if(GlobalParam.ExtraDungeonFlg)
				{
					// Example: 10 battles and 5 clears give 120 + (int)(7 + 3.5) = 130.
					check = 120+(int)(battle * 0.7f + PlayerPrefs.GetInt("ExtraDungeonCleaerCount") * 0.7f);
				}else{
					check = MissionData.AreaSeanDatas[missionID,0] + battle;
				}
				switch(reaty)
				{
				case 1:
					check +=10;
					break;
				case 2:
					check +=20;
					break;
				}
				// Column 1 is the minimum level value. The weight starts at column 2, adds column
				// 3 per level above column 1, is capped at column 4, then loses column 6 per level
				// above column 5. Example: 10, 50, 5, 100, 40, 10 at level 25 give 50 + 75 = 125,
				// which is capped to 100, with no loss since 25 is not above 40.
				if(check >= MissionData.NPCEquipeItemList[i,1])
				{
					// Item IDs from 172 up are added only in the extra dungeon.
					if(NPCEquipeItemList[i,0] < 172 ||  GlobalParam.ExtraDungeonFlg)
					{
					int par = MissionData.NPCEquipeItemList[i,2];
				
					int parPlus = MissionData.NPCEquipeItemList[i,3] * (check - MissionData.NPCEquipeItemList[i,1]);
					par += parPlus;
					if(par > MissionData.NPCEquipeItemList[i,4])
					{
						par = MissionData.NPCEquipeItemList[i,4];
					}
					int parDown = 0;
					if(check > MissionData.NPCEquipeItemList[i,5])
					{
						parDown = MissionData.NPCEquipeItemList[i,6] * (check - MissionData.NPCEquipeItemList[i,5]);
						par -= parDown;
					}


					if(par > 0)
					{
						switch(reaty)
						{
						case 0:
								dropItemDataList0.Add(new DropItemDataList(NPCEquipeItemList[i,0],par));
							break;
						case 1:
								dropItemDataList1.Add(new DropItemDataList(NPCEquipeItemList[i,0],par));
							break;
						case 2:
								dropItemDataList2.Add(new DropItemDataList(NPCEquipeItemList[i,0],par));
							break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns true when listID is -1. Otherwise itemKind must appear in row listID before a -1
	/// terminator, and for itemtype 2 column 18 of the item at weaponObjID[1] must also be neither
	/// 2 nor 3.
	/// </summary>
	static bool ListAddCheck(int listID , int itemKind ,int itemtype){
		bool add = false;
		if( listID == -1 ){
			add = true;
		}else{
			for(int i = 0 ; i < ItemData.EquipeEnableItemDatas.GetLength(1) ; i++){
				if( ItemData.EquipeEnableItemDatas[listID,i] == itemKind ){
					if(itemtype == 2){
							if( ItemData.ItemDatas[GlobalParam.weaponObjID[1],18] != 2 && ItemData.ItemDatas[GlobalParam.weaponObjID[1],18] != 3){
							add = true;
							break;
						}
					}else{
							add = true;
							break;
					}

				}else{
					if( ItemData.EquipeEnableItemDatas[listID,i] == -1 ){
						break;
					}

				}
			}
		}
		return add;
	}



	public static int lastBuildListMissionID = -1;
	static int lastBuildBattleCount = -1;
	static bool lastBuildExtraDungeonFlg;
	public static int DropItemCheck(int missionID,int rearty,int itemType,int itemListID)
	{
		// Lists are cached per mission ID, battle count and extra dungeon state, which BuildList
		// reads.
		if(lastBuildListMissionID != missionID || lastBuildBattleCount != GlobalParam.battleCount || lastBuildExtraDungeonFlg != GlobalParam.ExtraDungeonFlg)
		{
			BuildList(missionID,itemType,itemListID);
			lastBuildListMissionID = missionID;
			lastBuildBattleCount = GlobalParam.battleCount;
			lastBuildExtraDungeonFlg = GlobalParam.ExtraDungeonFlg;
		}

		var hit = 0;
		int itemID = -1;
		int par = 0 ;
		// Rarity values other than 0 to 2 fall back to the first list.
		List<DropItemDataList> buffer = dropItemDataList0;
		switch (rearty) {
		case 0:
			buffer = dropItemDataList0;
			break;
		case 1:
			buffer = dropItemDataList1;
			break;
		case 2:
			buffer = dropItemDataList2;
			break;
		}
		int maxNum = 0 ;


		// Both passes must apply the same filter so that the roll lands inside the total of the
		// matching entries.
		for(int i = 0; i < buffer.Count; i++)
		{
			if( itemType == ItemData.ItemDatas[buffer[i].ID,17] ){
				if( ListAddCheck(itemListID,ItemData.ItemDatas[buffer[i].ID,16],itemType) == true  ){ 
					maxNum += buffer[i].Par;
				}
			}
		}

		// Example: weights 30, 50 and 20 give a roll from 0 to 99, and a roll of 45 passes 30 and
		// stops at 80, picking the second item. With no match the total is 0 and -1 is returned.
		par = UnityEngine.Random.Range(0,maxNum);
		for(int i = 0; i < buffer.Count; i++)
		{
			if( itemType == ItemData.ItemDatas[buffer[i].ID,17] ){
				if( ListAddCheck(itemListID,ItemData.ItemDatas[buffer[i].ID,16],itemType) == true  ){ 
					hit += buffer[i].Par;
					if(hit > par)
					{
						itemID = buffer[i].ID;
						break;
					}
				}
			}
		}
		return itemID;
	}

	public static int GetGold()
	{
		int getGold = 1;
		return getGold;
	}



	public static int GetItemRearty(int levelHosei)
	{
		int bCount = GlobalParam.battleCount;
		if(bCount > 20)
		{
			bCount = 20;
		}
		// Each battle adds 5 to the roll, up to 20 battles, which pushes the result toward higher
		// rarities.
		int par = UnityEngine.Random.Range(0,980) + (bCount *5);
		
		int getRearty = 0;
		int[] reartyPar = new int[4];
		
		switch(levelHosei){
		case 0:
			reartyPar[0] = 720;
			reartyPar[1] = 860;
			reartyPar[2] = 935;
			reartyPar[3] = 985;
			break;
		case 1:
			reartyPar[0] = 690;
			reartyPar[1] = 840;
			reartyPar[2] = 925;
			reartyPar[3] = 977;
			break;
		case 2:
			reartyPar[0] = 600;
			reartyPar[1] = 780;
			reartyPar[2] = 890;
			reartyPar[3] = 965;
			break;
		case 3:
			reartyPar[0] = 450;
			reartyPar[1] = 650;
			reartyPar[2] = 840;
			reartyPar[3] = 945;
			break;
		case 4:
			reartyPar[0] = 250;
			reartyPar[1] = 500;
			reartyPar[2] = 770;
			reartyPar[3] = 900;
			break;
		case 5:
			reartyPar[0] = 0;
			reartyPar[1] = 250;
			reartyPar[2] = 650;
			reartyPar[3] = 850;
			break;
		case 6:
			reartyPar[0] = 0;
			reartyPar[1] = 200;
			reartyPar[2] = 600;
			reartyPar[3] = 800;
			break;
		}
		
		// Example: 12 battles add 60, so with levelHosei 0 a raw roll of 700 becomes 760, which
		// falls between 720 and 860 and gives rarity 1. A levelHosei outside 0 to 6 leaves every
		// threshold at 0, giving 4.
		if(par < reartyPar[0])
		{
			getRearty = 0;
		}else{
			if(par < reartyPar[1])
			{
				getRearty = 1;
			}else{
				if(par < reartyPar[2])
				{
					getRearty= 2;
				}else{
					if(par < reartyPar[3])
					{
						getRearty = 3;
					}else{
						getRearty = 4;
					}
				}
			}
		}

		return getRearty;
	}





}
