/*
 * Runs a two-step crafting screen: ShowDevelopWindow wires each plate back to this controller, and
 * OpenNeewMaterialsWindow picks the recipe row for the current level and shows its materials.
 * CheckHaveItem matches each material to a distinct stored item, recording the claimed keys in
 * hitHaveItemIndex and hitItemBoxIndex. The confirm button is enabled only when every material is
 * found. YesButton starts the effect, and after timed Invoke calls EndEffect2 deletes the recorded
 * keys, raises the level and redraws the list. Both hit arrays are shared state, so nothing may
 * overwrite them between opening the detail window and EndEffect2.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DeveropConrooler : MonoBehaviour {

    public Text[] itemNameLabel;
    public Text textLabel;

    public SettingManerger setting;
    public Button button;

    int developID;
    public GameObject[] developPlate;
    public Text buttonText;
    public GameObject checkBoxObj;
    public GameObject developDetealWindow;
    float margin = 0.285f;

    int type = 1;

    /// <summary>
    /// Set by YesButton and cleared only in EndEffect2; while it is true, the cancel and YES
    /// buttons do nothing, so the effect cannot be started twice or cut short.
    /// </summary>
    bool effectFlg;

    //デベロップ装置選択画面の生成
    public void ShowDevelopWindow(int _type)
    {
        gameObject.SetActive(true);

        // Passing -1 keeps the previously stored type, which is how EndEffect2 redraws the list
        // after a build.
        if (_type != -1)
        {
            type = _type;
        }

        for (int i = 0; i < developPlate.Length; i++)
        {         
            // The back-reference is assigned before InstancePlate runs on each plate, so it is
            // already set while the plate is built.
            developPlate[i].GetComponent<DevelopItemPlate>().deveropConrooler = this;
            developPlate[i].GetComponent<DevelopItemPlate>().InstancePlate();            
        }       
    }
   /// <summary>
   /// One entry per material position: the slot number of the ItemData or ItemBoxData key that
   /// CheckHaveItem claimed for it, or -1. EndEffect2 deletes exactly these keys.
   /// </summary>
   int[] hitHaveItemIndex = new int[5];
    int[] hitItemBoxIndex = new int[5];
   

    //デベロップ詳細画面の生成
    public void OpenNeewMaterialsWindow(int _developID,int type)
    {
        bool controllFlg = true;

        gameObject.SetActive(false);
        developDetealWindow.SetActive(true);

        // Raised while the detail window is open, and lowered again by the cancel button or
        // EndEffect2.
        GlobalParam.windowOpenFlg[1] = true;

        developID = _developID;

        setting.soundController.SoundPlay(0);

        if (GlobalParam.langage == 0)
        {
            if (type == 0)
            {
                // A missing DevelopPower key means this item has never been built, so the create
                // wording is used instead of the level-up wording.
                if (!PlayerPrefs.HasKey("DevelopPower" + developID))
                {
                    textLabel.text = "<color=#ffdd88>" + ItemData.DeveropItemName[developID] + "</color>生成\n所需要的材料不足";
                }
                else
                {
                    textLabel.text = "<color=#ffdd88>" + ItemData.DeveropItemName[developID] + "</color>等级提升\n所需要的材料不足";
                }
            }
            else
            {
                if (!PlayerPrefs.HasKey("DevelopPower" + developID))
                {
                    textLabel.text = "消耗材料\n<color=#ffdd88>" + ItemData.DeveropItemName[developID] + "</color>生成，确定吗？";
                }
                else
                {
                    textLabel.text = "消耗材料\n<color=#ffdd88>" + ItemData.DeveropItemName[developID] + "</color>等级提升，确定吗？";
                }
            }
        }
        else
        {
            if (type == 0)
            {
                if (GlobalParam.langage == 0)
                {
                    textLabel.text = "Insufficient materials to transmute a <color=#ff0000>" + ItemData.ItemNameJp[ItemData.DeveropItemDatas[developID, 1]] + "</color>.";

                }
                else
                {
                    textLabel.text = "Insufficient materials to transmute a <color=#ff0000>" + ItemData.ItemNameEn[ItemData.DeveropItemDatas[developID, 1]] + "</color>.";
                }
            }
            else
            {
                if (GlobalParam.langage == 0)
                {
                    textLabel.text = "Use materials to transmute a <color=#ff0000>" + ItemData.ItemNameJp[ItemData.DeveropItemDatas[developID, 1]] + "</color>?";
                }
                else
                {
                    textLabel.text = "Use materials to transmute a <color=#ff0000>" + ItemData.ItemNameEn[ItemData.DeveropItemDatas[developID, 1]] + "</color>?";
                }
            }
        }

        

        // デベロップリストを元に必要な素材を表示
        for (int i = 0; i < itemNameLabel.Length; i++)
        {
            // Clears claims left over from an earlier check so that stale slots cannot be deleted.
            hitHaveItemIndex[i] = -1;
            hitItemBoxIndex[i] = -1;

        }

        // The recipe row is the ID plus the current level. For IDs up to 22 at level 10 or above,
        // rows continue from 55: ID 5 at level 3 uses row 8, while ID 5 at level 12 uses
        // 55+5+12-10 = row 62.
        int developAdd = (developID + PlayerPrefs.GetInt("DevelopPower" + developID));
        if (developID <= 22 && PlayerPrefs.GetInt("DevelopPower" + developID) >= 10)
        {
            developAdd = 55 + developID + PlayerPrefs.GetInt("DevelopPower" + developID) - 10;
        }

        for (int i = 0; i < itemNameLabel.Length; i++)
        {
            // Columns from 2 onward hold material item IDs, and -1 marks an empty material
            // position, which shows as "-".
            if (ItemData.DeveropItemDatas[developAdd, 2 + i] != -1)
            {
                if (GlobalParam.langage == 0)
                {
                    itemNameLabel[i].text = ItemData.NormalItemNameJp[ItemData.DeveropItemDatas[developAdd, 2 + i]];
                }
                else
                {
                    itemNameLabel[i].text = ItemData.NormalItemNameJp[ItemData.DeveropItemDatas[developAdd, 2 + i]];
                }
                // Positions are checked in ascending order because CheckHaveItem skips slots
                // already claimed by lower positions. Running them out of order would let two
                // positions claim the same item.
                if (CheckHaveItem(ItemData.DeveropItemDatas[developAdd, 2 + i],i))
                {
                    itemNameLabel[i].color = setting.ButtonTextColor[0];                   
                }
                else
                {
                    itemNameLabel[i].color = setting.upColor;
                    controllFlg = false;
                }
            }
            else
            {
                itemNameLabel[i].text = "-";
                itemNameLabel[i].color = setting.ButtonColor[0];

            }
        }

        // The second Image found under the button (index 1) is the one that gets tinted.
        Image[] images = button.GetComponentsInChildren<Image>();
        if (controllFlg)
        {
            button.enabled = true;           
            images[1].GetComponent<Image>().color = setting.ButtonColor[0];           
            button.GetComponentInChildren<Text>().color = setting.ButtonColor[0];

        }
        else
        {
            button.enabled = false;            
           images[1].GetComponent<Image>().color = setting.ButtonColor[1];
          button.GetComponentInChildren<Text>().color = setting.ButtonColor[1];
        }

    

        // GetInt returns 0 for a missing key, so an item's first build is labelled as creation and
        // later builds as level-ups.
        if (PlayerPrefs.HasKey("DevelopPower" + developID))
        {
            buttonText.text = "等级提升";
        }
        else
        {
            buttonText.text = "生成";
        }
    }
  
    //デベロップ詳細画面でのキャンセルボタンを押したとき
    public void CloseDevelopDetealButton()
    {
        if (!effectFlg)
        {
            setting.soundController.SoundPlay(2);
			gameObject.SetActive (true);
			developDetealWindow.SetActive (false);

			GlobalParam.windowOpenFlg [1] = false;
		}
    }

    //デベロップ詳細画面のYESを押したとき
    public void YesButton()
    {
        if (!effectFlg)
        {
           
            developDetealWindow.SetActive(false);
			effectFlg = true;
			setting.effect.SetActive (true);
			setting.effect.GetComponent<DOTweenAnimation> ().DORestart (false);
			// EndEffect fires after twice the tween's duration, and the two delayed SEplay calls
			// repeat the sound at 0.55 and 1.1 seconds.
			Invoke ("EndEffect", setting.effect.GetComponent<DOTweenAnimation>().duration * 2);
			setting.soundController.SoundPlay (6);
			Invoke ("SEplay", 0.55f);
			Invoke ("SEplay", 1.1f);
		}
    }

    void SEplay ()
    {
		setting.soundController.SoundPlay (6);
	}

    //デベロップ装置を作るときにエフェクトがおわった時のメソッド
    void EndEffect2()
    {
        setting.talkControoler.textWindow.SetActive(false);

        effectFlg = false;
        for (int i = 0; i < itemNameLabel.Length; i++)
        {
            // CheckHaveItem sets at most one of the two indexes per position, so each material
            // deletes exactly one key.
            if(hitHaveItemIndex[i] != -1)
            {
                PlayerPrefs.DeleteKey("ItemData" + hitHaveItemIndex[i]);
                
            }else if(hitItemBoxIndex[i] != -1)
            {
                PlayerPrefs.DeleteKey("ItemBoxData" + hitItemBoxIndex[i]);
            }
        }

        // The missing key reads as 0, so the first build stores 1. This moves the recipe row used
        // by the next OpenNeewMaterialsWindow.
        PlayerPrefs.SetInt("DevelopPower" + developID, PlayerPrefs.GetInt("DevelopPower" + developID) + 1);

        // The item lists are reloaded after the keys are deleted, and the list is redrawn with -1
        // so the stored type stays.
        GetState.GetItemData(-1, true, -1);
        GetState.GetItemBoxList();
        setting.effect.SetActive(false);
		developDetealWindow.SetActive (false);
		ShowDevelopWindow (-1);

		GlobalParam.windowOpenFlg [1] = false;
	}

    void EndEffect()
    {
        setting.talkControoler.textWindow.SetActive (true);
        setting.talkControoler.text.text = "瞧瞧！\n完成了！";


        // Leaves the completion line on screen for one second before EndEffect2 consumes the
        // materials.
        Invoke ("EndEffect2", 1);

    }

    //他に所持しているデベロップの材料があるかを確認
    public bool CheckBuildItem(int _developID)
    {
        // Uses the same row selection as OpenNeewMaterialsWindow and stops at the first missing
        // material. It also overwrites the shared hit arrays.
        bool flg = true;
        int developAdd = (_developID + PlayerPrefs.GetInt("DevelopPower" + _developID));
        if (_developID <= 22 && PlayerPrefs.GetInt("DevelopPower" + _developID) >= 10)
        {
            developAdd = 55 +_developID + PlayerPrefs.GetInt("DevelopPower" + _developID) - 10;
        }

        for (int i = 0; i < itemNameLabel.Length; i++)
        {
            if (ItemData.DeveropItemDatas[developAdd, 2 + i] != -1){
                if (!CheckHaveItem(ItemData.DeveropItemDatas[developAdd, 2 + i],i))
                {
                    flg = false;
                    break;
                }                
            }
        }

        return flg;
    }
    //デベロップ生成するとき同じアイテムを候補から外すための条件付きアイテムチェック
    bool CheckHaveItem(int itemID, int materialPos)
    {
        // Searches the held-item keys first, then the item-box keys only if no held item matched.
        // For example, if a recipe needs the same item twice and held slots 3 and 7 hold it,
        // position 0 claims slot 3, and position 1 skips 3 and claims 7.
        bool flg = false;
        hitHaveItemIndex[materialPos] = -1;

        hitItemBoxIndex[materialPos] = -1;
        for (int i = 0; i < GlobalParam.maxHaveItemNum; i++)
        {
            if (PlayerPrefs.HasKey("ItemData" + i))
            {
                int[] itemIndex = GetState.ItemIndexData(PlayerPrefs.GetString("ItemData" + i));
                // Only held entries whose first decoded field is -1 count as candidates; item-box
                // entries are not filtered this way.
                if (itemIndex[0] == -1)
                {
                    if (itemID == itemIndex[1])
                    {
                        bool hav = true;
                        for (int j = 0; j < materialPos; j++)
                        {
                            if (hitHaveItemIndex[j] == i)
                            {
                                hav = false;
                                break;
                            }
                           
                        }
                        if (hav)
                        {
                            hitHaveItemIndex[materialPos] = i;
                            flg = true;
                            break;
                        }
                    }
                }
            }
        }
        if (!flg)
        {
            for (int i = 0; i < GlobalParam.itemBoxMaxNum; i++)
            {
                if (PlayerPrefs.HasKey("ItemBoxData" + i))
                {
                    int[] itemIndex = GetState.ItemIndexData(PlayerPrefs.GetString("ItemBoxData" + i));
                    
                    if (itemID == itemIndex[1])
                    {
                        bool hav = true;
                        for (int j = 0; j < materialPos; j++)
                        {
                            if (hitItemBoxIndex[j] == i)
                            {
                                hav = false;
                                break;
                            }
                          
                        }
                        if (hav)
                        {
                            flg = true;
                            hitItemBoxIndex[materialPos] = i;
                            break;
                        }
                    }
                }
            }

        }
        return flg;
    }
}
