/*
 * Shows one leaderboard row with its one-based rank and the ranker name from dataNum. It marks the
 * row when the dungeon tied to that rank is cleared, and a click opens that ranker's details.
 */
using UnityEngine;
using UnityEngine.UI; 
using EnhancedUI; 
using EnhancedUI.EnhancedScroller; 

public class RankerBoardPlate : EnhancedScrollerCellView {
    public RankerBoard rankerBoard; 
    public GameObject deadText; 
    public Text[] text; 

    public int rankNum; 
    public int dataNum; 

    public void ShowPlate() { 
        text [0].text = "No." + (rankNum+1) +" ";

        text [1].text = NPCData.RankerName [dataNum]; 

        if (PlayerPrefs.GetInt ("ClearDungeon" + MissionData.AreaSeanDatas [rankNum,5]) == 1) {
            deadText.SetActive (true); 
        } else {
            deadText.SetActive (false); 
        }
    }

    public void Button() { 
        rankerBoard.ShowRankerInfo (dataNum); 
    }
}
