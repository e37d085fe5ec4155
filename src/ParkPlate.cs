/*
 * Fills and drives one row of a scrolling park list. InstancePlate reads an owned park from
 * GetState.haveParkDataList at parkIndex and shows its name, buff and optional debuff text, rarity
 * label and colour, icon and a button label. InstanceEquipPlate instead reads the park saved in
 * the PlayerPrefs slot "EquipPark"+parkEquipPos, or hides the row when that slot is empty. Button
 * then acts on the row. With BuyFlg set it trades the park for SpecialPoints. Otherwise it either
 * equips the park into the slot or, for an equipped-slot row, empties that slot. parkWindow,
 * parkEquipPos and BuyFlg must be set before InstancePlate or Button runs.
 */
using UnityEngine;
using UnityEngine.UI; 
using EnhancedUI; 
using EnhancedUI.EnhancedScroller;

public class ParkPlate : EnhancedScrollerCellView {
    /// <summary>
    /// Index into GetState.haveParkDataList, not a park ID; the park ID is read from that entry.
    /// </summary>
    public int parkIndex; 
    public int posIndex; 
    /// <summary>
    /// Equip slot number used to build the PlayerPrefs key "EquipPark"+parkEquipPos.
    /// </summary>
    public int parkEquipPos; 
    /// <summary>
    /// When true the row offers to exchange the park for points instead of equipping it.
    /// </summary>
    public bool BuyFlg; 
    public Text button;
    public ParkWindow parkWindow; 
    public Image[] iconSprite; 
    public Text[] text; 

    /// <summary>
    /// Stays 0 for a list row and becomes 1 after InstanceEquipPlate; Button uses it to choose
    /// between equipping and clearing the slot.
    /// </summary>
    private int type; 

    public void InstancePlate(int _parkIndex, int _posIndex){ 
        posIndex = _posIndex; 

        parkIndex = _parkIndex; 

        // langage 0 selects ParkNameJp and the first set of button labels; any other value selects
        // the English ones.
        if (GlobalParam.langage == 0) {
            text [0].text = ParkData.ParkNameJp [GetState.haveParkDataList [parkIndex].parkID] + " "; 
        } else {
            text [0].text = ParkData.ParkNameEn [GetState.haveParkDataList [parkIndex].parkID] + " "; 
        }
          
        text[1].text = "<color=#ffe7bd>"+AbirtyText.BuildAbirtyText(GetState.haveParkDataList[parkIndex].buffID,GetState.haveParkDataList[parkIndex].buffNum)+"</color>"; 

        // A negative debuffID means the park has no debuff, so only the buff line is shown.
        if (GetState.haveParkDataList[parkIndex].debuffID >= 0) {
            text [1].text += "\n<color=#a9ccff>" + AbirtyText.BuildAbirtyText (GetState.haveParkDataList [parkIndex].debuffID, GetState.haveParkDataList [parkIndex].debuffNum) + "</color>"; 
        }

        // rearty indexes both the rarity text and the rarity colour tables, so it must stay within
        // their lengths.
        text [2].text = parkWindow.setting.reartyText [GetState.haveParkDataList [parkIndex].rearty]; 
        text [2].color = parkWindow.setting.rarertyColor [GetState.haveParkDataList [parkIndex].rearty]; 

        iconSprite [0].sprite = parkWindow.setting.parkAtlas.sprite [GetState.haveParkDataList [parkIndex].parkID]; 
        iconSprite[1].color = parkWindow.setting.rarertyColor [GetState.haveParkDataList [parkIndex].rearty]; 

        if (GlobalParam.langage == 0) {
            if (BuyFlg == true) {
                button.GetComponentInChildren<Text>().text = "兑换成\n<color=#ffdd00>"+BuyPoint().ToString()+"</color>颗\n宝石";
            } else {
                button.GetComponentInChildren<Text>().text = "装备"; 
            }
        } else {
            if (BuyFlg == true) {
                button.GetComponentInChildren<Text>().text =  "<color=#ffdd00>" + BuyPoint().ToString() + "</color>\ngrowth points";
            } else {
                button.GetComponentInChildren<Text>().text = "Equip"; 
            }
        }
    }
    /// <summary>
    /// Points grow with the square of rarity: rarity 2 gives 2*2*10+5 = 45, and rarity 0 gives 5.
    /// </summary>
    private int BuyPoint() {
        int sp = GetState.haveParkDataList [parkIndex].rearty * GetState.haveParkDataList [parkIndex].rearty * 10 + 5; 

        return sp; 
    }
    public void InstanceEquipPlate() {
        type = 1; 
        // A slot that holds -1 or was never written counts as empty, and the row is hidden.
        if (PlayerPrefs.GetInt ("EquipPark" + parkEquipPos) == -1||PlayerPrefs.HasKey("EquipPark"+parkEquipPos)==false) {
            gameObject.SetActive (false); 
        } else {
            gameObject.SetActive (true); 

            // The returned array is used as rarity, park ID, buff ID, buff amount, debuff ID and
            // debuff amount at indices 0 to 5.
            int[] data = GetState.GetParkData (PlayerPrefs.GetInt ("EquipPark" + parkEquipPos)); 
            if (GlobalParam.langage == 0) {
                text [0].text = ParkData.ParkNameJp [data [1]]; 
            } else {
                text [0].text = ParkData.ParkNameEn [data [1]]; 
            }
              
            text [1].text = "<color=#ffe7bd>" + AbirtyText.BuildAbirtyText (data [2], data [3]) + "</color>"; 

            if (data [4] >= 0) {
                text [1].text += "\n<color=#a9ccff>" + AbirtyText.BuildAbirtyText (data [4], data [5]) + "</color>"; 
            }
   
            text [2].text = parkWindow.setting.reartyText [data [0]]; 
            text [2].color = parkWindow.setting.rarertyColor [data [0]]; 

            iconSprite [0].sprite = parkWindow.setting.parkAtlas.sprite [data [1]]; 
            iconSprite [1].color = parkWindow.setting.rarertyColor [data [0]]; 
        }
    }

