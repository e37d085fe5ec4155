using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The save and the rules built on it. Items are saved as colon-joined 17-int records under
/// ItemData, ItemBoxData and TmpItemData plus a slot number, perks as 6-int records under
/// ParkData. The lists below are cleared and refilled by the loaders, never replaced, because
/// other classes keep references to them.
/// </summary>
public class GetState : MonoBehaviour {

	public static List<ItemDataList> haveItemDataList = new List<ItemDataList>();
	public static List<ItemDataList> haveItemBoxDataList = new List<ItemDataList>();
	public static List<ItemDataList> NPCHaveItemDataList = new List<ItemDataList>();
	public static List<ParkDataList> haveParkDataList = new List<ParkDataList>();

	/// <summary>
	/// Rage skill used while no weapon is worn (the first attack skill).
	/// </summary>
	static int defaltRageSkillID = 12;
	static int maxIntNum = 99999999;

	//---------------------------------------------------------
	// save records
	//---------------------------------------------------------

	/// <summary>
	/// Parses "v0:v1:...:v16:". A missing key ("") gives 17 zeros.
	/// </summary>
	public static int[] ItemIndexData(string data){
		return ParseRecord(data, 17);
	}

	static int[] ParseRecord(string data, int length){
		int[] record = new int[length];
		string[] values = data.Split(':');
		for(int i = 0; i < length && i < values.Length; i++){
			if(values[i] != string.Empty){
				record[i] = int.Parse(values[i]);
			}
		}
		return record;
	}

	static string JoinRecord(int[] data){
		string strTmp = string.Empty;
		for(int i = 0; i < data.Length; i++){
			strTmp = strTmp + data[i].ToString() + ":";
		}
		return strTmp;
	}

	/// <summary>
	/// Saves an item record to the bag (or the box with boxFlg). Index -1 takes the first free
	/// slot; returns the slot, or -1 when there is none. The lists are left to the caller.
	/// </summary>
	public static int SetGetItemData(int[] data, int index, bool boxFlg){
		if(index == -1){
			if(boxFlg){
				index = GetItemBoxIndex();
			}else{
				index = GetItemIndex();
			}
			if(index == -1){
				return -1;
			}
		}
		if(boxFlg){
			PlayerPrefs.SetString("ItemBoxData" + index, JoinRecord(data));
		}else{
			PlayerPrefs.SetString("ItemData" + index, JoinRecord(data));
		}
		return index;
	}

	public static void SetItemList(int index, int[] data){
		haveItemDataList.Add(NewItem(index, data));
		GlobalParam.itemHaveNum++;
	}

	static ItemDataList NewItem(int index, int[] d){
		return new ItemDataList(index, d[0], d[1], d[2], d[3], d[4], d[5], d[6], d[7], d[8], d[9], d[10], d[11], d[12], d[13], d[14], d[15], d[16]);
	}

	/// <summary>
	/// First free bag slot, or -1 when the bag is full. Reserves nothing.
	/// </summary>
	public static int GetItemIndex(){
		return FreeSlot("ItemData", GlobalParam.maxHaveItemNum);
	}

	/// <summary>
	/// First free box slot, or -1 when the box is full.
	/// </summary>
	public static int GetItemBoxIndex(){
		return FreeSlot("ItemBoxData", GlobalParam.itemBoxMaxNum);
	}

	/// <summary>
	/// First free perk slot, or -1 when every one is taken.
	/// </summary>
	public static int GetParkIndex(){
		return FreeSlot("ParkData", GlobalParam.maxHaveParkNum);
	}

	static int FreeSlot(string key, int max){
		for(int i = 0; i < max; i++){
			if(!PlayerPrefs.HasKey(key + i)){
				return i;
			}
		}
		return -1;
	}

	public static int[] GetParkData(int dataIndex){
		return ParseRecord(PlayerPrefs.GetString("ParkData" + dataIndex), 6);
	}

	public static void SetGetParkData(int[] datas, int dataIndex){
		PlayerPrefs.SetString("ParkData" + dataIndex, JoinRecord(datas));
	}

