/*
 * Picks normal item drops and crafting materials by weighted random choice. DropNormalItemCheck
 * rebuilds two lists from one of three drop tables on every call, then rolls against the stored
 * weight total. When it draws ID 100, it substitutes a material chosen by GetDeveloItemMaterialID.
 * The material list uses the same level-based weight rules as equipment drops and is reused until
 * the mission, the battle count or the extra dungeon state changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetDoropNormalItem : MonoBehaviour {
	public static List<DropItemDataList> dropItemDataList0 = new List<DropItemDataList>();
	public static List<DropItemDataList> dropItemDataList1 = new List<DropItemDataList>();
	public static List<DropItemDataList> dropMaterialDataList0 = new List<DropItemDataList>();
	static int maxCount = 15;
	static int SPmaxCount = 15;
	/// <summary>
	/// Weight totals per list; only indexes 0 and 1 are filled.
	/// </summary>
	private static int[] maxPar = new int[5];

	public static void BuildList(int listID)
	{
		dropItemDataList0.Clear ();
		dropItemDataList1.Clear ();
		for(int i = 0 ; i < maxPar.GetLength (0);i++){
			maxPar[i] = 0;
		}
		int[,] List;
		switch (listID) {
			case 0:
				List = MissionData.NPCNormalItemDropData_0;
				break;
			case 1:
				List = MissionData.NPCNormalItemDropData_1;
				break;
			case 2:
				List = MissionData.NPCNormalItemDropData_2;
				break;
		default:
			List = MissionData.NPCNormalItemDropData_0;
			break;
		}

				for (int i = 0; i < List.GetLength(0); i++) {
					// A row qualifies if column 2 equals the area's column 6 value, or is lower
					// while column 4 is 1, or in any case in the extra dungeon, where IDs 15 and
					// 16 are then left out.
					if(List[i,2] == MissionData.AreaSeanDatas[GlobalParam.missionID,6] || (List[i,2] <= MissionData.AreaSeanDatas[GlobalParam.missionID,6] && List[i,4] == 1 || GlobalParam.ExtraDungeonFlg ) ){
					if(!GlobalParam.ExtraDungeonFlg || ( List[i,0] != 15 && List[i,0] != 16 )){
						// Rows with column 3 at 0 go into both lists and rows with 1 only into the
						// second, so the second list holds every entry of the first.
						if(List[i,3] == 0){
							dropItemDataList0.Add(new DropItemDataList(List[i,0],List[i,1]));
							maxPar[List[i,3]] += List[i,1];
						}
						if(List[i,3] <= 1 ){
							dropItemDataList1.Add(new DropItemDataList(List[i,0],List[i,1]));
							maxPar[1] += List[i,1];
						}
					}
				}
			}
	}

	public static int DropNormalItemCheck(int listID,int rearty)
	{
		BuildList(listID);
		var hit = 0;
		int itemID = -1;
		int par = 0;
		List<DropItemDataList> buffer;
		// Any rarity other than 1 uses the first list.
		if(rearty == 1){
			buffer = dropItemDataList1;
			par = UnityEngine.Random.Range(0,maxPar[1]);
		}else{
			buffer = dropItemDataList0;
			par = UnityEngine.Random.Range(0,maxPar[0]);
		}

		for(int i = 0; i < buffer.Count; i++){
			hit += buffer[i].Par;
			if(hit > par)
			{
				itemID = buffer[i].ID;
				break;
			}
		}
		// ID 100 is swapped for a material ID, which is -1 when the material list is empty.
		if(itemID == 100){
			itemID = GetDeveloItemMaterialID(GlobalParam.missionID);
		}
		return itemID;
	}

	public static int GetGold()
	{
		int getGold = 1;
		return getGold;
	}
	private static int materiallastBuildListMissionID = -1;
	private static int materiallastBuildBattleCount = -1;
	private static bool materiallastBuildExtraDungeonFlg;

	public static void MaterialBuildList(int missionID)
	{
		dropMaterialDataList0.Clear ();
		int[,] MaterialList = MissionData.ItemMaterialList;
		for(int i=0;i< MissionData.ItemMaterialList.GetLength(0);i++){
			int battle =GlobalParam.battleCount;
			if(battle > 30)
			{
				battle = 30;
			}
			int check = 0;
			if(GlobalParam.ExtraDungeonFlg)
			{
				// Example: 10 battles and 5 clears give 120 + 10 + (int)3.25 = 133.
				check = 120+battle+(int)(PlayerPrefs.GetInt("ExtraDungeonCleaerCount") * 0.65f);
			}else{
				check = MissionData.AreaSeanDatas[missionID,0] + battle;
			}
			// Weights start at column 2, add column 3 per level above column 1, are capped at
			// column 4 and lose column 6 per level above column 5; only positive results are kept.
			if(check >= MissionData.ItemMaterialList[i,1])
			{
				
				int par = MissionData.ItemMaterialList[i,2];
				
				int parPlus = MissionData.ItemMaterialList[i,3] * (check - MissionData.ItemMaterialList[i,1]);
				par += parPlus;
				if(par > MissionData.ItemMaterialList[i,4])
				{
					par = MissionData.ItemMaterialList[i,4];
				}
				int parDown = 0;
				if(check > MissionData.ItemMaterialList[i,5])
				{
					parDown = MissionData.ItemMaterialList[i,6] * (check - MissionData.ItemMaterialList[i,5]);
					par -= parDown;
				}
				
				if(par > 0)
				{
					dropMaterialDataList0.Add(new DropItemDataList(MaterialList[i,0],par));
				}
			}
		}
	}
	private static int GetDeveloItemMaterialID(int missionID)
	{
		// The material list is cached per mission ID, battle count and extra dungeon state.
		if(materiallastBuildListMissionID != missionID || materiallastBuildBattleCount != GlobalParam.battleCount || materiallastBuildExtraDungeonFlg != GlobalParam.ExtraDungeonFlg)
		{
			MaterialBuildList(missionID);
			materiallastBuildListMissionID = missionID;
			materiallastBuildBattleCount = GlobalParam.battleCount;
			materiallastBuildExtraDungeonFlg = GlobalParam.ExtraDungeonFlg;
		}

		var hit = 0;
		int itemID = -1;
		int par = 0 ;
		var maxNum = 0 ;
		for(int i = 0; i < dropMaterialDataList0.Count; i++){
			maxNum += dropMaterialDataList0[i].Par;
		}
		
		// The upper bound is exclusive, so each entry is chosen with probability weight over
		// total.
		par = UnityEngine.Random.Range(0,maxNum);
	
		for(int i = 0; i < dropMaterialDataList0.Count; i++){
			hit += dropMaterialDataList0[i].Par;
			if(hit > par)
			{
				itemID = dropMaterialDataList0[i].ID;
				break;
			}
		}
		return itemID;
	}
}

