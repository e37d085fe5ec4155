/*
 * Builds randomized item records as 17-int arrays and either passes them to
 * GetState.SetGetItemData or stores them in PlayerPrefs as colon-joined strings. ItemGenerate
 * rolls an AreaState value from clear counts (or the mission table) plus a bonus weighted by
 * GlobalParam.battleCount. It then scales four stats from ItemData.ItemDatas by that value and by
 * rarity, and fills the trait, bonus-count and skill slots through the private helpers.
 * NormalItemGenerate repeats the AreaState roll but stores only a few fields.
 * UnityEngine.Random.Range with ints excludes its upper bound, which every threshold below relies
 * on.
 */
using UnityEngine;

public class ItemDataGenerate : MonoBehaviour {

	public static int ItemGenerate(int itemBaseID,int rearty,bool GetFlg, int dataIndex){
		
		// Slots: [0] base column 0, [1..4] stats, [5] AreaState, [6..11] three trait id/value
		// pairs, [12] rarity, [13] counter, [14] skill, [15] bonus count, [16] skill level.
		int[] GetItemData = new int[17];

		int AreaState = 0;


		// A local copy, so the clamps below leave GlobalParam.battleCount untouched.
		int battleCount = GlobalParam.battleCount;

		if(GlobalParam.ExtraDungeonFlg)
		{
			AreaState = 60+PlayerPrefs.GetInt("ExtraDungeonCleaerCount");
			
			// With the clamp at 10, tmpRAte spans 0..114; battleCount 5 and a roll of 70 give 80,
			// which lands in the >67 band and adds 6..8.
			if(battleCount > 10){
				battleCount = 10; 
			}

			int tmpRAte = Random.Range (0,95)+(battleCount*2);
			
			if(tmpRAte > 98){
				AreaState += Random.Range (15,20);
			}else
			if(tmpRAte > 92){
				AreaState += Random.Range (12,15);
			}else
			if(tmpRAte > 82){
				AreaState += Random.Range (9,12);
			}else
			if(tmpRAte > 67){
				AreaState += Random.Range (6,9);
			}else
			if(tmpRAte > 47){
				AreaState += Random.Range (3,6);
			}else
			if(tmpRAte > 22){
				AreaState += Random.Range (1,3);
			}
		}else{
			// The percentage steps below scale this whole baseline, not only the clear-count part.
			AreaState = 1 + MissionData.AreaSeanDatas[GlobalParam.missionID,3]+PlayerPrefs.GetInt("CleaerCount")*2;

			if(battleCount > 30){
				battleCount = 30; 
			}
			
			// tmpRAte spans 0..244 once battleCount is clamped to 30. For example, AreaState 20
			// and tmpRAte 145 fall in the >140 band: 20 + 5 + (int)3.0 = 28.
			int tmpRAte = Random.Range (0,95)+(battleCount*5);
			
			if(tmpRAte > 200){
				AreaState += (int)(AreaState*0.2f) + Random.Range (7,battleCount/2);
			}else
				if(tmpRAte > 170){
				AreaState += 7 + (int)(AreaState*0.2f);
			}else
			if(tmpRAte > 155){
				AreaState += 6+ (int)(AreaState*0.175f);
			}else
			if(tmpRAte > 140){
				AreaState += 5+ (int)(AreaState*0.15f);
			}else
			if(tmpRAte > 130){
				AreaState += 4+ (int)(AreaState*0.125f);
			}else
			if(tmpRAte > 120){
				AreaState += 3+ (int)(AreaState*0.1f);
			}else
			if(tmpRAte > 100){
				AreaState += 2 + (int)(AreaState*0.075f);
			}else
			if(tmpRAte > 85){
				AreaState += 1 + (int)(AreaState*0.05f);
			}
		}

		int itemkouka = GetKoukakaisuu();

		//値を決めて書き込みの直前に効果をランダムを付けたりする
		for(int i = 0; i < 4 ; i++){
			// Slot 3 copies ItemDatas column 5 as-is, without the AreaState or rarity scaling.
			if(i == 2){
				GetItemData[i+1] = ItemData.ItemDatas[itemBaseID,i*2+1];
			}else{
				//アイテムの基本値+BONヌスで抽選範囲を決必要あり
				int maxBase = ItemData.ItemDatas[itemBaseID,i*2+1]+(int)(ItemData.ItemDatas[itemBaseID,i*2+2]*(AreaState/20.0f));
				maxBase = maxBase + (int)((maxBase * ItemData.ItemDatas[itemBaseID,22])/100.0f*rearty);
				int minBase = ItemData.ItemDatas[itemBaseID,i*2+1]+(int)(ItemData.ItemDatas[itemBaseID,i*2+2]*(AreaState/20.0f));
				minBase = minBase + (int)((minBase *ItemData.ItemDatas[itemBaseID,22])/100.0f*(rearty-1));
				
				int iTemp = UnityEngine.Random.Range(minBase, maxBase);
				
				GetItemData[i+1] = iTemp;
				
				//効果を抽選してセットする処理
				if(GetItemData[i+1] > 0){
					for(int j = 0; j < itemkouka; j++){
						GetItemData[i+1] = GetState.GetItemGreadNum(i,GetItemData[i+1],j);
					}
				}
			}
		}

		//付加特性を抽選してセットする処理
		int[,] getAbirity = CheckAbirity(itemBaseID,rearty);
		// Unused trait slots are written as -1 in both the id and the value.
		for(int i = 0; i < 3 ; i++){
			if(getAbirity[i,0] != -1){
				GetItemData[i*2+6] = getAbirity[i,0];
				GetItemData[i*2+7] = getAbirity[i,1];
			}else{
				GetItemData[i*2+6] = -1;
				GetItemData[i*2+7] = -1;
			}
		}

		GetItemData[5] = AreaState;
		
		//装備品を抽選してセットする
		GetItemData[0] = ItemData.ItemDatas[itemBaseID,0];
		GetItemData[12] = rearty;

		// The stored value is the counter before the increment, and every call advances it,
		// whichever branch follows.
		GetItemData[13] = PlayerPrefs.GetInt("GetItemCount");
		PlayerPrefs.SetInt ("GetItemCount" ,PlayerPrefs.GetInt("GetItemCount") + 1);
		
		GetItemData[15] = itemkouka;

		//ブランクスキルなら特技を付ける処理

		if(ItemData.ItemDatas[itemBaseID, 17] == 0){
			GetItemData[14] = GetRageSkill(ItemData.ItemDatas[itemBaseID, 16]);
			GetItemData[16] = GetSkillLevel();
		}else{
			GetItemData[14] = -1;
			GetItemData[16] = -1;
		}
		
		int getID = -1;
		// Only this branch can return something other than -1.
		if(GetFlg){
			getID = GetState.SetGetItemData(GetItemData,-1,false);
		}else{
			// Format is every slot followed by ':', trailing colon included, e.g. "5:120:...:-1:".
			string strTmp = string.Empty;
			for(int i = 0; i < GetItemData.Length; i++){
				strTmp = strTmp + GetItemData[i].ToString() + ":";
			}
			UnityEngine.PlayerPrefs.SetString("TmpItemData" + dataIndex,strTmp);
		}
		return getID;
	}