	/// <summary>
	/// First launch: the values other code reads before anything writes them. GameDataInstance
	/// itself is set when the opening ends.
	/// </summary>
	public static void GameDataInstance(){
		for(int i = 0; i < 3; i++){
			PlayerPrefs.SetInt("UnitItem0_" + i, -1);
		}
		for(int i = 0; i < GlobalParam.maxParkNum; i++){
			PlayerPrefs.SetInt("EquipPark" + i, -1);
		}
		PlayerPrefs.SetInt("PlayerObjID", 108);
		for(int i = 0; i < 5; i++){
			PlayerPrefs.SetInt("PlayerParam" + i + "_0", 10);
		}
		PlayerPrefs.SetInt("PlayerLevel", 1);
		PlayerPrefs.SetInt("HaveGold", 300);
	}

	//---------------------------------------------------------
	// loaders
	//---------------------------------------------------------

	public static void GetPlayerStatsu(){
		GlobalParam.haveGold = PlayerPrefs.GetInt("HaveGold");
		GlobalParam.maxHaveItemNum = GlobalParam.defaltHaveItemNum + PlayerPrefs.GetInt("DevelopPower33") * ItemData.DeveropItemDatas[33, 8];
		GlobalParam.itemBoxMaxNum = GlobalParam.defaltHaveItemBoxNum + PlayerPrefs.GetInt("DevelopPower44") * ItemData.DeveropItemDatas[44, 8];
	}

	public static void GetItemData(int unitIndex, bool allFlg, int kind){
		LoadItems(haveItemDataList, "ItemData", GlobalParam.maxHaveItemNum);
		GlobalParam.itemHaveNum = haveItemDataList.Count;
	}

	public static void GetItemBoxList(){
		LoadItems(haveItemBoxDataList, "ItemBoxData", GlobalParam.itemBoxMaxNum);
	}

	public static void GetNPCItemData(){
		LoadItems(NPCHaveItemDataList, "TmpItemData", GlobalParam.maxNPCItemDataNum);
	}

	static void LoadItems(List<ItemDataList> list, string key, int max){
		list.Clear();
		for(int i = 0; i < max; i++){
			if(PlayerPrefs.HasKey(key + i)){
				list.Add(NewItem(i, ItemIndexData(PlayerPrefs.GetString(key + i))));
			}
		}
	}

	public static void GetParkDataList(){
		haveParkDataList.Clear();
		for(int i = 0; i < GlobalParam.maxHaveParkNum; i++){
			if(PlayerPrefs.HasKey("ParkData" + i)){
				int[] d = GetParkData(i);
				haveParkDataList.Add(new ParkDataList(i, d[0], d[1], d[2], d[3], d[4], d[5]));
			}
		}
		GlobalParam.haveParkNum = haveParkDataList.Count;
	}

	//---------------------------------------------------------
	// unit stats
	//---------------------------------------------------------

