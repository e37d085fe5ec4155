/*
 * Shows one sale item in the special-point shop: its name, description, icon, price and a
 * countdown for timed sales, plus a buy button that is greyed out when SpecialPoints fall short.
 * Item 44 is handled apart: it is never timed, and buying it adds one to ParkGatyaTcikets instead
 * of placing an item. Any other item goes into a free HaveItem slot, or into the item box once the
 * bag reaches GlobalParam.maxHaveItemNum. Points are deducted only after a placement succeeds, and
 * then the matching SaleItemID slot is cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class SpecialItemPlate : MonoBehaviour
{
    public int itemID;
    public Text[] text;

    public Button button;


    public SettingManerger setting;
    public Text saleLabel;
    public int salePoint;
    public Text timeSaleLabel;
    public Image buttomFlame;

    public Image iconSprite;

    public void ShowPlate()
    {
        // For any other language the text fields keep whatever they already held.
        if (GlobalParam.langage == 0)
        {
            text[0].text = ItemData.NormalItemNameJp[itemID];
            text[1].text = setting.ItemWindowControoler.GetNormalItemText(itemID, GetState.GetNormaltemLevel_Home());
        }
        else
        {
        }

        ShowSprite(itemID);
        saleLabel.text = salePoint + "pt";



        // The price check runs only when ShowPlate is called, so points earned later do not
        // re-enable the button until ShowPlate runs again.
        if (PlayerPrefs.GetInt("SpecialPoints") >= salePoint)
        {
            button.enabled = true;
            buttomFlame.color = setting.ButtonColor[0];
            button.GetComponentInChildren<Text>().color = setting.ButtonTextColor[0];
        }
        else
        {
            // Disabling the Button component stops clicks, and colour index 1 marks the
            // unaffordable state.
            button.enabled = false;
            buttomFlame.color = setting.ButtonColor[1];
            button.GetComponentInChildren<Text>().color = setting.ButtonTextColor[1];
        }

        if (itemID != 44)
        {
            // The countdown loop repeats once a second while this object stays active.
            StartCoroutine("CheckTimeSaleCrutin");

        }
        else
        {

            timeSaleLabel.gameObject.SetActive(false);
        }

    }

    IEnumerator CheckTimeSaleCrutin()
    {
        while (true)
        {
            string timestring = PlayerPrefs.GetString("ItemSaleTime");

            // ItemSaleTime must hold a parseable date; DateTime.Parse throws on an empty or
            // malformed string, and that ends the coroutine.
            System.DateTime datetime = System.DateTime.Parse(timestring);

            System.TimeSpan span = System.DateTime.Now - datetime;
            System.TimeSpan rest = System.TimeSpan.FromHours(1) - span;

            // The sale lasts the hour until the items are drawn again; then the plate hides.
            if (span.TotalHours >= 1)
            {
                // Deactivating the object also stops this coroutine.
                gameObject.SetActive(false);
            }
            else
            {
                if (GlobalParam.langage == 0)
                {
                    // The label counts down the rest of the hour, e.g. 10m30s shows 49:30.
                    timeSaleLabel.text = "距离售卖结束\n" + ((int)rest.TotalMinutes).ToString("D2") + ":" + rest.Seconds.ToString("D2");

                }
                else
                {
                    timeSaleLabel.text = "Time Sell\n" + ((int)rest.TotalMinutes).ToString("D2") + ":" + rest.Seconds.ToString("D2");
                }
            }

            yield return new WaitForSeconds(1);
        }
    }

    public void ByuButton()
    {
        // Buying is ignored while windowOpenFlg[0] is set.
        if (!GlobalParam.windowOpenFlg[0])
        {


            bool congruFect = false;

            if (itemID == 44)
            {

                congruFect = true;
                PlayerPrefs.SetInt("ParkGatyaTcikets", PlayerPrefs.GetInt("ParkGatyaTcikets") + 1);

            }
            else
            {

                // A free slot is used only while itemHaveNum is below maxHaveItemNum, and the
                // first index with no HaveItem key is taken.
                if (GlobalParam.itemHaveNum < GlobalParam.maxHaveItemNum)
                {

                    for (int i = 0; i < GlobalParam.maxHaveItemNum; i++)
                    {

                        if (!PlayerPrefs.HasKey("HaveItem" + i))
                        {

                            int[] itemData = new int[17] { -1, itemID, 0, 0, 0, 0, -1, -1, -1, -1, -1, -1, 0, 0, 0, 0, 1 };
                            // Unlike the box path below, this call passes −1 and false and uses
                            // the returned list ID, under which SetItemList then stores the data.
                            int itemListID = GetState.SetGetItemData(itemData, -1, false);
                            GetState.SetItemList(itemListID, itemData);
                            congruFect = true;
                            break;
                        }

                    }
                }
                else
                {
                    // A −1 from GetItemBoxIndex skips the purchase and leaves congruFect false, so
                    // the ITEM_BOX_BUY alert is shown.
                    int boxNum = GetState.GetItemBoxIndex();

                    if (boxNum != -1)
                    {
                        int[] itemData = new int[17] { -1, itemID, 0, 0, 0, 0, -1, -1, -1, -1, -1, -1, 0, 0, 0, 0, 1 };
                        GetState.SetGetItemData(itemData, boxNum, true);
                        GetState.GetItemBoxList();

                        congruFect = true;

                    }


                }
            }

            if (congruFect)
            {
                // Points are taken only here, after the item has been placed; for example, 120
                // points and a price of 100 leave 20.
                PlayerPrefs.SetInt("SpecialPoints", PlayerPrefs.GetInt("SpecialPoints") - salePoint);

                setting.battleView.arrartParam = itemID;
                setting.battleView.ShowArrart(16);


                if (itemID != 44)
                {
                    // Only the first of the three SaleItemID slots holding this ID is set to 0.
                    for (int i = 0; i < 3; i++)
                    {

                        if (PlayerPrefs.GetInt("SaleItemID" + i) == itemID)
                        {
                            PlayerPrefs.SetInt("SaleItemID" + i, 0);
                            break;
                        }
                    }
                }
                else
                {
                    // For item 44 the home badge is shown with the new ticket count instead.
                    setting.homeControoler.bage[0].SetActive(true);
                    setting.homeControoler.bageText[0].text = PlayerPrefs.GetInt("ParkGatyaTcikets").ToString();

                }


                // The ad window opens after every successful purchase.
                setting.adMoviewWindow.OpenWindow();
            }
            else
            {

                // The bag-full alert is shown when no space was found.
                setting.battleView.ShowArrart((int)GameParam.ARRART.ITEM_BOX_BUY);
            }
        }
    }

    void ShowSprite(int itemID)
    {

        // Column 0 of NormalItemDatas gives the sprite index into the atlas, and the icon is then
        // sized to 80×80.
        iconSprite.sprite = setting.normalItemAtlas.sprite[ItemData.NormalItemDatas[itemID, 0]];
        iconSprite.rectTransform.sizeDelta = new Vector2(80, 80);
    }


}
