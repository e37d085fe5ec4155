/*
 * Controls a box object that acts 1.5 seconds after InstanceTrejyrBox. It either opens, playing
 * its animation, counting GiftMissonProgress3 and rolling an item rarity and ID for
 * GlobalParam.missionID, or it is destroyed outright. An opened box removes itself after 2 or 2.5
 * seconds unless notDestroyFlg is set.
 */
using UnityEngine;

public class TorejyarBox : MonoBehaviour
{
    public bool notDestroyFlg;
    public SoundController soundControoler;

    GameObject itemObj;
    bool dropFlg;
    public int areaNum;

    public int StartMissionID;

    public void InstanceTrejyrBox(bool _dropFlg, bool dellFlg)
    {
        dropFlg = _dropFlg;

        // dellFlg takes priority over dropFlg. Both dropFlg branches schedule the same opening;
        // dropFlg only changes the destroy delay later.
        if (dellFlg)
        {
            Invoke("DestroyBox", 1.5f);
        }
        else
        {
            if (dropFlg)
            {
                Invoke("OpenTorejar", 1.5f);
            }
            else
            {
                Invoke("OpenTorejar", 1.5f);
            }

        }
    }

    public void OpenTorejar()
    {
        gameObject.GetComponent<Animator>().Play("Opening");


        //箱開封
        PlayerPrefs.SetInt("GiftMissonProgress3", PlayerPrefs.GetInt("GiftMissonProgress3") + 1);

        int itemItemID = -1;
        int itemReartyType = -1;

        int randomNum = Random.Range(0, 10);

        //激レアが出る判定
        itemReartyType = GetDoropItem.GetItemRearty(0);
        itemItemID = GetDoropItem.DropItemCheck(GlobalParam.missionID, itemReartyType, -1, -1);




        // When notDestroyFlg is set, the box stays in the scene after opening.
        if (!notDestroyFlg)
        {
            if (dropFlg)
            {
                Destroy(gameObject, 2f);
            }
            else
            {
                Destroy(gameObject, 2.5f);
            }

        }
    }

    void DellItemObj()
    {
        Destroy(itemObj);
    }

    void DestroyBox()
    {
        Destroy(itemObj);
        Destroy(gameObject);
    }

}