	/// <summary>
	/// Rebuilds the unit's abilities and stats from the saved equipment and perks. With preview the
	/// item in slot itemIndex (TmpItemData with npcFlg, else ItemData) takes the place of the one
	/// worn in slot kind. Returns the five base stats.
	/// </summary>
	public static int[] GetUnitParam(bool preview, int kind, int itemIndex, int level, bool allFlg, int subIndex, int unitIndex, bool npcFlg, int[] addParam){
		for(int i = 0; i < GlobalParam.unitAbrty.GetLength(1); i++){
			GlobalParam.unitAbrty[unitIndex, i] = 0;
		}
		int[][] equips = new int[3][];
		for(int k = 0; k < 3; k++){
			int slot = PlayerPrefs.GetInt("UnitItem" + unitIndex + "_" + k);
			if(slot != -1 && PlayerPrefs.HasKey("ItemData" + slot)){
				equips[k] = ItemIndexData(PlayerPrefs.GetString("ItemData" + slot));
			}
		}
		if(preview){
			string key = npcFlg ? "TmpItemData" : "ItemData";
			equips[kind] = ItemIndexData(PlayerPrefs.GetString(key + itemIndex));
		}
		GlobalParam.weight[unitIndex] = 0;
		for(int k = 0; k < 3; k++){
			int[] d = equips[k];
			if(d == null){
				continue;
			}
			GlobalParam.unitAbrty[unitIndex, 7] += d[1];
			GlobalParam.unitAbrty[unitIndex, (int)GameParam.UNIT_STATUS.DEF] += d[2];
			GlobalParam.unitAbrty[unitIndex, 11] += d[4];
			GlobalParam.weight[unitIndex] += d[3];
			for(int s = 0; s < 3; s++){
				if(d[s * 2 + 6] >= 0){
					GlobalParam.unitAbrty[unitIndex, d[s * 2 + 6]] += d[s * 2 + 7];
				}
			}
		}
		for(int p = 0; p < GlobalParam.maxParkNum; p++){
			int parkIndex = PlayerPrefs.GetInt("EquipPark" + p);
			if(parkIndex != -1 && PlayerPrefs.HasKey("EquipPark" + p) && PlayerPrefs.HasKey("ParkData" + parkIndex)){
				int[] park = GetParkData(parkIndex);
				GlobalParam.unitAbrty[unitIndex, park[2]] += park[3];
				if(park[4] >= 0){
					GlobalParam.unitAbrty[unitIndex, park[4]] += park[5];
				}
			}
		}
		GlobalParam.weaponObjID[unitIndex] = equips[0] != null ? equips[0][0] : -1;
		GlobalParam.shealdObjID[unitIndex] = equips[2] != null ? equips[2][0] : -1;
		if(equips[0] != null && equips[0][14] >= 0){
			GlobalParam.rageSkillID[unitIndex] = equips[0][14];
			GlobalParam.rageSkillLevel[unitIndex] = equips[0][16];
		}else{
			GlobalParam.rageSkillID[unitIndex] = defaltRageSkillID;
			GlobalParam.rageSkillLevel[unitIndex] = 1;
		}
		GlobalParam.maxRage[unitIndex] = ParkData.RageSkillDatas[GlobalParam.rageSkillID[unitIndex], 2];

		int[] param = new int[5];
		for(int i = 0; i < 5; i++){
			param[i] = PlayerPrefs.GetInt("PlayerParam" + i + "_" + unitIndex) + GlobalParam.unitAbrty[unitIndex, i];
			if(addParam != null){
				param[i] += addParam[i];
			}
		}
		param[2] += param[2] * GlobalParam.unitAbrty[unitIndex, 12] / 100;
		for(int i = 0; i < 5; i++){
			GlobalParam.baseParameta[unitIndex, i] = param[i];
		}
		GlobalParam.ATK[unitIndex] = GetUnitATK(level, -1, unitIndex, param[0]);
		GlobalParam.DEF[unitIndex] = GetUnitDEF(level, -1, unitIndex, param[4]);
		GlobalParam.maxHP[unitIndex] = GetUnitHP(level, -1, unitIndex, param[1]);
		return param;
	}

	/// <summary>
	/// Level and strength, plus the flat attack of the gear (ability 7), raised by ability 6, the
	/// ability of the worn weapon's kind (21 to 27) and the attack device.
	/// </summary>
	public static int GetUnitATK(int level, int itemIndex, int unitIndex, int power){
		int rate = 100 + GlobalParam.unitAbrty[unitIndex, 6] + PlayerPrefs.GetInt("DevelopPower0") * ItemData.DeveropItemDatas[0, 8];
		int weapon = GlobalParam.weaponObjID[unitIndex];
		if(weapon != -1 && ItemData.ItemDatas[weapon, 16] < 7){
			rate += GlobalParam.unitAbrty[unitIndex, 21 + ItemData.ItemDatas[weapon, 16]];
		}
		return (level * 2 + power * 3 + GlobalParam.unitAbrty[unitIndex, 7]) * rate / 100;
	}

	/// <summary>
	/// Level and reason, plus the flat defence of the gear (ability 9), raised by ability 8 and the
	/// defence device.
	/// </summary>
	public static int GetUnitDEF(int level, int itemIndex, int unitIndex, int power){
		int rate = 100 + GlobalParam.unitAbrty[unitIndex, 8] + PlayerPrefs.GetInt("DevelopPower11") * ItemData.DeveropItemDatas[11, 8];
		return (level + power * 2 + GlobalParam.unitAbrty[unitIndex, (int)GameParam.UNIT_STATUS.DEF]) * rate / 100;
	}

	/// <summary>
	/// Level and vitality, plus the flat HP of the gear (ability 11), raised by ability 10 and the
	/// HP device, whose step changes to row 77 after level 10.
	/// </summary>
	public static int GetUnitHP(int level, int itemIndex, int unitIndex, int power){
		int develop = PlayerPrefs.GetInt("DevelopPower22");
		int developRate = develop * ItemData.DeveropItemDatas[22, 8];
		if(develop > 10){
			developRate = 10 * ItemData.DeveropItemDatas[22, 8] + (develop - 10) * ItemData.DeveropItemDatas[77, 8];
		}
		int rate = 100 + GlobalParam.unitAbrty[unitIndex, 10] + developRate;
		return (50 + level * 5 + power * 5 + GlobalParam.unitAbrty[unitIndex, 11]) * rate / 100;
	}

