using UnityEngine;

/// <summary>
/// Named indexes and kinds shared by the item code. Each value is an index into a table or a
/// save record, so it is cast to int where it is used.
/// </summary>
public class GameParam : MonoBehaviour {

	/// <summary>ItemDatas column 17.</summary>
	public enum ITEM_KIND { WEAPON = 0, ARMER = 1, SUB_WEAPON = 2 }
	/// <summary>ItemDatas columns.</summary>
	public enum ITEM_PARAM_KIND { WEAPON = 0, HAIRSHITU_R = 11, SUB_HAIRSHITU_R = 12, SUB_KIND = 16, KIND = 17 }
	/// <summary>Fields of a saved item record.</summary>
	public enum ITEM_DATA_INDEX { ATK = 1, DEF = 2, WEIGHT = 3 }
	public enum ITEM_PICT_INDEX { ITEM = 0, NORMAL_ITEM = 1 }
	/// <summary>Normal item ids of the upgrade ores.</summary>
	public enum ITEM_INDEX { KYOUKA_ITEM_TYUU = 36, KYOUKA_ITEM_LITTLE_DAI = 37, KYOUKA_ITEM_BIG_DAI = 38 }
	/// <summary>Alert kinds of BattleView.ShowArrart.</summary>
	public enum ARRART { ITEM_BOX_BUY = 0, PLAYER_BOW = 7, NEED_TYUU = 10, NEED_DAI = 11, NEED_BIG_DAI = 12 }
	public enum YES_NO_KIND { ITEM_REMOVE = 4, KYOUKA = 6 }
	/// <summary>Index into GlobalParam.windowOpenFlg.</summary>
	public enum RAIN_WINDOW { YES_NO = 2 }
	/// <summary>Ability ids, columns of GlobalParam.unitAbrty.</summary>
	public enum UNIT_STATUS { DEF = 9 }
	/// <summary>Effect kinds of BattleView.ShowEff.</summary>
	public enum OBJECT_KIND { PLAYER = 3 }
	/// <summary>Indexes into the sound effect list.</summary>
	public enum SE { PLAYER_WINDOW = 0, EQUIP = 4, GET_ITEM = 9, HEAL = 10 }
	/// <summary>Weapon kinds in ItemDatas column 16.</summary>
	public enum WEAPON_KIND { WAND = 6, BOW = 7 }
	/// <summary>NormalItemDatas column 1.</summary>
	public enum NORMAL_ITEM_EFF { HP_RECOVER = 0, STATE_CURE = 1 }
	/// <summary>NormalItemDatas columns.</summary>
	public enum ITEM_DETAILS { USE_ENABLE = 3 }
}
