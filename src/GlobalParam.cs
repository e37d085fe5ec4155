/*
 * Holds game-wide state as static fields, so any script reads and writes the same values without a
 * reference to an instance; the values belong to the class rather than to a GameObject.
 */
using UnityEngine;

//---------------------------------------------------------
public class GlobalParam : MonoBehaviour
{
    /// <summary>
    /// Both default to TITLE, the enum's 0 value, not NONE.
    /// </summary>
    public static STEP nowStep;
    public static STEP nextStep;
    /// <summary>
    /// 0 selects the Chinese strings in AbirtyText; any other value selects English.
    /// </summary>
    public static int langage = 0;
    public static bool audioFlg;
    public static int[,] unitAbrty = new int[2, 45];
    /// <summary>
    /// These limits are plain static ints, so changing one at runtime affects every reader at once.
    /// </summary>
    public static int maxHaveItemNum = 20;
    public static int maxNPCItemDataNum = 10;
    public static bool counterActionFlg;
    public static bool counterTyutorealFlg;
    public static int counterType;
    public static float enemyAttackStarttime;
    public static bool autoGuardFlg;
    public static bool battleWinFlg;
    public static bool buttobasiFlg;
    public static bool battleEndFlg;
    public static bool enemyFarstAttackFlg;
    public static string NPCName;
    public static int itemHaveNum;
    /// <summary>
    /// Left null until other code assigns an array, as is tmpNPCNum.
    /// </summary>
    public static int[] getCheckItems;
    public static int getCheckItemsCount;
    public static int battleCount = 0;
    public static int haveGold = 0;
    public static int NPCTmphaveGold = 0;
    public static int missionID;
    public static int doRageUnitIndex;
    public static int enemyNum = 0;
    public static int enemyKillCount = 0;
    public static int[] tmpNPCNum;
    public static int[] nowHP = new int[2];
    public static int[] maxHP = new int[2];
    public static int[] nowRage = new int[2];
    public static int[] maxRage = new int[2];
    public static int[] ATK = new int[2];
    public static int[] DEF = new int[2];
    public static int[] weaponObjID = new int[2];
    public static int[] shealdObjID = new int[2];
    public static int[,] baseParameta = new int[2, 5];
    public static bool[] windowOpenFlg = new bool[3];
    public static int maxHaveParkNum = 40;
    public static int haveParkNum = 0;
    public static int maxParkNum = 3;
    /// <summary>
    /// Starts at -1 rather than a valid rank.
    /// </summary>
    public static int rankerBattleRank = -1;
    public static int UpRageDamageNum = 50;
    public static int UpRageArrackNum = 25;
    public static int[] rageSkillID = new int[2];
    public static int[] rageSkillLevel = new int[2];
    public static int[,] ATKUP = new int[2, 2];
    public static int[,] DEFUP = new int[2, 2];
    /// <summary>
    /// Six rates each for buying and selling, indexed 0 to 5.
    /// </summary>
    public static float[] itemBuyPriceRate = new float[6];
    public static float[] itemSellPriceRate = new float[6];

    public static int[] weight = new int[2];

    public static int itemBoxMaxNum = 20;

    public static int eventID;

    public static int pickItemBoxIndex;
    public static int pickItemIndex;

    public static string swichNPCName;
    public static int[] swichNPCData = new int[5];
    public static bool NPCSwichFlg;
    public static bool itemRemoveFlg;
    public static bool endingFlg;

    public static int defaltHaveItemNum = 20;
    public static int defaltHaveItemBoxNum = 10;

    public static bool loginAdButton;

    public static bool[] bloodFlg = new bool[2];
    public static bool torejyarApearFlg;
    public static bool torejyarOpenFealdFlg;
    public static bool doMarcyFlg;
    public static int[] bloodQuarCount = new int[2];

    public static int playerMaxLevel = 249;

    public static bool ExtraDungeonFlg;
    public static bool ExtraBossFlg;

    public enum STEP
    {
        /// <summary>
        /// NONE at -1 puts TITLE at 0, so NUM equals 9, the count of steps from TITLE to DOESCAPE.
        /// </summary>
        NONE = -1,
        TITLE,
        BATTLESTANDBY,
        BATTLE,
        BATTLEEND,
        EVENT,
        RAGE,
        DORAGE,
        NEXTBATTLESTNBUY,
        DOESCAPE,
        NUM,
    }
}