	/// <summary>
	/// Gold for one training step at this level to this stat value.
	/// </summary>
	public static int GetLevelUpNeedGold(int level, int paramNum){
		return (level + paramNum) * 10;
	}

	/// <summary>
	/// A shield or sub item can't be worn with a two-handed weapon (animator 2 or 3).
	/// </summary>
	public static bool CheckQuiteEnable(int itemDataIndex, int unitIndex){
		int id = haveItemDataList[itemDataIndex].ID;
		if(id < 0 || ItemData.ItemDatas[id, (int)GameParam.ITEM_PARAM_KIND.KIND] != (int)GameParam.ITEM_KIND.SUB_WEAPON){
			return true;
		}
		int slot = PlayerPrefs.GetInt("UnitItem" + unitIndex + "_0");
		if(slot == -1 || !PlayerPrefs.HasKey("ItemData" + slot)){
			return true;
		}
		int weapon = ItemIndexData(PlayerPrefs.GetString("ItemData" + slot))[0];
		return ItemData.ItemDatas[weapon, 18] != 2 && ItemData.ItemDatas[weapon, 18] != 3;
	}

	/// <summary>
	/// The value after upgrade step count: each step adds 5% plus 1% per step already taken, at
	/// least 1.
	/// </summary>
	public static int GetItemGreadNum(int kind, int value, int count){
		return value + System.Math.Max(1, value * (5 + count) / 100);
	}

	/// <summary>
	/// The skill's percentage (column 1) raised 10% per level over 1 and by ability 14.
	/// </summary>
	public static int GetRageSkillNum(int rageSkillID, int level, int unitIndex){
		int num = ParkData.RageSkillDatas[rageSkillID, 1];
		num += num * (level - 1) * 10 / 100;
		return num * (100 + GlobalParam.unitAbrty[unitIndex, 14]) / 100;
	}

	//---------------------------------------------------------
	// prices
	//---------------------------------------------------------

	/// <summary>
	/// Rolls the market state (0 stable, 1 war, 2 famine, 3 good market, 4 bad market) and sets the
	/// buy and sell rates of the six price groups (weapons, armour, shields, food, metal, goods).
	/// </summary>
	public static void GetTradRate(){
		int state = Random.Range(0, 5);
		PlayerPrefs.SetInt("PriceLateStietion", state);
		for(int i = 0; i < 6; i++){
			float buy = 1f;
			float sell = 0.5f;
			if((state == 1 && (i <= 2 || i == 4)) || (state == 2 && i == 3)){
				buy = 1.3f;
				sell = 0.7f;
			}else if(state == 3){
				buy = 1.2f;
				sell = 0.65f;
			}else if(state == 4){
				buy = 0.9f;
				sell = 0.3f;
			}
			GlobalParam.itemBuyPriceRate[i] = buy;
			GlobalParam.itemSellPriceRate[i] = sell;
		}
	}

	static int PriceGroup(ItemDataList item){
		if(item.ID >= 0){
			return ItemData.ItemDatas[item.ID, (int)GameParam.ITEM_PARAM_KIND.KIND];
		}
		int kind = ItemData.NormalItemDatas[item.ATK, 10];
		if(kind == 0 || kind == 2){
			return 3;
		}
		if(kind == 4 || kind == 5){
			return 4;
		}
		return 5;
	}

	static int ItemValue(ItemDataList item){
		if(item.ID >= 0){
			return (item.ATK + item.DEF + item.HP / 2 + item.level + 10) * (item.Rearty + 1) * (10 + item.kyoukaCount * 2) / 10;
		}
		return (ItemData.NormalItemDatas[item.ATK, 9] + 1) * 20 + item.level;
	}

	/// <summary>
	/// Sell price at the current rate, or at the stable rate when rateFlg is false.
	/// </summary>
	public static int GetSellPrice(List<ItemDataList> list, int index, bool rateFlg){
		float rate = rateFlg ? GlobalParam.itemSellPriceRate[PriceGroup(list[index])] : 0.5f;
		return System.Math.Max(1, (int)(ItemValue(list[index]) * rate));
	}