	private static int[,] CheckAbirity(int itemBaseID, int rearty){

		int checkableAbirty = 0;

		int maxAbirty = rearty-1;

		int[,] returnData = new int[3,2];

		for(int i = 0; i < returnData.GetLength(0); i++){
			returnData[i,0] = -1;
		}
		
		if(maxAbirty>0){

			for(int i = 0; i < 3; i ++){
				// AbirtyData rows hold groups of four columns: trait id, value min, value max and
				// an acceptance threshold. The row is picked by ItemDatas column 13, and -1 in the
				// id column marks an empty group.
				int roomNum = Random.Range(0,ItemData.AbirtyData.GetLength(1)/4);
	
				if(ItemData.AbirtyData[ItemData.ItemDatas[itemBaseID,13],roomNum*4] != -1){
					
					// A group that is empty or already chosen still uses up one of the three
					// attempts.
					if(CheckAddAbrty(itemBaseID, returnData, roomNum)){

						// Higher rarity shrinks the roll range, so acceptance gets easier: rarity
						// 2 with no traits gives 100-4*6=76, and rarity 3 gives 37 for the first
						// trait and 55 for the second.
						int addedABData = 100-(rearty * rearty * (4 + rearty-checkableAbirty*2));
						if(addedABData <0){
							addedABData = 0;
						}
						int getCheack = Random.Range(0,addedABData);

					
						if(getCheack < ItemData.AbirtyData[ItemData.ItemDatas[itemBaseID,13],roomNum*4+3]){
							returnData[checkableAbirty,0] = ItemData.AbirtyData[ItemData.ItemDatas[itemBaseID,13],roomNum*4];
							returnData[checkableAbirty,1] = Random.Range (ItemData.AbirtyData[ItemData.ItemDatas[itemBaseID,13],roomNum*4+1],ItemData.AbirtyData[ItemData.ItemDatas[itemBaseID,13],roomNum*4+2]);

							// Rarity 3 rolls 9..99: up to 20 keeps 40% of the value, up to 65
							// keeps 60%, and anything above keeps it whole. The floor below keeps
							// it at least 1.
							int abOutRate = Random.Range(rearty*rearty,100);

							if(abOutRate <= 20){
								returnData[checkableAbirty,1] = (int)(returnData[checkableAbirty,1]*0.4f);
							}else
								if(abOutRate <= 65){
								returnData[checkableAbirty,1] = (int)(returnData[checkableAbirty,1]*0.6f);
							}

							if(returnData[checkableAbirty,1] < 1){
								returnData[checkableAbirty,1] =1;
							}
							checkableAbirty++;
						}
					
					// Rarity n allows at most n-1 traits; rarity 1 never gets any, because the
					// limit is 0 and the loop above is not entered.
					if(checkableAbirty >= maxAbirty){
						break;
					}
					}
					
				}
			}
		}

		return returnData;
	}
	
