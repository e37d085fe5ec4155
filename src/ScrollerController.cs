using UnityEngine;
using UnityEngine.UI;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Feeds the EnhancedScroller one ParkPlate per owned park item.
/// </summary>
public class ScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public EnhancedScroller m_scroller;
    public ParkPlate m_cellPrefab;

    private ParkWindow parkWindow; 

    private int equipePos; 
    private int type; 

    public void ShowParkPlate(int _equipePos, ParkWindow _parkWindow, int _type) { 
        parkWindow = _parkWindow; 

        equipePos = _equipePos; 
        type = _type; 

        // The delegate must be set before ReloadData, which queries it for counts, sizes and
        // cells.
        m_scroller.Delegate = this;
        m_scroller.ReloadData (0f);
    }

    #region EnhancedScroller Handlers

    /// <summary>
    /// This tells the scroller the number of cells that should have room allocated. This should be the length of your data set.
    /// </summary>
    /// <param name="scroller">The scroller requesting the cells</param>
    /// <returns>The number of cells for the scroller</returns>

    public int GetNumberOfCells (EnhancedScroller scroller)
    {
        // An empty list produces no cells.
        return GetState.haveParkDataList.Count; 
    }

    /// <summary>
    /// This returns the height of the cell that will be displayed at dataIndex
    /// All cells are the same height, so the prefab's height is returned.
    /// </summary>

    public float GetCellViewSize (EnhancedScroller scroller, int dataIndex)
    {
        return m_cellPrefab.GetComponent<RectTransform>().sizeDelta.y;
    }

    /// <summary>
    /// Gets the cell that the scroller will use
    /// </summary>
    /// <param name="scroller">The scroller requesting the cell</param>
    /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
    /// <param name="cellIndex">The index of the list.  This will likely differ from the dataIndex if the scroller is looping</param>
    /// <returns>The cell for the row</returns>

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // first, get the cell
        ParkPlate parkPlate = scroller.GetCellView(m_cellPrefab) as ParkPlate;
        // Cells are recycled, so every field InstancePlate reads is reassigned here. Both BuyFlg
        // branches are needed for that.
        parkPlate.parkWindow = parkWindow; 
        parkPlate.parkEquipPos = equipePos; 

        // type 1 opens the list in trade mode.
        if (type == 1) {
            parkPlate.BuyFlg = true; 
        } else {
            parkPlate.BuyFlg = false; 
        }

        // then set the data
        parkPlate.InstancePlate(dataIndex, cellIndex);

        return parkPlate;
    }


    #endregion
}