	public static int GetBuyPrice(List<ItemDataList> list, int index){
		return System.Math.Max(1, (int)(ItemValue(list[index]) * GlobalParam.itemBuyPriceRate[PriceGroup(list[index])]));
	}

	/// <summary>
	/// Keeps a running total between 0 and 99999999.
	/// </summary>
	public static int CheckIntNum(int num){
		return System.Math.Min(maxIntNum, System.Math.Max(0, num));
	}

	/// <summary>
	/// GrowPoints for one perk draw; each draw paid with points raises the next by 50.
	/// </summary>
	public static int GetGatyaPoint(){
		return 100 + PlayerPrefs.GetInt("GatyaBuyNum") * 50;
	}

	/// <summary>
	/// Column 2 plus 2 per level, raised by ability 39.
	/// </summary>
	public static int GetItemHpRecoverNum(int normalItemID, int level){
		return (ItemData.NormalItemDatas[normalItemID, 2] + level * 2) * (100 + GlobalParam.unitAbrty[0, 39]) / 100;
	}

	public static int GetNormaltemLevel_Home(){
		return 1 + PlayerPrefs.GetInt("CleaerCount") * 2;
	}

	//---------------------------------------------------------
	// battle and event rolls
	//---------------------------------------------------------

	/// <summary>
	/// Attack less half the defence; a rage attack (skill type 0) of the attacker scales it by the
	/// skill's percentage.
	/// </summary>
	public static int GetDamage(int atk, int def, int attacker){
		int damage = atk - def / 2;
		if(GlobalParam.doRageUnitIndex == attacker && ParkData.RageSkillDatas[GlobalParam.rageSkillID[attacker], 0] == 0){
			damage = damage * GetRageSkillNum(GlobalParam.rageSkillID[attacker], GlobalParam.rageSkillLevel[attacker], attacker) / 100;
		}
		return damage;
	}

	/// <summary>
	/// 3% plus ability 16, which is kept in tenths of a percent.
	/// </summary>
	public static bool CliticalChance(int unitIndex){
		return Random.Range(0, 1000) < 30 + GlobalParam.unitAbrty[unitIndex, 16];
	}

	/// <summary>
	/// 30% for the first follow-up, halved for each further one, plus the player's ability 20.
	/// </summary>
	public static bool CheckComboAttackChance(int count){
		return Random.Range(0, 100) < (30 >> System.Math.Min(count, 5)) + GlobalParam.unitAbrty[0, 20];
	}

	/// <summary>
	/// Whether the hit unit starts bleeding: 5%, plus the player's ability 42 when the player is
	/// hit (halved when guarded) or ability 41 (tenths) when the player hits. Sets bloodFlg.
	/// </summary>
	public static bool CheckBlood(int unitIndex, int type){
		int chance = 5;
		if(unitIndex == 0){
			chance += GlobalParam.unitAbrty[0, 42];
			if(type == 1){
				chance /= 2;
			}
		}else{
			chance += GlobalParam.unitAbrty[0, 41] / 10;
		}
		bool blood = Random.Range(0, 100) < chance;
		if(blood){
			GlobalParam.bloodFlg[unitIndex] = true;
		}
		return blood;
	}

	public static bool GetEnemyFarstAttack(){
		return Random.Range(0, 100) < 30 - GlobalParam.unitAbrty[0, 34];
	}

	public static bool GetEscape(){
		return Random.Range(0, 100) < 50 + GlobalParam.unitAbrty[0, 17];
	}

	public static bool CheckMarcy(){
		return Random.Range(0, 100) < 50;
	}

	public static bool GetGemChance(){
		return Random.Range(0, 100) < 30;
	}

	public static bool ToreadCheck(){
		return Random.Range(0, 100) < 50 + GlobalParam.unitAbrty[0, 18];
	}

	/// <summary>
	/// 40% plus the player's dexterity.
	/// </summary>
	public static bool GetOpenTorejyar(){
		return Random.Range(0, 100) < 40 + GlobalParam.baseParameta[0, 2];
	}

	/// <summary>
	/// Battles to the floor boss: 5, one more per five clears, at most 10.
	/// </summary>
	public static int GetExtraDungeonFloor(){
		return System.Math.Min(10, 5 + PlayerPrefs.GetInt("ExtraDungeonCleaerCount") / 5);
	}

	public static int GetRandNum(int max){
		return Random.Range(0, max);
	}
}
