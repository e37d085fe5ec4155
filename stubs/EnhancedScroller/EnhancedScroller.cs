// Stand-in for the EnhancedScroller plug-in (EnhancedUI): a list that asks its delegate for the cell
// count and builds every cell through the delegate's GetCellView. Nothing scrolls or recycles.
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI
{
    /// <summary>The plug-in's root namespace; the game imports it and uses no member.</summary>
    public static class EnhancedUIVersion { }
}

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour { }

    public class EnhancedScroller : MonoBehaviour
    {
        public IEnhancedScrollerDelegate Delegate;
        /// <summary>The cells built by the last ReloadData, in order.</summary>
        public readonly List<EnhancedScrollerCellView> cells = new List<EnhancedScrollerCellView>();

        public void ReloadData(float scrollPositionFactor = 0f)
        {
            foreach (EnhancedScrollerCellView c in cells) if (c) Destroy(c.gameObject);
            cells.Clear();
            if (Delegate == null) return;
            int n = Delegate.GetNumberOfCells(this);
            for (int i = 0; i < n; i++)
            {
                Delegate.GetCellViewSize(this, i);
                cells.Add(Delegate.GetCellView(this, i, i));
            }
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            EnhancedScrollerCellView cell = Instantiate(cellPrefab);
            cell.transform.parent = transform;
            return cell;
        }
    }
}