	private static bool CheckAddAbrty(int itemBaseID, int[,] abirtyData, int i){
		bool contLoop = true;
		
		// Unfilled slots hold -1, which cannot match because the caller only passes groups whose
		// id is not -1.
		if(ItemData.AbirtyData[ItemData.ItemDatas[itemBaseID,13],i*4] == abirtyData[0,0]
		   || ItemData.AbirtyData[ItemData.ItemDatas[itemBaseID,13],i*4] == abirtyData[1,0]
		   ||ItemData.AbirtyData[ItemData.ItemDatas[itemBaseID,13],i*4] == abirtyData[2,0]){
			contLoop = false;
		}
		
		return contLoop;
	}

	private static int GetRageSkill(int ListID){
		int tmpValue = 0;

		// Cumulative pick: with weights 30 then 70, rolls 0..30 choose the first entry and 31..99
		// the second.
		int RateNum = UnityEngine.Random.Range(0,100);
		int getType = -1;
		for(int i = 0; i < ParkData.RageTypeEncount.GetLength(1)/2; i++){
			tmpValue += ParkData.RageTypeEncount[ListID,i*2+1];

			if(tmpValue >= RateNum){
				getType = ParkData.RageTypeEncount[ListID,i*2];
				break;
			}
		}

		int getID = -1;
		RateNum = UnityEngine.Random.Range(0,100);
		tmpValue = 0;
		// The type picked above selects the row of per-type id weights.
		for(int i = 0; i < ParkData.RageIDEncount.GetLength(1)/2; i++){
			tmpValue += ParkData.RageIDEncount[getType,i*2+1];
			
			if(tmpValue >= RateNum){
				getID = ParkData.RageIDEncount[getType,i*2];
				break;
			}
		}

		return getID;
	}

