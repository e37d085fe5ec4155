/*
 * Shows ranking rows in an EnhancedScroller by acting as its delegate. ShowPlate registers this
 * object and reloads; each cell then gets its row index and a back-reference, so selecting it
 * calls ShowRankerInfo, which shows that ranker's text and hides the board.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class RankerBoard : MonoBehaviour, IEnhancedScrollerDelegate
{
    // ランキング表示に使うスクロールビュー
    public EnhancedScroller m_scroller;
    // プレハブ
    public RankerBoardPlate m_cellPrefab;
    // 設定にジャンプ
    public SettingManerger setting;
    // プレイヤーを見つけたか
    private bool playerHitFlg;
    // 表示オブジェクト
    public GameObject rankerBoardObj;

    // ランキングを表示するときに呼ぶ
    public void ShowPlate()
    {
        playerHitFlg = false;
        // The delegate must be set before ReloadData, because the reload asks it for the cell
        // count and views.
        m_scroller.Delegate = this;
        //　セル数を変数にいれているので
        //　セル数が変わってもここでリロードされるので大丈夫
        m_scroller.ReloadData(0);
    }

    // セル数を返す
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        // 配列の数だけ表示
        return NPCData.RankerDatas.GetLength(0);
    }

    // セルの大きさを返す
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every row takes the prefab's height, so all rows are equal.
        return m_cellPrefab.GetComponent<RectTransform>().sizeDelta.y;
    }

    // 表示させるデータを返す
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        RankerBoardPlate cellView = scroller.GetCellView(m_cellPrefab) as RankerBoardPlate;
        // プレハブに情報を渡す
        cellView.dataNum = dataIndex;
        // The rank is the same zero-based index, so ranks follow NPCData.RankerDatas row order.
        cellView.rankNum = dataIndex;
        cellView.rankerBoard = this;

        // Refills the cell each time it is handed out, since the scroller may reuse cells.
        cellView.ShowPlate();

        return cellView;
    }

    // ランカーの情報を表示
    public void ShowRankerInfo(int dataNum)
    {
        // 1 の音
        setting.soundController.SoundPlay(0);
        setting.talkControoler.ShowMaltipleText(dataNum, 0);
        rankerBoardObj.SetActive(false);
    }

    public void CloseRankerBoard()
    {
        setting.soundController.SoundPlay(2);
        rankerBoardObj.SetActive(false);
        setting.buttonContooler.ShowButton(4, 7);
    }
}