    public void Button() {
        // Clicks are ignored while windowOpenFlg[2] is set.
        if (GlobalParam.windowOpenFlg [2] == false) {
            if (BuyFlg == true) {
                // Deletes the park's saved record, keyed by its dataIndex, then adds BuyPoint to
                // SpecialPoints and reopens the buy window.
                PlayerPrefs.DeleteKey ("ParkData" + GetState.haveParkDataList [parkIndex].dataIndex); 
                PlayerPrefs.SetInt ("SpecialPoints", PlayerPrefs.GetInt ("SpecialPoints") + BuyPoint ()); 

                parkWindow.OpenBuyParkWindow ();
                parkWindow.setting.soundController.SoundPlay (9); 
            } else {
                parkWindow.setting.soundController.SoundPlay (1); 

                if (type == 0) {
                    bool flg = true; 

                    // Scans every other slot; equipping is refused if any of them already holds a
                    // park with the same parkID, even a different copy.
                    for (int i = 0; i < GlobalParam.maxParkNum; i++) {
                        if (i != parkEquipPos) {
                            if (PlayerPrefs.GetInt ("EquipPark" + i) != -1 && PlayerPrefs.HasKey ("EquipPark" + i)) {
                                int[] data = GetState.GetParkData (PlayerPrefs.GetInt ("EquipPark" + i)); 
                                if (GetState.haveParkDataList [parkIndex].parkID == data [1]) {
                                    flg = false; 
                                    break; 
                                }
                            }
                        }
                    }

                    if (flg == true) {
                        // The slot stores dataIndex, the key of the saved record, which
                        // InstanceEquipPlate later passes to GetState.GetParkData.
                        PlayerPrefs.SetInt ("EquipPark" + parkEquipPos, GetState.haveParkDataList [parkIndex].dataIndex); 

                        parkWindow.setting.homeControoler.showStatsu.ShowStatsuWidow (0); 
                        parkWindow.setting.homeControoler.CloseParkWindow ();
                    } else {
                        // For a duplicate park, alert 2 is shown and no slot changes.
                        parkWindow.setting.homeControoler.battleView.ShowArrart (2);
                    }
                } else {
                    // An equipped-slot row clears its slot by writing -1, which InstanceEquipPlate
                    // and the duplicate scan both treat as empty.
                    PlayerPrefs.SetInt ("EquipPark" + parkEquipPos, -1); 

                    parkWindow.setting.homeControoler.showStatsu.ShowStatsuWidow (0); 
                    parkWindow.setting.homeControoler.CloseParkWindow (); 
                }
            }
        }
    }
}
