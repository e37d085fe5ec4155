/*
 * Turns an effect ID and its numeric value into display text for the UI, with the number wrapped
 * in a rich-text color tag. Both methods pick the language from GlobalParam.langage: 0 gives
 * Chinese strings, any other value gives English ones. The two branches number their IDs
 * separately, so one ID can name a different effect in each. Neither method keeps state, and an ID
 * with no matching case returns an empty string.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only static methods live here; nothing uses the MonoBehaviour instance or its lifecycle.
/// </summary>
public class AbirtyText : MonoBehaviour
{
    /// <summary>
    /// koukaNum arrives in the caller's stored units, and some IDs scale it before display. Example
    /// in the Chinese branch: ID 16 with 25 gets a plus sign, is divided by 10 and shows as +2.5%.
    /// </summary>
    public static string BuildAbirtyText(int ID, float koukaNum)
    {
        // Stays empty unless a case below matches.
        string tmptext = string.Empty;

        if (GlobalParam.langage == 0)
        {
            // Sign prefix for the Chinese branch. Negative values need none because the number's
            // own minus sign appears when it is appended, and zero shows as a plain 0.
            string koukaNumplus = string.Empty;
            if (koukaNum > 0)
            {
                koukaNumplus = "+";
            }
            // IDs 16 and 41 are stored at ten times their shown percentage. The sign is decided
            // before this division, and dividing by 10 keeps the sign, so the prefix chosen above
            // still matches.
            if (ID == 16 || ID == 41)
            {//暴击率
                koukaNum = koukaNum / 10f;
            }
            else if (ID == 40 || ID == 36 || ID == 37)
            {
                koukaNumplus = string.Empty;
            }

            // Appending the float converts it with its default text formatting, so 12 shows as 12
            // and 2.5 as 2.5, after any prefix.
            koukaNumplus += koukaNum;

            // Most cases print a label, the colored value and, for rate effects, a percent sign.
            // IDs 32, 33, 35, 36, 37 and 40 instead embed the value inside a longer sentence.
            switch (ID)
            {
                case 0://力量
                    tmptext = "力量 <color=#ffee88>" + koukaNumplus + "</color>";
                    break;
                case 1://強壮
                    tmptext = "强壮 <color=#ffee88>" + koukaNumplus + "</color>";
                    break;
                case 2://技巧
                    tmptext = "技巧 <color=#ffee88>" + koukaNumplus + "</color>";
                    break;
                case 3://幸運
                    tmptext = "幸运 <color=#ffee88>" + koukaNumplus + "</color>";
                    break;
                case 4://理性
                    tmptext = "理性 <color=#ffee88>" + koukaNumplus + "</color>";
                    break;
                case 5://防御时的伤害降低率
                    tmptext = "防御时的伤害降低率 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                // IDs 6 and 7 share a label: 6 shows a percent value and 7 a flat value. The same
                // pairing holds for 8 and 9 and for 10 and 11.
                case 6://双手武器攻击力
                    tmptext = "攻击力 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 7://双手武器攻击力
                    tmptext = "攻击力 <color=#ffee88>" + koukaNumplus + "</color>";
                    break;
                case 8://盾防御力
                    tmptext = "防御力 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 9://盾防御力
                    tmptext = "防御力 <color=#ffee88>" + koukaNumplus + "</color>";
                    break;
                case 10://装备最大HP
                    tmptext = "HP <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 11://装备最大HP
                    tmptext = "HP <color=#ffee88>" + koukaNumplus + "</color>";
                    break;
                case 12:
                    tmptext = "技巧 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 13:
                    tmptext = "怒气槽增加率 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 14:
                    tmptext = "必杀技的威力 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 15:
                    tmptext = "攻击判定圆的大小 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 16:
                    // koukaNum here is the value already divided by 10 above.
                    tmptext = "暴击率 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 17:
                    tmptext = "逃走成功率 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 18:
                    tmptext = "交易成功率 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 19:
                    tmptext = "重量对攻击判定圆的影响 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 20:
                    tmptext = "敌人的连续攻击发生率 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 21:
                    tmptext = "单手剑的攻击力 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 22:
                    tmptext = "单手斧的攻击力 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 23:
                    tmptext = "短剑的攻击力 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 24:
                    tmptext = "权杖的攻击力 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 25:
                    tmptext = "双手剑的攻击力 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 26:
                    tmptext = "双手斧的攻击力 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 27:
                    tmptext = "双手权杖的攻击力 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 28:
                    tmptext = "盾的防御力 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 29:
                    tmptext = "轻铠的防御力 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 30:
                    tmptext = "长袍的防御力 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 31:
                    tmptext = "重铠的防御力 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 32:
                    tmptext = "攻击成功时 <color=#ffee88>" + koukaNumplus + "%</color>的几率扩大攻击判定圆";
                    break;
                case 33:
                    tmptext = "攻击失败时 <color=#ffee88>" + koukaNumplus + "%</color>的几率使敌人无法反击";
                    break;
                case 34:
                    tmptext = "先攻的几率 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 35:
                    tmptext = "战斗结束后，回复<color=#ffee88>" + koukaNumplus + "%</color>HP";
                    break;
                case 36:
                    tmptext = "敌人防御时，造成通常伤害<color=#ffee88>" + koukaNumplus + "%</color>的伤害";
                    break;
                case 37:
                    tmptext = "防御成功时，以<color=#ffee88>" + koukaNumplus + "%</color>的几率回避攻击";
                    break;
                case 38:
                    tmptext = "NPC所携带的金币 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 39:
                    tmptext = "使用道具时的HP回复量 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 40:
                    tmptext = "达成EXCELLENT攻击时，伤害<color=#ffee88>" + koukaNumplus + "%</color>增加";
                    break;
                case 41:
                    tmptext = "攻击成功时使敌人出血的几率 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
                case 42:
                    tmptext = "受到伤害时出血的几率 <color=#ffee88>" + koukaNumplus + "%</color>";
                    break;
            }
        }
        else
        {
            // Non-Chinese branch: no sign prefix is added. IDs 0 and 1 are divided by 100 and ID 9
            // by 10 before display, so 1500 for ID 0 shows as 15%. IDs above 17 return an empty
            // string.
            switch (ID)
            {
                case 0:
                    // Float division, so 1500 becomes 15 and 1550 becomes 15.5.
                    tmptext = "Increases HP by <color=#ffee88>" + (koukaNum / 100) + "%</color>";
                    break;
                case 1:
                    tmptext = "Increases ATK by <color=#ffee88>" + (koukaNum / 100) + "%</color>";
                    break;
                case 2:
                    // From ID 2 onward, this branch prints koukaNum unscaled, apart from ID 9.
                    tmptext = "Reduces damage taken by <color=#ffee88>" + koukaNum + "%</color>";
                    break;
                case 3:
                    tmptext = "Move Speed <color=#ffee88>" + koukaNum + "%</color>UP";
                    break;
                case 4:
                    tmptext = "Attack Speed <color=#ffee88>" + koukaNum + "%</color>UP";
                    break;
                case 5:
                    tmptext = "Resurrection speed <color=#ffee88>" + koukaNum + "%</color>UP";
                    break;
                case 6:
                    tmptext = "技能发动率 <color=#ffee88>+" + koukaNum + "%</color>";
                    break;
                case 7:
                    tmptext = "Reduces skill recast time by <color=#ffee88>" + koukaNum + "%</color>";
                    break;
                case 8:
                    tmptext = "Increases skill strength by <color=#ffee88>" + koukaNum + "%</color>";
                    break;
                case 9:
                    tmptext = "Increases critical hit rate by <color=#ffee88>" + (koukaNum / 10) + "%</color>";
                    break;
                case 10:
                    tmptext = "Recovers <color=#ffee88>" + koukaNum + "%</color> of HP every 2 seconds";
                    break;
                case 11:
                    tmptext = "Evades status ailments and debuffs <color=#ffee88>" + koukaNum + "%</color> of the time";
                    break;
                case 12:
                    tmptext = "Spirit blessing reduces damage taken by <color=#ffee88>" + koukaNum + "%</color>";
                    break;
                case 13:
                    tmptext = "Spirit blessing increases attack power by <color=#ffee88>" + koukaNum + "%</color>";
                    break;
                case 14:
                    tmptext = "Spirit blessing restores <color=#ffee88>" + koukaNum + "%</color> more HP";
                    break;
                case 15:
                    tmptext = "Spirit blessing reduces skill recast time by <color=#ffee88>" + koukaNum + "%</color>";
                    break;
                case 16:
                    tmptext = "Spirit blessing increases attack speed by <color=#ffee88>" + koukaNum + "%</color>";
                    break;
                case 17:
                    tmptext = "Spirit blessing Increases skill strength by <color=#ffee88>" + koukaNum + "%</color>";
                    break;
            }
        }
        return tmptext;
    }

    /// <summary>
    /// Builds the text for a rage skill from its ID, its value and subParam. In the Chinese branch,
    /// subParam is a hit count for ID 0 and a turn count for IDs 3 and 4, while IDs 1 and 2 ignore
    /// it.
    /// </summary>
    public static string BuildRageSkillText(int ID, float koukaNum, int subParam)
    {
        string tmptext = string.Empty;
        if (GlobalParam.langage == 0)
        {
            switch (ID)
            {
                case 0://普通攻击的
                    // Dividing by 100 turns a stored 150 into the 1.5 multiplier; with subParam 3,
                    // the hit count 3 follows the closing tag.
                    tmptext = "造成普攻的<color=#ffee88>" + (koukaNum / 100) + "倍</color>的伤害" + subParam + "次";
                    break;
                case 1://HP回复
                    tmptext = "回复<color=#ffee88>" + koukaNum + "%</color>HP";
                    break;
                case 2://怒气槽
                    tmptext = "敌人的怒气槽<color=#ffee88>" + koukaNum + "%</color>降低";
                    break;
                case 3:
                    // subParam comes first here as the number of turns, followed by the percentage
                    // raise.
                    tmptext = subParam + "回合内，自身的防御力提升<color=#ffee88>" + koukaNum + "%</color>";
                    break;
                case 4:
                    tmptext = subParam + "回合内，自身的攻击力提升<color=#ffee88>" + koukaNum + "%</color>";
                    break;
            }
        }
        else
        {
            // The English branch ignores subParam and reuses the first five English strings of
            // BuildAbirtyText, including the divide-by-100 for IDs 0 and 1.
            switch (ID)
            {
                case 0:
                    tmptext = "Increases HP by <color=#ffee88>" + (koukaNum / 100) + "%</color>";
                    break;
                case 1:
                    tmptext = "Increases ATK by <color=#ffee88>" + (koukaNum / 100) + "%</color>";
                    break;
                case 2:
                    tmptext = "Reduces damage taken by <color=#ffee88>" + koukaNum + "%</color>";
                    break;
                case 3:
                    tmptext = "Move Speed <color=#ffee88>" + koukaNum + "%</color>UP";
                    break;
                case 4:
                    tmptext = "Attack Speed <color=#ffee88>" + koukaNum + "%</color>UP";
                    break;
            }
        }
        return tmptext;
    }
}