	//ノーマルアイテムの場合
	public static int NormalItemGenerate(int itemBaseID,int itemIndex, bool GetFlg){
		

		int AreaState = 0;

		// Unlike ItemGenerate, this baseline has no +1.
		AreaState = MissionData.AreaSeanDatas[GlobalParam.missionID,3]+PlayerPrefs.GetInt("CleaerCount")*2;

		// In the "Home" scene the value comes from GetState, and no battle-based bonus is applied.
		if(Application.loadedLevelName == "Home"){
			AreaState = GetState.GetNormaltemLevel_Home();
		}else{
			int battleCount = GlobalParam.battleCount;
			
			if(GlobalParam.ExtraDungeonFlg)
			{
				AreaState = 60+PlayerPrefs.GetInt("ExtraDungeonCleaerCount");
				
				if(battleCount > 10){
					battleCount = 10; 
				}
				
				int tmpRAte = UnityEngine.Random.Range (0,95)+(battleCount*2);
				
				if(tmpRAte > 98){
					AreaState += UnityEngine.Random.Range (15,20);
				}else
					if(tmpRAte > 92){
					AreaState += UnityEngine.Random.Range (12,15);
				}else
					if(tmpRAte > 82){
					AreaState += UnityEngine.Random.Range (9,12);
				}else
					if(tmpRAte > 67){
					AreaState += UnityEngine.Random.Range (6,9);
				}else
					if(tmpRAte > 47){
					AreaState += UnityEngine.Random.Range (3,6);
				}else
					if(tmpRAte > 22){
					AreaState += UnityEngine.Random.Range (1,3);
				}
			}else{
				
				if(battleCount > 30){
					battleCount = 30; 
				}
				
				int tmpRAte = UnityEngine.Random.Range (0,95)+(battleCount*5);
				
				if(tmpRAte > 200){
					AreaState += (int)(AreaState*0.2f) + UnityEngine.Random.Range (7,battleCount/2);
				}else
					if(tmpRAte > 170){
					AreaState += 7 + (int)(AreaState*0.2f) ;
				}else
					if(tmpRAte > 155){
					AreaState += 6 + (int)(AreaState*0.175f); 
				}else
					if(tmpRAte > 140){
					AreaState += 5 + (int)(AreaState*0.15f); 
				}else
					if(tmpRAte > 130){
					AreaState += 4 + (int)(AreaState*0.125f);
				}else
					if(tmpRAte > 120){
					AreaState += 3 + (int)(AreaState*0.1f);
				}else
					if(tmpRAte > 100){
					AreaState += 2 + (int)(AreaState*0.075f);
				}else
					if(tmpRAte > 85){
					AreaState += 1 + (int)(AreaState*0.05f);
				}
			}
		}


		// Slot 0 is -1, slot 1 carries the base id, and slot 12 takes NormalItemDatas column 9;
		// the stat, trait and skill slots stay 0.
		int[] getItemData = {-1,itemBaseID,0,0,0,AreaState,0,0,0,0,0,0,ItemData.NormalItemDatas[itemBaseID,9],0,0,0,0};

		if(GetFlg){
			itemIndex = GetState.SetGetItemData(getItemData, itemIndex,false);
		}else{
			string strTmp = string.Empty;
			for(int i = 0; i < getItemData.Length; i++){
				strTmp = strTmp + getItemData[i].ToString() + ":";
			}
			PlayerPrefs.SetString("TmpItemData" + itemIndex,strTmp);
		}

		
		return itemIndex;
	}

	//ブランクスキルのレベルを抽選する
	public static int GetSkillLevel(){
		int skillLevel = 1;

		int battleCount =GlobalParam.battleCount;
		if(battleCount > 20){
			battleCount = 20; 
		}

		// Range 0..109. With no battles, level 1 is 60/90, level 2 is 25/90, level 3 is 5/90 and
		// level 4 cannot occur; each battle, up to 20, shifts rolls upward.
		int skillGetRate = UnityEngine.Random.Range(0,90) + battleCount;

		if(skillGetRate < 60){
			skillLevel = 1;
		}else
		if(skillGetRate < 85){
			skillLevel = 2;
		}else
		if(skillGetRate < 95){
			skillLevel = 3;
		}else{
			skillLevel = 4;
		}

		return skillLevel;
	}

	private static int GetKoukakaisuu(){
		int KoukaBairitu = 0;
		int battleCount = GlobalParam.battleCount;

		if(battleCount > 30){
			battleCount = 30; 
		}
		
		// With battleCount 0 the range is 0..8999, giving 0 bonuses for 8000/9000 of rolls and 1
		// for the rest. Adding 35 per battle, up to +1050, is what makes counts 2..4 reachable.
		int tmpRAte = UnityEngine.Random.Range (0,9000)+(battleCount*35);

		if(tmpRAte < 8000){
			KoukaBairitu = 0;
		}else
		if(tmpRAte < 9100){
			KoukaBairitu = 1;
		}else
		if(tmpRAte < 9700){
			KoukaBairitu = 2;
		}else
		if(tmpRAte < 9950){
			KoukaBairitu = 3;
		}else{
			KoukaBairitu = 4;
		}

		return KoukaBairitu;
	}
}
